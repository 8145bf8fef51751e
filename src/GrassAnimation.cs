/*
 * Sways particles each physics step. It reads live particles into a buffer sized to maxParticles
 * and sets each rotation to a sine of time plus a stored per-particle phase, giving values between
 * -15 and 15. It then writes the particles back.
 */
using UnityEngine;

public class GrassAnimation : MonoBehaviour
{
	private ParticleSystem ps;
	public ParticleSystem.Particle[] particles;
	private float[] initialRotation;

	private void Init()
	{
		if (ps == null)
			ps = GetComponent<ParticleSystem>();

		if (particles == null || particles.Length < ps.main.maxParticles)
		{
			particles = new ParticleSystem.Particle[ps.main.maxParticles];
			initialRotation = new float[particles.Length];
		}
	}

	void Awake()
	{
		Init();
	}

	void Start()
	{
		Init();
	}

	void FixedUpdate()
	{

		int nbParticles = ps.GetParticles(particles);
		if (initialRotation.Length != nbParticles)
		{
			initialRotation = new float[nbParticles];
			for (int i = 0; i < nbParticles; i++)
				initialRotation[i] = particles[i].rotation;

		}
		for (int i = 0; i < nbParticles; i++)
		{
			if (i < initialRotation.Length)
				particles[i].rotation = Mathf.Sin(Time.time + initialRotation[i]) * 15f;
		}
		ps.SetParticles(particles, nbParticles);
	}

}
