/*
 * Tests that build the demo scene, drive it through Host by running frames or seconds and
 * simulating clicks, pointer presses and mouse moves, and then check the rage bar, the game-over
 * repair timer, the charging special attacks and the firing of a volley. The static helpers wire
 * components as the editor would. Several of them keep a GameObject inactive until its fields are
 * set, so the components' startup code sees those fields. The tests share state through singletons
 * and statics such as RageController.instance, Turret.Instance, HPBar.Instance,
 * LoadingData.levelData and LevelManager, and read that state right after an event or frame to pin
 * down the order in which things happen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SaveLoad;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class TurretTests : GameTest
{
    /// <summary>
    /// Matches the "(Clone)" suffix that Unity's Instantiate gives each copy, so the result counts
    /// the live spawned instances of one prefab, such as combo effects, combo text or balls.
    /// </summary>
    static List<GameObject> Clones(string name) =>
        Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name + "(Clone)").ToList();

    // One ball a column breaks a block of 1 hp in each column.
    static void KillBlocks(DemoScene s, params float[] xs)
    {
        foreach (float x in xs) s.SpawnBlock(new Vector3(x, 5, 0), 1);
        // A frame passes between spawning and firing, so the blocks are in place when the balls
        // leave from y 3 toward them at y 5.
        Host.RunFrames(1);
        foreach (float x in xs) s.Fire(new Vector3(x, 3, 0));
        Host.RunSeconds(1);
    }

    // The rage scene as the editor wires it: the button starts locked, its click spends the rage and opens the rageUsed hint.
    static RageController Rage()
    {
        RageController rage = RageController.instance;
        rage.activationButton.interactable = false;
        OneTimeWindow used = rage.gameObject.AddComponent<OneTimeWindow>();
        used.window = DemoScene.Make("RageHint", rage.transform);
        used.window.SetActive(false);
        // Listener order matters: ActivateRage runs before the hint opens on the same click.
        rage.activationButton.onClick.AddListener(rage.ActivateRage);
        // Whether this hint has opened decides what a restart does: Rage_OnlyAFullBarUnlocks shows
        // that a bar whose hint never opened keeps its rage.
        rage.activationButton.onClick.AddListener(used.Open);
        return rage;
    }

    [Fact]
    public void Rage_ComboFillsTheBarWhichTheButtonSpends()
    {
        DemoScene s = Scene();
        RageController rage = Rage();
        int filled = 0;
        RageController.onRageIsFilled.AddListener(() => filled++);

        // Three kills in one wave make one combo, which adds one rage point, so the saved rage
        // goes from 0 to 1.
        KillBlocks(s, -2, 0, 2);
        Assert.Equal(1, LoadingData.levelData.rage);
        Assert.Equal(BlockMB.lastDestroyedBlockPosition, Assert.Single(Clones("ComboVfx")).transform.position);
        GameObject text = Assert.Single(Clones("ComboRoot"));
        Assert.Equal("x3", text.GetComponentInChildren<TextMeshPro>().text);
        // Vector3.back * 10 puts the combo text at z minus 10, in front of the block.
        Assert.Equal(BlockMB.lastDestroyedBlockPosition + Vector3.back * 10, text.transform.position);

        // Nine more points take the rage from 1 to 10, a full bar, and onRageIsFilled fires
        // exactly once.
        for (int i = 0; i < 9; i++) rage.RageUp();
        Assert.Equal(10, LoadingData.levelData.rage);
        Assert.True(rage.blink.isBlinking);
        Assert.Equal(1, filled);
        Assert.True(rage.activationButton.interactable && rage.vfxForButton.activeSelf);

        // The click spends the whole bar: the bar and the saved rage both drop to 0 and the button
        // locks again.
        Host.Click(rage.activationButton.gameObject);
        Assert.True(rage.tankRaged && rage.turretVfx.activeSelf);
        Assert.Equal(0, rage.bar.Value);
        Assert.Equal(0, LoadingData.levelData.rage);
        Assert.False(rage.activationButton.interactable);

        // The rage lasts only until the next wave begins.
        EventManager.OnNextWave.Invoke();
        Assert.False(rage.tankRaged || rage.turretVfx.activeSelf);

        // The rage was spent and its hint was shown, so a restart clears a partial bar of 1 back
        // to 0.
        rage.RageUp();
        EventManager.OnRestart.Invoke();
        Assert.Equal(0, rage.bar.Value);
    }

    [Fact]
    public void Rage_EveryThirdKillOfAWaveIsACombo_NoComboVfxOnceFull()
    {
        DemoScene s = Scene();
        RageController rage = Rage();
        // Two kills, then a new wave, then one more kill make no combo, so a wave change resets
        // the kill count.
        KillBlocks(s, -2, 0);
        EventManager.OnNextWave.Invoke();
        KillBlocks(s, 2);
        Assert.Empty(Clones("ComboRoot"));

        for (int i = 0; i < 10; i++) rage.RageUp();
        // The count carries on within the new wave, 1 + 2 = 3, so there is a combo text. With the
        // bar already full, no combo effect spawns.
        KillBlocks(s, -2, 0);
        Assert.Single(Clones("ComboRoot"));
        Assert.Empty(Clones("ComboVfx"));
    }

    [Fact]
    public void Rage_OnlyAFullBarUnlocks_WhileReloading_UntilAShot()
    {
        Scene();
        RageController rage = Rage();
        // Nine of ten points leave the bar short, so nothing unlocks.
        for (int i = 0; i < 9; i++) rage.RageUp();
        Assert.False(rage.activationButton.interactable || rage.rageRdyToUse);

        // Outside the reloading state, filling the bar leaves the button locked. The next wave
        // unlocks it.
        Turret.Instance.turretState = TurretState.MouseSearching;
        rage.RageUp();
        Assert.False(rage.activationButton.interactable);
        EventManager.OnNextWave.Invoke();
        Assert.True(rage.activationButton.interactable && rage.rageRdyToUse);

        // A shot locks the button again but does not spend the bar.
        EventManager.OnShoot.Invoke();
        Assert.False(rage.activationButton.interactable);
        // Never spent, so the rageUsed hint was never shown: a restart keeps the rage.
        EventManager.OnRestart.Invoke();
        Assert.Equal(10, rage.bar.Value);
    }

    [Fact]
    public void Rage_SavedFullBarIsUsableAtStart()
    {
        // The saved value is set before the scene is built, so the controller reads it at startup.
        LoadingData.levelData.rage = 10;
        Scene();
        Assert.True(RageController.instance.rageRdyToUse && RageController.instance.activationButton.interactable);
    }

    // The game-over repair panel, opened after HP dropped by `damage`, `minutesAway` after the last session.
    static TurretRepair Repair(int damage, double minutesAway)
    {
        // The last session is stored in minutes since the fixed epoch in this line. Subtracting
        // minutesAway puts it that many minutes in the past.
        LoadingData.levelData.lastTimeSession = (DateTime.Now - new DateTime(2001, 1, 1)).TotalMinutes - minutesAway;
        Scene();
        HPBar.Instance.AddHp(-damage);
        GameObject go = DemoScene.Make("Repair", null);
        go.SetActive(false);
        // ServerTime is added before TurretRepair, and both start only when the object is
        // activated below.
        go.AddComponent<ServerTime>();
        TurretRepair r = go.AddComponent<TurretRepair>();
        r.timerText = DemoScene.Make<TextMeshProUGUI>("Timer", go.transform);
        r.countText = DemoScene.Make<TextMeshProUGUI>("Count", go.transform);
        r.bar = DemoScene.Make("Bar", go.transform).GetComponent<RectTransform>();
        r.bar.sizeDelta = new Vector2(100, 10);
        go.SetActive(true);
        Host.RunFrames(1);
        return r;
    }

    [Fact]
    public void Repair_MendsAPointEachRepairTimeInRealTime_AndHandsThemOver()
    {
        // HP drops from 10 to 6. One minute away credits one point, so the panel shows 6 + 1 = 7.
        TurretRepair r = Repair(4, 1);
        int completed = 0;
        TurretRepair.onRepairCompleted.AddListener(() => completed++);
        Assert.Equal(1, r.RepairedElements);
        Assert.Equal("7/10", r.countText.text);

        // With the time scale at 0, repair still progresses, so it counts real time, not game
        // time.
        Time.timeScale = 0;
        Host.RunSeconds(30, 0.1f);
        // Halfway through a 60-second step, the timer reads about 30 and the bar is about half of
        // its 100 width.
        Assert.InRange(float.Parse(r.timerText.text), 29, 31);
        Assert.InRange(r.bar.sizeDelta.x, 48, 52);
        // A total of 61 seconds completes the second point: 6 + 2 = 8.
        Host.RunSeconds(31, 0.1f);
        Assert.Equal(2, r.RepairedElements);
        Assert.Equal("8/10", r.countText.text);

        // Handing over returns the 2 points and clears repairingHp. The count falls back to 6
        // because the HP itself has not risen yet.
        Assert.Equal(2, r.GetRepairedElements());
        Assert.Equal(0, LoadingData.levelData.repairingHp);
        Assert.Equal("6/10", r.countText.text);
        // The caller applies the returned points to the HP.
        HPBar.Instance.AddHp(2);

        // RepairFull jumps to 10/10, fires onRepairCompleted once and fills the bar to its full
        // 100 width.
        r.RepairFull();
        Assert.Equal("10/10", r.countText.text);
        Assert.Equal(1, completed);
        Assert.Equal(100, r.bar.sizeDelta.x);
    }

    [Fact]
    public void Repair_OfflineMinutesCreditOnlyWhatIsMissing()
    {
        // Six hundred minutes would be worth many points, but only the 4 missing ones are
        // credited, and repair stops at 10/10.
        TurretRepair r = Repair(4, 600);
        Assert.Equal(4, r.RepairedElements);
        Assert.Equal("10/10", r.countText.text);
        Host.RunFrames(2);
        Assert.False(r.isRepairing);
        Assert.Equal(LanguageJson.GetString("gui.gameOver.repairInfo1"), r.timerText.text);
    }

    [Fact]
    public void Repair_HandsOverAtLeastOnePoint()
    {
        // Losing all 10 HP with no time away still shows 1/10 and hands over 1 point.
        TurretRepair r = Repair(10, 0);
        Assert.Equal("1/10", r.countText.text);
        Assert.Equal(1, r.GetRepairedElements());
    }

    static ChargingWeapon Weapon(AbilityType type, int queue, GameObject ball)
    {
        ChargingWeapon w = ScriptableObject.CreateInstance<ChargingWeapon>();
        w.abilityType = type; w.charginQueue = queue; w.ball = ball;
        return w;
    }

    static TurretSpecialAttackIndicator Indicator(ChargingWeapon weapon)
    {
        GameObject go = DemoScene.Make("Indicator", null);
        go.SetActive(false);
        // The Icon is child 0. The first specials test checks its visibility through GetChild(0).
        DemoScene.Make("Icon", go.transform);
        OneTimeWindow window = go.AddComponent<OneTimeWindow>();
        window.type = OneTimeWindow.WindowType.specialAttack;
        window.window = DemoScene.Make("Hint", go.transform);
        window.window.SetActive(false);
        var ind = go.AddComponent<TurretSpecialAttackIndicator>();
        ind.charginWeaponType = weapon;
        ind.text = DemoScene.Make<TextMeshProUGUI>("Waves", go.transform);
        ind.glow = DemoScene.Make("Glow", go.transform);
        ind.image = DemoScene.Make<Image>("Charged", go.transform);
        go.SetActive(true);
        return ind;
    }

    static TurretSpecialAttacks Specials(params ChargingWeapon[] weapons)
    {
        // The object stays inactive until specialAttacks is set, so the weapons are known when the
        // component starts.
        GameObject go = DemoScene.Make("Specials", null, typeof(MouseManager));
        go.SetActive(false);
        TurretSpecialAttacks t = go.AddComponent<TurretSpecialAttacks>();
        t.specialAttacks = weapons;
        go.SetActive(true);
        return t;
    }

    static void NextWave()
    {
        // The counter rises before the event fires, so listeners read the new wave count.
        LevelManager.WaveLevelsPassed++;
        EventManager.OnNextWave.Invoke();
    }

    [Fact]
    public void Specials_ChargedWeaponIsShownAimedFiredAndChargesAgainOnItsTurn()
    {
        // Setting this pref unlocks ballsCount. luckyMelting has no pref, so it stays unavailable
        // and never charges.
        PlayerPrefs.SetInt("ability" + (int)AbilityType.ballsCount, 1);
        DemoScene s = Scene();
        ChargingWeapon rock = Weapon(AbilityType.ballsCount, 0, s.ballSample);
        ChargingWeapon locked = Weapon(AbilityType.luckyMelting, 0, s.ballSample);
        // The null entry sits between the two weapons, and setup still finishes.
        TurretSpecialAttacks specials = Specials(rock, null, locked);
        TurretSpecialAttackIndicator ind = Indicator(rock);
        Host.RunFrames(1);
        Assert.True(rock.IsCharged && TurretSpecialAttacks.somethingCharged);
        Assert.False(locked.isAvailable || locked.IsCharged);
        Assert.True(ind.glow.activeSelf && ind.image.gameObject.activeSelf && ind.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(ind.oneTimeWindow.window.activeSelf);

        Turret.Instance.turretState = TurretState.MouseSearching;
        Host.SetMousePosition(new Vector3(3, 4, 0));
        Host.RunFrames(1);
        // While the turret is searching, it aims at the mouse position as it is.
        Assert.Equal(new Vector3(3, 4, 0), Turret.Instance.direction);

        int shots = 0;
        EventManager.OnShootAbility.AddListener(() => shots++);
        specials.ModulesShoot();
        Assert.Equal(1, shots);
        BulletBall ball = Assert.Single(Clones("Ball")).GetComponent<BulletBall>();
        // The ball moves along the normalised aim: (3, 4) divided by 5 gives (0.6, 0.8).
        Assert.Equal(new Vector2(0.6f, 0.8f), ball.movement.direction);
        Assert.False(rock.IsCharged || ind.glow.activeSelf);
        // After firing, the indicator counts down 6 waves. After five waves it reads 1, and the
        // sixth recharges the weapon.
        Assert.Equal("6", ind.text.text);

        for (int i = 0; i < 5; i++) NextWave();
        Assert.Equal("1", ind.text.text);
        NextWave();
        Assert.True(rock.IsCharged && ind.glow.activeSelf);
        EventManager.OnRestart.Invoke();
        Assert.False(rock.IsCharged || TurretSpecialAttacks.somethingCharged);
    }

    [Fact]
    public void Specials_ChargeOnTheirQueueTurnAndStayUntilRestart()
    {
        PlayerPrefs.SetInt("ability" + (int)AbilityType.ballsCount, 1);
        DemoScene s = Scene();
        ChargingWeapon second = Weapon(AbilityType.ballsCount, 2, s.ballSample);
        Specials(second);
        TurretSpecialAttackIndicator ind = Indicator(second);
        Host.RunFrames(1);
        var charged = new List<bool> { second.IsCharged };
        for (int i = 0; i < 2; i++) { NextWave(); charged.Add(second.IsCharged); }
        // With queue 2, the weapon is uncharged at start and after one wave, and charged after the
        // second.
        Assert.Equal(new[] { false, false, true }, charged);
        NextWave();
        Assert.True(second.IsCharged);

        EventManager.OnRestart.Invoke();
        // After a restart, two waves no longer charge the weapon, and the indicator reads 3.
        for (int i = 0; i < 2; i++) NextWave();
        Assert.False(second.IsCharged);
        Assert.Equal("3", ind.text.text);
    }

    [Fact]
    public void Specials_ShootingStartSkipsTheChargeCheck_NoAimWhileReloading()
    {
        PlayerPrefs.SetInt("ability" + (int)AbilityType.ballsCount, 1);
        DemoScene s = Scene();
        // When the level starts mid-shot, the first-frame charge check is skipped.
        LoadingData.levelData.isShooting = true;
        ChargingWeapon rock = Weapon(AbilityType.ballsCount, 0, s.ballSample);
        Specials(rock);
        Host.RunFrames(1);
        Assert.False(rock.IsCharged);

        rock.IsCharged = true;
        Host.SetMousePosition(new Vector3(-3, 4, 0));
        Host.RunFrames(1);
        // In the default state, a mouse move does not change the aim, so the direction stays
        // straight up.
        Assert.Equal(Vector3.up, Turret.Instance.direction);
    }

    [Fact]
    public void Volley_PressAimRelease_FiresBallsCount_TheirReturnBringsTheNextWave()
    {
        PlayerPrefs.SetInt("ability" + (int)AbilityType.ballsCount, 1);
        DemoScene s = Scene();
        // The faster ball sample lets the volley come back within the three seconds run below.
        s.ballSample.GetComponent<BounceMovement>().speed = 20;
        RageController.instance.activationButton.interactable = true;
        LevelManager.FinalWave = 2;
        GameObject field = Turret.Instance.gameObject;
        Host.PointerDown(field);
        Host.SetMousePosition(new Vector3(3, 4, 0));
        Host.RunFrames(1);
        // Pressing, moving and releasing fire one volley of two balls, each along (0.6, 0.8).
        // Firing sets isShooting and locks the rage button.
        Host.PointerUp(field);
        Assert.Equal(new[] { new Vector2(0.6f, 0.8f), new Vector2(0.6f, 0.8f) },
            Clones("Ball").Select(b => b.GetComponent<BulletBall>().movement.direction));
        Assert.True(LoadingData.levelData.isShooting);
        Assert.False(RageController.instance.activationButton.interactable);

        // A press while the volley is in flight fires nothing.
        Host.PointerDown(field);
        Host.PointerUp(field);
        Assert.Equal(2, Clones("Ball").Count);

        // A combo in flight fills the bar, but the button unlocks only once the balls are back.
        for (int i = 0; i < 9; i++) RageController.instance.RageUp();
        // Three Combo calls make one combo, which brings the rage from 9 to 10.
        for (int i = 0; i < 3; i++) RageController.instance.Combo();
        Host.RunFrames(1);
        Assert.NotEmpty(Ball.balls);
        Assert.Equal(10, LoadingData.levelData.rage);
        // A full bar while Ball.balls is not empty leaves the button locked and rage not ready.
        Assert.False(RageController.instance.activationButton.interactable || RageController.instance.rageRdyToUse);

        Host.RunSeconds(3);
        Assert.Empty(Ball.balls);
        Assert.True(RageController.instance.activationButton.interactable && RageController.instance.rageRdyToUse);
        Assert.Equal(TurretState.reloading, Turret.Instance.turretState);
        // The balls' return starts the next wave: WaveLevel 2 with one wave passed. This reaches
        // FinalWave 2, so the stage becomes caveEnded and shooting ends.
        Assert.Equal((2, 1, false, LevelStage.caveEnded),
            (LevelManager.WaveLevel, LevelManager.WaveLevelsPassed, LoadingData.levelData.isShooting, LevelManager.LevelStage));
    }
}
