/*
 * Walks the click pistol skill from level 0 to level 10 and through its first upgrade, checking
 * the buy caption, the click damage text, the gold spent, and which upgrade icons are shown and
 * how they are animated.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests {
	[Fact]
	public void Click_pistol_levels_then_upgrades_with_its_row_and_icons() {
		Play.Arena();
		// With no gold, the press changes nothing: the level stays 0 and the caption stays BUY.
		Play.Do("press BuySkill");
		Assert.Equal("LVL 0", Play.Text("SkillLevel"));
		Assert.Equal("BUY", Play.Text("BuySkillCaption"));

		// 5 gold buys level 1 exactly, leaving 0, and click damage becomes 2.
		GoldBank.AddGold(5);
		Play.Do("press BuySkill");
		Assert.Equal("LVL 1", Play.Text("SkillLevel"));
		Assert.Equal("LVL UP", Play.Text("BuySkillCaption"));
		Assert.Equal("2", Play.Text("TotalClickDamage"));
		Assert.Equal(0, GoldBank.TotalGold());

		// The first child is the template, hidden; the icons follow it in upgrade order.
		Transform iconList = Play.Find<Transform>("UpgradeIcons");
		GameObject[] icons = Enumerable.Range(1, iconList.childCount - 1).Select(i => iconList.GetChild(i).gameObject).ToArray();
		bool[] Shown() => icons.Select(i => i.activeSelf).ToArray();
		Assert.Equal(new[] { true, false, false, false, false, false }, Shown());

		GoldBank.AddGold(1000);
		for (int i = 1; i < 10; i++)
			Play.Do("press BuySkill");
		// At level 10 the buy button disappears and the upgrade is offered in its place.
		Assert.Null(GameObject.Find("BuySkill"));
		// Level 10 costs floor(15 * 1.07^10) = 29; its upgrade three times that.
		Assert.Equal("87", Play.Text("UpgradeValue"));
		Assert.Equal("11", Play.Text("TotalClickDamage"));
		Assert.Equal("Highlighted", icons[0].GetComponent<Animator>().lastTrigger);

		Play.Do("press UpgradeSkill");
		// The upgrade doubles click damage from 11 to 22, brings back the level-up caption and
		// shows the second icon.
		Assert.Equal("22", Play.Text("TotalClickDamage"));
		Assert.Equal("DPS 22", Play.Text("SkillDPS"));
		Assert.Equal("LVL UP", Play.Text("BuySkillCaption"));
		Assert.Equal("Enabled", icons[0].GetComponent<Animator>().lastTrigger);
		Assert.Equal(new[] { true, true, false, false, false, false }, Shown());
	}
}
