using UnityEngine;

public class PowerUp_Directional : PowerUp
{
	public void Start()
	{
		// Durability scales with wave level, at least 1; at wave 3, 0.75 * 3 truncates to 2.
		hp = Mathf.Max(1, (int)(0.75f * LevelManager.WaveLevel));
	}

	public override void OnHit(Ball ball)
	{
		base.OnHit(ball);

		BulletBall bulletBall = ball as BulletBall;

		if (bulletBall != null)
		{
			// Random.Range on ints excludes the upper bound, so x is -3..2 and the new direction
			// always points upward.
			bulletBall.movement.SetDirection(new Vector3(Random.Range(-3, 3), 1, 0));
		}
	}
}
