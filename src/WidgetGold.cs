/*
 * Gold counter widget: listens to GoldBank changes, shows the formatted total, replays its
 * rotation and scale tweens, and exposes its own position and a collection point through a static
 * instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class WidgetGold : MonoBehaviour {

	public Text textTotalGold;
	
	public TweenRotation[] tweenRotations;
	public TweenScale tweenScale;
	
	public Transform timeCubeCollectionPoint;
	void Awake() {
		instance = this;
	}
	
	void Start () {
		GoldBank.onGoldChanged.AddListener(OnGoldChanged);
		OnGoldChanged();
	}
	
	void OnGoldChanged() {
		textTotalGold.text = ClickerUtils.FormatValue(GoldBank.TotalGold());
		foreach(TweenRotation tween in tweenRotations){
			// Each tween restarts from the current rotation toward a new random yaw.
			tween.start = tween.transform.localRotation.eulerAngles;
			tween.end = new Vector3(270, Random.value * 360, 0);
			tween.Play();
		}
		tweenScale.Play();
	}
	
	static WidgetGold instance;
	public static Vector3 GetPosition(){
		return instance.transform.position;
	}
	
	public static Vector3 GetTimeCubeCollectionPoint(){
		return instance.timeCubeCollectionPoint.position;
	}
}
