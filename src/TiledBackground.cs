/*
 * Sizes the background and gradient sprites to the screen width and the screen height minus the
 * ground height, then moves them up by half the ground height. Without a ground renderer, nothing
 * is resized.
 */
using TeltaVio;
using UnityEngine;

public class TiledBackground : MonoBehaviour
{
	public SpriteRenderer gradientRenderer;
	public SpriteRenderer groundRenderer;

	private SpriteRenderer mSpriteRenderer;

	private void Awake()
	{
		mSpriteRenderer = GetComponent<SpriteRenderer>();

		if (groundRenderer == null) return;

		var groundHeight = groundRenderer.size.y;
		Vector2 size = new Vector2(Device.Width, Device.Height - groundHeight);

		mSpriteRenderer.size = size;
		gradientRenderer.size = size;

		transform.Translate(new Vector3(0, groundHeight / 2, 0));
	}
}
