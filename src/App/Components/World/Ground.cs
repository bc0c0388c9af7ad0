/*
 * A floor collider sized to the device. It reports ball contact through OnBallDidTouchGround (true
 * on enter and on every stay frame, false on exit) and plays a bounce sound on hard impacts.
 * Reporting stays off until ToggleReportCollisionEvents(true). It reports only while
 * AdaptForGravityMode has not selected Reverse.
 */
#region Namespaces

using System;

using UnityEngine;

using TeltaVio.Utilities;

using static App.Models.Environment;

#endregion

namespace App.Components.World
{
	public class Ground : MonoBehaviour
	{
		public delegate void GroundEvent(bool touched);
		public event GroundEvent OnBallDidTouchGround;

		#region Fields

		public float colliderHeight;

		private bool mReversedGravity;
		private bool mReportingEnabled;

		private AudioSource mAudioSource;

		private BoxCollider2D mBoxCollider;
		private SpriteRenderer mSpriteRenderer;

		#endregion

		#region Methods

		private void Awake()
		{
			mAudioSource = GetComponent<AudioSource>();

			mBoxCollider = GetComponent<BoxCollider2D>();
			mSpriteRenderer = GetComponent<SpriteRenderer>();

			mSpriteRenderer.size = new Vector2(Device.Width, mSpriteRenderer.size.y);

			mBoxCollider.size = new Vector2(Device.Width * 2f, colliderHeight);
			// The negative offset hangs the box below the transform, so its top edge sits at the
			// position.
			mBoxCollider.offset = new Vector2(0f, -mBoxCollider.size.y / 2f);

			// y is the sprite height minus half the device height; for example, sprite height 2 on
			// a 20-high screen gives 2 - 10 = -8.
			transform.position = new Vector3(0f, (mSpriteRenderer.size.y - Device.Height / 2f), 0f);
		}

		public void ToggleReportCollisionEvents(bool enable)
		{
			mReportingEnabled = enable;
		}

		public void AdaptForGravityMode(Gravity gravity)
		{
			mReversedGravity = (gravity == Gravity.Reverse);
		}

		private void OnCollisionEnter2D(Collision2D coll)
		{
			if(!mReportingEnabled)
				return;

			if(mReversedGravity)
				return;

			if(coll.gameObject.CompareTag("Ball"))
			{
				// Only contacts moving upward faster than 0.8 make a sound. Volume grows with
				// speed and is full at 20 or more, so speed 10 gives 0.5. Pitch varies at random
				// between 0.5 and 1.
				if(coll.rigidbody.velocity.y > 0.8f)
				{
					mAudioSource.pitch = UnityEngine.Random.Range(0.5f, 1f);
					mAudioSource.volume = coll.rigidbody.velocity.magnitude / 20;
					mAudioSource.Play();
				}

				if(OnBallDidTouchGround != null)
				{
					OnBallDidTouchGround(true);
				}
			}
		}

		private void OnCollisionStay2D(Collision2D coll)
		{
			if(!mReportingEnabled)
				return;

			if(mReversedGravity)
				return;

			if(coll.gameObject.CompareTag("Ball"))
			{
				if(OnBallDidTouchGround != null)
				{
					OnBallDidTouchGround(true);
				}
			}
		}

		private void OnCollisionExit2D(Collision2D coll)
		{
			if(!mReportingEnabled)
				return;

			if(mReversedGravity)
				return;

			if(coll.gameObject.CompareTag("Ball"))
			{
				if(OnBallDidTouchGround != null)
				{
					OnBallDidTouchGround(false);
				}
			}
		}

		#endregion
	}
}
