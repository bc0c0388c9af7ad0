/*
 * A pair of edge portals moves the ball from one side of the screen to the other. When the ball
 * enters a portal's trigger, that portal turns off both basket nets' physics, pauses tap handling
 * and moves the ball to the destination's x. The destination records the ball as passing, so its
 * own trigger ignores the arrival, and it restores physics and taps when the ball leaves.
 */
#region Namespaces

using UnityEngine;

using TeltaVio.Utilities;

#endregion

namespace App.Components.World
{
	public class Portal : MonoBehaviour
	{
		#region Fields

		public Portal destinationPortal;

		public float colliderWidth;

		public bool leftSide;

		public BasketNet leftBasketNet;
		public BasketNet rightBasketNet;

		public TapHandler tapHandler;

		private GameObject mPassingObject;

		private BoxCollider2D mBoxCollider;

		#endregion

		#region Methods

		private void Awake()
		{
			mBoxCollider = GetComponent<BoxCollider2D>();
			mBoxCollider.size = new Vector2(colliderWidth, Device.Height * 2f);
			// The offset puts the box wholly outside its edge: to the left of a left portal, to
			// the right of a right one.
			mBoxCollider.offset = new Vector2(leftSide ? -mBoxCollider.size.x / 2f : mBoxCollider.size.x / 2f, 0f);

			// One unit beyond the screen edge, for example x = ±11 on a 20-wide screen.
			transform.position = new Vector3(leftSide ? -(Device.Width / 2f + 1f) : Device.Width / 2f + 1f, 0f, 0f);
		}

		public void Teleport(GameObject obj)
		{
			mPassingObject = obj;

			Vector3 currentPosition = obj.transform.position;
			obj.transform.position = new Vector3(transform.position.x, currentPosition.y, currentPosition.z);
		}

		private void OnTriggerEnter2D(Collider2D collider)
		{
			if(collider.gameObject == mPassingObject)
				return;

			if(collider.gameObject.CompareTag("Ball"))
			{
				leftBasketNet.EnablePhysics = false;
				rightBasketNet.EnablePhysics = false;

				tapHandler.PausedDuringTeleportation = true;

				destinationPortal.Teleport(collider.gameObject);
			}
		}

		private void OnTriggerExit2D(Collider2D collider)
		{
			if(collider.gameObject == mPassingObject)
			{
				leftBasketNet.EnablePhysics = true;
				rightBasketNet.EnablePhysics = true;

				tapHandler.PausedDuringTeleportation = false;

				mPassingObject = null;
			}
		}

		#endregion
	}
}
