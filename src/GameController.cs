/*
 * Runs one basketball session. Taps drive the ball, detectors under the baskets report scores, and
 * each score awards points by the ball's heat mode, refills a countdown that gets shorter as the
 * score grows, and moves the target to the other side. The countdown is a repeating invoke that
 * drains mRemainingTime. When it runs out, a ball still in the air gets a buzzer chance; otherwise
 * the timeout builds a GameStatus and raises GameEventTrigger.GameTimeout. Start, resume, game
 * over and reset arrive as GameEventTrigger events, which are subscribed only while the component
 * is enabled. mBasketLeftSide picks both the target basket and the tap orientation.
 */
using UnityEngine;
using TMPro;
using TeltaVio;

public class GameController : MonoBehaviour
{
    [Tooltip("Le panier de gauche")]
    public Basket leftBasket;

    [Tooltip("Le panier de droit")]
    public Basket rightBasket;

    [Tooltip("Le détecteur de la balle sous le panier de gauche")]
    public BallDetector leftBallDetector;

    [Tooltip("Le détecteur de la balle sous le panier de droite")]
    public BallDetector rightBallDetector;

    [Tooltip("Le portail gauche")]
    public Portal leftPortal;

    [Tooltip("Le portail droit")]
    public Portal rightPortal;

    [Tooltip("Le détecteur des tap de l'utilisateur")]
    public TapHandler tapHandler;

    [Tooltip("Le score du joueur")]
    public TextMeshProUGUI scoreLabel;

    [Tooltip("La balle physique")]
    public Ball ball;

    [Tooltip("L'ombre suivant la balle")]
    public FollowingShadow ballShadow;

    [Tooltip("La jauge du temps avant le game over")]
    public TimeGauge timeGauge;

    [Tooltip("L'animation du label du score")]
    public Animator scoreAnimator;

    [Tooltip("Le controlleur responsable de l'animation des flashs dans les tribunes")]
    public AudienceFlashes audienceFlashes;

    [Tooltip("Le sol sur lequel la balle peut perdre des points")]
    public Ground ground;

    [Tooltip("Le panel combo de droit")]
    public Combo comboPanelRight;
    
    [Tooltip("Le panel combo de gauche")]
    public Combo comboPanelLeft;

    [Tooltip("L'animateur de la balle")]
    public Animator ballAnimator;

    [Tooltip("L'animateur du bouton pause")]
    public Animator pauseAnimator;

    private int mScore;
    private int mShots;
    private int mFireShoots;
    private int mBuzzerShoots;
    private int mSwishShoots;
    private int mStraightFireShoots;
    /// <summary>
    /// Longest run of consecutive fire baskets in this game; mStraightFireShoots holds the current
    /// run.
    /// </summary>
    private int mBestStraightFireShoots;
    /// <summary>
    /// Score when the last timeout happened. While mScore still equals it after a resume, the
    /// countdown is idle until the next basket.
    /// </summary>
    private int mScoreAfterLastTimeout;
    private bool mBasketLeftSide;
    private bool mGameTimedOut;
    /// <summary>
    /// Only used until the first basket, when SetCountdownTime replaces it based on the score.
    /// </summary>
    private float mTotalTime = 5f;
    private float mRemainingTime;
    /// <summary>
    /// Seconds between countdown ticks, and also the amount each tick removes from mRemainingTime.
    /// </summary>
    private float mCountdownTimeStep = 0.01f;
    private Animator mTimeGaugeAnimator;
    /// <summary>
    /// Play time from earlier segments; mStartTimestamp marks the start of the current segment
    /// (game start or resume).
    /// </summary>
    private double mElapsedGameTime;
    private double mStartTimestamp;
    private bool mHasResumed;
    private bool mBestScoreBeatInGame;
    /// <summary>
    /// Set when time ran out with the ball in the air. Taps are off and only a basket or a ground
    /// touch can end this state.
    /// </summary>
    private bool mIsBuzzerTime;
    private bool mBallTouchGround;
    private CameraShake mCameraShake;
    private Color mCameraNormalColor;
    private Color mCameraShootColor;
    private Color mCameraShootFireColor;
    /// <summary>
    /// Ball velocity captured by PauseGame and restored by ResumeGameFromPause.
    /// </summary>
    private Vector2 mBallVelocitySave;

