/*
 * Moves a dropped time cube through its life. It drifts forward and slows down, gains a pickup
 * collider after 0.25 s, and collects itself 3 s later if nothing else did. Collect stops the
 * drift, removes the collider and tweens the cube to the widget's collection point in 0.5 s.
 * FinishCollection then credits timeCubeValue and destroys the cube.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A dropped time cube: it drifts away, becomes collectable after 0.25 s, collects itself after
/// 3 s more, and flies to the time cube counter, which is credited when it lands.
/// </summary>
public class TimeCube : MonoBehaviour {
    public int timeCubeValue;
    public AudioClip audioPickup;

    private TweenPosition tweenPosition;
    private bool isCollected;
    private IEnumerator floatAway;

    void Awake() {
        tweenPosition = GetComponent<TweenPosition>();
    }

    IEnumerator Start() {
        floatAway = FloatAway();
        StartCoroutine(floatAway);

        yield return new WaitForSeconds(0.25f);
        BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
        // The collider is enlarged tenfold over its default size.
        boxCollider.size *= 10;

        yield return new WaitForSeconds(3);
        Collect(false);
    }

    IEnumerator FloatAway() {
        // Speed falls by 2 per second from 2, so the drift lasts one second and covers about one
        // unit.
        float speed = 2;
        while (speed > 0) {
            transform.position += transform.forward * speed * Time.deltaTime;
            speed -= Time.deltaTime * 2;
            yield return 0;
        }
    }

    public void Collect(bool withAudio) {
        // Collect can be reached twice, by a pickup and by Start's timeout; this flag makes the
        // second call do nothing.
        if (isCollected) {
            return;
        }
        isCollected = true;
        if (withAudio) {
            OneShotAudio.Play(audioPickup, transform.position, 0.15f, OneShotAudio.AudioQueue.Pickups);
        }
        if (floatAway != null) {
            StopCoroutine(floatAway);
        }
        Destroy(GetComponent<BoxCollider>());

        tweenPosition.duration = 0.5f;
        tweenPosition.start = transform.position;
        tweenPosition.end = WidgetGold.GetTimeCubeCollectionPoint();
        tweenPosition.Play();

        StartCoroutine(FinishCollection());
    }

    IEnumerator FinishCollection() {
        yield return new WaitForSeconds(tweenPosition.duration);

        NewGamePlus.AddTimeCubesReward(timeCubeValue);
        Destroy(gameObject);
    }
}
