/*
 * A dropped gold pickup drifts forward, becomes collectable after a quarter second, and
 * auto-collects three seconds after that; collecting tweens it to the gold widget and, once the
 * tween time has passed, banks its value and destroys it.
 */
using UnityEngine;
using System.Collections;

public class Gold : MonoBehaviour {
    public double goldValue;
    private TweenPosition tweenPosition;
    private bool isCollected;

    public AudioClip audioGoldPickup;

    private IEnumerator floatAway;

    private void Awake() {
        tweenPosition = GetComponent<TweenPosition>();
    }

    private IEnumerator Start() {
        floatAway = FloatAway();
        StartCoroutine(floatAway);
        
        yield return new WaitForSeconds(0.25f);
        BoxCollider boxCollider = gameObject.AddComponent<BoxCollider>();
        // Scales the added collider's size tenfold, widening the area the cursor ray can hit.
        boxCollider.size *= 10;

        yield return new WaitForSeconds(3);
        Collect(false);
    }

    private IEnumerator FloatAway() {
        float speed = 2;
        // Speed falls from 2 to 0 over one second, moving the coin about one unit.
        while(speed > 0) {
            transform.position += transform.forward * speed * Time.deltaTime;
            speed -= Time.deltaTime * 2;
            yield return 0;
        }
    }

    public void Collect(bool withAudio) {
        // Stops a second Collect, such as the timeout after a mouse pickup, from banking the value
        // twice.
        if (isCollected) {
            return;
        }
        isCollected = true;
        if (withAudio) {
            OneShotAudio.Play(audioGoldPickup, transform.position, 0.15f, OneShotAudio.AudioQueue.Pickups);
        }
        
        if (floatAway != null) {
            StopCoroutine(floatAway);
        }
        Destroy(GetComponent<BoxCollider>());

        tweenPosition.duration = 0.5f;
        tweenPosition.start = transform.position;
        tweenPosition.end = WidgetGold.GetPosition();
        tweenPosition.Play();

        StartCoroutine(FinishCollection());
    }

    private IEnumerator FinishCollection() {
        yield return new WaitForSeconds(tweenPosition.duration);

        GoldBank.AddGold(goldValue);
        Destroy(gameObject);
    }
}
