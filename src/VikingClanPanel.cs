/*
 * Shows one viking type with up to two avatars, plus the name and description of the first
 * definition assigned. AssignViking fills it, Clean hides and resets it, and UpdateLocalization
 * rewrites the texts from the stored definition.
 */
using UnityEngine;
using UnityEngine.UI;

public class VikingClanPanel : MonoBehaviour
{
    public VikingTypes type;
    public Image Avatar1;
    public Image Avatar2;
    public Text vikingName;
    public Text descr;
    private VikingDefinition currentDef;
    // Use this for initialization
    void Start()
    {

    }

    public void AssignViking(VikingDefinition vikingDef)
    {
        // The panel is activated before the check because activeInHierarchy reports false for any
        // child of an inactive object.
        gameObject.SetActive(true);
        if (!Avatar1.gameObject.activeInHierarchy)
        {
            currentDef = vikingDef;
            type = vikingDef.Type;
            vikingName.text = vikingDef.TranslatedName;
            descr.text = vikingDef.Description;
            Avatar1.gameObject.SetActive(true);
            Avatar1.sprite = vikingDef.Avatar;
        }
        else
        {
            // Later calls only swap the second avatar's sprite, leaving the name, description,
            // type and stored definition from the first call.
            Avatar2.gameObject.SetActive(true);
            Avatar2.sprite = vikingDef.Avatar;
        }
    }

    public void Clean()
    {
        gameObject.SetActive(false);
        type = VikingTypes.INVALID;
        Avatar1.gameObject.SetActive(false);
        Avatar2.gameObject.SetActive(false);
    }


    public void UpdateLocalization()
    {
        //This method is only needed for heroPanels that are embed in RoguliteWorldSelection
        if (Avatar1 == null)
            return;
        // A hidden first avatar means nothing has been assigned since Clean, so there is no text
        // to refresh.
        if (!Avatar1.gameObject.activeInHierarchy)
            return;
        if (currentDef == null)
            return;
        vikingName.text = currentDef.TranslatedName;
        descr.text = currentDef.Description;
    }
}
