/*
 * Keeps the smelter speed multiplier as an index into boosts. Each boost raises the index one step
 * and restarts a 360-second countdown shown on two fill images. When the countdown ends, the index
 * resets to the minimum, which is 2 with the subscription and 0 without. Every 5 seconds the index
 * is re-clamped and the matching effect object is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class SmelterBooster : MonoBehaviour
{
    public static SmelterBooster instance;
    int boostIndex = 0;
    public Button buttonBooster;
    public Image boosterIndicator;
    public GameObject boosterRedIndicatorObject;
    public Image boosterRedIndicator;
    public TextMeshProUGUI boostText;
    public TextMeshProUGUI textCurrent;
    public TextMeshProUGUI textNext;
    public GameObject[] vfx;
    float boosterIndicatorTime;
    float boosterDuration = 360f;//sec

    int MinBoostIndex
    {
        get
        {
            // With the subscription, index 2 is the lowest allowed, so boosts needs at least three
            // entries.
            if(Purchaser.instance.sub01hasReceipt)
            {
                return 2;
            }
            return 0;
        }
    }


    public float[] boosts;

    public int BoostIndex{
        get
        {
            return boostIndex;
        }
        set
        {
            // Example: with boosts {1, 1.5, 2, 3}, setting 5 gives index 3 and both labels show
            // x3.
            boostIndex = Mathf.Clamp(value, MinBoostIndex, boosts.Length - 1);

            textCurrent.text = "x" + boosts[BoostIndex].ToString();

            if (BoostIndex < boosts.Length - 1)
            {
                textNext.text = "x" + boosts[BoostIndex + 1].ToString();
            }
            else
            {
                // At the top step the next label repeats the current multiplier.
                textNext.text = "x" + boosts[boosts.Length - 1].ToString();
            }
        }
    }

    public float speed
    {
        get
        {
            // This is the multiplier the smelter uses; it follows the clamped index.
            return boosts[BoostIndex];
        }
    }

    void Awake()
    {
        // The label is rebuilt from localized strings. Start registers this method for language
        // changes so that it reruns.
        boostText.text = string.Format("{0} {1} {2}",LanguageJson.GetString("gui.smelter.boost"),boosterDuration.ToString(), LanguageJson.GetString("sec."));

        // Only the first instance becomes the shared one.
        if(instance == null)
        {
            instance = this;
        }
    }

    public void Start()
    {
        EventManager.OnLanguageChange.AddListener(Awake);
        // The first refresh runs after 5 seconds, then every 5 seconds.
        InvokeRepeating("UpdateIndex", 5, 5f);
        SetToZero();
    }

    void OnDestroy()
    {
        EventManager.OnLanguageChange.RemoveListener(Awake);
    }

    void UpdateIndex()
    {
        // Reassigning re-clamps against the current minimum, so a subscription gained or lost
        // mid-session takes effect here.
        BoostIndex = boostIndex;
        UpdateGUI();
    }

    void UpdateGUI()
    {
        for (int i = 0; i < vfx.Length; i++)
        {
            if(vfx[i] != null)
            {
                // Only the effect at the current index stays active; missing entries are skipped.
                vfx[i].SetActive(i == BoostIndex);
            }
        }
    }

    public void BoostSmelter()
    {
        // The running countdown is stopped first, so every boost restarts the full duration.
        StopCooling();
        BoostIndex++;
        StartCoroutine(Cooling());
    }

    public void StopCooling()
    {
        // This stops every coroutine on this component; Cooling is the only one started here.
        StopAllCoroutines();
    }

    public IEnumerator Cooling()
    {
        boosterIndicatorTime = boosterDuration;
        boosterIndicator.fillAmount = 1;

        boosterRedIndicatorObject.SetActive(true);
        boosterRedIndicator.fillAmount = boosterIndicatorTime / boosterDuration;

        while (boosterIndicatorTime > 0)
        {
            yield return new WaitForSeconds(1);
            // Ticks once per second: after the first second both fills are 359/360, about 0.997.
            boosterIndicatorTime--;
            boosterIndicator.fillAmount = boosterIndicatorTime / boosterDuration;
            boosterRedIndicator.fillAmount = boosterIndicatorTime / boosterDuration;
        }

        SetToZero();

        yield return null;
    }

    public void SetToZero()
    {
        // Only the red indicator is hidden; boosterIndicator keeps its last fill.
        boosterRedIndicatorObject.SetActive(false);
        BoostIndex = MinBoostIndex;
    }
}
