/*
 * A ball that keeps moving through up to five hits. Each hit with health left plays effects,
 * shrinks the model and damages the hit block. A hit at zero health kills it.
 */
using UnityEngine;

[RequireComponent(typeof(Movement), typeof(AudioSourcePlayOnEnable))]
public class RockBall : Ball {

    const int initialHp = 5;
    public AudioSourcePlayOnEnable audioSource;
    public Movement movement;
    public GameObject hitVfx;
    public Transform model;
    int hp;
    BlockMB hittenBlock;
    /// <summary>
    /// Read from the abilities on every hit, so a mid-flight upgrade applies right away.
    /// </summary>
    int damage { get { return AbilitiesHolder.Instance.GetValue(AbilityType.rockBall); } }

    public override void OnEnable()
    {
        base.OnEnable();

        // Each reuse starts along the turret's current aim, at full health and full size.
        movement.SetDirection(Turret.Instance.direction);
        hp = initialHp;
        model.localScale = Vector3.one;
    }
    public override void Awake()
    {
        base.Awake();
        movement.onHit += OnHit;
        // The first child replaces any model assigned in the inspector.
        model = transform.GetChild(0);
    }

    public override void OnHit(RaycastHit2D hit)
    {
        base.OnHit(hit);
        if (hp > 0)
        {
            hitVfx.SetActive(true);
            hp--;
            audioSource.Play();
            // Shrinks by 0.2 per hit until the x scale is no longer above 0.4.
            if (model.localScale.x > 0.4f)
            {
                model.localScale -= Vector3.one * 0.2f;
            }

            hittenBlock = hit.transform.GetComponentInParent<BlockMB>();
            if (hittenBlock)
            {
                hittenBlock.TakeDamage(damage);
            }
        }
        else
        {
            // The sixth hit, with health already at 0, ends the ball instead of dealing damage.
            Kill();
        }
    }
}
