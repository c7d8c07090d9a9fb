/*
 * Builds one UISkill row per skill from a template and keeps the total click-damage text current.
 * It refreshes that total whenever any skill or the heroes change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISkillList : MonoBehaviour
{
    public GameObject skillTemplate;

    public Skills playerUpgrades;

    public Text textTotalPlayerDPS;

  void Start()
    {
        // Instantiate templates
        for (int i = 0; i < playerUpgrades.skills.Length; ++i)
        {
            GameObject skillGO  = (GameObject)Instantiate(skillTemplate);
            skillGO.transform.SetParent(skillTemplate.transform.parent, false);
            // Rows stack downward 60 units apart from the template, so row 2 sits 120 units below
            // it.
            skillGO.transform.localPosition = skillTemplate.transform.localPosition + new Vector3(0, i * -60, 0);

            UISkill uiSkill = skillGO.GetComponent<UISkill>();
            uiSkill.SetSkill( playerUpgrades.skills[i] );

            playerUpgrades.skills[i].onSkillChanged.AddListener( OnSkillChanged );
        }

        // The template is hidden once it is cloned, so it only serves as a source.
        skillTemplate.SetActive(false);

        // This fills the total once, before any skill event has fired.
        OnSkillChanged();

        Heroes.onHeroesChanged.AddListener(OnHeroesChanged);
    }

    void OnSkillChanged()
    {
        textTotalPlayerDPS.text = ClickerUtils.FormatValue( Skills.GetClickDamage(false) );
    }
    void OnHeroesChanged()
    {
        OnSkillChanged();
    }
}
