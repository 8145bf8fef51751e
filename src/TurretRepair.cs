/*
 * Restores turret health over time. Each repair cycle lasts the repairStation ability value in
 * seconds and adds one element to a repaired count kept in saved level data. Cycles continue until
 * current HP plus that count reaches the maximumHp ability value. Start credits one element per
 * minute since the last game, capped at what is missing, and then starts the repair coroutine.
 * GetRepairedElements hands the count out and resets it, and RepairFull completes it at once. HP
 * changes restart repair, and a win or loss refreshes the count label.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class TurretRepair : MonoBehaviour
{
    public static UnityEvent onRepairCompleted = new UnityEvent();

    public bool isRepairing;
    public static TurretRepair instance;

    public TextMeshProUGUI timerText, countText;
    public RectTransform bar;
    public Vector2 barStartSize;

    float timer;
    public float tick = 0.1f;


    private float repairTime
    {
        get
        {
            return AbilitiesHolder.Instance.GetValue(AbilityType.repairStation);
        }
    }
    public int MaximumHp
    {
        get
        {
            return AbilitiesHolder.Instance.GetValue(AbilityType.maximumHp);
        }
    }
    public int CurrentHP
    {
        get
        {
            return  HPBar.Instance.HP;
        }
    }
    /// <summary>
    /// Elements still missing. For example, max 10, HP 6 and 3 already repaired gives 1. It goes
    /// negative if HP rises while a count is stored, which FullRepaired still treats as done.
    /// </summary>
    public int NeedsToBeRepaired
    {
        get
        {
            return MaximumHp - CurrentHP - RepairedElements;
        }
    }
    public bool FullRepaired
    {
        get
        {
            
            return NeedsToBeRepaired <= 0;
        }
    }

    private void Awake()
    {
        //если подлечули
        HPBar.OnHpChanged.AddListener(StartRepair);
        EventManager.OnWinOrLose.AddListener(UpdateText);
    }

    void OnDestroy()
    {
        HPBar.OnHpChanged.RemoveListener(StartRepair);
        EventManager.OnWinOrLose.RemoveListener(UpdateText);
    }
    void Start()
    {
        instance = this;
        barStartSize = bar.rect.size;
        // Offline credit. With 4 missing and 7 minutes passed, this adds 4. With 2.9 minutes
        // passed, the else branch truncates to 2.
        if (ServerTime.instance.minutesPastFromLastGame > NeedsToBeRepaired)
        {
            RepairedElements += NeedsToBeRepaired;
        }
        else
        {

            RepairedElements += (int)(ServerTime.instance.minutesPastFromLastGame);
        }
        StartRepair();
        UpdateText();
        timerText.text = LanguageJson.GetString("gui.gameOver.repairInfo1");
    }

    private void UpdateText()
    {
        // With nothing repaired and HP at zero, the label shows 1/max. This matches the minimum of
        // one that GetRepairedElements hands out.
        if (RepairedElements == 0 && HPBar.Instance.HP == 0)
        {
            countText.text = $"{1}/{HPBar.Instance.MaximumHp}";
        }
        else
        {
            countText.text = $"{RepairedElements + HPBar.Instance.HP}/{HPBar.Instance.MaximumHp}";
        }


    }

    public int RepairedElements
    {
        get
        {
            return SaveLoad.LoadingData.levelData.repairingHp;
        }
        // The value is stored in the save data first, so the label refresh reads the new count.
        set
        {
            SaveLoad.LoadingData.levelData.repairingHp = value;
            UpdateText();
        }
    }

    public void RepairOneElement()
    {
        if (!FullRepaired)
        {
            RepairedElements++;
        }
    }

    /// <summary>
    /// Clears the stored count and restarts repair, because the turret is missing those elements
    /// again. A stored zero still returns 1.
    /// </summary>
    public int GetRepairedElements()
    {
        var repaired = RepairedElements;

        RepairedElements = 0;

        StartRepair();
        if (repaired == 0)
        {
            return 1;
        }

        return repaired;

    }

    public void StartRepair()
    {
        // The coroutine sets isRepairing before its first yield, so a call made during a cycle
        // does nothing.
        if (!isRepairing)
        {
            StopAllCoroutines();
            StartCoroutine(Repairing());
        }


    }

    IEnumerator Repairing()
    {
        // Each pass through this loop is one element. The check runs again after every element, so
        // a count raised elsewhere ends the loop early.
        while (!FullRepaired)
        {
            isRepairing = true;
            timer = 0;
            while (timer <= repairTime)
            {
                // Waits tick seconds of real time, ignoring time scale, and then waits for the end
                // of the frame. A cycle therefore takes somewhat longer than repairTime.
                yield return new WaitForSecondsRealtime(tick);
                yield return new WaitForEndOfFrame();
                // Fills the bar in proportion to elapsed time. For example, repairTime 5 and timer
                // 2.5 give half of the starting width.
                bar.sizeDelta = new Vector2(barStartSize.x * timer / repairTime, barStartSize.y);
                timer += tick;
                timerText.text = (repairTime - timer).ToString("0.0");
            }
            timerText.text = "0.0";
            RepairOneElement();
        }
        onRepairCompleted.Invoke();
        timerText.text = LanguageJson.GetString("gui.gameOver.repairInfo1");
        isRepairing = false;
    }

    public void RepairFull()
    {
        // Sets the count to exactly what is missing, replacing any stored count instead of adding
        // to it. For example, max 10 and HP 6 gives 4.
        RepairedElements = MaximumHp - CurrentHP;
        StopAllCoroutines();
        timerText.text = LanguageJson.GetString("gui.gameOver.repairInfo1");
        
        bar.sizeDelta = barStartSize;
        onRepairCompleted.Invoke();
        // StopAllCoroutines skipped the loop's own reset, so clearing the flag here lets the next
        // StartRepair launch a fresh coroutine.
        isRepairing = false;
        
    }
}
