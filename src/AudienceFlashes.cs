/*
 * Sizes the particle emitter's shape to the screen in Awake, then plays it as a timed burst that
 * ends through StopFlashes.
 */
using TeltaVio;
using UnityEngine;

public class AudienceFlashes : MonoBehaviour
{
	private ParticleSystem mParticleSystem;

	private void Awake()
	{
		mParticleSystem = GetComponent<ParticleSystem>();

		var shape = mParticleSystem.shape;
		shape.scale = new Vector3(Device.Width, Device.Height * 0.75f, 1f);
		// The shape covers the top three quarters of the screen and is raised by a quarter of its
		// own height.
		shape.position = new Vector3(0, shape.scale.y * 0.25f, 0);
	}

	public void StartFlashes(float time)
	{
		// Cancelling first lets a repeat call restart the timer with the new time.
		CancelInvoke("StopFlashes");
		mParticleSystem.Play();
		Invoke("StopFlashes", time);
	}

	public void StopFlashes()
	{
		// Only emission stops, so live particles finish their lifetime.
		mParticleSystem.Stop(false, ParticleSystemStopBehavior.StopEmitting);
	}
}
