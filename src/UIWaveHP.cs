/*
 * Shows the current arena's remaining HP, and the boss timer in boss arenas, as text and scrollbar
 * fills. Visibility changes on each new arena, and the numbers update every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWaveHP : MonoBehaviour
{
    public Text     textArenaName;
    public Text     textWaveHP;
    public Text     textBossTime;
    public Scrollbar scrollbarHP;
    public Scrollbar scrollbarBossTime;

    // Use this for initialization
    void Start()
    {
        Arena.onNextArena.AddListener( OnNextArena );
		OnNextArena();
	}

    void OnNextArena()
    {
        // Outside boss arenas, the timer widgets are hidden but Update still writes to them.
        scrollbarBossTime.gameObject.SetActive(Arena.IsBossArena());
        textBossTime.gameObject.SetActive(Arena.IsBossArena());
    }

	void Update ()
    {
        double remainingArenaHP = Arena.RemainingArenaHP();
        textWaveHP.text = ClickerUtils.FormatValue(remainingArenaHP) + " HP";
        // The bar fill is the remaining fraction, so 250 HP left of 1000 gives 0.25.
        scrollbarHP.size = (float)(remainingArenaHP / Arena.TotalArenaHP());

        float bossTimeRemaining = Arena.GetBossTimeRemaining();
        textBossTime.text = ClickerUtils.FormatSeconds(bossTimeRemaining);
        // The boss bar shrinks the same way: 15 seconds left of 30 gives 0.5.
        scrollbarBossTime.size = bossTimeRemaining / Arena.GetBossTimeTotal();
    }
}