    public bool HasResumed { get { return mHasResumed; } }

    /// <summary>
    /// The basket the player must score in now. It changes with mBasketLeftSide, so it must be read
    /// after any flip.
    /// </summary>
    private Basket TargetedBasket { get { return mBasketLeftSide ? leftBasket : rightBasket; } }

    #region Unity

    void Awake()
    {
        mTimeGaugeAnimator = timeGauge.GetComponent<Animator>();
        mCameraShake = Camera.main.GetComponent<CameraShake>();
        // Portals sit one unit beyond each half-width edge, just outside the baskets, which rest
        // exactly at the half-width.
        leftPortal.transform.position = new Vector3(-(Device.Width / 2f + 1f), 0, 0);
        rightPortal.transform.position = new Vector3(Device.Width / 2f + 1f, 0, 0);
        mCameraNormalColor = new Color(16f / 255f, 16f / 255f, 16f / 255f);
        mCameraShootColor = new Color(32f / 255f, 32f / 255f, 32f / 255f);
        mCameraShootFireColor = new Color(39f / 255, 19f / 255f, 6f / 255f);
        ResetBasketsPositions();
    }

    void Start()
    {
        ball.Reset();
        // Awake's reset chose the right side, so the right basket slides in first.
        TargetedBasket.ToggleSlide(true);
    }

    void OnEnable()
    {
        // Both detectors share one handler; the side that scored is taken from mBasketLeftSide,
        // not from the sender.
        leftBallDetector.OnBallPassed += OnBallPassed;
        rightBallDetector.OnBallPassed += OnBallPassed;
        ground.OnBallTouchGround += OnBallTouchGround;
        GameEventTrigger.OnGameStart += OnGameStart;
        GameEventTrigger.OnGameResume += OnGameResume;
        GameEventTrigger.OnGameOver += OnGameOver;
        GameEventTrigger.OnGameReset += OnGameReset;
    }

    void OnDisable()
    {
        leftBallDetector.OnBallPassed -= OnBallPassed;
        rightBallDetector.OnBallPassed -= OnBallPassed;
        ground.OnBallTouchGround -= OnBallTouchGround;
        GameEventTrigger.OnGameStart -= OnGameStart;
        GameEventTrigger.OnGameResume -= OnGameResume;
        GameEventTrigger.OnGameOver -= OnGameOver;
        GameEventTrigger.OnGameReset -= OnGameReset;
    }

    #endregion

    #region Private

    private void GameTimeout()
    {
        // Time ran out while the ball is airborne. Freeze the clock and input, then wait for
        // OnBallPassed or OnBallTouchGround to decide the outcome.
        if (!mBallTouchGround)
        {
            StopCountdown();
            tapHandler.Enabled = false;
            mIsBuzzerTime = true;
            return;
        }
        // Guards against a second timeout, for example a ground touch arriving after the game has
        // already timed out.
        if (mGameTimedOut)
        {
            return;
        }
        mGameTimedOut = true;
        // Lets OnBallPassed and ResumeGameFromPause see that no basket has been scored since this
        // timeout.
        mScoreAfterLastTimeout = mScore;
        ball.BallMode = Ball.Mode.Normal;
        StopCountdown();
        tapHandler.Enabled = false;
        ballAnimator.SetBool("displayed", false);
        ballShadow.gameObject.SetActive(false);
        // Adds the current segment's duration, so a resumed game reports the total of all
        // segments.
        mElapsedGameTime += PRUtils.GetUnixTimestamp() - mStartTimestamp;
        GameStatus status = new GameStatus(mScore, mShots, mFireShoots, mBuzzerShoots, mSwishShoots, tapHandler.Dribbles, mBestStraightFireShoots, mElapsedGameTime, mHasResumed);
        GameEventTrigger.GameTimeout(status);
    }

