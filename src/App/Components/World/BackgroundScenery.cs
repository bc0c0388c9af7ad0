/*
 * Sizes the full-screen background and gradient sprites to the device, and plays a particle flash
 * effect for a set time. A static Instance keeps one copy across scene loads, and later copies
 * destroy themselves.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.EventSystems;

using TeltaVio.Utilities;


#endregion

namespace App.Components.World
{
	public class BackgroundScenery : MonoBehaviour
	{
		#region Fields

		public static BackgroundScenery Instance;

		public ParticleSystem flashSystem;

		public SpriteRenderer gradientRenderer;

		private SpriteRenderer mLCDSpriteRenderer;

		#endregion

		#region Methods

		private void Awake()
		{
			if(Instance == null)
			{
				Instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else if(Instance != this)
			{
				Destroy(gameObject);
			}

			mLCDSpriteRenderer = GetComponent<SpriteRenderer>();
		}

		private void Start()
		{
			float screenOffset = 0f;

			Vector2 size = new Vector2(Device.Width, Device.Height - screenOffset);
			mLCDSpriteRenderer.size = size;
			gradientRenderer.size = size;

			transform.Translate(new Vector3(0f, screenOffset / 2f, 0f));

			var shapeModule = flashSystem.shape;
			shapeModule.scale = new Vector3(Device.Width, Device.Height * 0.75f, 1f);
			// The emitter box is three quarters of the screen tall, raised by a quarter of its own
			// height: a 20-high screen gives scale 15 and offset 3.75.
			shapeModule.position = new Vector3(0f, shapeModule.scale.y * 0.25f, 0f);
		}

		public void StartFlashes(float time)
		{
			// Cancelling first lets a new call restart the countdown, instead of an earlier timer
			// stopping the flashes early.
			CancelInvoke("StopFlashes");

			flashSystem.Play(true);

			Invoke("StopFlashes", time);
		}

		public void StopFlashes()
		{
			// Stops emitting but lets live particles finish.
			flashSystem.Stop(true, ParticleSystemStopBehavior.StopEmitting);
		}

		#endregion
	}
}
