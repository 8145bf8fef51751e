/*
 * A breakable block that tracks hit points, shows them on an optional text mesh, and swaps its
 * head and body sprites as health falls past quarter thresholds. TakeDamage goes through SetHp, so
 * the display and the stage update before the destroy check runs. The kind of damage that finishes
 * the block picks its destruction effect. Subclasses hook the stage changes, the destruction kinds
 * and OnDestroyedByPlayer. On each new wave, a block at or below y 2.1 is destroyed as if by the
 * turret.
 */
using TMPro;
using UnityEngine;

public class SolidThingBreakable : ThingMB
{

    public BlockHeadAndBodySprites sprites;
    public BlockD blockD;
    public TextMesh textHp;

    public DataBlock blockData;

    public enum HPStage
    {
        stage100,
        stage75,
        stage50,
        stage25,
    }

    /// <summary>
    /// Starts at stage100, the enum's default, so the first threshold crossed always triggers a
    /// sprite swap.
    /// </summary>
    HPStage hpStage;

    /// <summary>
    /// Tint applied by CursorIt; UncursorIt restores white.
    /// </summary>
    Color cursoredColor = new Color(0.9019608f, 0.93333334f, 0.83137256f);
    Color prevColor = Color.white;

    public enum DamageType { turret, ball, goldBall, magic, lighting, other}
    bool isDestroyed;

    public override void Awake()
    {
        base.Awake();

        sprites = GetComponentInChildren<BlockHeadAndBodySprites>();
        EventManager.OnNextWave.AddListener(OnNewWave);
    }
    // Start is called before the first frame update
    public virtual void Start()
    {
        if (textHp != null)
        {
            textHp.text = hp.ToString();
        }
    }

    public void CursorIt()
    {
        sprites.Color = cursoredColor;
    }
    public void UncursorIt()
    {
        sprites.Color = Color.white;
    }

    public void SetHp(int newHP)
    {
        hp = newHP;

        if (textHp != null)
        {
            textHp.text = hp.ToString();
        }

        // The lowest threshold is checked first, so one big hit jumps straight to the deepest
        // stage. Thresholds are truncated: with initialHp 10 they are 2, 5 and 7, so hp 6 lands in
        // stage75. A stage whose sprite at index 3, 2 or 1 is null is passed over, and the next
        // higher threshold is tried.
        if (hp <= (int)(0.25 * initialHp) && blockD.graphic.headSprites[3] != null && blockD.graphic.bodySprites[3] != null)
        {
            // The stage guard makes the sprite swap and its hook run once on entering a stage, not
            // on every hit.
            if (hpStage != HPStage.stage25)
            {
                sprites.Head.sprite = blockD.graphic.headSprites[3];
                sprites.Body.sprite = blockD.graphic.bodySprites[3];

                On25Hp();

                hpStage = HPStage.stage25;
            }
        }
        else if (hp <= (int)(0.5 * initialHp) && blockD.graphic.headSprites[2] != null && blockD.graphic.bodySprites[2] != null)
        {
            if (hpStage != HPStage.stage50)
            {
                sprites.Head.sprite = blockD.graphic.headSprites[2];
                sprites.Body.sprite = blockD.graphic.bodySprites[2];

                On50Hp();

                hpStage = HPStage.stage50;
            }
        }
        else if (hp <= (int)(0.75 * initialHp) && blockD.graphic.headSprites[1] != null && blockD.graphic.bodySprites[1] != null)
        {
            if (hpStage != HPStage.stage75)
            {
                sprites.Head.sprite = blockD.graphic.headSprites[1];
                sprites.Body.sprite = blockD.graphic.bodySprites[1];

                On75Hp();
                hpStage = HPStage.stage75;
            }
        }

    }

    public void TakeDamage(int damage)
    {
        // The single-argument overload counts as ball damage.
        TakeDamage(damage, DamageType.ball);
    }
    public void TakeDamage(int damage, DamageType type)
    {
        SetHp(hp - damage);

        // isDestroyed stops the destruction path from running twice when the block is hit again
        // before Unity's deferred Destroy removes it.
        if (hp <= 0 && !isDestroyed)
        {
            isDestroyed = true;
            switch (type)
            {
                case DamageType.turret:
                    DestroyedByTurret();
                    break;
                case DamageType.ball:
                    DestroyedByBall();
                    break;
                case DamageType.goldBall:
                    DestroyedByGoldenBall();
                    break;
                // Lightning kills show the same golden-ball effect.
                case DamageType.lighting:
                    DestroyedByGoldenBall();
                    break;
                case DamageType.magic:
                    DestroyedByMagicBall();
                    break;
                // No effect is spawned here, but OnDestroyedByPlayer and Destroy still run below.
                case DamageType.other:
                    break;
                default:
                    break;
            }
            OnDestroyedByPlayer();
            Destroy(gameObject);
        }
    }
    public virtual void DestroyedByGoldenBall()
    {
        // Spawns at the block's x and y but keeps the prefab's own z, so the effect's depth
        // follows the prefab.
        GameObject vfx = Instantiate(SamplesHolder.instance.ballGoldenVfx, new Vector3(transform.position.x, transform.position.y, SamplesHolder.instance.ballGoldenVfx.transform.position.z), Quaternion.identity);
        vfx.SetActive(true);
    }
    public virtual void DestroyedByMagicBall()
    {
        GraphicDDestroyVfx();
    }
    public virtual void DestroyedByBall()
    {
        GraphicDDestroyVfx();
    }
    public virtual void DestroyedByTurret()
    {
        GraphicDDestroyVfx();
    }
    public virtual void OnDestroyedByPlayer()
    {

    }

    public virtual void On25Hp()
    {
        
    }
    public virtual void On50Hp()
    {
        
    }
    public virtual void On75Hp()
    {
        
    }

    public override void OnHit(Ball ball)
    {

    }

    public override void OnNewWave()
    {
        base.OnNewWave();

        if (transform.position.y <= 2.1f)
        {
            // Dealing the full hp brings it to exactly 0, which takes the destroy branch with the
            // turret effect.
            TakeDamage(hp, DamageType.turret);
        }
    }

    public virtual void GraphicDDestroyVfx()
    {
        // Nothing is spawned when the graphic data or its destroy effect is missing.
        if (blockD.graphic != null && blockD.graphic.destroyVfx != null)
        {
            Instantiate(blockD.graphic.destroyVfx, new Vector3(transform.position.x, transform.position.y, blockD.graphic.destroyVfx.transform.position.z), Quaternion.identity);
        }
    }
}
