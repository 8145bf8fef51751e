/*
 * Exercises block kills, drops and the backpack, special balls, power-ups and wave-driven movement
 * in a demo scene built anew for each test, stepping time with RunFrames and RunSeconds and
 * checking results through scene searches, counters and component fields. Helpers spawn blocks,
 * build ball and power-up prefabs on the fly, and add an ability tree that the special balls read.
 * Instantiated copies are recognized by the "(Clone)" suffix that Instantiate gives each copied
 * root. Several tests keep an object inactive while setting up its components, because adding a
 * component to an active object runs its Awake and OnEnable at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SolidThingBreakable;
using static UnityEngine.Host;
using Object = UnityEngine.Object;

public class BlockDropBallTests : GameTest
{
    readonly DemoScene s;
    /// <summary>
    /// xUnit builds a new instance of the class for every test, so each test gets its own scene.
    /// </summary>
    public BlockDropBallTests() { s = Scene(); }

    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    /// <summary>
    /// Only active objects are searched, since FindObjectsOfType is called without includeInactive,
    /// so destroyed copies drop out of the count.
    /// </summary>
    static int Clones(string name) => All<Transform>().Count(t => t.name == name + "(Clone)");
    /// <summary>
    /// Sums item counts over every backpack slot holding the given drop kind, giving 0 when no slot
    /// does.
    /// </summary>
    int Count(DropD d) => s.backpack.slots.Where(x => x.item.dropD == d).Sum(x => x.item.count);
    static void Wave() => EventManager.OnNextWave.Invoke();

    BlockMB Block(float x, float y, int hp)
    {
        BlockMB b = s.SpawnBlock(new Vector3(x, y, 0), hp);
        // One frame runs before the block is handed back, so tests start from a block that has
        // already been through a frame.
        RunFrames(1);
        return b;
    }

    // A ball prefab on layer 1 whose movers look at layer 0 (blocks).
    GameObject Sample(string name, params Type[] types)
    {
        GameObject g = DemoScene.Make(name, s.prefabs.transform, types);
        g.layer = 1;
        foreach (Movement m in g.GetComponents<Movement>()) m.mask = 1;
        return g;
    }

    static T Launch<T>(GameObject sample, float x = 0) where T : Ball =>
        Object.Instantiate(sample, new Vector3(x, 3, 0), Quaternion.identity).GetComponent<T>();

    // The special balls read abilities the demo tree lacks: a tree with them takes over.
    static void Abilities()
    {
        GameObject tree = new GameObject("Tree");
        // Each slot gets a single level; the rock ball damage of 3 and the magic ball damage of 4
        // asserted in later tests match the values given here.
        foreach (var (type, value) in new[] { (AbilityType.ballsSpeed, 0), (AbilityType.swarmBall, 2), (AbilityType.rockBall, 3), (AbilityType.magicBall, 4) })
            DemoScene.Make<AbilitieTreeSlot>(type.ToString(), tree.transform).craftDLevels = DemoScene.Ability(type, new[] { value });
        tree.AddComponent<ASlots>();
    }

    static T PowerUp<T>(float x, float y, int hp = 0) where T : PowerUp
    {
        T p = DemoScene.Make("PowerUp", null, typeof(BoxCollider2D), typeof(T)).GetComponent<T>();
        p.GetComponent<BoxCollider2D>().isTrigger = true;
        p.transform.position = new Vector3(x, y, 0);
        p.hp = hp;
        // The death effect is named PowerVfx so that Clones can count the power-ups that broke.
        p.vfxDie = DemoScene.Make("PowerVfx", null);
        return p;
    }

    [Fact]
    public void BallBreaksBlockAndDropsReachBackpack()
    {
        int ore = Count(s.ironOre), gold = GoldCounter.Gold;
        BlockMB block = Block(0, 5, 1);
        s.Fire(new Vector3(0, 3, 0));
        RunSeconds(0.5f);
        // A destroyed block compares equal to null through the Object equality operator, so this
        // checks that the hit destroyed it.
        Assert.True(block == null);
        Assert.Equal(3, All<Drop>().Length);
        // The farmed counter reads 49 after one kill here and 47 after three kills in
        // EachKillTypeHasItsOutcome, so each kill lowers it by one from the scene's starting
        // value.
        Assert.Equal(49, BlockMB.blocksFarmed);
        Assert.Equal(ore + 1, Count(s.ironOre));
        Assert.Equal(gold + 1, GoldCounter.Gold);
        Backpack.GatherResourcesFromPlayground();
        // The ore count already rose at the kill and stays the same after gathering, while every
        // drop leaves the playground.
        RunSeconds(4);
        Assert.Empty(All<Drop>());
        Assert.Equal(ore + 1, Count(s.ironOre));
        Assert.Contains(SoundManager.SoundTheme.GoldCoin, DropCatcher.instance.GetComponent<AudioSource>().oneShots);
    }

    [Fact]
    public void SetBlockDAndHpStageSprites()
    {
        Sprite[] head = s.blockD.graphic.headSprites, body = s.blockD.graphic.bodySprites;
        // Stages 1 to 3 get new sprites of their own; stage 0 keeps the scene's.
        for (int i = 1; i < 4; i++) { head[i] = new Sprite(); body[i] = new Sprite(); }
        s.blockD.ores = new[] { new Sprite() };
        s.blockD.count = 3;
        BlockMB b = Block(0, 5, 8);
        Assert.Same(head[0], b.sprites.Head.sprite);
        Assert.NotNull(b.colliderObj.GetComponent<BoxCollider2D>());
        // A BlockD count of 3 gives three ore children.
        Assert.Equal(3, b.ores.transform.childCount);
        for (int stage = 1; stage < 4; stage++)
        {
            // With hp 8, each hit of 2 moves one stage: 6 gives stage 1, 4 stage 2 and 2 stage 3,
            // which leaves the "2" checked below.
            b.TakeDamage(2);
            Assert.Same(head[stage], b.sprites.Head.sprite);
            Assert.Same(body[stage], b.sprites.Body.sprite);
        }
        Assert.Equal("2", b.textHp.text);

        // Without a BlockD or its graphic the block keeps the wave level as its hp.
        BlockD bare = ScriptableObject.CreateInstance<BlockD>();
        bare.graphic = null;
        LevelManager.WaveLevel = 3;
        foreach (BlockD none in new[] { null, bare })
        {
            b.SetBlockD(none, 8);
            Assert.Equal(3, b.initialHp);
        }
    }

    [Fact]
    public void EachKillTypeHasItsOutcome()
    {
        for (int i = 0; i < 3; i++) Block(i, 5, 1).TakeDamage(1, DamageType.ball);
        // Each ball kill leaves 3 drops, so three kills give 9.
        Assert.Equal(9, All<Drop>().Length);
        Assert.Equal(47, BlockMB.blocksFarmed);
        Assert.Equal(1, Clones("ComboVfx"));

        Block(0, 6, 1).TakeDamage(1, DamageType.goldBall);
        // A gold ball kill adds 6 drops, twice the 3 of an ordinary kill.
        Assert.Equal(15, All<Drop>().Length);
        Assert.Equal(1, Clones("GoldenVfx"));

        FarmsController.instance.farms.SetActive(false);
        SaveLoad.LoadingData.levelData.tasterWave = 1;
        // With the farms hidden and tasterWave set, this kill shows the farms again and puts the
        // farmed counter at 50.
        Block(0, 8, 1).TakeDamage(1);
        Assert.True(FarmsController.instance.farms.activeSelf);
        Assert.Equal(50, BlockMB.blocksFarmed);

        int drops = All<Drop>().Length;
        s.blockD.dropsMultiplier = 0;
        for (int i = 0; i < 40; i++) Block(0, 9, 1).TakeDamage(1, DamageType.magic);
        // Only a range is checked: with a drops multiplier of 0, the 40 magic kills together must
        // still leave between 1 and 12 new drops.
        Assert.InRange(All<Drop>().Length - drops, 1, 12);
    }

    [Theory]
    [InlineData(3, 1, 5, 3)] // several kinds: each once per multiplier
    [InlineData(1, 2, 3, 6)] // one kind: repeated by its drop count
    [InlineData(3, 0, 1, 0)] // multiplier 0: none
    public void DropCountRules(int kinds, int multiplier, int dropCount, int expected)
    {
        // Coal comes first, so its drop count matters only in the one-kind case; with three kinds,
        // each kind drops once per multiplier.
        s.blockD.drops = new List<DropD> { s.coal, s.ironOre, s.iron }.Take(kinds).ToList();
        s.blockD.dropsMultiplier = multiplier;
        s.coal.dropCount = dropCount;
        Block(0, 5, 1).TakeDamage(1);
        Assert.Equal(expected, All<Drop>().Length);
    }

    [Theory]
    [InlineData(LevelStage.caveEnded, LevelStage.win)]
    [InlineData(LevelStage.bossSpawning, LevelStage.bossSpawning)]
    public void DestroyAllBlocksChecksLevelEnd(LevelStage stage, LevelStage after)
    {
        int ended = 0;
        // ended counts win-or-lose events; it must reach 1 only when the stage turns to win.
        EventManager.OnWinOrLose.AddListener(() => ended++);
        for (int i = 0; i < 3; i++) Block(i, 5, 2);
        LevelManager.LevelStage = stage;
        BlockMB.DestroyAllBlocks();
        Assert.Empty(BlockMB.blocks);
        Assert.Equal(after, LevelManager.LevelStage);
        Assert.Equal(after == LevelStage.win ? 1 : 0, ended);
    }

    [Fact]
    public void DpsTicksAtBallSpeedUntilNextWave()
    {
        Turret.Instance.ballSpeedMultiplier.value = 2;
        BlockMB b = Block(0, 5, 20);
        b.gameObject.AddComponent<BlockMBDPS>();
        RunSeconds(1.05f);
        // With a ball speed multiplier of 2, about one second of ticks takes hp from 20 to 6;
        // after the wave, hp stays at 6.
        Assert.Equal(6, b.hp);
        Wave();
        RunSeconds(1);
        Assert.Equal(6, b.hp);
    }

    [Fact]
    public void SurfacesForwardHitsIceScatters()
    {
        // The ice block sits at 14.8 so that the second ball, fired from height 13 along (1, 1),
        // reaches it, while the first ball goes straight up into the bounce block at 5.
        BlockMB bounce = Block(0, 5, 3), ice = Block(2, 14.8f, 3);
        bounce.colliderObj.AddComponent<SurfaceBounce>().blockmb = bounce;
        ice.colliderObj.AddComponent<SurfaceIce>().blockmb = ice;
        s.Fire(new Vector3(0, 3, 0));
        Turret.Instance.direction = new Vector3(1, 1, 0);
        BounceMovement m = s.Fire(new Vector3(0, 13, 0)).movement;
        RunSeconds(0.5f);
        Assert.Equal(2, bounce.hp);
        // After the hits, the ball's reflection differs from its direction, and the ice has sent
        // it back toward negative x.
        Assert.NotEqual(m.reflection, m.direction);
        Assert.True(m.direction.x < 0);
    }

    [Fact]
    public void UnfitDropWaitsFadesRetriesOrGoes()
    {
        int left;
        // Adds coal 10 at a time until some is left over, so the backpack is full and the iron ore
        // drop cannot be taken in.
        do s.backpack.AddItem(s.coal, 10, out left); while (left == 0);
        s.blockD.drops = new List<DropD> { s.ironOre };
        Block(0, 5, 1).TakeDamage(1);
        RunSeconds(3);
        Drop old = All<Drop>().Single();
        for (int i = 0; i < 4; i++) { Wave(); RunSeconds(0.5f); }
        // After four waves, the unfit drop is half faded and has moved down to about y 1.1,
        // checked to one decimal.
        Assert.Equal(0.5f, old.sprite.color.a);
        Assert.Equal(1.1f, old.transform.position.y, 1);

        Block(0, 5, 1).TakeDamage(1);
        RunSeconds(3);
        Drop fresh = All<Drop>().Single(d => d != old);
        Wave();
        RunFrames(1);
        // The next wave removes the old faded drop, leaving one DropVfx copy.
        Assert.True(old == null);
        Assert.Equal(1, Clones("DropVfx"));
        // Clearing the coal slot makes room, so gathering now takes the fresh drop and the ore
        // count becomes 1.
        s.backpack.slots.First(x => x.item.dropD == s.coal).item.PutNullDropD();
        Backpack.GatherResourcesFromPlayground();
        RunSeconds(4);
        Assert.True(fresh == null);
        Assert.Equal(1, Count(s.ironOre));
    }

    [Fact]
    public void PickUpSoundsRiseInPitch()
    {
        SoundManager.SoundTheme.pickUp = new AudioClip();
        BackpackAudio audio = DemoScene.Make("Audio", null, typeof(AudioSource), typeof(BackpackAudio)).GetComponent<BackpackAudio>();
        AudioSource source = audio.GetComponent<AudioSource>();
        RunFrames(1);
        for (int i = 0; i < 3; i++) audio.PickUp();
        RunFrames(10);
        Assert.Equal(3, source.oneShots.Count(c => c == SoundManager.SoundTheme.pickUp));
        // Three quick pickups play three sounds and raise the pitch above 1.05; about two seconds
        // later it is back at 1.
        Assert.True(source.pitch > 1.05f);
        RunSeconds(2.1f);
        Assert.Equal(1f, source.pitch);
    }

    [Fact]
    public void BugBallLeavesDpsOnSwarmThenHides()
    {
        Abilities();
        GameObject sample = Sample("Bug", typeof(BoxCollider2D), typeof(BounceMovement), typeof(PositionsMovement));
        sample.GetComponent<PositionsMovement>().mask = 1;
        sample.AddComponent<BugBall>();
        BlockMB[] blocks = { Block(0, 5, 100), Block(2, 7, 100), Block(-2, 7, 100) };
        BugBall bug = Launch<BugBall>(sample);
        RunSeconds(2);
        // Each of the three blocks ends up with one damage-over-time component, after which the
        // bug ball is inactive.
        Assert.Equal(3, blocks.Sum(b => b.GetComponents<BlockMBDPS>().Length));
        Assert.False(bug.gameObject.activeSelf);
    }

    [Fact]
    public void RockBallShrinksAndDiesAfterFiveHits()
    {
        Abilities();
        GameObject sample = Sample("Rock", typeof(BoxCollider2D), typeof(Movement), typeof(AudioSource), typeof(AudioSourcePlayOnEnable));
        DemoScene.Make("Model", sample.transform);
        RockBall rock = sample.AddComponent<RockBall>();
        rock.movement = sample.GetComponent<Movement>();
        rock.movement.speed = 20;
        rock.audioSource = sample.GetComponent<AudioSourcePlayOnEnable>();
        rock.hitVfx = DemoScene.Make("RockVfx", sample.transform);
        BlockMB top = Block(0, 6, 100), bottom = Block(0, 0, 100);
        rock = Launch<RockBall>(sample);
        RunSeconds(2);
        // Five hits at the rock ball value of 3: three on the top block and two on the bottom one,
        // after which the rock has shrunk below half size and is inactive.
        Assert.Equal(100 - 3 * 3, top.hp);
        Assert.Equal(100 - 2 * 3, bottom.hp);
        Assert.True(rock.model.localScale.x < 0.5f);
        Assert.False(rock.gameObject.activeSelf);
    }

    [Fact]
    public void AbilityBallsDamageByTheirValue()
    {
        Abilities();
        GameObject universal = Sample("Universal", typeof(BoxCollider2D), typeof(Movement));
        universal.AddComponent<UniversallBall>().abilityType = AbilityType.rockBall;
        GameObject vertical = Sample("Vertical", typeof(Movement));
        vertical.GetComponent<Movement>().mask = 0;
        GameObject damager = DemoScene.Make("Damager", vertical.transform, typeof(BoxCollider2D), typeof(BlockDamagableCollider));
        damager.GetComponent<BoxCollider2D>().isTrigger = true;
        vertical.AddComponent<VerticalMagicBall>().damagers = new[] { damager.GetComponent<BlockDamagableCollider>() };
        BlockMB hit = Block(0, 5, 10), first = Block(5, 5, 10), second = Block(5, 7, 10);
        Launch<UniversallBall>(universal);
        Launch<VerticalMagicBall>(vertical, 5);
        RunSeconds(1);
        // The universal ball uses the rockBall value 3, taking hp from 10 to 7; the vertical magic
        // ball uses the magicBall value 4 on both blocks in its column, taking each from 10 to 6.
        Assert.Equal(7, hit.hp);
        Assert.Equal(6, first.hp);
        Assert.Equal(6, second.hp);
    }

    [Fact]
    public void PowerUpsTakeBulletHits()
    {
        SoundManager.SoundTheme.HP_PickUp = new AudioClip();
        PowerUp plain = PowerUp<PowerUp>(0, 5, 2);
        PowerUp_Health health = PowerUp<PowerUp_Health>(0, 7);
        PowerUp<PowerUpLighting>(3, 4.5f);
        Block(3, 6, 1);
        s.Fire(new Vector3(0, 3, 0));
        BulletBall magic = s.Fire(new Vector3(3, 3, 0));
        LevelManager.WaveLevel = 4;
        PowerUp_Directional directional = PowerUp<PowerUp_Directional>(-3, 5);
        Turret.Instance.direction = new Vector3(1, 2, 0);
        BulletBall slanted = s.Fire(new Vector3(-4, 3, 0));
        RunSeconds(1);

        Assert.Equal(1, plain.hp);
        Assert.True(health == null);
        // Two PowerVfx copies are counted, and since the plain and directional power-ups still
        // have hp, they come from the health power-up and the lightning one.
        Assert.Equal(2, Clones("PowerVfx"));
        Assert.Contains(SoundManager.SoundTheme.HP_PickUp, s.sound.GetComponent<AudioSource>().oneShots);
        Assert.True(magic.IsMagical);
        Assert.Empty(BlockMB.blocks);
        // The bullet fired through the lightning power-up at (3, 4.5) becomes magical and clears
        // the block at (3, 6).
        Assert.Equal(1, Clones("MagicBlockVfx"));
        Assert.Equal(2, directional.hp);
        Vector2 d = slanted.movement.direction;
        float slant = d.x / d.y;
        // Fired from (-4, 3) along (1, 2), the bullet reaches the power-up at (-3, 5); its
        // starting slant of 0.5 is not a whole number, so a whole slant from -3 to 2 shows that
        // the power-up turned it.
        Assert.True(d.y > 0 && slant == Math.Round(slant) && slant >= -3 && slant <= 2);
    }

    [Fact]
    public void ADirectionalPowerUpAtWaveOneTurnsTheBulletAsItBreaks()
    {
        PowerUp_Directional directional = PowerUp<PowerUp_Directional>(-3, 5);
        Turret.Instance.direction = new Vector3(1, 2, 0);
        BulletBall slanted = s.Fire(new Vector3(-4, 3, 0));
        RunSeconds(1);
        Assert.True(directional == null);
        Vector2 d = slanted.movement.direction;
        Assert.Equal(Math.Round(d.x / d.y), d.x / d.y);
    }

    [Fact]
    public void BottomLineTakesBlocksAndPowerUps()
    {
        s.blockD.damage = 2;
        int hp = HPBar.Instance.HP;
        BlockMB low = Block(0, 2, 5), high = Block(2, 3, 5);
        PowerUp gone = PowerUp<PowerUp>(0, 2, 1), kept = PowerUp<PowerUp>(0, 2.2f, 1);
        Wave();
        RunSeconds(1);
        Assert.True(low == null && gone == null);
        Assert.False(high == null || kept == null);
        // Only the low block reaches the bottom line and costs its damage of 2; the power-up
        // removed with it costs nothing.
        Assert.Equal(hp - 2, HPBar.Instance.HP);
        Assert.Equal("-2", All<TextSpawner>().Single().GetComponent<TextMesh>().text);
        Wave();
        RunFrames(1);
        Assert.True(high == null);

        SaveLoad.LoadingData.levelData.isShooting = true;
        Block(0, 2, 5);
        Assert.Empty(BlockMB.blocks);
        // While shooting, a block spawned at the bottom line is taken at once, bringing the loss
        // over the three bottom-line blocks to 6.
        Assert.Equal(hp - 6, HPBar.Instance.HP);
    }

    [Fact]
    public void WavesMoveSortRemoveAndProgress()
    {
        GameObject bar = new GameObject("Progress");
        // Kept inactive while its components are set up, since adding a component to an active
        // object runs its Awake and OnEnable at once.
        bar.SetActive(false);
        bar.AddComponent<UniversalBar>().barImage = DemoScene.Make<Image>("Fill", bar.transform);
        TextMeshProUGUI left = bar.AddComponent<ProgressBar>().LevelCounter = DemoScene.Make<TextMeshProUGUI>("Left", bar.transform);
        LevelManager.StartWave = 1; LevelManager.FinalWave = 10; LevelManager.WaveLevel = 3;
        bar.SetActive(true);
        Transform sorted = DemoScene.Make<SortOnNextWave>("Sorted", null).transform;
        GameObject doomed = DemoScene.Make("Doomed", null, typeof(DestoyOnNextWave));
        BlockMB block = Block(0, 6, 5);
        sorted.position = new Vector3(0, 5, 0);
        Cleaner cleaner = DemoScene.Make<Cleaner>("Cleaner", null);
        cleaner.WavesMarshup(true);
        RunSeconds(0.55f);
        cleaner.WavesMarshup(false);
        RunSeconds(1);
        // A wave moves the block down one step, from 6 to 5, checked to one decimal.
        Assert.Equal(5, block.transform.position.y, 1);
        Assert.Equal(0.1f, sorted.position.z, 3);
        Assert.True(doomed == null);
        Assert.Equal(2, bar.GetComponent<UniversalBar>().Value);
        Assert.Equal("7", left.text);

        LevelManager.LevelStage = LevelStage.boss;
        Wave();
        RunSeconds(1);
        // At the boss stage, a wave leaves the block where it was.
        Assert.Equal(5, block.transform.position.y, 1);

        // Frames whose last step ends within 0.05 of the target still land on the grid.
        LevelManager.LevelStage = LevelStage.start;
        Wave();
        RunSeconds(1, 0.025f);
        Assert.Equal(4f, block.transform.position.y);
    }

    [Theory]
    [InlineData(2, "Low(Clone)")]
    [InlineData(9, "High(Clone)")] // past every threshold: the last one
    public void SpawnPicksByWaveLevel(int wave, string picked)
    {
        LevelManager.WaveLevel = wave;
        GameObject spawner = new GameObject("Spawner");
        // The spawner stays inactive until its objects and thresholds are set, so it picks only
        // when it is activated.
        spawner.SetActive(false);
        SpawnObjectBasedOnWave pick = spawner.AddComponent<SpawnObjectBasedOnWave>();
        pick.objects = new[] { DemoScene.Make("Low", s.prefabs.transform), DemoScene.Make("High", s.prefabs.transform) };
        pick.waveNumber = new[] { 3, 5 };
        spawner.SetActive(true);
        // The picked copy becomes the spawner's first child, with the (Clone) suffix on its name.
        Assert.Equal(picked, spawner.transform.GetChild(0).name);
    }
}
