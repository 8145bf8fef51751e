/*
 * Swings the object along moveVector around its starting local position. The sine ranges from -1
 * to 1 and LerpUnclamped allows negative t, so it reaches startPos - moveVector and startPos +
 * moveVector.
 */
using UnityEngine;

public class sinusoid : MonoBehaviour
{
	public float speed = 1.45f;

	public Vector3 moveVector;

	public float offset;

	private Vector3 startPos;

	private Vector3 newPos;

	private void Start()
	{
		startPos = base.transform.localPosition;
		newPos = base.transform.localPosition + moveVector;
	}

	private void OnEnable()
	{
    }

	private void Update()
	{
		base.transform.localPosition = Vector3.LerpUnclamped(startPos, newPos, Mathf.Sin(Time.time * speed + offset));
	}
}
