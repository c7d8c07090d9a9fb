/*
 * Shows one Upgrade as an icon with a hover hint. SetUpgradeData fills the text and subscribes to
 * the upgrade's events. The animator triggers follow the upgrade's state: "Enabled" when
 * purchased, and "Promoted" or "Highlighted" when it becomes purchasable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeIcon : MonoBehaviour
{
    public Image    imageSymbol;

    public GameObject hintGO;
    public Text     textUpgradeName;
    public Text     textUpgradeCost;
    public Text     textUpgradeDescription;
    public Text     textLevelRequired;

    Animator        animator;
    Upgrade         upgradeData;

    // Use this for initialization
    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        Refresh();
    }

    /// <summary>
    /// OnEnable runs again when the list reactivates the icon, so the animator state is re-applied
    /// after hiding.
    /// </summary>
    void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// Start and OnEnable can run before SetUpgradeData, so nothing happens until data is set. A
    /// Disabled upgrade fires no trigger.
    /// </summary>
    void Refresh()
    {
        if (upgradeData == null)
            return;

        switch (upgradeData.GetState())
        {
            case Upgrade.State.Purchased:
                animator.SetTrigger("Enabled");
                break;

            case Upgrade.State.AvailableForPurchase:

                // A purchasable upgrade that carries a Promotion mod uses the "Promoted" animation
                // instead of "Highlighted".
                if ( upgradeData.mods.ContainsKey(Upgrade.Mod.Promotion) )
                {
                    animator.SetTrigger("Promoted");
                }
                else
                {
                    animator.SetTrigger("Highlighted");
                }
                break;
        }
    }

    public void SetUpgradeData(Upgrade upgradeData)
    {
        this.upgradeData = upgradeData;
        imageSymbol.sprite          = upgradeData.sprite;

        textUpgradeName.text        = upgradeData.shortName;
        textUpgradeDescription.text = upgradeData.description;
        textUpgradeCost.text        = ClickerUtils.FormatValue( upgradeData.cost );

        // A negative levelRequired means no level is required, so the label is hidden.
        if ( upgradeData.levelRequired < 0 )
        {
            textLevelRequired.gameObject.SetActive(false);
        }
        else
        {
            textLevelRequired.text      = "LVL " + upgradeData.levelRequired.ToString("#,##0");
        }

        upgradeData.onPurchased.AddListener( OnPurchased );
        upgradeData.onAvailableForPurchase.AddListener( OnAvailableForPurchase );
        
        Refresh();
    }

    void OnPurchased()
    {
        animator.SetTrigger("Enabled");
        // Once the upgrade is bought or purchasable, the level-requirement label is no longer
        // needed.
        textLevelRequired.gameObject.SetActive(false);
    }

    void OnAvailableForPurchase()
    {
        textLevelRequired.gameObject.SetActive(false);

        if (upgradeData.mods.ContainsKey( Upgrade.Mod.Promotion ))
        {
            animator.SetTrigger("Promoted");
        }
        else
        {
            animator.SetTrigger("Highlighted");
        }
    }


    public void OnHoverStart()
    {
        hintGO.SetActive(true);
    }

    public void OnHoverStop()
    {
        hintGO.SetActive(false);
    }
}
