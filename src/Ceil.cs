/*
 * Builds a ceiling collider twice the screen width at 90% of screen height. The offset of half its
 * height makes it extend upward from that line.
 */
using TeltaVio;
using UnityEngine;

public class Ceil : MonoBehaviour
{
	public float colliderHeight;

	private BoxCollider2D mBoxCollider;

	private void Awake()
	{
		mBoxCollider = GetComponent<BoxCollider2D>();
		mBoxCollider.size = new Vector2(Device.Width * 2f, colliderHeight);
		mBoxCollider.offset = new Vector2(0, mBoxCollider.size.y / 2f);
		transform.position = new Vector3(0f, Device.Height * 0.9f, 0f);
	}
}
