/*
 * Fits the ground sprite and collider to the screen and reports ball contact through
 * OnBallTouchGround. It also plays an impact sound, but only while a game is running.
 * GameEventTrigger's start and timeout events set that running flag, and they are subscribed only
 * between OnEnable and OnDisable.
 */
using TeltaVio;
using UnityEngine;

public class Ground : MonoBehaviour
{
	public delegate void GroundEvent(bool touched);

	public float colliderHeight;

	private bool mGameStarted;
	private BoxCollider2D mBoxCollider;
	private SpriteRenderer mSpriteRenderer;
	private AudioSource mAudioSource;

	public event GroundEvent OnBallTouchGround;

	private void Awake()
	{
		mBoxCollider = GetComponent<BoxCollider2D>();
		mSpriteRenderer = GetComponent<SpriteRenderer>();
		mAudioSource = GetComponent<AudioSource>();

		mSpriteRenderer.size = new Vector2(Device.Width, mSpriteRenderer.size.y);

		mBoxCollider.size = new Vector2(Device.Width * 2f, colliderHeight);
		// The negative offset puts the collider below the transform, so its top edge is the ground
		// line. The doubled width reaches past both screen sides.
		mBoxCollider.offset = new Vector2(0, -mBoxCollider.size.y / 2f);

		// Raises the transform one sprite height above -Height/2. For example, a height of 10 and
		// a sprite height of 1.5 give y = -3.5.
		transform.position = new Vector3(0f, mSpriteRenderer.size.y - Device.Height / 2f, 0f);
	}

	private void OnEnable()
	{
		GameEventTrigger.OnGameStart += OnGameStart;
		GameEventTrigger.OnGameTimeout += OnGameTimeout;
	}

	private void OnDisable()
	{
		GameEventTrigger.OnGameStart -= OnGameStart;
		GameEventTrigger.OnGameTimeout -= OnGameTimeout;
	}

	private void OnGameStart()
	{
		mGameStarted = true;
	}

	private void OnGameTimeout(GameStatus status)
	{
		mGameStarted = false;
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.CompareTag("Ball"))
		{
			if (mGameStarted)
			{
				// Play sound on high energy impact
				if (coll.rigidbody.velocity.y > 0.8f)
				{
					// Pitch is random between half and normal. Volume grows with speed, so 10
					// units/s gives 0.5, and speeds of 20 or more reach full volume.
					mAudioSource.pitch = Random.Range(.5f, 1f);
					mAudioSource.volume = coll.rigidbody.velocity.magnitude / 20f;
					mAudioSource.Play();
				}
			}

			if (OnBallTouchGround != null) OnBallTouchGround.Invoke(true);
		}
	}

	private void OnCollisionStay2D(Collision2D coll)
	{
		if (coll.gameObject.CompareTag("Ball"))
		{
			// This fires true on every physics step while the ball touches, and exit fires false.
			// Listeners can therefore track whether the ball is resting on the ground.
			if (OnBallTouchGround != null) OnBallTouchGround.Invoke(true);
		}
	}

	private void OnCollisionExit2D(Collision2D coll)
	{
		if (coll.gameObject.CompareTag("Ball"))
		{
			if (OnBallTouchGround != null) OnBallTouchGround.Invoke(false);
		}
	}
}
