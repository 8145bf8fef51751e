/*
 * A button that opens one of two hard-coded web pages, chosen by isIceStorm, and grants a one-time
 * reward of 25 tools. Whether the reward was taken is stored in saved rewards slot 2 or 3, chosen
 * by the same flag. Each click opens the page, pays only if the reward is unclaimed, and then
 * refreshes the indicator.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class TwitterSubscribeButton : MonoBehaviour
{

    public GameObject ownedIndicator;
    public bool isIceStorm = true;

    public string twitterPath
    {
        get
        {
            if(isIceStorm)
            {
                return "https://twitter.com/IceStormGame";
            }
            return "https://twitter.com/belrenor";
        }
    }
    public bool Owned
    {
        get
        {
            if (isIceStorm)
            {
                return SaveLoad.LoadingData.rewards[2];
            }
            return SaveLoad.LoadingData.rewards[3];
        }
        set
        {
            if (isIceStorm)
            {
                SaveLoad.LoadingData.rewards[2] = value;
            }
            else
            {
                SaveLoad.LoadingData.rewards[3] = value;
            }
        }
    }

    private void Awake()
    {
        // Adds a Button if one is still missing before subscribing the click handler.
        if(GetComponent<Button>() == null)
        {
            gameObject.AddComponent<Button>();
        }
        GetComponent<Button>().onClick.AddListener(OnButtonClick);
    }

    private void OnEnable()
    {
        // The indicator is visible while the reward is still unclaimed.
        ownedIndicator.SetActive(!Owned);
    }

    public void OnButtonClick()
    {
        Application.OpenURL(twitterPath);
        if (!Owned)
        {
            ToolsCounter.Tools += 25;
            Owned = true;
        }
        OnEnable();
    }
}
