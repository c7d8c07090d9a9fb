/*
 * Holds the skills list, here one Click Pistol skill built with six upgrades in Awake. Static
 * helpers combine its damage with achievement, hero and active-ability bonuses into the per-click
 * damage and the critical roll. Save data is a Skills array whose entries match skills by
 * position.
 */
using UnityEngine;

public class Skills : MonoBehaviour 
{
	public Sprite spriteFirePower;
	public Skill[] skills;

	static Skills instance;

	public static double GetClickDamage(bool isCritical)
	{
		double dmg = instance.skills[0].GetDamage();
		dmg += Achievements.GetAdditionalClickDamage();
		if (isCritical)
		{
			// Critical damage also multiplies the achievement bonus, since that bonus was added
			// first.
			dmg *= GetCriticalMultiplier();
		}
		if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.ExplosiveShots))
		{
			// ExplosiveShots triples the total after any critical multiplier.
			dmg *= 3;
		}
		return dmg;
	}
	
	public static double GetCriticalMultiplier()
	{
		double mult = Heroes.GetCriticalMultiplier();
		if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.Overcharged))
		{
			// Overcharged adds 5 to the multiplier rather than scaling it.
			mult += 5;
		}
		return mult;
	}
	
	public static bool GetIsCritical()
	{
		float critChance = GetCriticalChance();
		return (Random.value < critChance);
	}
	
	public static float GetCriticalChance()
	{
		float chance = Heroes.GetCriticalChance();
		chance += (float)Achievements.GetAdditionalCriticalChance();
		if (ActiveAbilities.IsAbilityActive(ActiveAbilities.AbilityType.AugmentedAim))
		{
			// For example, 0.1 from heroes plus 0.02 from achievements becomes 0.18.
			chance *= 1.5f;
		}
		return chance;
	}

	void Awake()
	{
		instance = this;
		skills = new Skill[1];
		
		// Click Pistol
		skills[0] = new Skill();
		skills[0].name = "Click Pistol";
		skills[0].baseDamage = 1;
		skills[0].baseCost = 5;
		Skill s = skills[0];
		s.SetUpgrades(new Upgrade[]{ 
			new Upgrade (10, "Fire Power", "2x Click Pistol Damage", spriteFirePower, new Upgrade.Mods { {Upgrade.Mod.ClickDamage, 2}}),
			new Upgrade (25, "Fire Power", "2x Click Pistol Damage", spriteFirePower, new Upgrade.Mods { {Upgrade.Mod.ClickDamage, 2}}),
			new Upgrade (50, "Fire Power", "2x Click Pistol Damage", spriteFirePower, new Upgrade.Mods { {Upgrade.Mod.ClickDamage, 2}}),
			new Upgrade (75, "Fire Power", "2x Click Pistol Damage", spriteFirePower, new Upgrade.Mods { {Upgrade.Mod.ClickDamage, 2}}),
			new Upgrade (100, "Fire Power", "3x Click Pistol Damage", spriteFirePower, new Upgrade.Mods { {Upgrade.Mod.ClickDamage, 3}}),
			new Upgrade (125, "Fire Power", "3x Click Pistol Damage", spriteFirePower, new Upgrade.Mods { {Upgrade.Mod.ClickDamage, 3}}),
		});
	}

	public static Skill GetClickPistolSkill()
	{
		return instance.skills[0];
	}

	public static void DoTimeWarp()
	{
		instance.skills[0].DoTimeWarp();
	}

	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();
		JSONObject skillsJson = new JSONObject(JSONObject.Type.ARRAY);
		json.AddField("Skills", skillsJson);
		foreach(Skill skill in skills)
		{
			skillsJson.Add(skill.ToJson());
		}
		return json;
	}
	
	public void FromJson(JSONObject json)
	{
		if (!json.HasField("Skills"))
		{
			return;
		}
		JSONObject skillsJson = json["Skills"];
		for (int i = 0; i < skills.Length; i++)
		{
			// Entries are matched by index, so the saved array needs at least as many entries as
			// skills.
			skills[i].FromJson(skillsJson[i]);
		}
	}

}
