/*
 * Exercises sound playback and its on/off setting, scene loading, debug helpers, editor text tools
 * and small UI and motion components, each test building only the objects it needs. DemoScene.Make
 * creates them and Host drives frames, seconds, pointer, key and drag input. The AudioSource here
 * records played one-shot clips in oneShots, which the sound assertions count. Objects whose
 * fields must be set before they wake are made inactive with Inactive and activated afterwards.
 * Tests that add listeners to static events remove them before asserting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TMPro.TextAlignmentOptions;
using Object = UnityEngine.Object;

public class SoundSceneUiTests : GameTest
{
    /// <summary>
    /// Names each object after its component type, so several calls may create objects with the
    /// same name.
    /// </summary>
    static T Make<T>(Transform parent = null) where T : Component => DemoScene.Make<T>(typeof(T).Name, parent);

    /// <summary>
    /// Components added to the returned object do not wake until it is activated, so their fields
    /// can be set first.
    /// </summary>
    static GameObject Inactive(string name)
    {
        GameObject go = DemoScene.Make(name, null);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void Sounds_keep_pitch_and_volume_rules_and_stay_silent_while_off()
    {
        DemoScene s = Scene();
        // src is the manager's shared source, other a separate source for the static PlaySFX
        // overloads, and catcher the source on the drop catcher.
        AudioSource src = s.sound.SoundSource, other = Make<AudioSource>(), catcher = DropCatcher.instance.GetComponent<AudioSource>();
        Host.Drag(s.backpack.slots[0].gameObject, s.backpack.slots[1].gameObject);
        Assert.Equal(s.sound.soundTheme.slotTake, src.oneShots[0]);
        // PlaySfx(true) plays the gold coin at pitch 1 with a volume between 0.2 and 0.4.
        DropCatcher.instance.PlaySfx(true);
        Assert.Equal((s.sound.soundTheme.GoldCoin, 1f), (catcher.oneShots.Last(), catcher.pitch));
        Assert.InRange(catcher.volume, 0.2f, 0.4f);
        // Once clips are set, PlaySfx(false) plays one of them at full volume.
        var clip = new AudioClip();
        DropCatcher.instance.clips = new[] { clip };
        DropCatcher.instance.PlaySfx(false);
        Assert.Equal((clip, 1f), (catcher.oneShots.Last(), catcher.volume));
        // Pitch starts at 2 so the test shows PlaySFX resetting it to 1 while taking the given
        // volume.
        other.pitch = 2;
        SoundManager.PlaySFX(other, clip, 0.5f);
        Assert.Equal((1f, 0.5f), (other.pitch, other.volume));
        // The array overload with false assigns the clip and plays it on the source rather than as
        // a one-shot.
        SoundManager.PlaySFX(other, new[] { clip }, false);
        Assert.True(other.isPlaying && other.clip == clip);
        // While src loops, only one of PlaySound and PlaySoundOneShot adds a one-shot, as the
        // count of played + 1 shows.
        src.loop = true;
        src.Play();
        int played = src.oneShots.Count;
        s.sound.PlaySound(clip, 0.3f);
        s.sound.PlaySoundOneShot(clip, 0.3f);
        Assert.Equal(played + 1, src.oneShots.Count);

        var rock = Make<AudioSource>();
        rock.clip = clip;
        // Adding AudioSourcePlayOnEnable to an active object plays the clip once right away.
        var onEnable = rock.gameObject.AddComponent<AudioSourcePlayOnEnable>();
        Assert.Single(rock.oneShots);

        // With sound off, none of the calls below records a one-shot; other keeps only the single
        // one from PlaySFX earlier.
        s.sound.SoundTurnOnOff(false);
        onEnable.Play();
        Assert.Single(rock.oneShots);
        SoundManager.PlaySFX(other, clip, 1f);
        SoundManager.PlaySFX(other);
        SoundManager.PlaySFX(other, 1f, 2f, 0f, 1f);
        SoundManager.PlaySFX(other, new[] { clip });
        s.sound.PlaySound(clip);
        s.sound.PlaySoundOneShot(clip, 1f);
        Assert.Equal((1, played + 1), (other.oneShots.Count, src.oneShots.Count));
    }

    [Fact]
    public void Sound_off_is_saved_as_SFX_raised_and_survives_a_restart()
    {
        DemoScene s = Scene();
        var heard = new List<bool>();
        SoundManager.onSoundStatusChanged.AddListener(heard.Add);
        // A looping source is playing so the test can see turning sound off stop it.
        s.sound.SoundSource.loop = true;
        s.sound.SoundSource.Play();
        s.sound.SoundTurnOnOff(false);
        SoundManager.onSoundStatusChanged.RemoveListener(heard.Add);
        // The event fires once with false, and the setting is saved as SFX = 0; the default of 1
        // would show if nothing had been saved.
        Assert.Equal((false, false, 0), (heard.Single(), s.sound.SoundSource.isPlaying, PlayerPrefs.GetInt("SFX", 1)));

        // The registered builder creates a new scene, including a new SoundManager, when "Main"
        // loads.
        Host.RegisterScene("Main", () => DemoScene.Build());
        SceneManager.LoadScene("Main");
        Host.RunFrames(1);
        // A new manager exists after the reload, and it stays silent, so the off state is read
        // back from saved data.
        Assert.NotSame(s.sound, SoundManager.Instance);
        DropCatcher.instance.PlaySfx(true);
        Assert.Empty(DropCatcher.instance.GetComponent<AudioSource>().oneShots);
    }

    [Fact]
    public void SoundVolumeDown_dims_then_raises_the_music()
    {
        AudioSource music = DemoScene.Make("Music", null, typeof(AudioSource), typeof(MusicManager)).GetComponent<AudioSource>();
        MusicManager.Instance.music = music;
        GameObject panel = DemoScene.Make("Panel", null, typeof(SoundVolumeDown));
        // For the first 2.9 s the music holds at 0.2.
        Host.RunSeconds(2.9f);
        Assert.Equal(0.2f, music.volume);
        // It then climbs, to about 0.21 after another 0.125 s and about 0.23 after a further 0.1
        // s.
        Host.RunSeconds(0.125f);
        Assert.Equal(0.21f, music.volume, 3);
        Host.RunSeconds(0.1f);
        Assert.Equal(0.23f, music.volume, 3);
        // Disabling the panel puts the music back to full volume at once.
        panel.SetActive(false);
        Assert.Equal(1f, music.volume);
    }

    [Fact]
    public void One_SceneManagger_survives_and_loads_scenes()
    {
        SceneManagger first = Make<SceneManagger>();
        // The loaded scene creates a second SceneManagger, and only the first one is left after
        // the load.
        Host.RegisterScene("Main", () => Make<SceneManagger>());
        Host.RunFrames(1);
        first.LoadLevelMain();
        Host.RunFrames(1);
        Assert.Equal(("Main", first), (Host.LastLoadedScene, Object.FindObjectsOfType<SceneManagger>().Single()));
        // This method loads the scene of the same name, as recorded by Host.
        first.LoadAppodealGDPR();
        Assert.Equal("AppodealGDPR", Host.LastLoadedScene);
    }

    [Fact]
    public void TestingScript_clears_blocks_caves_and_prefs()
    {
        DemoScene s = Scene();
        // Two blocks are spawned and given a frame to register before the clearing.
        s.SpawnBlock(new Vector3(0, 5, 0), 3);
        s.SpawnBlock(new Vector3(1, 5, 0), 2);
        Host.RunFrames(1);
        TestingScript testing = Make<TestingScript>();
        int caves = LevelManager.CaveMax;
        // Blocks leave both the static list and the scene; Open10Cages raises CaveMax by exactly
        // 10.
        testing.DestroyAllBlocks();
        testing.Open10Cages();
        Host.RunFrames(1);
        Assert.Equal((0, 0, caves + 10), (BlockMB.blocks.Count, Object.FindObjectsOfType<BlockMB>().Length, LevelManager.CaveMax));
        s.sound.SoundTurnOnOff(false);
        // Clearing player prefs turns sound back on even though it was switched off just before.
        testing.ClearPlayerPrefs();
        Assert.True(s.sound.IsOn);
    }

    /// <summary>
    /// NoInlining keeps the new object's only strong reference inside this finished call, so
    /// nothing on the test's stack holds it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static WeakReference Unused() => new WeakReference(new object());

    [Fact]
    public void Cleaner_runs_waves_counts_clicks_and_cleans_after_a_win()
    {
        GameObject go = DemoScene.Make("Cleaner", null, typeof(TextMeshProUGUI), typeof(FPSDisplay), typeof(Cleaner));
        FPSDisplay fps = go.GetComponent<FPSDisplay>();
        fps.text = go.GetComponent<TextMeshProUGUI>();
        Cleaner cleaner = go.GetComponent<Cleaner>();
        int waves = 0;
        UnityAction count = () => waves++;
        EventManager.OnNextWave.AddListener(count);
        Host.RunFrames(1);
        // Waves run for 1.1 s, then stop for 1 s, giving two OnNextWave calls in all.
        cleaner.WavesMarshup(true);
        Host.RunSeconds(1.1f);
        cleaner.WavesMarshup(false);
        Host.RunSeconds(1f);
        EventManager.OnNextWave.RemoveListener(count);
        Assert.Equal(2, waves);

        // FPS is re-enabled before each call: the first four calls leave it disabled and only the
        // fifth leaves it on.
        for (int click = 1; click <= 5; click++)
        {
            fps.enabled = true;
            cleaner.OpenTestPanel();
            Assert.Equal(click == 5, fps.enabled);
        }
        WeakReference unused = Unused();
        LevelManager.LevelStage = LevelStage.caveEnded;
        // A completed level check after the cave ends must collect garbage, which frees the object
        // from Unused.
        LevelManager.LevelCompleteCheck();
        Assert.False(unused.IsAlive);
    }

    [Fact]
    public void Editor_tools_convert_texts_with_the_nine_alignments_and_set_fonts()
    {
        // Enum.GetValues returns the nine anchors in declared order, top-left to bottom-right,
        // which matches the TMP alignment list below.
        var anchors = (TextAnchor[])Enum.GetValues(typeof(TextAnchor));
        Text[] texts = anchors.Select(a => Make<Text>()).ToArray();
        for (int i = 0; i < 9; i++)
        {
            texts[i].alignment = anchors[i]; texts[i].text = "t" + i; texts[i].fontSize = 20 + i; texts[i].color = Color.black;
        }
        // Only the first text changes vertical overflow, and only it expects word wrapping and
        // Truncate after conversion.
        texts[0].verticalOverflow = VerticalWrapMode.Overflow;
        // The Text on an inactive object is found by FindTexts, giving 10 texts, but it is not
        // converted.
        GameObject hidden = Inactive("Hidden");
        hidden.AddComponent<Text>();
        EditorUtilities tools = Make<EditorUtilities>();
        tools.tmProFontAsset = ScriptableObject.CreateInstance<TMP_FontAsset>();
        tools.FindTexts();
        Assert.Equal(10, tools.texts.Length);

        // Each active Text is replaced by a TextMeshProUGUI that keeps its text, colour and size,
        // maps its anchor and takes the chosen font.
        tools.UItoTMPro();
        var alignments = new[] { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight };
        for (int i = 0; i < 9; i++)
        {
            TextMeshProUGUI pro = texts[i].gameObject.GetComponent<TextMeshProUGUI>();
            Assert.Null(texts[i].gameObject.GetComponent<Text>());
            Assert.Equal(("t" + i, Color.black, 20f + i, alignments[i], tools.tmProFontAsset, i == 0, i == 0 ? TextOverflowModes.Truncate : TextOverflowModes.Overflow),
                (pro.text, pro.color, pro.fontSize, pro.alignment, pro.font, pro.enableWordWrapping, pro.overflowMode));
        }
        Assert.NotNull(hidden.GetComponent<Text>());

        // ChangeFont reaches a TextMeshProUGUI on an inactive object too.
        TextMeshProUGUI hiddenPro = hidden.AddComponent<TextMeshProUGUI>();
        tools.tmProFontAsset = ScriptableObject.CreateInstance<TMP_FontAsset>();
        tools.ChangeFont();
        Assert.Same(tools.tmProFontAsset, hiddenPro.font);
    }

    [Fact]
    public void ButtonExtended_repeats_while_held()
    {
        GameObject go = DemoScene.Make("Hold", null, typeof(Image), typeof(Button), typeof(ButtonExtended));
        ButtonExtended hold = go.GetComponent<ButtonExtended>();
        Image image = go.GetComponent<Image>();
        int calls = 0;
        hold.onHoldingButtonDown.AddListener(() => calls++);
        // Pressing calls once at once and shows the pressed colour.
        Host.PointerDown(go);
        Assert.Equal((1, hold.button.colors.pressedColor), (calls, image.color));
        // No repeat comes within the first 0.54 s, but by 0.98 s the held button has called 10
        // times in all.
        Host.RunSeconds(0.54f, 0.001f);
        Assert.Equal(1, calls);
        Host.RunSeconds(0.44f, 0.001f);
        Assert.Equal(10, calls);
        // Releasing stops the repeats and brings back the normal colour.
        Host.PointerUp(go);
        Host.RunSeconds(0.5f);
        Assert.Equal((10, hold.button.colors.normalColor), (calls, image.color));
    }

    [Fact]
    public void BlinkSinusoidUI_blinks_stops_and_resumes()
    {
        Image image = Make<Image>();
        BlinkSinusoidUI blink = image.gameObject.AddComponent<BlinkSinusoidUI>();
        blink.endColor = Color.black;
        Host.RunFrames(1);
        // Blinking moves toward the black end colour, so after 2.5 s the red channel is below 0.1.
        blink.StartBlink();
        Host.RunSeconds(2.5f);
        Assert.True(image.color.r < 0.1f);
        // Stop puts the starting white straight back.
        blink.Stop();
        Assert.Equal(Color.white, image.color);

        blink.StartBlink();
        // Disabling mid-blink resets the colour, and re-enabling resumes the blink.
        image.gameObject.SetActive(false);
        Assert.Equal(Color.white, image.color);
        image.gameObject.SetActive(true);
        Host.RunSeconds(1f);
        Assert.True(image.color.r < 0.9f);
        // OnRestart ends the blink and resets the colour.
        EventManager.OnRestart.Invoke();
        Assert.Equal((false, Color.white), (blink.isBlinking, image.color));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void UniversalBar_clamps_and_scales(bool vertical)
    {
        // Builds a vector along the bar's axis, so one body of asserts covers both orientations.
        Vector2 Along(float v, float across = 0) => vertical ? new Vector2(across, v) : new Vector2(v, across);
        GameObject go = Inactive("Bar");
        UniversalBar bar = go.AddComponent<UniversalBar>();
        bar.vertical = vertical;
        bar.barImage = Make<Image>(go.transform);
        bar.barImage.rectTransform.sizeDelta = Along(200, 20);
        bar.topPoint = (RectTransform)DemoScene.Make("Top", go.transform).transform;
        var heard = new List<float>();
        // The listener is added before activation, so a value sent on enable is heard too.
        bar.onValueChanged = new FloatEvent();
        bar.onValueChanged.AddListener(heard.Add);
        go.SetActive(true);
        // A 200-long bar set to 4 becomes 80 long with its top point at 80, so the full value is
        // 10: 4 / 10 × 200 = 80.
        bar.SetValue(4);
        Assert.Equal((Along(80, 20), (Vector3)Along(80)), (bar.barImage.rectTransform.sizeDelta, bar.topPoint.localPosition));
        // Adding 20 to 4 clamps at 10, filling the bar to 200.
        bar.AddValue(20);
        Assert.Equal(Along(200, 20), bar.barImage.rectTransform.sizeDelta);
        bar.SetValue(-5);
        // 0 is heard on enable, then 4, the clamped 10, and -5 clamped to 0.
        Assert.Equal(new[] { 0f, 4f, 10f, 0f }, heard);
    }

    [Fact]
    public void Grids_size_cells_from_screen_and_canvas()
    {
        // With a screen width of 540, the resizer multiplies cell size, spacing and left padding
        // by 50.
        Screen.width = 540;
        GridLayoutGroup resized = Make<GridLayoutGroup>(), split = Make<GridLayoutGroup>();
        resized.cellSize = Vector2.one; resized.spacing = Vector2.one * 0.5f; resized.padding.left = 2;
        resized.gameObject.AddComponent<GridResizer>();
        GridLayoutScript script = split.gameObject.AddComponent<GridLayoutScript>();
        script.canvas = (RectTransform)DemoScene.Make("Canvas", null).transform;
        script.canvas.sizeDelta = new Vector2(1080, 1920);
        script.col = 3; script.row = 4;
        Host.RunFrames(1);
        Assert.Equal((new Vector2(50, 50), new Vector2(25, 25), 100), (resized.cellSize, resized.spacing, resized.padding.left));
        // The canvas is split into 3 columns and 4 rows: 1080 / 3 = 360 and 1920 / 4 = 480.
        Assert.Equal(new Vector2(360, 480), split.cellSize);
    }

    [Fact]
    public void TutorialSpot_places_orders_and_tints()
    {
        GameObject root = Inactive("Tutorial"), spot = DemoScene.Make("Spot", root.transform);
        Image pulse = Make<Image>(spot.transform), bg = Make<Image>(spot.transform);
        bg.material = new Material();
        TutorialSpot tutorial = root.AddComponent<TutorialSpot>();
        tutorial.spot = spot; tutorial.animatedSpot = pulse;
        // The spot is hidden when the tutorial wakes and only shows once placed.
        root.SetActive(true);
        Assert.False(spot.activeSelf);
        tutorial.SetPos(new Vector3(3, 4, 0));
        Transform panel = DemoScene.Make("Panel", null).transform;
        DemoScene.Make("A", panel); DemoScene.Make("B", panel);
        // The spot moves under the panel at sibling index 1, between A and B.
        tutorial.SetParent(panel, 1);
        // The background tint is black with the given alpha, set on the material's _Color.
        tutorial.SetBGColor(0.5f);
        Assert.Equal((true, 1, new Vector3(3, 4, 0)), (spot.activeSelf, spot.transform.GetSiblingIndex(), spot.transform.position));
        Assert.Equal(new Color(0, 0, 0, 0.5f), bg.material.GetColor("_Color"));
    }

    [Fact]
    public void TextSpawner_text_rises_grows_and_goes()
    {
        // Spawned texts copy this static template, scale 0.5 included.
        TextSpawner.go = DemoScene.Make("Text", null, typeof(TextMesh));
        TextSpawner.go.transform.localScale = Vector3.one * 0.5f;
        TextSpawner.Spawn(new Vector3(1, 2, 0));
        Transform text = Object.FindObjectOfType<TextSpawner>().transform;
        // Half a second after spawning at y = 2 the text has risen to about 2.5 and grown to about
        // 0.55.
        Host.RunSeconds(0.5f);
        Assert.Equal(2.5f, text.position.y, 1);
        Assert.Equal(0.55f, text.localScale.x, 2);
        // By 1.1 s the text is destroyed, which Unity's bool operator on the destroyed transform
        // reports as false.
        Host.RunSeconds(0.6f);
        Assert.False(text);
    }

    [Fact]
    public void Motion_helpers_move_their_objects()
    {
        sinusoid wave = Make<sinusoid>();
        wave.moveVector = Vector3.up;
        var grass = DemoScene.Make("Grass", null, typeof(ParticleSystem), typeof(GrassAnimation)).GetComponent<ParticleSystem>();
        var particles = new ParticleSystem.Particle[2];
        // The second particle starts with rotation 1, and that start offsets its swing: sin(t + 1)
        // × 15 against sin(t) × 15.
        particles[1].rotation = 1;
        grass.SetParticles(particles, 2);
        Transform parent = DemoScene.Make("Parent", null).transform, child = DemoScene.Make("Child", parent).transform;
        child.localPosition = new Vector3(2, 2, 0);
        // The child keeps its world position at zero even though the parent moves to x = 5.
        child.gameObject.AddComponent<FixHiearachyPosition>();
        parent.position = new Vector3(5, 0, 0);
        // The shaker needs the MainCamera tag so it is found as the main camera.
        Transform cam = DemoScene.Make("Main Camera", null, typeof(Camera), typeof(Shaker)).transform;
        cam.tag = "MainCamera";
        Make<CameraShakerInvoke>();
        // Fifteen frames of 0.02 s run the helpers for 0.3 s.
        Host.RunFrames(15, 0.02f);

        // The wave follows sin(time × speed) along its up vector.
        Assert.Equal(Mathf.Sin(Time.time * wave.speed), wave.transform.localPosition.y, 4);
        grass.GetParticles(particles);
        Assert.Equal((Mathf.Sin(Time.time) * 15, Mathf.Sin(Time.time + 1) * 15), (particles[0].rotation, particles[1].rotation));
        Assert.Equal(Vector3.zero, child.position);
        // The shake swings 0.2 up and down, one cycle per second.
        Assert.Equal(0.2f * Mathf.Sin(Time.time * 2 * Mathf.PI), cam.position.y, 3);
        // After a further 0.3 s the shake is over and the camera is back at zero.
        Host.RunSeconds(0.3f);
        Assert.Equal(Vector3.zero, cam.position);
    }

    [Fact]
    public void Hide_and_destroy_helpers_act_on_time()
    {
        GameObject panel = DemoScene.Make("Panel", null);
        Make<BlackBGCloserEscapeHide>().objToHide = panel;
        DisableOnEnable hides = Make<DisableOnEnable>();
        DestroyOnEnable dies = Make<DestroyOnEnable>();
        DestroManual manual = Make<DestroManual>();
        // DestroManual.Destroy is timed; it has not removed the object after 1.8 s, but has by 2
        // s.
        manual.Destroy();
        Host.RunFrames(1);
        // DisableOnEnable hides its own object within a frame, while the panel stays visible until
        // Escape.
        Assert.Equal((true, false), (panel.activeSelf, hides.gameObject.activeSelf));
        Host.PressKey(KeyCode.Escape);
        Host.RunFrames(1);
        Assert.False(panel.activeSelf);
        Host.RunSeconds(1.8f);
        Assert.True(manual && dies);
        Host.RunSeconds(0.2f);
        // DestroyOnEnable outlives the manual destroy and is gone only after the next second.
        Assert.True(!manual && dies);
        Host.RunSeconds(1f);
        Assert.False(dies);
    }
}