    public void DismissGameViewForBackTouchAndroid()
    {
        tapHandler.Enabled = false;
        scoreAnimator.SetBool("displayed", false);
        mTimeGaugeAnimator.SetBool("displayed", false);
        pauseAnimator.SetBool("displayed", false);
        // ResetBasketsPositions forces the right side, so a left target is slid out first;
        // otherwise it would stay on screen.
        if (mBasketLeftSide)
        {
            TargetedBasket.ToggleSlide(false);
        }
        StopCountdown();
        ResetBasketsPositions();
        TargetedBasket.ToggleSlide(true);
        ball.Reset();
        ballAnimator.SetBool("displayed", true);
        ball.BallMode = Ball.Mode.Normal;
        ballShadow.gameObject.SetActive(false);
    }

    public void OnClickPause()
    {
        GameEventTrigger.GamePause();
    }

    public void PauseGame()
    {
        StopCountdown();
        Rigidbody2D rbody2D = ball.GetComponent<Rigidbody2D>();
        mBallVelocitySave = rbody2D.velocity;
        // Freezing constraints stops the physics step; the saved velocity lets the ball continue
        // where it was.
        rbody2D.constraints = RigidbodyConstraints2D.FreezeAll;
    }

    public void ResumeGameFromPause()
    {
        // Restarts the timer only if it was running: there is a score, and a basket has been made
        // since the last timeout.
        if (mScore != 0 && mScore != mScoreAfterLastTimeout)
        {
            StartCountdown();
        }
        Rigidbody2D rbody2D = ball.GetComponent<Rigidbody2D>();
        rbody2D.constraints = RigidbodyConstraints2D.None;
        rbody2D.velocity = mBallVelocitySave;
    }

    #endregion

    #region Observers

    private void OnGameStart()
    {
        mScore = 0;
        mShots = 0;
        mFireShoots = 0;
        mBuzzerShoots = 0;
        mSwishShoots = 0;
        mStraightFireShoots = 0;
        mBestStraightFireShoots = 0;
        mHasResumed = false;
        mGameTimedOut = false;
        mScoreAfterLastTimeout = 0;
        mElapsedGameTime = 0;
        mStartTimestamp = PRUtils.GetUnixTimestamp();
        mBestScoreBeatInGame = false;
        mIsBuzzerTime = false;
        mBallTouchGround = false;
        RefreshScore();
        tapHandler.Enabled = true;
        scoreAnimator.SetBool("displayed", true);
        mTimeGaugeAnimator.SetBool("displayed", true);
        timeGauge.SetProgress(1f);
        ballShadow.gameObject.SetActive(true);
        pauseAnimator.SetBool("displayed", true);
    }

    private void OnBallPassed(Ball.Mode ballMode, int collisionsCount)
    {
        if (mGameTimedOut)
        {
            return;
        }
        // First basket of the game, or first after a resume, starts the countdown.
        if (mScore == 0 || mScore == mScoreAfterLastTimeout)
        {
            StartCountdown();
        }
        // GetPointsWin advances ball.BallMode as a side effect; ballMode is the mode the detector
        // reported for this shot.
        int pointsWin = GetPointsWin();
        mShots++;
        mBuzzerShoots += mIsBuzzerTime ? 1 : 0;
        // A shot with no collisions counts as a swish.
        mSwishShoots += (collisionsCount == 0) ? 1 : 0;
        if (ballMode == Ball.Mode.Fire)
        {
            mFireShoots++;
            mStraightFireShoots++;
            if (mStraightFireShoots > mBestStraightFireShoots)
            {
                mBestStraightFireShoots = mStraightFireShoots;
            }
        }
        else
        {
            mStraightFireShoots = 0;
        }
        mScore += pointsWin;
        RefreshScore();
        scoreAnimator.SetTrigger("scored");
        AudioEventTrigger.Dunk();
        ActiveEffectAfterPoints(pointsWin);
        // Flashes and applause play once per game, and only when a previous best (nonzero) exists
        // and is exceeded.
        if (mScore > Player.Instance.GetBestScore() && Player.Instance.GetBestScore() != 0 && !mBestScoreBeatInGame)
        {
            audienceFlashes.StartFlashes(1f);
            AudioEventTrigger.Applause();
            mBestScoreBeatInGame = true;
        }
        // A basket during buzzer time saves the game: input comes back and the clock restarts.
        if (mIsBuzzerTime)
        {
            mIsBuzzerTime = false;
            tapHandler.Enabled = true;
            StartCountdown();
        }
        // Uses the score after this basket, e.g. going from 24 to 32 drops the window from 10 to 8
        // seconds.
        SetCountdownTime();
        mRemainingTime = mTotalTime;
        // Reads the mode after GetPointsWin, so the Smoke-to-Fire basket already burns.
        DisplayNextBasket(ball.BallMode == Ball.Mode.Fire);
    }

