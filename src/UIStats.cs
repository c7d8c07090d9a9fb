/*
 * Fills a stats panel with rich text. It lists fixed lines for critical, achievement, hero and
 * dimension-shift values, followed by every entry from Stats. It rebuilds once at Start and then
 * every 5 seconds, but only while the canvas is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStats : MonoBehaviour
{
    public Stats stats;
    public Text textStatsList;

    Canvas canvas;

    void Awake()
    {
        canvas = GetComponent<Canvas>();
    }

    // Use this for initialization
    void Start()
    {
        // The timer starts immediately and repeats every 5 seconds. RefreshTimer skips the rebuild
        // while the canvas is hidden.
        InvokeRepeating("RefreshTimer", 0, 5);
        Refresh();
    }

    void RefreshTimer()
    {
        if (false == canvas.enabled)
            return;

        Refresh();
    }

    void Refresh()
    {
        string textStats = string.Empty;

        // The chance is a fraction shown as a percent, so 0.05 is shown as "5.00%".
        textStats += string.Format("{0}: <color=#fff>{1}%</color>", "Critical Strike Chance", (Skills.GetCriticalChance() * 100).ToString("0.00"));
        textStats += string.Format("\n{0}: <color=#fff>{1}x</color>", "Critical Strike Multiplier", (Skills.GetCriticalMultiplier()).ToString("0.00"));

        textStats += string.Format("\n{0}: <color=#fff>+{1}</color>", "Achievements Bullet Damage",  ClickerUtils.FormatValue(Achievements.GetAdditionalClickDamage()));
        textStats += string.Format("\n{0}: <color=#fff>{1}x</color>", "Achievements DPS Multiplier", (Achievements.GetDPSMultiplier()).ToString("0.00"));

        textStats += string.Format("\n{0}: <color=#fff>{1}x</color>", "United Front DPS Multiplier", (Heroes.GetUnitedFrontMultiplier()).ToString("0.00"));
        textStats += string.Format("\n{0}: <color=#fff>{1}x</color>", "Team Gold Find Multiplier", (Heroes.GetGoldFindMultiplier()).ToString("0.00"));

        // The trailing newline, together with the leading newline of each stat line, leaves a
        // blank line before the Stats list.
        textStats += string.Format("\n{0}: <color=#fff>{1} ({2}x DPS)</color>\n",   "Current Dimension Shifts", ActiveAbilities.GetDimensionShifts(), ActiveAbilities.GetDimensionShiftMultiplier().ToString("0.00"));

        foreach (Stats.Stat stat in stats.GetStats())
        {
            // Each Stats entry adds one line with its name and formatted value.
            textStats += string.Format("\n{0}: <color=#fff>{1}</color>", stat.name, ClickerUtils.FormatValue(stat.value));
        }
        textStatsList.text = textStats;
    }
}
