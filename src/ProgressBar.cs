/*
 * Shows wave progress on a UniversalBar and the count of waves left, refreshed at Start and on
 * every next-wave event.
 */
using TMPro;
using UnityEngine;

public class ProgressBar : MonoBehaviour {

    public TextMeshProUGUI LevelCounter;
    public static ProgressBar instance;
    private UniversalBar bar;

    private void Awake()
    {
        bar = GetComponent<UniversalBar>();
        EventManager.OnNextWave.AddListener(UpdateBar);
    }

    void Start () {
        UpdateBar();
	}

    private void UpdateBar()
    {
        bar.minValue = 0;
        // With StartWave 10, FinalWave 20 and WaveLevel 13, the bar runs 0 to 10 at value 3 and
        // the counter shows 7.
        bar.maxValue = LevelManager.FinalWave - LevelManager.StartWave;
        bar.SetValue(LevelManager.WaveLevel - LevelManager.StartWave);
        LevelCounter.text = (LevelManager.FinalWave - LevelManager.WaveLevel).ToString();
    }
}
