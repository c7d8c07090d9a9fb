using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Toggles hero purchases between one level and bulk ("MAX", up to 25 levels, the cap Hero uses
/// once all upgrades are bought). Static accessors go through the last Awake'd instance.
/// </summary>
public class UIButtonBuyMultiple : MonoBehaviour {
	public const int bulkCount = 25;

	public class BuyMultipleEvent : UnityEvent<int> { }

	public static BuyMultipleEvent onBuyMultipleChanged = null;
	public Text textCaption;
	private int buyCount = 1;
	private static UIButtonBuyMultiple instance;

	void Awake() {
		instance = this;
		onBuyMultipleChanged = new BuyMultipleEvent();
		GetComponent<Button>().onClick.AddListener(OnClick);
		textCaption.text = "x1";
	}

	public static int GetBuyCount() {
		return instance.buyCount;
	}

	void OnClick() {
		buyCount = (buyCount == 1) ? bulkCount : 1;
		textCaption.text = (buyCount == 1) ? "x1" : "MAX";
		onBuyMultipleChanged.Invoke(buyCount);
	}
}
