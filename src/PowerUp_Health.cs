/*
 * A one-hp pickup: any hit sets gotHit, and Update then plays the pickup sound and destroys the
 * object.
 */
using UnityEngine;
using UnityEngine.Events;

public class PowerUp_Health : PowerUp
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
			gotHit = true;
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
