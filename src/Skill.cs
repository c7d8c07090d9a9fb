/*
 * Models one click-damage skill that advances by levels and by a fixed list of upgrades. A
 * purchased upgrade takes precedence whenever the level meets its requirement. The Recalculate
 * methods cache damage, next-purchase damage and the next cost, and they run after each purchase,
 * load or hero change. SetUpgrades must run first, since the other methods index the upgrade
 * array.
 */
using UnityEngine;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;

public class Skill 
{
	public class SkillChangedEvent : UnityEvent { }

	public string name;
	public double baseDamage;
	public int baseCost;
	public ObscuredInt curLevel;
	public ObscuredInt curPurchasedUpgrades = 0;
	public Upgrade[] upgrades;
	public SkillChangedEvent onSkillChanged = new SkillChangedEvent();

	double calculatedDamage;
	double calculatedNextDamage;
	double calculatedLevelUpCost;

	public void SetUpgrades(Upgrade[] upgrades)
	{
		this.upgrades = upgrades;
		for (int upgradeIndex = 0; upgradeIndex < upgrades.Length; upgradeIndex++)
		{
			// Each upgrade costs three times the level cost at its required level. With base cost
			// 5 at level 10 that is floor(15 × 1.07^10) = 29, so 87.
			upgrades[upgradeIndex].cost = GetUpgradeCostForLevel(upgrades[upgradeIndex].levelRequired);
		}
		RecalculateDamage();
		RecalculateUpgradeCost();
		Heroes.onHeroesChanged.AddListener(OnHeroesChanged);
	}

	public double UpgradeCost()
	{
		return calculatedLevelUpCost;
	}

	void RecalculateUpgradeCost()
	{
		if (UpgradeAvailable())
		{
			calculatedLevelUpCost = GetUpgradeCostForLevel(curLevel);
		}
		else
		{
			// Level cost grows 7% per level: with base 5, level 1 costs floor(6 × 1.07) = 6.
			calculatedLevelUpCost = System.Math.Floor((baseCost + curLevel)*System.Math.Pow(1.07, curLevel));
		}
	}

	double GetUpgradeCostForLevel(int level)
	{
		return System.Math.Floor((baseCost + level)*System.Math.Pow(1.07, level))*3;
	}
	
	public double GetDamage()
	{
		return calculatedDamage;
	}

	public double GetNextDamage()
	{
		return calculatedNextDamage;
	}

	void RecalculateDamage()
	{
		calculatedDamage = GetDamageForLevel(curLevel, curPurchasedUpgrades);
		
		if (UpgradeAvailable())
		{
			// We will purchase an upgrade, not a level
			calculatedNextDamage = GetDamageForLevel(curLevel, curPurchasedUpgrades+1);
		}
		else
		{
			// we will purchase a level
			calculatedNextDamage = GetDamageForLevel(curLevel+1, curPurchasedUpgrades);
		}
	}

	double GetDamageForLevel(int level, int purchasedUpgrades)
	{
		// The +1 gives level 0 one damage. For example, base 1 at level 10 with one 2x upgrade
		// gives (10 + 1) × 2 = 22, plus the hero bonus, floored.
		double dmg = baseDamage*level;
		dmg++;
		
		double mult = 1;
		for (int i = 0; i < purchasedUpgrades; i++)
		{
			// Only ClickDamage mods count, and the multipliers of all purchased upgrades compound.
			if (upgrades[i].mods.ContainsKey(Upgrade.Mod.ClickDamage))
			{
				mult = mult*upgrades[i].mods[Upgrade.Mod.ClickDamage];
			}
		}
		
		dmg = dmg*mult;
		dmg += Heroes.GetExtraClickDamage();
		return System.Math.Floor(dmg);
	}

	public void BuyUpgrade()
	{
		double cost = UpgradeCost();
		if (!GoldBank.CanAfford(cost))
		{
			return;
		}
		GoldBank.RemoveGold(cost);
		if (UpgradeAvailable())
		{
			upgrades[curPurchasedUpgrades].Purchase();
			curPurchasedUpgrades++;
		}
		else
		{
			curLevel++;
		}
		// After buying, the next upgrade is flagged if the new level already qualifies for it.
		if (UpgradeAvailable())
		{
			upgrades[curPurchasedUpgrades].MakeAvailableForPurchase();
		}
		RecalculateDamage();
		RecalculateUpgradeCost();
		onSkillChanged.Invoke();
	}

	public bool UpgradeAvailable()
	{
		if (curPurchasedUpgrades >= upgrades.Length)
		{
			return false;
		}
		if (curLevel >= upgrades[curPurchasedUpgrades].levelRequired)
		{
			return true;
		}
		return false;
	}

	public Upgrade GetNextUpgrade()
	{
		if (curPurchasedUpgrades >= upgrades.Length)
		{
			return null;
		}
		return upgrades[curPurchasedUpgrades];
	}

	void OnHeroesChanged()
	{
		RecalculateDamage();
		onSkillChanged.Invoke();
	}

	public void DoTimeWarp()
	{
		curLevel = 0;
		curPurchasedUpgrades = 0;
	}

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();
		json.AddField("curLevel", (int)curLevel);
		json.AddField("curPurchasedUpgrades", (int)curPurchasedUpgrades);
		return json;
	}
	
	public void FromJson(JSONObject json)
	{
		curLevel = (int)json["curLevel"].n;
		curPurchasedUpgrades = (int)json["curPurchasedUpgrades"].n;
		// Calls Purchase on each upgrade already owned, matching what BuyUpgrade did when they
		// were bought.
		for (int i = 0; i < curPurchasedUpgrades; i++)
		{
			upgrades[i].Purchase();
		}
		if (UpgradeAvailable())
		{
			upgrades[curPurchasedUpgrades].MakeAvailableForPurchase();
		}
		RecalculateDamage();
		RecalculateUpgradeCost();
		onSkillChanged.Invoke();
	}
}
