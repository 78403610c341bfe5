/*
 * Shows a player's stat totals on the board: each stat's icon is lit when that stat is positive,
 * and text fields show the raw numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using MideRel;

public class StatsIconsLightsUp : MonoBehaviour
{
    public GameObject attack;
    public GameObject def;
    public GameObject hp;
    public GameObject spirit;
    public GameObject glory;

    public Text hpSummary;
    public Text shieldSummary;
    public Text attackSummary;
    public Text spiritSummary;

    public void LightUpStatIcon(MideRel.Stats stats)
    {
        // All four icons are switched off first, so a stat that falls to zero or below hides its
        // icon; the glory icon is not touched here.
        attack.SetActive(false);
        def.SetActive(false);
        hp.SetActive(false);
        spirit.SetActive(false);

        if (stats.attack > 0)
            attack.SetActive(true);

        if (stats.defence > 0)
            def.SetActive(true);

        if (stats.hp > 0)
            hp.SetActive(true);

        if (stats.spirit > 0)
            spirit.SetActive(true);
    }

    public void UpdateStats(MideRel.Stats stats)
    {
        attackSummary.text = stats.attack.ToString();
        hpSummary.text = stats.hp.ToString();
        shieldSummary.text = stats.defence.ToString();
        spiritSummary.text = stats.spirit.ToString();
    }
}
