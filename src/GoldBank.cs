/*
 * Holds the player's gold in a single instance reached through static methods, stored as an
 * obscured double; every add or remove fires onGoldChanged, and AddGold also raises the lifetime
 * total and hoard record stats. Once the speed-hack detector reports, further AddGold calls are
 * ignored.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;

public class GoldBank : MonoBehaviour {

    private ObscuredDouble totalGold = 0;

    public Stats stats;
    Stats.Stat statTotalGold;
    Stats.Stat statHoardGold;

    public class GoldChangedEvent : UnityEvent {}
    public static GoldChangedEvent onGoldChanged = null;
    /// <summary>
    /// Set in Awake; the static methods dereference it, so they need this object's Awake to have
    /// run.
    /// </summary>
    private static GoldBank instance;

    bool speedHackDetected;

    private void Awake() {
        instance = this;

        onGoldChanged = new GoldChangedEvent();

        statTotalGold = stats.GetStat("Total Gold");
        statHoardGold = stats.GetStat("Hoard Gold");

        CodeStage.AntiCheat.Detectors.SpeedHackDetector.StartDetection(OnSpeedHackDetected);
    }

    void OnSpeedHackDetected() {
        speedHackDetected = true;
    }

    public static void AddGold(double newGold) {
        if (instance.speedHackDetected) {
            return;
        }

        instance.totalGold += newGold;
        instance.statTotalGold.value += newGold;
        // Hoard Gold keeps the highest balance seen: a hoard of 500 with a new total of 620
        // becomes 620.
        instance.statHoardGold.value = Math.Max(instance.statHoardGold.value, instance.totalGold);
        onGoldChanged.Invoke();
    }

    public static bool CanAfford(double cost) {
        return instance.totalGold >= cost;
    }

    public static void RemoveGold(double newGold) {
        instance.totalGold -= newGold;
        onGoldChanged.Invoke();
    }

    public static double TotalGold() {
        return instance.totalGold;
    }

    public static void DoTimeWarp() {
        // Resets only the current balance; the lifetime and hoard stats keep their values.
        instance.totalGold = 0;
    }

    public JSONObject ToJson() {
        JSONObject json = new JSONObject();
        // Stored as a string in the invariant culture, so a save loads the same under any locale.
        json.AddField("totalGold", totalGold.ToString("R", CultureInfo.InvariantCulture));
        return json;
    }

    public void FromJson(JSONObject json) {
        // Saves written before in a locale with a decimal comma still read back.
        totalGold = double.Parse(json["totalGold"].str.Replace(',', '.'), CultureInfo.InvariantCulture);
    }
}
