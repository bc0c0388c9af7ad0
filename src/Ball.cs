/*
 * Drives the ball's physics and its look. Shooting code calls Impulse to launch it, and Reset,
 * Freeze and Unfreeze to park, pause and resume it. BallDetector calls ImpulseAfterPoints after a
 * basket. Each mode shows its own sprite and particle-system group. Changing the mode stops the
 * other groups and plays the one that matches. Every collision adds to a counter that goes back to
 * zero on each Impulse, so callers can read how many times the ball touched something during the
 * current shot.
 */
using static App.Models.Environment;
using UnityEngine;

public class Ball : MonoBehaviour
{
    public enum Mode
    {
        Normal,
        Intermediate,
        Smoke,
        Fire,
    }

    public Sprite fireBallSprite;
    public Sprite smokeBallSprite;
    public Sprite normalBallSprite;

    public ParticleSystem[] normalParticleSystems;
    public ParticleSystem[] smokeParticleSystems;
    public ParticleSystem[] fireParticleSystems;

    /// <summary>
    /// Starts at Normal, the enum default, unless something sets BallMode before Start.
    /// </summary>
    private Mode mMode;

    private Rigidbody2D mRigidbody2D;
    private int mCountCollisions;
    private SpriteRenderer mSpriteRenderer;

    /// <summary>
    /// Holds the velocity saved by Freeze so Unfreeze can put it back.
    /// </summary>
    private Vector2 mFrozenVelocity;

    /// <summary>
    /// Counts collisions since the last Impulse.
    /// </summary>
    public int CountCollision
    {
        get
        {
            return mCountCollisions;
        }
    }

    public Mode BallMode
    {
        get { return mMode; }
        // Setting the property skips the work when the mode is already the same.
        set { SetMode(value, false); }
    }

    // Setup

    protected virtual void Awake()
    {
        mRigidbody2D = GetComponent<Rigidbody2D>();
        mSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        // Forced, so the initial mode's sprite and particles are applied even though mMode already
        // equals it.
        SetMode(mMode, true);
    }

    /// <summary>
    /// Intermediate has no case here, so it only records the mode and leaves the sprite and
    /// particles as they were. Stopping with StopEmitting lets particles already in the air fade
    /// out instead of vanishing.
    /// </summary>
    protected virtual void SetMode(Mode mode, bool forced)
    {
        if (mMode == mode && !forced) { return; }
        
        mMode = mode;

        switch (mMode)
        {
            case Mode.Normal:
                mSpriteRenderer.sprite = normalBallSprite;

                for (int i = 0; i < smokeParticleSystems.Length; i++)
                {
                    smokeParticleSystems[i].Stop(true, ParticleSystemStopBehavior.StopEmitting);
                }

                for (int j = 0; j < fireParticleSystems.Length; j++)
                {
                    fireParticleSystems[j].Stop(true, ParticleSystemStopBehavior.StopEmitting);
                }

                for (int k = 0; k < normalParticleSystems.Length; k++)
                {
                    normalParticleSystems[k].Play(true);
                }
                break;
            case Mode.Smoke:
                mSpriteRenderer.sprite = smokeBallSprite;

                for (int i = 0; i < normalParticleSystems.Length; i++)
                {
                    normalParticleSystems[i].Stop(true, ParticleSystemStopBehavior.StopEmitting);
                }

                for (int j = 0; j < fireParticleSystems.Length; j++)
                {
                    fireParticleSystems[j].Stop(true, ParticleSystemStopBehavior.StopEmitting);
                }

                for (int k = 0; k < smokeParticleSystems.Length; k++)
                {
                    smokeParticleSystems[k].Play(true);
                }
                break;
            case Mode.Fire:
                mSpriteRenderer.sprite = fireBallSprite;

                for (int i = 0; i < normalParticleSystems.Length; i++)
                {
                    normalParticleSystems[i].Stop(true, ParticleSystemStopBehavior.StopEmitting);
                }

                for (int j = 0; j < smokeParticleSystems.Length; j++)
                {
                    smokeParticleSystems[j].Stop(true, ParticleSystemStopBehavior.StopEmitting);
                }

                for (int k = 0; k < fireParticleSystems.Length; k++)
                {
                    fireParticleSystems[k].Play(true);
                }
                break;
        }
    }

    // Actions

    public void Impulse(Vector2 force)
    {
        // Reset and Freeze lock every axis, so the lock must be lifted before a force can move the
        // ball.
        if (mRigidbody2D.constraints != RigidbodyConstraints2D.None)
        {
            mRigidbody2D.constraints = RigidbodyConstraints2D.None;
        }

        // Velocity is zeroed first, so the new shot does not add to the ball's current motion.
        mRigidbody2D.velocity = Vector2.zero;
        mRigidbody2D.AddForce(force, ForceMode2D.Impulse);

        // A new shot starts a fresh collision count.
        mCountCollisions = 0;
    }

    /// <summary>
    /// Pushes the ball on through the hoop along the shot's direction, with an impulse of 15
    /// straight down for FromTop and 15 straight up for FromBottom. The collision count is left
    /// unchanged.
    /// </summary>
    public void ImpulseAfterPoints(BasketShootDirection shootDirection)
    {
        if (mRigidbody2D.constraints != RigidbodyConstraints2D.None)
        {
            mRigidbody2D.constraints = RigidbodyConstraints2D.None;
        }

        mRigidbody2D.velocity = Vector2.zero;

        switch (shootDirection)
        {
            case BasketShootDirection.FromTop:
                mRigidbody2D.AddForce(new Vector2(0f, -15f), ForceMode2D.Impulse);
                break;
            case BasketShootDirection.FromBottom:
                mRigidbody2D.AddForce(new Vector2(0f, 15f), ForceMode2D.Impulse);
                break;
        }
    }

    /// <summary>
    /// Parks the ball, frozen and upright, at (0, -1) until the next Impulse.
    /// </summary>
    public void Reset()
    {
        mRigidbody2D.velocity = Vector2.zero;
        mRigidbody2D.constraints = RigidbodyConstraints2D.FreezeAll;

        transform.position = new Vector3(0, -1f);
        transform.rotation = Quaternion.identity;
    }

    public void Freeze()
    {
        // The velocity must be saved before freezing, because Unfreeze has nothing else to restore
        // it from.
        mFrozenVelocity = mRigidbody2D.velocity;

        mRigidbody2D.constraints = RigidbodyConstraints2D.FreezeAll;
    }

    public void Unfreeze()
    {
        mRigidbody2D.constraints = RigidbodyConstraints2D.None;

        mRigidbody2D.velocity = mFrozenVelocity;
    }

    public void SetPhysicProperties(float mass)
    {
        mRigidbody2D.mass = mass;
    }

    // Over methods

    private void OnCollisionEnter2D(Collision2D coll)
    {
        mCountCollisions += 1;
    }
}
