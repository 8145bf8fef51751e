/*
 * Frees memory by unloading unused Resources assets, and also forces a garbage collection when the
 * win-or-lose event fires. It can also raise next-wave events repeatedly while toggled on.
 */
using System;
using UnityEngine;

public class Cleaner : MonoBehaviour
{

    public GameObject testingPanel;
    public GameObject testingPanelGame;

    int clicksCount = 1; // start from 1, cause 1 click is spare click

    FPSDisplay fps;

    public void OpenTestPanel()
    {

        if (clicksCount % 5 == 0)
        {
        }
        else
        {
            clicksCount++;
            fps.enabled = false;
        }
    }
    void Start()
    {
        EventManager.OnWinOrLose.AddListener(CleanOnLose);

        fps = GetComponent<FPSDisplay>();
    }

    public void Clean()
    {
        Resources.UnloadUnusedAssets();
    }


    public void CleanOnLose()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect(); // очищуєм оперативку (щоб флеш не пролопався нікуди)
    }

    public void WavesMarshup(bool value)
    {
        if (value)
        {
            // The first NextWave fires after 0.5 s, then every 0.5 s until WavesMarshup(false)
            // cancels all Invoke calls on this behaviour.
            InvokeRepeating("NextWave", 0.5f, 0.5f);
        }
        else
        {
            CancelInvoke();
        }
    }

    void NextWave()
    {
        EventManager.OnNextWave.Invoke();
    }


}
