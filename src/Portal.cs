/*
 * Moves a ball that enters this trigger strip to the partner portal's x position, keeping its y
 * and z. During the crossing, both basket nets lose physics and taps are paused. The receiving
 * portal remembers the ball and restores both when the ball leaves its trigger.
 */
using TeltaVio;
using UnityEngine;

public class Portal : MonoBehaviour
{
	public Portal destinationPortal;
	public float colliderWidth;

	public bool leftSide;

	public BasketNet leftBasketNet;
	public BasketNet rightBasketNet;

	public TapHandler tapHandler;

	private GameObject mPassingObject;
	private BoxCollider2D mBoxCollider;

	private void Awake()
	{
		mBoxCollider = GetComponent<BoxCollider2D>();
		mBoxCollider.size = new Vector2(colliderWidth, Device.Height * 2f);
		// The strip extends left of the transform for a left-side portal and right otherwise. It
		// is twice the screen height tall.
		mBoxCollider.offset = new Vector2(leftSide ? -mBoxCollider.size.x / 2f : mBoxCollider.size.x / 2f, 0);
	}

	public void PassObject(GameObject obj)
	{
		mPassingObject = obj;
		Vector3 pos = obj.transform.position;
		obj.transform.position = new Vector3(transform.position.x, pos.y, pos.z);
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		// Without this check, the ball just placed here by the partner would be sent straight
		// back.
		if (collider.gameObject == mPassingObject) return;

		// Teleport when the ball is detected
		if (collider.gameObject.CompareTag("Ball"))
		{
			leftBasketNet.EnablePhysics = false;
			rightBasketNet.EnablePhysics = false;
			tapHandler.PausedDuringTeleportation = true;
			destinationPortal.PassObject(collider.gameObject);
		}
	}

	private void OnTriggerExit2D(Collider2D collider)
	{
		if (collider.gameObject == mPassingObject)
		{
			leftBasketNet.EnablePhysics = true;
			rightBasketNet.EnablePhysics = true;
			tapHandler.PausedDuringTeleportation = false;
			mPassingObject = null;
		}
	}
}
