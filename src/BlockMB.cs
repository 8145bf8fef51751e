/*
 * A breakable block that adds itself to a shared static list and takes its looks, hp, ores, hit
 * animation and collider from a BlockD in SetBlockD. When a ball hits it, it plays hit effects and
 * takes damage. Each way it can be destroyed (ball, turret, golden ball, magic ball) changes
 * counters, the combo, player HP or drops. The AddDropsToSpawn overloads collect drops into the
 * drops list, and SpawnDrops hands them out when the player destroys the block. That final step
 * also removes the block from the list and may run the level-complete check.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockMB : SolidThingBreakable, IHittable
{
	/// <summary>
	/// Live blocks: added in Awake, removed in OnDisable and OnDestroyedByPlayer, and read by
	/// NoBlocksLeft and DestroyAllBlocks.
	/// </summary>
	public static List<BlockMB> blocks = new List<BlockMB>();

	[HideInInspector]
	public new Animation anim;

	public GameObject colliderObj;

	/// <summary>
	/// Drops gathered for this block and handed to SpawnDrops when the player destroys it; one
	/// DropD may appear here several times.
	/// </summary>
	public List<DropD> drops = new List<DropD>();

	public int dropCount = 1;

    public ScatterSprites ores;

	/// <summary>
	/// Reused hit effect: it is created on the first hit, then moved and switched back on once it
	/// is no longer active in the hierarchy.
	/// </summary>
	private GameObject hitVfx;

    /// <summary>
    /// Countdown kept in level data and lowered by one on each ball kill. Setting it to 0 or less
    /// stores 50 instead and opens the farms, so going from 1 to 0 leaves 50.
    /// </summary>
    public static int blocksFarmed
    {
        get
        {
            return SaveLoad.LoadingData.levelData.tasterWave;
        }
        set
        {
            if (value > 0)
            {
                SaveLoad.LoadingData.levelData.tasterWave = value;
            }
            else
            {
                SaveLoad.LoadingData.levelData.tasterWave = 50;
                FarmsController.instance.OpenFarms();
            }
        }
    }

    public static Vector3 lastDestroyedBlockPosition = Vector3.zero;

    /// <summary>
    /// The loop ends only when the list is empty, so killing blocks[0] with its full hp has to take
    /// it out of blocks.
    /// </summary>
    public static void DestroyAllBlocks()
    {
        while (blocks.Count > 0)
        {
            if(blocks[0] != null)
                blocks[0].TakeDamage(blocks[0].hp);
        }
    }

    public new static bool NoBlocksLeft
    {
        get
        {
            return blocks.Count <= 0 || blocks == null;
        }
    }

    /// <summary>
    /// Hides the base method with an empty one; calls through a BlockMB reference do nothing, while
    /// calls through the base type still reach the base version.
    /// </summary>
    public new void SetInitialHp()
    {
    }

    public override void Awake()
    {
        base.Awake();

        if (!blocks.Contains(this))
        {
            blocks.Add(this);
        }        

        // These child components are looked up here, so SetBlockD and OnHit, which use ores and
        // anim, need Awake to have run first.
        ores = GetComponentInChildren<ScatterSprites>();
        textHp = GetComponentInChildren<TextMesh>();
        anim = GetComponentInChildren<Animation>();
    }


    public override void Start()
    {
        base.Start();        
        
        // In shooting mode a block that starts at height 2.1 or lower is killed at once as turret
        // damage; for example, one at y = 2 takes its full hp.
        if(SaveLoad.LoadingData.levelData.isShooting)
        {
            if (transform.position.y <= 2.1f)
            {
                TakeDamage(hp, DamageType.turret);
            }
        }
        // Start adds the BlockD's drops only if blockD is already set at that point, repeated
        // dropsMultiplier times.
        if(blockD != null)
        {
            AddDropsToSpawn(blockD);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (blocks.Contains(this))
        {
            blocks.Remove(this);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }


    public void SetBlockD(BlockD _blockd, int _initialHp)
    {
        blockD = _blockd;

        // Without a BlockD or its graphic there is nothing to show, and the hp is the wave level.
        if (blockD == null || _blockd.graphic == null)
        {
            initialHp = LevelManager.WaveLevel;
            return;
        }

        title = "Block";
        id = blockD.title;

        // Only the first entry of each sprite array is used.
        if (_blockd.graphic.headSprites[0] != null)
        {
            sprites.Head.sprite = _blockd.graphic.headSprites[0];
        }

        if (_blockd.graphic.bodySprites[0] != null)
        {
            sprites.Body.sprite = _blockd.graphic.bodySprites[0];
        }


        initialHp = _initialHp;

        if (blockD.graphic.overallVfx != null)
        {
            Instantiate(blockD.graphic.overallVfx, transform);
        }

        // The clip is registered under its own name so that OnHit can play it through
        // anim.clip.name.
        if (blockD.graphic.hitAnimation != null)
        {
            anim.clip = blockD.graphic.hitAnimation;
            anim.AddClip(anim.clip, anim.clip.name);
        }

        // Ores are scattered only when the BlockD has a non-empty ore array.
        if (_blockd.ores != null && _blockd.ores.Length > 0)
        {
            ores.Spawn(_blockd.ores, Vector2.one, Vector2.zero, _blockd.count);
        }

        if (_blockd.colliderType == BlockColliderType.box)
        {
            colliderObj = Instantiate(SamplesHolder.instance.boxCollider, transform);
        }

    }


    public override void OnHit(Ball ball)
    {
        base.OnHit(ball);

        if(blockD != null)
        {
            if(blockD.graphic.hitVfx != null)
            {
                if(hitVfx == null)
                {
                    hitVfx = Instantiate(blockD.graphic.hitVfx, ball.transform.position, Quaternion.identity, transform);
                }
                else if(!hitVfx.activeInHierarchy)
                {
                    hitVfx.transform.position = ball.transform.position;
                    hitVfx.SetActive(true);
                }
            }
            if (blockD.graphic.hitAnimation != null)
            {
                anim.Play(anim.clip.name);
            }
        }

        // Only BulletBall hits deal damage. Magical ones also spawn the magic-destroy effect half
        // a unit below the block, keep the prefab's own z, and mark the damage as magic.
        BulletBall bulletBall = ball as BulletBall;

        if (bulletBall)
        {
            if (bulletBall.IsMagical)
            {
                Instantiate(SamplesHolder.instance.blockDestroyByMagicBall,
                    new Vector3(transform.position.x, transform.position.y - 0.5f,
                                SamplesHolder.instance.blockDestroyByMagicBall.transform.position.z),
                                Quaternion.identity);

                TakeDamage(bulletBall.GetTotalDamage(), DamageType.magic);
            }

            else
            {
                TakeDamage(bulletBall.GetTotalDamage());
            }
        }
    }

    /// <summary>
    /// A ball kill lowers blocksFarmed by one, records this position for later use, and adds to the
    /// rage combo before the base handling runs.
    /// </summary>
    public override void DestroyedByBall()
    {
        blocksFarmed--;
        lastDestroyedBlockPosition = transform.position;
        RageController.instance.Combo();
        base.DestroyedByBall();
    }

    /// <summary>
    /// A turret kill costs the player blockD.damage hp, or 1 without a BlockD, and shows the same
    /// amount as "-N". TextSpawner.go has to be set before Spawn, which instantiates it one unit
    /// lower on z.
    /// </summary>
    public override void DestroyedByTurret()
    {
        base.DestroyedByTurret();
        SamplesHolder.instance.textObjectString = "-" + (blockD != null ? blockD.damage : 1).ToString();
        TextSpawner.go = SamplesHolder.instance.textObject;
        TextSpawner.Spawn(transform.position - Vector3.forward);
        if(blockD != null)
            HPBar.Instance.AddHp(-blockD.damage);
        else
            HPBar.Instance.AddHp(-1);
    }

    /// <summary>
    /// Counts as a ball kill and adds the BlockD's drop list once more, on top of the copies added
    /// in Start.
    /// </summary>
    public override void DestroyedByGoldenBall()
    {
        DestroyedByBall();
        base.DestroyedByGoldenBall();
        if (blockD != null && blockD.drops != null)
        {
            AddDropsToSpawn(blockD.drops);
        }
    }

    /// <summary>
    /// Counts as a ball kill. Random.Range(0, 100) gives 0 to 99, so values below 10 give a 10%
    /// chance of spawning magicDropD right away.
    /// </summary>
    public override void DestroyedByMagicBall()
    {
        base.DestroyedByMagicBall();
        DestroyedByBall();

        if (UnityEngine.Random.Range(0, 100) < 10)
            SpawnDrops(SamplesHolder.instance.magicDropD);
    }

    /// <summary>
    /// Adds the BlockD's list dropsMultiplier times; with 2 it is added twice, and with 0 or less
    /// nothing is added.
    /// </summary>
    public void AddDropsToSpawn(BlockD block)
    {
        if(block)
        for (int i = 0; i < block.dropsMultiplier; i++)
        {
            AddDropsToSpawn(block.drops);
        }
    }

    /// <summary>
    /// An empty list adds nothing. A single-entry list adds that drop DropDCount.GetDropCount
    /// times. A longer list is added once per entry.
    /// </summary>
    public void AddDropsToSpawn(List<DropD> _drops)
    {
        if (_drops.Count == 0)
        {
            return;
        }
        if(_drops.Count == 1)
        {
            for (int j = 0; j < DropDCount.GetDropCount(_drops[0]); j++)
            {
                drops.Add(_drops[0]);
            }
        }
        else
        {
            drops.AddRange(_drops);
        }
    }

    public void AddDropsToSpawn(DropD drop)
    {
        drops.Add(drop);
    }

    /// <summary>
    /// Buffer reused so that the array overload can go through the list overload; each call
    /// overwrites its contents.
    /// </summary>
    List<DropD> tempDrops = new List<DropD>();
    public void AddDropsToSpawn(DropD[] drops)
    {
        tempDrops.Clear();
        tempDrops.AddRange(drops);
        AddDropsToSpawn(tempDrops);
    }

    Drop drop;
    /// <summary>
    /// Filled by Backpack.AddItem for each item; any value above zero marks the spawned drop as out
    /// of space.
    /// </summary>
    public int cantFitlItemsNumber;
    /// <summary>
    /// Each drop puts one item in the backpack and spawns an object two units lower on z. The wait
    /// is 1s plus 0.2s per index, so the third drop waits 1.4s. A lone drop moves slightly aside.
    /// Several drops are spread on a circle of radius 0.3 to 0.4 at equal angles from up, so 4
    /// drops land at 0°, 90°, 180° and 270°.
    /// </summary>
    public void SpawnDrops(List<DropD> drops)
    {
        for (int i = 0; i < drops.Count; i++)
        {
            Backpack.instance.AddItem(drops[i], 1, out cantFitlItemsNumber);
            GameObject dropSpawned = Instantiate(SamplesHolder.instance.dropSample, new Vector3(transform.position.x, transform.position.y, transform.position.z - 2), Quaternion.identity);
            drop = dropSpawned.GetComponent<Drop>();
            drop.dropD = drops[i];
            drop.waitTime = 1f + 0.2f * i;
            drop.UpdateVisual();
            if (cantFitlItemsNumber > 0)
            {
                drop.outOfSpace = true;
            }
            if (drops.Count == 1)
            {
                drop.moveArc.Move(dropSpawned.transform.position + Vector3.one * 0.1f);
            }
            else
            {
                drop.moveArc.Move(dropSpawned.transform.position + Random.Range(0.3f, 0.4f) * VectorExt.RotateRadians(Vector3.up, i * 2 * Mathf.PI / drops.Count));
            }
        }
    }

    public void SpawnDrops(DropD dropD)
    {        
        Backpack.instance.AddItem(dropD, 1, out cantFitlItemsNumber);
        GameObject dropSpawned = Instantiate(SamplesHolder.instance.dropSample, new Vector3(transform.position.x, transform.position.y, transform.position.z - 2), Quaternion.identity);

        drop = dropSpawned.GetComponent<Drop>();
        
        drop.dropD = dropD;

        // The single-drop version uses the base wait of 1s with no stagger.
        drop.waitTime = 1f;
        drop.UpdateVisual();

        if (cantFitlItemsNumber > 0)
        {
            drop.outOfSpace = true;
        }
        if (drops.Count == 1)
        {
            drop.moveArc.Move(dropSpawned.transform.position + Vector3.one * 0.1f);
        }
        else
        {
            drop.moveArc.Move(dropSpawned.transform.position);
        }
    }

    /// <summary>
    /// The block is taken out of blocks before the base handling and drop spawning run.
    /// </summary>
    public override void OnDestroyedByPlayer()
    {
		if (blocks.Contains(this))
		{
			blocks.Remove(this);
		}

		base.OnDestroyedByPlayer();

        SpawnDrops(drops);

        // The level-complete check is skipped while the boss is spawning or once the level is won
        // or lost.
        if(LevelManager.LevelStage != LevelStage.bossSpawning 
			&& LevelManager.LevelStage != LevelStage.lose
			&& LevelManager.LevelStage != LevelStage.win)
		{
            LevelManager.LevelCompleteCheck();
        }
    }    
}
