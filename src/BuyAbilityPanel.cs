/*
 * A singleton panel that shows a CraftD's localized header and sprite, records its slot, and opens
 * after several frames once prices are initialized.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuyAbilityPanel : MonoBehaviour
{
    public static BuyAbilityPanel instance;
    public GameObject panel;
    public TextMeshProUGUI abilityName;
    public Image abilityImage;
    public Button closeButton;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        panel.SetActive(false);
    }

    public void OpenPanel(CraftD craftD)
    {
        abilityName.text = LanguageJson.GetString(craftD.header);
        abilityImage.sprite = craftD.sprite;

        // The slot is always recorded, but it is picked only while the Roulette panel is inactive
        // in the hierarchy.
        ASlots.instance.aSlot = ASlots.GetASlot(craftD);
        if (!Roulette.instance.panel.activeInHierarchy)
        {
            ASlots.instance.PickSlot(craftD);
        }
        StartCoroutine(Opening());        
    }

    /// <summary>
    /// Prices are initialized after four end-of-frame waits, and the panel is shown one frame after
    /// that.
    /// </summary>
    IEnumerator Opening()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        BuyAbilityButtonController.InitPrices();
        yield return new WaitForEndOfFrame();
        panel.SetActive(true);
    }
}
