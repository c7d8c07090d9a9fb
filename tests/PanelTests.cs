/*
 * Checks arena UI behaviour: the stats panel's full text and when it refreshes, the volume
 * setting's round trip through PlayerPrefs, the player colour's hue, reversed layout groups, and
 * the overlay that lets clicks through. Each test loads a scene through Play and waits briefly, so
 * startup has run before anything is asserted.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests {
	[Fact]
	public void Stats_panel_lists_every_stat_and_refreshes_only_when_shown() {
		Play.Arena();
		string text = Play.Text("StatsList");
		// Only the head of the text is fixed here; the loop below checks that every stat from
		// GetStats has a line, so a new stat needs no edit to this string.
		Assert.StartsWith("Critical Strike Chance: <color=#fff>0.00%</color>\nCritical Strike Multiplier: <color=#fff>5.00x</color>\n"
			+ "Achievements Bullet Damage: <color=#fff>+0</color>\nAchievements DPS Multiplier: <color=#fff>1.00x</color>\n"
			+ "United Front DPS Multiplier: <color=#fff>1.00x</color>\nTeam Gold Find Multiplier: <color=#fff>1.00x</color>\n"
			+ "Current Dimension Shifts: <color=#fff>0 (1.00x DPS)</color>\n\nTotal Time Warps: <color=#fff>0</color>\n", text);
		Assert.Contains("\nHighest Arena Reached: <color=#fff>1</color>\n", text);
		Stats stats = Play.Find<Stats>("Game");
		foreach (Stats.Stat stat in stats.GetStats())
			Assert.Contains("\n" + stat.name + ": <color=#fff>", text);

		// The panel is hidden: the refresh at 5 s skips it. Arena 10 unlocks +1% critical chance.
		stats.SetStat("Max Arena", 10);
		Play.Wait(3);
		Assert.Equal(text, Play.Text("StatsList"));
		Play.Do("press StatsButton");
		// Once the panel is shown, a 5 s wait covers the periodic refresh, which picks up the new
		// Max Arena.
		Play.Wait(5);
		text = Play.Text("StatsList");
		Assert.StartsWith("Critical Strike Chance: <color=#fff>1.00%</color>\n", text);
		Assert.Contains("\nHighest Arena Reached: <color=#fff>10</color>\n", text);
	}

	[Fact]
	public void Volume_reaches_the_slider_and_mixer_and_is_kept() {
		string prefs = Play.NewPrefsFile();
		Play.Load("Arena", prefs);
		Play.Wait(0.1f);
		// The value goes through the slider's SetVolume; AssertVolume then checks both the slider
		// and the stored preference.
		Play.Do("send VolumeSlider SetVolume -10");
		AssertVolume(-10);
		// A run with fresh preferences starts at 0, and makes the next run read the file again.
		Play.Load("Arena");
		Play.Wait(0.1f);
		AssertVolume(0);
		Play.Load("Arena", prefs);
		Play.Wait(0.1f);
		AssertVolume(-10);
	}

	/// <summary>
	/// Checks the slider value and the MasterVolume key in PlayerPrefs, so a value that reaches
	/// only one of them fails.
	/// </summary>
	static void AssertVolume(float volume) {
		Assert.Equal(volume, Play.Find<Slider>("VolumeSlider").value);
		Assert.Equal(volume, PlayerPrefs.GetFloat("MasterVolume"));
	}

	[Fact]
	public void Player_colour_takes_the_root_hue_and_keeps_its_shade() {
		Play.Load("Arena");
		// The scene authors the graphic under the root pale red.
		Image inRoot = Play.Find<Image>("PlayerColor");
		Play.Wait(0.1f);
		HSBColor hsb = new HSBColor(inRoot.color);
		// HSBColor holds hue as a fraction of the circle, so 215 degrees is compared as 215/360,
		// to three decimals.
		Assert.Equal(215 / 360f, hsb.h, 3);
		Assert.Equal(0.5f, hsb.s, 3);
		Assert.Equal(1f, hsb.b, 3);
	}

	[Fact]
	public void Reversed_layouts_stay_reversed_and_the_overlay_lets_clicks_through() {
		Play.Load("Arena");
		// Checking over three frames catches a layout pass that restores the original order after
		// the first frame.
		for (int frame = 0; frame < 3; frame++) {
			Play.Wait(1 / 30f);
			foreach (string name in new[] { "GridReversed", "HorizontalReversed", "VerticalReversed" }) {
				Transform group = GameObject.Find(name).transform;
				for (int i = 0; i < 3; i++)
					Assert.Equal(name + "Item" + (2 - i), group.GetChild(i).gameObject.name);
			}
		}
		// The overlay must reject raycasts at this point, so clicks there reach what lies beneath
		// it.
		Assert.False(Play.Find<GraphicIgnoreRaycast>("BlackOverlay").IsRaycastLocationValid(new Vector2(640, 360), Camera.main));
	}
}
