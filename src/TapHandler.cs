/*
 * Turns screen taps into ball impulses. Each new first touch, unless input is disabled, paused
 * during teleportation or detected as a UI click, plays a sound, pushes the ball, may spawn a tap
 * effect and counts a dribble. The first impulse after Reset or ResetImpulse is purely vertical.
 * Later impulses add a sideways push whose sign follows LeftOrientation, and reverse gravity flips
 * the vertical sign.
 */
using static App.Models.Environment;
using TeltaVio.Utilities;
using UnityEngine;

public class TapHandler : MonoBehaviour
{
    public Ball ball;
    public Vector2 impulseForce;
    public TapEffect effectPrefab;

    public bool Enabled
    {
        get => mEnabled;
        set => mEnabled = value;
    }
            
    public bool PausedDuringTeleportation
    {
        private get => mPausedDuringTeleportation;
        set => mPausedDuringTeleportation = value;
    }

    public bool LeftOrientation
    {
        get => mLeftOrientation;
        set => mLeftOrientation = value;
    }

    public int Dribbles => mDribbles;
    
    public Tuto TutoGo
    {
        set => mTuto = value;
    }

    private bool mEnabled;
    private bool mPausedDuringTeleportation;
    private bool mLeftOrientation;
    private bool mIsFirstImpulse;
    private int mDribbles;

    private AudioSource mAudioSource;
    
    private Tuto mTuto;

    private bool mReversedGravity;

    private void Awake()
    {
        mAudioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // The y factor cancels, so x becomes impulseForce.x times Device.Width / Device.Height,
        // divided by 0.625. A ratio of 0.5 scales x by 0.8. impulseForce.y must be nonzero.
        var correctionRatio = Device.Width / Device.Height * impulseForce.y / 0.625f;
        var correctedForceX = correctionRatio * impulseForce.x / impulseForce.y;
        impulseForce = new Vector2(correctedForceX, impulseForce.y);
    }

    private void Update ()
    {
        if (!Enabled || PausedDuringTeleportation)
            return;
        
        if (PRUtils.DetectUIClick())
            return;

        if (Input.touchCount > 0)
        {
            // Only touch index 0 counts, and only in the frame it begins; held touches and extra
            // touches are ignored.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                ImpulseBall();
            }
        }
    }

    public void Reset()
    {
        mIsFirstImpulse = true;
        mDribbles = 0;
    }

    public void ResetImpulse()
    {
        mIsFirstImpulse = true;
    }

    public void AdaptForGravityMode(Gravity gravity)
    {
        mReversedGravity = gravity == Gravity.Reverse;
    }

    private void ImpulseBall()
    {
        // The tutorial reference set through TutoGo is used on every tap, so it must be set before
        // input is enabled.
        mTuto.Clear();
        
        mAudioSource.pitch = Random.Range(0.5f, 1f);
        mAudioSource.Play();
        
        var forceToApply = Vector2.zero;

        if (mIsFirstImpulse)
        {
            forceToApply = new Vector2(0f, mReversedGravity ? -impulseForce.y : impulseForce.y);
            mIsFirstImpulse = false;
        }
        else
        {
            forceToApply = new Vector2(LeftOrientation ? -impulseForce.x : impulseForce.x, mReversedGravity ? -impulseForce.y : impulseForce.y);
        }
        
        ball.Impulse(forceToApply);

        // The effect is mirrored to face the current orientation and appears only in smoke or
        // intermediate mode.
        if (ball.BallMode == Ball.Mode.Smoke || ball.BallMode == Ball.Mode.Intermediate)
        {
            var effect = Instantiate(effectPrefab, ball.transform.position, Quaternion.identity);
            effect.transform.localScale = new Vector3(LeftOrientation ? -1f : 1f, 1f, 1f);
        }        
        
        mDribbles++;
    }
}
