/*
 * Creates one UIUpgradeIcon per upgrade from a template and decides which icons to show. Each
 * purchase re-runs the filter. The filter hides everything before the newest purchased Promotion
 * and shows the purchased icons after it. It also shows the first unpurchased icon, so only the
 * current tier and the next buy are visible.
 */
using UnityEngine;
using System.Collections;

public class UIUpgradeIconList : MonoBehaviour
{
    public GameObject upgradeIconTemplate;
    Upgrade[] upgradeData;
    GameObject[] upgradeIconGOs;

    public void SetUpgradeData(Upgrade[] upgradeData)
    {
        this.upgradeData = upgradeData;
              
        upgradeIconGOs = new GameObject[upgradeData.Length];

        for (int i = 0; i < upgradeData.Length; ++i)
        {
            GameObject go = (GameObject)Instantiate(upgradeIconTemplate);
            go.transform.SetParent(upgradeIconTemplate.transform.parent, false);
            upgradeIconGOs[i] = go;

            // Each icon's purchase re-runs the filter over the whole list.
            upgradeData[i].onPurchased.AddListener(OnUpgradePurchased);

            UIUpgradeIcon uiUpgradeIcon = go.GetComponent<UIUpgradeIcon>();
            uiUpgradeIcon.SetUpgradeData(upgradeData[i]);
        }

        upgradeIconTemplate.SetActive(false);
        OnUpgradePurchased();
    }

    // toggling the layout group for one frame makes it apply correctly
    IEnumerator  Start()
    {
        GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().enabled = false;
        yield return 0;
        GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().enabled = true;
    }

    /// <summary>
    /// Example with no promotion, 0 and 1 purchased and 2 not: index 0 shows, 1 shows and pulls in
    /// 2, and the rest are hidden. If index 1 were a purchased Promotion, last_promo would be 2, so
    /// 0 and 1 hide and 2 shows.
    /// </summary>
    void OnUpgradePurchased()
    {
        int last_promo = 0;

        // ignore any upgrades before the last promoted upgrade
        for (int i = upgradeData.Length - 1; i >= 0; --i)
        {
            if (upgradeData[i].IsPurchased() && upgradeData[i].mods.ContainsKey(Upgrade.Mod.Promotion))
            {
                last_promo = i + 1;
                // A purchased Promotion in the last slot would make last_promo equal to the
                // length, so the bounds check skips showing an icon.
                if (last_promo < upgradeIconGOs.Length)
                    upgradeIconGOs[last_promo].SetActive(true);
                break;
            }
        }

        // then ignore all locked upgrades
        for (int i = 0; i < upgradeData.Length; ++i)
        {
            if (i < last_promo)
            {
                upgradeIconGOs[i].SetActive(false);
            }
            else if (upgradeData[i].IsPurchased() || i == last_promo)
            {
                upgradeIconGOs[i].SetActive(true);

                // also show the first upgrade that is not purchased yet
                if (i + 1 < upgradeData.Length && upgradeData[i].IsPurchased() && !upgradeData[i + 1].IsPurchased() )
                {
                    // Skipping ahead keeps the next unpurchased icon from being hidden by the else
                    // branch.
                    i++;
                    upgradeIconGOs[i].SetActive(true);
                }
            }
            else
            {
                upgradeIconGOs[i].SetActive(false);
            }

        }
    }
}
