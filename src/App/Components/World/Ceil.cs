/*
 * An invisible ceiling collider that takes the ground's role in reverse gravity. It reports ball
 * contact through OnBallDidTouchCeil: true on enter and on every stay frame, false on exit.
 * Reporting must be switched on with ToggleReportCollisionEvents, and AdaptForGravityMode must
 * select Reverse; otherwise contacts are ignored.
 */
#region Namespaces

using System;

using UnityEngine;

using TeltaVio.Utilities;

using static App.Models.Environment;

#endregion

namespace App.Components.World
{
	public class Ceil : MonoBehaviour
	{
		public delegate void CeilEvent(bool touched);
		public event CeilEvent OnBallDidTouchCeil;

		#region Fields

		public float colliderHeight;

		private bool mReversedGravity;
		private bool mReportingEnabled;

		private BoxCollider2D mBoxCollider;

		#endregion

		#region Methods

		private void Awake()
		{
			mBoxCollider = GetComponent<BoxCollider2D>();
			// The box is twice the screen width. The offset makes it extend upward from the
			// transform, with its bottom edge at the position.
			mBoxCollider.size = new Vector2(Device.Width * 2f, colliderHeight);
			mBoxCollider.offset = new Vector2(0f, mBoxCollider.size.y / 2f);

			transform.position = new Vector3(0f, Device.Height * 0.9f, 0f);
		}

		public void ToggleReportCollisionEvents(bool enable)
		{
			mReportingEnabled = enable;
		}

		public void AdaptForGravityMode(Gravity gravity)
		{
			switch(gravity)
			{
				case Gravity.Normal:
				{
					transform.position = new Vector3(0f, Device.Height * 0.9f, 0f);
					break;
				}
				case Gravity.Reverse:
				{
					// Reverse gravity lowers the ceiling from 90% to 40% of the device height; for
					// a height of 20, y goes from 18 to 8.
					transform.position = new Vector3(0f, Device.Height * 0.4f, 0f);
					break;
				}
			}

			// Any mode other than Reverse counts as normal for event filtering.
			mReversedGravity = (gravity == Gravity.Reverse);
		}

		private void OnCollisionEnter2D(Collision2D coll)
		{
			if(!mReportingEnabled)
				return;

			if(!mReversedGravity)
				return;

			if(coll.gameObject.CompareTag("Ball"))
			{
				if(OnBallDidTouchCeil != null)
				{
					OnBallDidTouchCeil(true);
				}
			}
		}

		private void OnCollisionStay2D(Collision2D coll)
		{
			if(!mReportingEnabled)
				return;

			if(!mReversedGravity)
				return;

			if(coll.gameObject.CompareTag("Ball"))
			{
				if(OnBallDidTouchCeil != null)
				{
					OnBallDidTouchCeil(true);
				}
			}
		}

		private void OnCollisionExit2D(Collision2D coll)
		{
			if(!mReportingEnabled)
				return;

			if(!mReversedGravity)
				return;

			if(coll.gameObject.CompareTag("Ball"))
			{
				if(OnBallDidTouchCeil != null)
				{
					OnBallDidTouchCeil(false);
				}
			}
		}

		#endregion
	}
}