    private void OnBallTouchGround(bool touched)
    {
        mBallTouchGround = touched;
        // Outside buzzer time, ground touches are only recorded for a later GameTimeout check.
        if (!mGameTimedOut && mIsBuzzerTime)
        {
            GameTimeout();
        }
    }

    private void OnGameResume()
    {
        mGameTimedOut = false;
        mHasResumed = true;
        mIsBuzzerTime = false;
        mBallTouchGround = false;
        mRemainingTime = mTotalTime;
        // Starts a new timing segment; mElapsedGameTime keeps the earlier ones.
        mStartTimestamp = PRUtils.GetUnixTimestamp();
        timeGauge.SetProgress(1f);
        ball.Reset();
        ballAnimator.SetBool("displayed", true);
        ballAnimator.SetTrigger("inGame");
        ballShadow.gameObject.SetActive(true);
        tapHandler.Enabled = true;
    }

    private void OnGameOver(GameStatus status)
    {
        tapHandler.Enabled = false;
        ballAnimator.SetBool("displayed", false);
        ballShadow.gameObject.SetActive(false);
        scoreAnimator.SetBool("displayed", false);
        mTimeGaugeAnimator.SetBool("displayed", false);
        pauseAnimator.SetBool("displayed", false);
        // Slides the target out before ResetBasketsPositions switches it to the right side.
        TargetedBasket.ToggleSlide(false);
        ResetBasketsPositions();
    }

    private void OnGameReset()
    {
        ResetBasketsPositions();
        TargetedBasket.ToggleSlide(true);
        ball.Reset();
        ballAnimator.SetBool("displayed", true);
        ballShadow.gameObject.SetActive(false);
    }

    #endregion

    #region Basket

    private int GetPointsWin()
    {
        // Three or more rim or board hits cancel the streak: 1 point and the ball goes back to
        // Normal.
        if (ball.CountCollision >= 3)
        {
            ball.BallMode = Ball.Mode.Normal;
            return 1;
        }
        // Each clean basket doubles the points and heats the ball: Normal 2, Intermediate 4, Smoke
        // 8 (ball becomes Fire), then Fire stays at 8.
        switch (ball.BallMode)
        {
            case Ball.Mode.Normal:
                ball.BallMode = Ball.Mode.Intermediate;
                return 2;

            case Ball.Mode.Intermediate:
                ball.BallMode = Ball.Mode.Smoke;
                return 4;

            case Ball.Mode.Smoke:
                ball.BallMode = Ball.Mode.Fire;
                return 8;

            case Ball.Mode.Fire:
                return 8;

            default:
                return 1;
        }
    }

