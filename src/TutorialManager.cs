using UnityEngine;

/// <summary>
/// Steps through TutorialState, saved in PlayerPrefs. Instance is set only while the tutorial runs;
/// at chapter1end the manager is destroyed. points[state], if set, is where the hand and spot go.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;
    public Transform[] points = new Transform[0];
    TutorialState state;

    void Awake()
    {
        state = (TutorialState)PlayerPrefs.GetInt("TutorialState", 0);
        if (state == TutorialState.chapter1end)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    void Start()
    {
        Show();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void UpState()
    {
        state++;
        PlayerPrefs.SetInt("TutorialState", (int)state);
        if (state == TutorialState.chapter1end)
        {
            Instance = null;
            Destroy(gameObject);
            return;
        }
        Show();
    }

    void Show()
    {
        HandCursor.Instance.index = (int)state;
        HandCursor.Instance.gameObject.SetActive(true);
        Transform point = (int)state < points.Length ? points[(int)state] : null;
        TutorialSpot.instance.SetActive(point != null);
        if (point != null)
        {
            HandCursor.Instance.transform.position = point.position;
            TutorialSpot.instance.SetPos(point.position);
        }
    }
}
