/*
 * Holds one purchasable upgrade: its level requirement, display text, sprite, cost and a map of
 * stat mods to values. It also tracks its own state. Purchase and MakeAvailableForPurchase set the
 * state before invoking their events, so listeners already see the new state.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

[Serializable]
public class Upgrade
{
    public enum Mod
    {
        FireRate = 0,
        HeroDPS = 1,
        Projectiles = 2,
        GoldFind = 3,
        ClickDamage = 4,
        UnitedFront = 5,
        Promotion = 6,
        Collider = 7,
        CriticalChance = 8,
        CriticalDamage = 9,
        Splash = 10,
    }

    [Serializable]
    public class Mods : Dictionary<Mod, double> { }

    public enum State
    {
        Disabled = 0,
        AvailableForPurchase = 1,
        /// <summary>
        /// Purchased takes the value 2 implicitly.
        /// </summary>
        Purchased
    }

    [Serializable]
    public class UpgradeDataEvent : UnityEvent { }

    public int levelRequired;
    public string shortName;
    public string description;

    public Sprite sprite;

    public double cost;

    public Mods mods;

    /// <summary>
    /// A new upgrade starts Disabled, the enum's zero value.
    /// </summary>
    State state;

    public UpgradeDataEvent onPurchased = new UpgradeDataEvent();
    public UpgradeDataEvent onAvailableForPurchase = new UpgradeDataEvent();

    public Upgrade()
    {
        mods = new Mods();
    }

    /// <summary>
    /// This constructor leaves cost at 0 and stores mods as passed, so a null argument leaves mods
    /// null.
    /// </summary>
    public Upgrade(int levelRequired, string shortName, string description, 
        Sprite sprite, 
        Mods mods)
    {
        this.levelRequired = levelRequired;
        this.shortName = shortName;
        this.description = description;

        this.sprite = sprite;

        this.mods = mods;
    }

    public void Purchase()
    {
        // The state is set first because UIUpgradeIconList calls IsPurchased from inside this
        // event.
        state = State.Purchased;
        onPurchased.Invoke();
    }

    public bool IsPurchased()
    {
        return state == State.Purchased;
    }

    public State GetState()
    {
        return state;
    }

    public void MakeAvailableForPurchase()
    {
        // The state is set first so listeners reading GetState see AvailableForPurchase.
        state = State.AvailableForPurchase;
        onAvailableForPurchase.Invoke();
    }

  
}
