/*
 * Deals repeated damage to the BlockMB on the same object, dps truncated to an int (7 by default)
 * per tick, and removes itself on the next wave.
 */
using System.Collections;
using UnityEngine;

public class BlockMBDPS : MonoBehaviour
{
	public static float dps = 7f;

	private BlockMB block;

	public void Start()
	{
		if (block == null)
		{
			block = GetComponent<BlockMB>();
			StartCoroutine(Damaging());
			EventManager.OnNextWave.AddListener(OnNextWave);
		}
	}

	private void OnEnable()
	{
		Start();
	}

	public IEnumerator Damaging()
	{
		int ballSpeed = AbilitiesHolder.Instance.GetValue(AbilityType.ballsSpeed);
		while (true)
		{
			// The interval shrinks with the turret multiplier and the ballsSpeed ability, read
			// once; a multiplier of 1 with ability 50 gives 1/1.5 ≈ 0.67s.
			float time = 1f / (Turret.Instance.ballSpeedMultiplier.value * (1f + ballSpeed / 100f));
			yield return new WaitForSeconds(time);
			block.TakeDamage((int)dps);
		}
	}

	private void OnNextWave()
	{
		Object.Destroy(this);
	}

	private void OnDestroy()
	{
		EventManager.OnNextWave.RemoveListener(OnNextWave);
	}
}
