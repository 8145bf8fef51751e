/*
 * A one-hp pickup. The first BulletBall hit sets gotHit and makes that ball magical, then Update
 * plays the pickup sound and destroys the object.
 */
using UnityEngine;

public class PowerUpLighting : PowerUp
{
    public bool gotHit;

    public void Start()
    {
        hp = 1;
    }

    public override void OnHit(Ball ball)
    {
        base.OnHit(ball);

        if (!gotHit)
        {
            BulletBall bulletBall = ball as BulletBall;

            if (bulletBall)
            {
                gotHit = true;
                bulletBall.IsMagical = true;
            }
        }
    }

    public void Update()
    {
        if (gotHit)
        {
            SoundManager.Instance.PlaySoundOneShot(SoundManager.SoundTheme.HP_PickUp, SoundManager.SoundTheme.HP_PickUp_Volume);
            Destroy(gameObject);
        }
    }
}