    private void ActiveEffectAfterPoints(int points)
    {
        // The combo panel shown is on the side that just scored, because the side has not flipped
        // yet.
        Combo comboPanel = mBasketLeftSide ? comboPanelLeft : comboPanelRight;
        comboPanel.Show(points);
        if (points == 4)
        {
            mCameraShake.shakeAmount = 0.05f;
            mCameraShake.shakeDuration = 0.2f;
            SetCameraShootColor();
        }
        else if (points == 8)
        {
            mCameraShake.shakeAmount = 0.3f;
            mCameraShake.shakeDuration = 0.2f;
            SetCameraShootFireColor();
            AudioEventTrigger.BallOnFire();
        }
        else
        {
            SetCameraShootColor();
        }
        // String-based invoke: renaming SetCameraNormalColor silently breaks the color revert.
        Invoke("SetCameraNormalColor", 0.15f);
    }

    private void SetCameraNormalColor()
    {
        Camera.main.backgroundColor = mCameraNormalColor;
    }

    private void SetCameraShootColor()
    {
        Camera.main.backgroundColor = mCameraShootColor;
    }

    private void SetCameraShootFireColor()
    {
        Camera.main.backgroundColor = mCameraShootFireColor;
    }

    #endregion

    #region Score

    private void RefreshScore()
    {
        scoreLabel.text = mScore.ToString();
    }

    #endregion

    #region Game Over countdown

    private void StartCountdown()
    {
        AudioEventTrigger.ToggleTimer(true);
        // Starts ticking immediately. Each tick removes mCountdownTimeStep, so a 10 s window takes
        // 1000 ticks.
        InvokeRepeating("HandleCountdownRefresh", 0f, mCountdownTimeStep);
    }

    private void StopCountdown()
    {
        AudioEventTrigger.ToggleTimer(false);
        CancelInvoke("HandleCountdownRefresh");
    }

    private void SetCountdownTime()
    {
        // Thresholds are inclusive, e.g. a score of 50 gives 8 s and 51 gives 6 s.
        if (mScore <= 25)
        {
            mTotalTime = 10f;
        }
        else if (mScore <= 50)
        {
            mTotalTime = 8f;
        }
        else if (mScore <= 100)
        {
            mTotalTime = 6f;
        }
        else if (mScore <= 150)
        {
            mTotalTime = 4f;
        }
        else if (mScore <= 200)
        {
            mTotalTime = 2.5f;
        }
        else
        {
            mTotalTime = 2f;
        }
    }

    private void HandleCountdownRefresh()
    {
        // Gauge fill is the fraction of time left, e.g. 5 of 10 seconds shows 0.5. A non-positive
        // total shows full.
        float progress = (mTotalTime <= 0f) ? 1f : (mRemainingTime / mTotalTime);
        timeGauge.SetProgress(progress);
        // The check happens before the decrement, so the gauge shows empty on the tick that times
        // out.
        if (mRemainingTime <= 0f)
        {
            AudioEventTrigger.Buzzer();
            GameTimeout();
        }
        mRemainingTime -= mCountdownTimeStep;
    }

    #endregion

    #region Move basket

    private void DisplayNextBasket(bool burnedBasket)
    {
        if (burnedBasket)
        {
            TargetedBasket.Burn();
        }
        else
        {
            TargetedBasket.SlideOut();
        }
        mBasketLeftSide = !mBasketLeftSide;
        tapHandler.LeftOrientation = mBasketLeftSide;
        Vector3 position = TargetedBasket.transform.position;
        // The new target's height is random between 0 and a third of Device.Height; x stays at its
        // edge.
        TargetedBasket.transform.position = new Vector3(position.x, Random.Range(0f, Device.Height / 3f), 0f);
        TargetedBasket.ToggleSlide(true, true);
        // The movement pattern is chosen from the current score; ResetBasketsPositions passes 0.
        TargetedBasket.SelecteMoveMode(mScore);
    }

    private void ResetBasketsPositions()
    {
        // Every reset targets the right basket and matches the tap orientation to it.
        mBasketLeftSide = false;
        tapHandler.LeftOrientation = mBasketLeftSide;
        float xOffscreen = Device.Width / 2f;
        leftBasket.transform.position = new Vector3(-xOffscreen, 1f, 0f);
        rightBasket.transform.position = new Vector3(xOffscreen, 1f, 0f);
        TargetedBasket.SelecteMoveMode(0);
    }

    #endregion
}
