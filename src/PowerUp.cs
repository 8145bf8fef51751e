/*
 * A pickup hit by bullet balls: each hit takes one hp, and at zero or below it spawns the optional
 * vfxDie and destroys its object. On each new wave it is also removed if it sits at height 2.1 or
 * lower.
 */
using UnityEngine;
using UnityEngine.Events;

public class PowerUp : ThingMB
{
    public GameObject vfxDie;

    public override void Awake()
    {
        base.Awake();

        EventManager.OnNextWave.AddListener(OnNewWave);
    }

    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        // A ball entering when hp is already 0 or less destroys the pickup without a hit.
        if (collision.GetComponent<BulletBall>() != null)
        {
            if (hp > 0)
            {
                OnHit(collision.GetComponent<BulletBall>());
            }
            else
            {
                Destroy();
            }
        }
    }

    public override void OnHit(Ball ball)
    {
        hp--;
        if (hp <= 0)
        {
            Destroy();
        }
    }

    public override void OnNewWave()
    {
        if (transform.position.y <= 2.1f)
        {
            Destroy();
        }
    }

    void Destroy()
    {
        if (vfxDie != null)
        {
            Instantiate(vfxDie, transform.position, Quaternion.identity);
        }

        Destroy(gameObject);
    }
}
