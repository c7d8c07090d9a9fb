/*
 * Models one hero: its level, the upgrades it has bought, the stats derived from them, and how it
 * fires at enemies. SetUpgrades must run first, because it prices the upgrades, subscribes to
 * ability, achievement, buy-multiple and gold events, and fills the cached stats that the getters
 * return. Each event handler and BuyUpgrade recomputes the affected caches and then raises
 * onHeroChanged. ApplyDamage is polled, limited by nextFireTime, and picks targets from Arena's
 * enemy list. It raises each chosen enemy's targetCount so that later picks prefer enemies that
 * fewer shooters have chosen. ToJson and FromJson save only the level and the upgrade count; every
 * other stat is recomputed from them.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class Hero
{
  public string name;
  public HeroWeapons.Weapon weapon;
  public double baseDamage;
  public double[] promotionLevels;
  /// <summary>
  /// Starting price that GetCostLevel multiplies by the costIncreases steps.
  /// </summary>
  private int baseCost = 45;
  public int baseCostLevel;
  public ObscuredInt curLevel;

  public float baseRateOfFire = 1.0f;

  public ObscuredInt baseProjectileCount = 1;

  public double baseCollider = 5;

  public double baseSplash = 0.15;

  private float nextFireTime;
  /// <summary>
  /// Number of upgrades bought, always in array order, so it is also the index of the next upgrade.
  /// </summary>
  private int curPurchasedUpgrades = 0;

  public Upgrade[] upgrades;

  /// <summary>
  /// Kept between shots until it dies, so single-target weapons stay on one enemy instead of
  /// retargeting on every shot.
  /// </summary>
  private BoxEnemy targetBoxEnemy;
  private List<BoxEnemy> targetEnemies = new List<BoxEnemy>();
  private List<BoxEnemy> splashEnemies = new List<BoxEnemy>();

  /// <summary>
  /// Multipliers that GetCostLevel applies cumulatively, one per cost step. Its loop starts at
  /// index 1, so entry 0 is never read, and steps past the end reuse the last entry.
  /// </summary>
  private static double[] costIncreases = {
    1, //   1 -    99
    4, // 100 -   199
    4, // 200 -   299
    4, // 300 -   399
    7, // 400 -   499
    8, // 500 -   599
    9, // 600 -   699
    9.25, // 700 -   799
    9.00, // 800 -   899
    9.6666666666666666666666666666667, // 900 -   999
    7, //1000 -  1099
    7.125, //1100 -  1199
    6.7, //1200 -  1299
    6, //1300 -  1399
    6, //1400 -  1499
    6, //1500 -  1599
    6, //1600 -  1699
    6, //1700 -  1799
    6, //1800 -  1899
    6, //1900 -  1999
    8, //2000 -  2099
    9, //2100 -  2199
    8, //2200 -  2299
    8, //2300 -  2399
    8, //2400 -  2499
    8, //2500 -  2599
    9, //2600 -  2699
    9, //2700 -  2799
    9, //2800 -  2899
    8, //2900 -  2999
    9, //3000 -  3099
    8, //3100 -  3199
    10, //3200 -  3299
    10, //3300 -  3399
    8, //3400 -  3499
    10, //3500 -  3599
    10, //3600 -  3699
    10, //3700 -  3799
    10, //3800 -  3899
    10, //3900 -  3999
    10, //4100 -  4199
    10, //4200 -  4299
    10, //4300 -  4399
    10, //4400 -  4499
    10, //4500+
  };

  public class HeroChangedEvent: UnityEvent {}

  public HeroChangedEvent onHeroChanged = new HeroChangedEvent();
  public HeroChangedEvent onUnitedFrontAdded = new HeroChangedEvent();
  public HeroChangedEvent onHeroPromoted = new HeroChangedEvent();
  public HeroChangedEvent onHeroUpgraded = new HeroChangedEvent();

  /// <summary>
  /// Upgrade prices come from each upgrade's own levelRequired, so they are fixed here rather than
  /// recomputed later.
  /// </summary>
  public void SetUpgrades(Upgrade[] upgrades)
  {
    this.upgrades = upgrades;

    for(var i = 0; i < upgrades.Length; i++)
    {
      upgrades[i].cost = GetUpgradeCostForLevel(upgrades[i].levelRequired);
    }

    ActiveAbilities.GetAbility(ActiveAbilities.AbilityType.TeamWork).onActivated.AddListener(OnDoubleDPSActivated);
    ActiveAbilities.GetAbility(ActiveAbilities.AbilityType.TeamWork).onRecharging.AddListener(OnDoubleDPSDeactivated);

    ActiveAbilities.GetAbility(ActiveAbilities.AbilityType.DimensionShift).onActivated.AddListener(OnDimensionShift);

    Heroes.onUnitedFrontChanged.AddListener(OnUnitedFrontChanged);
    Achievements.onAchievementUnlocked.AddListener(OnAchievementUnlocked);

    UIButtonBuyMultiple.onBuyMultipleChanged.AddListener(OnBuyMultipleChanged);

    GoldBank.onGoldChanged.AddListener(OnGoldChanged);

    // The getters only return stored values, so every cache is filled here. maxPurchaseCount keeps
    // its initial 1 until gold or the buy count changes.
    RecalculateDPS();
    RecalculateRateOfFire();
    RecalculateProjectileCount();
    RecalculateLevelUpCost();
    RecalculateExtraClickDamagePercent();
    RecalculateColliderMod();
    RecalculateSplash();
  }

  /// <summary>
  /// Cost and DPS are refreshed only when the affordable batch size changes, not on every change in
  /// gold.
  /// </summary>
  private void OnGoldChanged()
  {
    var oldMaxPurchaseCount = maxPurchaseCount;

    RecalculateMaxPurchaseCount();

    if(oldMaxPurchaseCount != maxPurchaseCount)
    {
      RecalculateLevelUpCost();
      RecalculateDPS();

      onHeroChanged.Invoke();
    }
  }

  public int GetMaxPurchaseCount()
  {
    return maxPurchaseCount;
  }

  /// <summary>
  /// Counts how many consecutive levels the player can afford, stopping before the next upgrade's
  /// level. The first level is counted without a gold check. Example: curLevel 10 and next upgrade
  /// at 25 give numLevelUps 15, so the loop adds the costs of levels 11 to 24 until one total is
  /// unaffordable, allowing at most 15 levels.
  /// </summary>
  private void RecalculateMaxPurchaseCount()
  {
    maxPurchaseCount = 1;

    if(UIButtonBuyMultiple.GetBuyCount() > 1)
    {
      var numLevelUps = GetLevelUpsUntilUpgrade();
      var totalCost = GetLevelUpCostForLevel(curLevel);

      for(int i = 1; i < numLevelUps; i++)
      {
        totalCost += GetLevelUpCostForLevel(curLevel + i);

        if(GoldBank.CanAfford(totalCost))
        {
          maxPurchaseCount++;
        }
        else
        {
          break;
        }
      }
    }
  }

  /// <summary>
  /// Returns zero or less once the level reaches the pending upgrade, which keeps maxPurchaseCount
  /// at 1. With every upgrade bought, the batch is capped by bulkCount instead.
  /// </summary>
  private int GetLevelUpsUntilUpgrade()
  {
    if(curPurchasedUpgrades >= upgrades.Length)
    {
      return UIButtonBuyMultiple.bulkCount;
    }

    return upgrades[curPurchasedUpgrades].levelRequired - curLevel;
  }

  private void OnBuyMultipleChanged(int buyCount)
  {
    RecalculateMaxPurchaseCount();
    RecalculateLevelUpCost();
    RecalculateDPS();

    onHeroChanged.Invoke();
  }

  /// <summary>
  /// GetDPSForLevel doubles dpsMod while TeamWork is active, so DPS is recomputed both when it
  /// activates and when it starts recharging.
  /// </summary>
  private void OnDoubleDPSActivated()
  {
    RecalculateDPS();

    onHeroChanged.Invoke();
  }

  private void OnDoubleDPSDeactivated()
  {
    RecalculateDPS();

    onHeroChanged.Invoke();
  }

  private void OnDimensionShift()
  {
    RecalculateDPS();

    onHeroChanged.Invoke();
  }

  private void OnUnitedFrontChanged()
  {
    RecalculateDPS();

    onHeroChanged.Invoke();
  }

  private void OnAchievementUnlocked(Achievements.Achievement achievement)
  {
    RecalculateDPS();

    onHeroChanged.Invoke();
  }

  /// <summary>
  /// Returns baseCost times costIncreases[1..costLevel]. Example: costLevel 2 gives 45 * 4 * 4 =
  /// 720, and costLevel 0 returns 45.
  /// </summary>
  private double GetCostLevel(int costLevel)
  {
    double cost = baseCost;

    for(int i = 1; i <= costLevel; i++)
    {
      cost *= costIncreases[Mathf.Min(i, costIncreases.Length - 1)];
    }

    return cost;
  }

  private double calculatedLevelUpCost;
  private int maxPurchaseCount = 1;

  public double LevelUpCost()
  {
    return calculatedLevelUpCost;
  }

  /// <summary>
  /// While an upgrade is pending, the buy button purchases that upgrade, so its price replaces the
  /// level cost. Otherwise the cost is the sum of the next maxPurchaseCount level prices.
  /// </summary>
  private void RecalculateLevelUpCost()
  {
    if(UpgradeAvailable())
    {
      calculatedLevelUpCost = GetUpgradeCostForLevel(curLevel);
    }
    else
    {
      calculatedLevelUpCost = 0;

      for(int i = 0; i < maxPurchaseCount; i++)
      {
        calculatedLevelUpCost += GetLevelUpCostForLevel(curLevel + i);
      }
    }
  }

  /// <summary>
  /// Each full block of 100 levels raises the cost step by 5, plus 2 more steps for upgrades, and
  /// the price grows 8% per level within a block. Because of level - 1, level 100 stays in the
  /// first block. Example with baseCostLevel 0: level 25 gives GetCostLevel(2) = 720, and 720 *
  /// 1.08^15 floors to 2283.
  /// </summary>
  public double GetUpgradeCostForLevel(int level)
  {
    int newCostLevel = baseCostLevel + Mathf.FloorToInt((level - 1) / 100f) * 5;
    int subCostLevel = ((level - 1) % 100) + 1;

    double cost = GetCostLevel(newCostLevel + 2);

    return Math.Floor(cost * Math.Pow(1.08, subCostLevel - 10));
  }

  /// <summary>
  /// Same block scheme without the -1 offset or the extra 2 steps. With baseCostLevel 0, level 0
  /// costs 45 and level 1 costs floor(48.6) = 48. Level 150 uses cost step 5 and grows by 1.08^50.
  /// </summary>
  public double GetLevelUpCostForLevel(int level)
  {
    int newCostLevel = baseCostLevel + Mathf.FloorToInt((level) / 100f) * 5;
    int subCostLevel = (level) % 100;

    double cost = GetCostLevel(newCostLevel);

    return Math.Floor(cost * Math.Pow(1.08, subCostLevel));
  }

  private double calculatedDPS;
  public double GetDPS()
  {
    return calculatedDPS;
  }

  private double calculatedNextDPS;
  public double GetNextDPS()
  {
    return calculatedNextDPS;
  }

  /// <summary>
  /// Next DPS previews what the buy button would give: the pending upgrade, or else
  /// maxPurchaseCount more levels.
  /// </summary>
  private void RecalculateDPS()
  {
    calculatedDPS = GetDPSForLevel(curLevel, curPurchasedUpgrades);

    if(UpgradeAvailable())
    {
      calculatedNextDPS = GetDPSForLevel(curLevel, curPurchasedUpgrades + 1);
    }
    else
    {
      calculatedNextDPS = GetDPSForLevel(curLevel + maxPurchaseCount, curPurchasedUpgrades);
    }
  }

  /// <summary>
  /// Below level 500, each promotion multiplies base damage, shifts the level down by 100 and adds
  /// a flat 10x base bonus. From level 500 on, the first four promotion factors always apply and
  /// 400 levels are removed. Example: rank 3 at level 250 gives base*p0*p1 * (50 + 10) before the
  /// multipliers.
  /// </summary>
  private double GetDPSForLevel(int level, int purchasedUpgrades)
  {
    double baseDamage = this.baseDamage;
    double multiLevelDamage = 0;

    if(level < 500)
    {
      var rank = GetRank(purchasedUpgrades);

      for(int i = 0; i < rank -1; i++)
      {
        baseDamage *= promotionLevels[i];
      }

      if(rank > 1)
      {
        level -= (rank-1)*100;
        multiLevelDamage = baseDamage * 10;
      }
    }
    else
    {
      for(int i = 0; i < 4; i++)
      {
        baseDamage *= promotionLevels[i];
      }

      level -= 400;

      multiLevelDamage = baseDamage * 10;
    }

    double dps = baseDamage * level;
    double dpsMod = 1;
    
    // A Promotion upgrade resets the accumulated HeroDPS factor, so only HeroDPS upgrades after
    // the latest promotion count. An upgrade that has both mods is treated as HeroDPS only.
    for(int i = 0; i < purchasedUpgrades; i++)
    {
      if(upgrades[i].mods.ContainsKey(Upgrade.Mod.HeroDPS))
      {
        dpsMod *= upgrades[i].mods[Upgrade.Mod.HeroDPS];
      }
      else if(upgrades[i].mods.ContainsKey(Upgrade.Mod.Promotion))
      {
        dpsMod = 1;
      }

    }

    if(ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.TeamWork))
    {
      dpsMod *= 2;
    }

    dps += multiLevelDamage;
    // The ability, team, achievement and time-cube multipliers apply on top of the upgrade factor.
    // The result is floored.
    dps = dps * dpsMod * ActiveAbilities.GetDimensionShiftMultiplier() * Heroes.GetUnitedFrontMultiplier() *  Achievements.GetDPSMultiplier() * NewGamePlus.GetTimeCubeDPSMultiplier();

    return Math.Floor(dps);
  }

  /// <summary>
  /// Counts upgrades from the start of the array until the first one the level has not reached, so
  /// the result depends on upgrades being sorted by levelRequired.
  /// </summary>
  public double GetMaxDPSForLevel(int level)
  {
    var purchasedUpgrade = 0;

    for(int i = 0; i < upgrades.Length; i++)
    {
      if(upgrades[i].levelRequired <= level)
      {
        purchasedUpgrade++;
      }
      else
      {
        break;
      }
    }

    return GetDPSForLevel(level, purchasedUpgrade);
  }

  private float calculatedRateOfFire;
  public float GetRateOfFire()
  {
    return calculatedRateOfFire;
  }

  /// <summary>
  /// FireRate mods multiply together, and a Promotion resets the rate to base. The Promotion check
  /// runs second, so an upgrade with both mods leaves the base rate.
  /// </summary>
  private void RecalculateRateOfFire()
  {
    calculatedRateOfFire = baseRateOfFire;

    for(int i = 0; i < curPurchasedUpgrades; i++)
    {
      if(upgrades[i].mods.ContainsKey(Upgrade.Mod.FireRate))
      {
        calculatedRateOfFire *= (float)upgrades[i].mods[Upgrade.Mod.FireRate];
      }

      if(upgrades[i].mods.ContainsKey(Upgrade.Mod.Promotion))
      {
        calculatedRateOfFire = baseRateOfFire;
      }
    }
  }

  private int calculatedProjectileCount;
  public int GetProjectileCount()
  {
    return calculatedProjectileCount;
  }

  /// <summary>
  /// A Projectiles mod replaces the count rather than adding to it, so the last such upgrade wins
  /// until a Promotion resets it.
  /// </summary>
  private void RecalculateProjectileCount()
  {
    calculatedProjectileCount = baseProjectileCount;

    for(int i = 0; i < curPurchasedUpgrades; i++)
    {
      if(upgrades[i].mods.ContainsKey(Upgrade.Mod.Projectiles))
      {
        calculatedProjectileCount = (int)upgrades[i].mods[Upgrade.Mod.Projectiles];
      }

      if(upgrades[i].mods.ContainsKey(Upgrade.Mod.Promotion))
      {
        calculatedProjectileCount = baseProjectileCount;
      }
    }
  }

  private double calculatedExtraClickDamagePercent;
  public double GetExtraClickDamagePercent()
  {
    return calculatedExtraClickDamagePercent;
  }

  /// <summary>
  /// Click damage adds up across all purchased upgrades and, unlike the other stats, is never reset
  /// by a Promotion.
  /// </summary>
  private void RecalculateExtraClickDamagePercent()
  {
    calculatedExtraClickDamagePercent = 0;

    for(int i = 0; i < curPurchasedUpgrades; i++)
    {
      if(upgrades[i].mods.ContainsKey(Upgrade.Mod.ClickDamage))
      {
        calculatedExtraClickDamagePercent += upgrades[i].mods[Upgrade.Mod.ClickDamage];
      }
    }
  }

  /// <summary>
  /// Counts shots for the ParticleBall bonus on every fifth shot.
  /// </summary>
  private int numTimesFired = 0;

  private double calculatedColliderMod;
  private double GetColliderMod()
  {
    return calculatedColliderMod;
  }

  /// <summary>
  /// The collider value is used in ApplyDamage as a damage multiplier. It is replaced, not
  /// multiplied, by each Collider upgrade and reset by a Promotion.
  /// </summary>
  private void RecalculateColliderMod()
  {
    calculatedColliderMod = baseCollider;

    for(int i = 0; i < curPurchasedUpgrades; i++)
    {
      if(upgrades[i].mods.ContainsKey(Upgrade.Mod.Collider))
      {
        calculatedColliderMod = upgrades[i].mods[Upgrade.Mod.Collider];
      }

      if(upgrades[i].mods.ContainsKey(Upgrade.Mod.Promotion))
      {
        calculatedColliderMod = baseCollider;
      }
    }
  }


  private double calculatedSplash;
  private double GetSplash()
  {
    return calculatedSplash;
  }

  /// <summary>
  /// Only RocketLauncher heroes take Splash upgrades; other weapons keep baseSplash.
  /// </summary>
  private void RecalculateSplash()
  {
    calculatedSplash = baseSplash;

    if(this.weapon.weaponType != HeroWeapons.WeaponType.RocketLauncher)
    {
      return;
    }

    for(int i = 0; i < curPurchasedUpgrades; i++)
    {
      if(upgrades[i].mods.ContainsKey(Upgrade.Mod.Splash))
      {
        calculatedSplash = upgrades[i].mods[Upgrade.Mod.Splash];
      }

      if(upgrades[i].mods.ContainsKey(Upgrade.Mod.Promotion))
      {
        calculatedSplash = baseSplash;
      }
    }
  }

  /// <summary>
  /// Fires at most once per 1 / rate seconds and deals DPS times that interval, so sustained damage
  /// matches DPS. Example: rate 2 gives a 0.5 s interval and 0.5 * DPS per shot.
  /// </summary>
  public void ApplyDamage()
  {
    // Level 0 means the hero has not been hired, so it neither fires nor advances its cooldown.
    if(curLevel == 0){ return; }

    if(Time.time < nextFireTime){ return; }

    var fireRate = 1.0f / GetRateOfFire();

    nextFireTime = Time.time + fireRate;

    numTimesFired += 1;

    var dps = this.GetDPS() * fireRate;

    // Every fifth ParticleBall shot multiplies its damage by the collider mod, then the counter
    // restarts.
    if(this.weapon.weaponType == HeroWeapons.WeaponType.ParticleBall && numTimesFired >= 5)
    {
      dps *= GetColliderMod();
      numTimesFired = 0;
    }

    // Each flak hit deals dps / projectile count, even when fewer enemies than projectiles are
    // present.
    if(this.weapon.weaponType == HeroWeapons.WeaponType.FlakCannon)
    {
      var flakCount = GetProjectileCount();
      var flakDamage = dps / flakCount;
      
      BoxEnemy[] flakTargets = new BoxEnemy[Mathf.Min(GetProjectileCount(), Arena.GetBoxEnemies().Count)];

      // With no more enemies than projectiles, every enemy is hit in list order.
      if(flakTargets.Length >= Arena.GetBoxEnemies().Count)
      {
        for(int i = 0; i < flakTargets.Length && i < Arena.GetBoxEnemies().Count; i++)
        {
          flakTargets[i] = Arena.GetBoxEnemies()[i];
        }
      }
      else
      {
        // Otherwise it draws random enemies and redraws any duplicate. This ends because there are
        // more enemies than slots.
        for(int i = 0; i < flakTargets.Length; i++)
        {
          while(flakTargets[i] == null)
          {
            flakTargets[i] = Arena.GetBoxEnemies()[UnityEngine.Random.Range(0, Arena.GetBoxEnemies().Count)];

            for(int j = 0; j < i; j++)
            {
              if(flakTargets[j] == flakTargets[i])
              {
                flakTargets[i] = null;
                break;
              }
            }
          }
        }
      }

      for(int i = 0; i < flakTargets.Length; i++)
      {
        flakTargets[i].ApplyDamage(flakDamage);
        flakTargets[i].FlashOutline(weapon.color);
      }
    }
    else if(this.weapon.weaponType == HeroWeapons.WeaponType.SpreadRifle)
    {
      var spreadCount = GetProjectileCount();
      var spreadDamage = dps / spreadCount;

      // Removes dead or null targets. The i-- keeps the element that shifts into slot i from being
      // skipped.
      for(int i = 0; i < targetEnemies.Count; i++)
      {
        if(targetEnemies[i] == null || !targetEnemies[i].IsAlive())
        {
          targetEnemies.RemoveAt(i);
          i--;
        }
      }

      int targetCount = 0;

      var actualTargetCount = Mathf.Min(GetProjectileCount(), Arena.GetBoxEnemies().Count);

      // Each pass adds enemies whose targetCount is at most the threshold, then raises the
      // threshold, so the least-targeted enemies are filled in first. Chosen targets stay until
      // they die.
      while(targetEnemies.Count < actualTargetCount)
      {
        for(int i = 0; i < Arena.GetBoxEnemies().Count; i++)
        {
          var boxEnemy = Arena.GetBoxEnemies()[i];

          if(targetEnemies.Contains(boxEnemy)){ continue; }

          if(boxEnemy.targetCount <= targetCount)
          {
            targetEnemies.Add(boxEnemy);
            boxEnemy.targetCount++;

            if(targetEnemies.Count >= actualTargetCount) { break; }
          }
        }

        targetCount++;
      }


      for(int i = 0; i < targetEnemies.Count; i++)
      {
        targetEnemies[i].ApplyDamage(spreadDamage);
        targetEnemies[i].Outline(weapon.color);
      }
    }
    else if(this.weapon.weaponType == HeroWeapons.WeaponType.RocketLauncher)
    {
      // Losing the main rocket target also drops its neighbour list, because neighbours are chosen
      // relative to that target.
      if(targetBoxEnemy != null && !targetBoxEnemy.IsAlive())
      {
        targetBoxEnemy = null;
        splashEnemies.Clear();
      }
      splashEnemies.RemoveAll(splash => !splash.IsAlive());

      if(targetBoxEnemy == null && Arena.GetBoxEnemies().Count > 0)
      {
        int targetCount = 0;

        splashEnemies.Clear();
        
        // Uses the same threshold search as the default branch. Neighbours are enemies within a
        // squared local distance of 1.1 of the target, found once when it is chosen and not
        // rescanned while it lives.
        while(targetBoxEnemy == null)
        {
          for(int i = 0; i < Arena.GetBoxEnemies().Count; i++)
          {
            var boxEnemy = Arena.GetBoxEnemies()[i];

            if(boxEnemy.targetCount <= targetCount)
            {
              targetBoxEnemy = boxEnemy;
              targetBoxEnemy.targetCount++;

              for(var j = 0; j < Arena.GetBoxEnemies().Count; j++)
              {
                var splash = Arena.GetBoxEnemies()[j];

                if(splash == boxEnemy)
                {
                  continue;
                }

                if(Vector3.SqrMagnitude(boxEnemy.transform.localPosition - splash.transform.localPosition) < 1.1f)
                {
                  splashEnemies.Add(splash);
                }
              }

              break;
            }
          }

          targetCount++;
        }
      }

      if(targetBoxEnemy != null)
      {
        targetBoxEnemy.ApplyDamage(dps);
        targetBoxEnemy.Outline(weapon.color);

        foreach(var splash in splashEnemies)
        {
          // Each neighbour takes the fraction of the shot damage given by GetSplash.
          splash.ApplyDamage(dps * GetSplash());
          splash.FlashOutline(weapon.color);
        }
      }
    }
    else
    {
      if(targetBoxEnemy != null && !targetBoxEnemy.IsAlive())
      {
        targetBoxEnemy = null;
      }

      if(targetBoxEnemy == null && Arena.GetBoxEnemies().Count > 0)
      {
        int targetCount = 0;
        
        // The threshold rises until it reaches the lowest targetCount in the list, so the loop
        // ends. This relies on the list being non-empty, which the Count check above ensures.
        while(targetBoxEnemy == null)
        {
          for(int i = 0; i < Arena.GetBoxEnemies().Count; i++)
          {
            var boxEnemy = Arena.GetBoxEnemies()[i];

            if(boxEnemy.targetCount <= targetCount)
            {
              targetBoxEnemy = boxEnemy;
              targetBoxEnemy.targetCount++;
              break;
            }
          }

          targetCount++;
        }
      }

      if(targetBoxEnemy != null)
      {
        targetBoxEnemy.ApplyDamage(dps);
        targetBoxEnemy.Outline(weapon.color);
      }
    }
  }

  /// <summary>
  /// One button buys a batch of levels, a pending upgrade or a single level. The price is read
  /// before any state changes and deducted after.
  /// </summary>
  public void BuyUpgrade()
  {
    var levelUpCost = LevelUpCost();

    if(!GoldBank.CanAfford(levelUpCost))
    {
      return;
    }

    // maxPurchaseCount exceeds 1 only when GetLevelUpsUntilUpgrade is above 1, meaning no upgrade
    // is pending, so a batch never jumps past one.
    if(maxPurchaseCount > 1)
    {
      curLevel += maxPurchaseCount;
    }
    else if(UpgradeAvailable())
    {
      upgrades[curPurchasedUpgrades].Purchase();

      // Checked before the increment, while the index still points at the upgrade just bought.
      if(upgrades[curPurchasedUpgrades].mods.ContainsKey(Upgrade.Mod.Promotion))
      {
        onHeroPromoted.Invoke();
      }
      else
      {
        onHeroUpgraded.Invoke();
      }

      curPurchasedUpgrades++;

      // The index was already advanced, so the upgrade just bought is at curPurchasedUpgrades - 1.
      if(upgrades[curPurchasedUpgrades-1].mods.ContainsKey(Upgrade.Mod.UnitedFront))
      {
        onUnitedFrontAdded.Invoke();
      }
    }
    else
    {
      curLevel++;
    }

    // A new level or upgrade may unlock the next upgrade.
    if(UpgradeAvailable())
    {
      upgrades[curPurchasedUpgrades].MakeAvailableForPurchase();
    }

    GoldBank.RemoveGold(levelUpCost);

    // maxPurchaseCount is recomputed first because the DPS and cost calculations read it.
    RecalculateMaxPurchaseCount();
    RecalculateDPS();
    RecalculateLevelUpCost();
    RecalculateRateOfFire();
    RecalculateProjectileCount();
    RecalculateExtraClickDamagePercent();
    RecalculateColliderMod();
    RecalculateSplash();

    onHeroChanged.Invoke();
  }

  /// <summary>
  /// Fraction of the cooldown already elapsed, from 0 to 1. Example: rate 2 with 0.25 s left gives
  /// 1 - 0.25 / 0.5 = 0.5.
  /// </summary>
  public float GetRateOfFireProgress()
  {
    if(curLevel == 0)
    {
      return 0;
    }

    var fireRate = 1.0f / GetRateOfFire();

    return 1.0f - Mathf.Clamp01((nextFireTime - Time.time) / fireRate);
  }

  public bool UpgradeAvailable()
  {
    if(curPurchasedUpgrades >= upgrades.Length){ return false; }

    if(curLevel >= upgrades[curPurchasedUpgrades].levelRequired)
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Same test as UpgradeAvailable, but also requires the pending upgrade to carry the Promotion
  /// mod.
  /// </summary>
  public bool PromotionAvailable()
  {
    if(curPurchasedUpgrades >= upgrades.Length){ return false; }

    if(curLevel >= upgrades[curPurchasedUpgrades].levelRequired)
    {
      return upgrades[curPurchasedUpgrades].mods.ContainsKey(Upgrade.Mod.Promotion);
    }

    return false;
  }

  /// <summary>
  /// Requires curPurchasedUpgrades to be less than upgrades.Length.
  /// </summary>
  public Upgrade GetNextUpgrade()
  {
    return upgrades[curPurchasedUpgrades];
  }

  public int GetRank()
  {
    return GetRank(curPurchasedUpgrades);
  }

  /// <summary>
  /// Rank is 1 plus the number of Promotion upgrades among the first purchasedUpgrades upgrades.
  /// </summary>
  private int GetRank(int purchasedUpgrades)
  {
    int currentRank = 1;

    for(int i = 0; i < purchasedUpgrades; i++)
    {
      if(upgrades[i].mods.ContainsKey(Upgrade.Mod.Promotion))
      {
        currentRank++;
      }
    }

    return currentRank;
  }

  /// <summary>
  /// Only the two counters are reset here. The cached stats keep their old values until a
  /// recalculation runs.
  /// </summary>
  public void DoTimeWarp()
  {
    curLevel = 0;
    curPurchasedUpgrades = 0;
  }

  /// <summary>
  /// Everything else is derived from these two values and the upgrade definitions.
  /// </summary>
  public JSONObject ToJson()
  {
    var json = new JSONObject();

    json.AddField("curLevel", (int)curLevel);
    json.AddField("curPurchasedUpgrades", curPurchasedUpgrades);

    return json;
  }

  /// <summary>
  /// Calls Purchase again on each saved upgrade so its own state matches, then unlocks the next one
  /// and rebuilds the caches.
  /// </summary>
  public void FromJson(JSONObject json)
  {
    curLevel = (int)json["curLevel"].n;
    curPurchasedUpgrades = (int)json["curPurchasedUpgrades"].n;

    for(int i = 0; i < curPurchasedUpgrades; i++)
    {
      upgrades[i].Purchase();
    }

    if(UpgradeAvailable())
    {
      upgrades[curPurchasedUpgrades].MakeAvailableForPurchase();
    }

    RecalculateDPS();
    RecalculateLevelUpCost();
    RecalculateRateOfFire();
    RecalculateProjectileCount();
    RecalculateExtraClickDamagePercent();
    RecalculateColliderMod();
    RecalculateSplash();

    onHeroChanged.Invoke();
  }
}
