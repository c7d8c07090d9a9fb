/*
 * Shows one Skill as a row with level, DPS, cost, a buy button or an upgrade button, hover hints
 * and upgrade icons. SetSkill binds the row and subscribes it to gold, skill and button events.
 * After that, every change re-runs OnSkillChanged, which recomputes the text, the button
 * visibility and whether the buttons can be clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkill : MonoBehaviour
{
    public Text     textName;
    public Text     textDPS;
    public Text     textLevel;
    public Text		textBuyCaption;
    public Text     textBuyValue;
    public Text     textUpgradeValue;

    public Button   buyButton;
    public Button   upgradeButton;

    public UIUpgradeIconList upgradeIconList;

    public GameObject hintsGO;
    public GameObject hintNextLevelGO;
    public GameObject hintFirstLevelGO;
    public Text textHintNextDPS;
    public Text textHintDPSOnly;

    public AudioClip audioBuyLevel;
    public AudioClip audioBuyUpgrade;
    AudioSource audioSource;

    Skill           skill;

    void Start()
    {
        Heroes.onHeroesChanged.AddListener( OnHeroesChanged );
    }

    /// <summary>
    /// Call this once per row. Each call adds the listeners again, and the handlers rely on skill
    /// being set.
    /// </summary>
    public void SetSkill( Skill skill )
    {
        this.skill = skill;

        textName.text = skill.name;

        OnSkillChanged();

        buyButton       .onClick.AddListener( OnClickBuy );
        // Both buttons buy through the same handler. Only their captions and the sound differ.
        upgradeButton   .onClick.AddListener( OnClickBuy );

        GoldBank.onGoldChanged.AddListener( OnGoldChanged );
        skill.onSkillChanged.AddListener( OnSkillChanged );

        upgradeIconList.SetUpgradeData(skill.upgrades);

        audioSource = GetComponent<AudioSource>();
    }

    void OnGoldChanged()
    {
        buyButton.interactable = GoldBank.CanAfford(skill.UpgradeCost());
        upgradeButton.interactable = GoldBank.CanAfford(skill.UpgradeCost());
    }

    void OnClickBuy()
    {
        // The sound is chosen before BuyUpgrade runs, because buying changes whether an upgrade is
        // available.
        audioSource.clip = skill.UpgradeAvailable() ? audioBuyUpgrade : audioBuyLevel;
        audioSource.Play();

        skill.BuyUpgrade();
    }

    void OnSkillChanged()
    {
        buyButton.interactable          = GoldBank.CanAfford( skill.UpgradeCost() );
        upgradeButton.interactable      = GoldBank.CanAfford( skill.UpgradeCost() );

        // A skill with no next upgrade counts as maxed out, and it hides both buttons.
        bool maxedOut = ( skill.GetNextUpgrade() == null );

        // When the skill is not maxed, exactly one button shows: the upgrade button if an upgrade
        // is available, otherwise the buy/level button.
        buyButton.gameObject.SetActive(!maxedOut && !skill.UpgradeAvailable() );
        upgradeButton.gameObject.SetActive(!maxedOut && skill.UpgradeAvailable() );

        // don't show hints if skill is maxed out
        if (maxedOut)
        {
            hintsGO.SetActive(false);
        }

        textDPS.text    = "DPS " + ClickerUtils.FormatValue(skill.GetDamage());
        textLevel.text  = "LVL " + skill.curLevel.ToString("#,##0");

        textBuyCaption.text = skill.curLevel == 0 ? "BUY" : "LVL UP";

        string cost = ClickerUtils.FormatValue(skill.UpgradeCost());
        textBuyValue.text     = cost;
        textUpgradeValue.text = cost;

        string damage = ClickerUtils.FormatValue(skill.GetNextDamage());
        textHintNextDPS.text  = "\n" + damage;
        textHintDPSOnly.text  = "\n" + damage;

        // Level 0 shows the first-purchase hint. Any higher level shows the next-level hint.
        hintNextLevelGO.SetActive( skill.curLevel > 0 );
        hintFirstLevelGO.SetActive( skill.curLevel == 0 );
    }

    public void OnHoverStart()
    {
        hintsGO.SetActive(true);
    }

    public void OnHoverStop()
    {
        hintsGO.SetActive(false);
    }

    void OnHeroesChanged()
    {
        OnSkillChanged();
    }
}
