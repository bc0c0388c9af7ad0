/*
 * Decides when a ball has really gone through the basket and reports it. It is a trigger area.
 * Entering sets one flag and exiting sets another, each only when the ball is on the correct side
 * of the area's centre for the current shoot direction. When both flags hold on exit, a score
 * counts: it plays a sound, plays a short particle burst styled by the ball's mode, pushes the
 * ball on and raises OnBallPassed. SetShootDirection switches which vertical side counts as entry,
 * from top or from bottom.
 */
using static App.Models.Environment;
using UnityEngine;

public class BallDetector : MonoBehaviour
{
    public delegate void BallDetectorEvent();
    public delegate void BallModeDetectorEvent(Ball.Mode ballMode, int collisionsCount);

    /// <summary>
    /// Handlers get the ball's mode and its collision count at the moment it scored.
    /// </summary>
    public event BallModeDetectorEvent OnBallPassed;

    private bool mBallEnteredArea;
    private bool mBallExitedArea;

    private ParticleSystem mParticleSystem;
    private AudioSource mAudioSource;

    private Ball mCurrentBall;

    private ParticleSystem.MinMaxGradient mFireStartColor;
    private ParticleSystem.MinMaxGradient mSmokeStartColor;
    private ParticleSystem.MinMaxGradient mNormalStartColor;

    private BasketShootDirection mShootDirection;

    private void Awake()
    {
        mParticleSystem = GetComponent<ParticleSystem>();
        mAudioSource = GetComponent<AudioSource>();

        mShootDirection = BasketShootDirection.FromTop;

        // One colour per mode, made once here and reused by SetupParticleSystem. Fire and smoke
        // bursts are more opaque than the normal one.
        mFireStartColor = new ParticleSystem.MinMaxGradient(new Color(1f, 1f, 0.12156863f, 0.75f));
        mSmokeStartColor = new ParticleSystem.MinMaxGradient(new Color(1f, 1f, 1f, 0.5f));
        mNormalStartColor = new ParticleSystem.MinMaxGradient(new Color(1f, 1f, 1f, 0.25f));
    }

    public void SetShootDirection(BasketShootDirection direction)
    {
        mShootDirection = direction;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (!collider.gameObject.CompareTag("Ball")) { return; }

        switch (mShootDirection)
        {
            case BasketShootDirection.FromTop:
                // For a shot from the top, an entry counts only if the ball is above the area's
                // centre. Entering from below clears the flag, so a ball pushed up through the
                // hoop scores nothing.
                mBallEnteredArea = collider.gameObject.transform.position.y > transform.position.y;
                break;
            case BasketShootDirection.FromBottom:
                mBallEnteredArea = collider.gameObject.transform.position.y < transform.position.y;
                break;
        }

        // Stored so the particle burst on exit can match the ball's mode.
        mCurrentBall = collider.gameObject.GetComponent<Ball>();
    }
    
    void OnTriggerExit2D(Collider2D collider)
    {
        if (!collider.gameObject.CompareTag("Ball")) { return; }

        switch (mShootDirection)
        {
            case BasketShootDirection.FromTop:
                // The exit side must be opposite the entry side. For a shot from the top, leaving
                // below the centre completes the pass.
                mBallExitedArea = collider.gameObject.transform.position.y < transform.position.y;
                break;
            case BasketShootDirection.FromBottom:
                mBallExitedArea = collider.gameObject.transform.position.y > transform.position.y;
                break;
        }

        if (mBallEnteredArea && mBallExitedArea)
        { 
            // Both flags are cleared only after a full pass. A failed exit leaves the entry flag
            // as it was until the next entry sets it again.
            mBallEnteredArea = false;
            mBallExitedArea = false;

            // Sound
            mAudioSource.Play();

            // Effect
            SetupParticleSystem(GetCurrentBallMode());
            mParticleSystem.Play();
            Invoke("StopParticleSystem", 0.15f); // Performances optimization

            // The ball is pushed on and its data read only when the event has subscribers. The
            // sound and particles play either way.
            if (OnBallPassed != null)
            {
                var ballMode = Ball.Mode.Normal;
                var collisionsCount = 0;
                var ball = collider.gameObject.GetComponent<Ball>();

                if (ball != null)
                {
                    ballMode = ball.BallMode;
                    collisionsCount = ball.CountCollision;

                    // Pushes the ball on through the hoop along the shot's direction, so it does
                    // not linger in the trigger area.
                    ball.ImpulseAfterPoints(mShootDirection);
                }

                OnBallPassed(ballMode, collisionsCount);
            }
        }
    }

    private void StopParticleSystem()
    {
        // Stops emission only, so the particles already emitted finish their short lifetime.
        mParticleSystem.Stop(false, ParticleSystemStopBehavior.StopEmitting);
    }

    private Ball.Mode GetCurrentBallMode()
    {
        if (mCurrentBall != null)
        {
            return mCurrentBall.BallMode;
        }

        return Ball.Mode.Normal;
    }

    private void SetupParticleSystem(Ball.Mode ballMode)
    {
        // The main module is a handle to the particle system, so setting its fields changes the
        // system itself.
        var main = mParticleSystem.main;

        switch (ballMode)
        {
            // Normal and Intermediate share the short, slow burst with the faintest colour. Smoke
            // and Fire give a burst twice as long and twice as fast.
            case Ball.Mode.Normal:
                main.startLifetime = 0.15f;
                main.startSpeed = 10f;
                main.startColor = mNormalStartColor;
                break;
            case Ball.Mode.Intermediate:
                main.startLifetime = 0.15f;
                main.startSpeed = 10f;
                main.startColor = mNormalStartColor;
                break;
            case Ball.Mode.Smoke:
                main.startLifetime = 0.3f;
                main.startSpeed = 20f;
                main.startColor = mSmokeStartColor;
                break;
            case Ball.Mode.Fire:
                main.startLifetime = 0.3f;
                main.startSpeed = 20f;
                main.startColor = mFireStartColor;
                break;
        }
    }
}
