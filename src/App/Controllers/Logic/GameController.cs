/*
 * Runs one basketball game from setup to result. PrepareGame picks a mode coordinator, applies its
 * environment (time scale, gravity, a newly spawned ball, basket positions) and resets the
 * counters. StartGame, PauseGame, ResumeGame and FinishGame then move the shared GameResult
 * through its states and raise the matching static events. During play, the ground, ceiling and
 * hoop detectors call back into the scoring, countdown and mission checks, which all read and
 * write the same private fields. A countdown driven by InvokeRepeating can end in a buzzer phase,
 * where the shot still in the air decides the outcome. PrepareGame must run first, because every
 * other entry point uses the config, result, coordinator and ball that it sets up.
 */
using App.Appendix;
using App.Components.World;
using Facebook.Unity;
using TeltaVio.Utilities;
using UnityEngine;
using TapticPlugin;
using App.Models;
using UnityEngine.SceneManagement;

namespace App.Controllers.Logic
{
    public class GameController : MonoBehaviour
    {
        public delegate void GameResultEvent(GameConfig config, GameResult result);
        public delegate void GameResultChanceEvent(GameResult result, bool chance);
        public delegate void GameResultFinishEvent(GameResult result, bool cancelled);
        /// <summary>
        /// remainingTime and totalTime use the same units as mCountdownTime. animated is false only
        /// when the clock is reset, and true when it starts or ticks.
        /// </summary>
        public delegate void CountdownEvent(float remainingTime, float totalTime, bool animated);

        /// <summary>
        /// These events are static, so listeners subscribe without a reference to this component.
        /// Each one is raised only after a null check, so it can have no subscribers.
        /// </summary>
        public static event GameResultEvent OnGameReadyToStart;
        public static event GameResultEvent OnGameDidStart;
        public static event GameResultEvent OnGameDidPause;
        public static event GameResultChanceEvent OnGameDidResume;
        public static event GameResultFinishEvent OnGameDidFinish;
        public static event GameResultEvent OnGameResultDidChange;
        public static event CountdownEvent OnCountdownDidChange;

        public Ground ground;
        public Basket leftBasket;
        public Basket rightBasket;
        public Combo comboPanelLeft;
        public Combo comboPanelRight;
        public TapHandler tapHandler;
        public CameraShake cameraShake;
        public FollowingShadow ballShadow;
        public BallDetector leftBallDetector;
        public BallDetector rightBallDetector;
        public Cloth leftNetCloth;
        public Cloth rightNetCloth;
        public BasketNet leftBasketNet;
        public BasketNet rightBasketNet;
        public Tuto tuto;
        public Ceil ceil;

        /// <summary>
        /// Amount taken off the remaining time on each tick, and also the InvokeRepeating interval.
        /// With a 10 second countdown the clock needs about 1000 ticks to reach zero.
        /// </summary>
        private float mCountdownTimeStep = 0.01f;
        private bool mShouldVibrate;
        /// <summary>
        /// Full length of the countdown. It comes from the coordinator at prepare time and, in
        /// EveryShoot mode, is read again after every basket.
        /// </summary>
        private float mCountdownTime;
        /// <summary>
        /// Chooses the current target basket. SetupBaskets starts it on the right (false), and it
        /// flips after every scored basket.
        /// </summary>
        private bool mBasketLeftSide;
        private float mRemainingTime;
        private Animator mBallAnimator;
        private GameConfig mGameConfig;
        private GameResult mGameResult;
        private TimeMode.Type mTimeMode;
        private Ball mBall;
        /// <summary>
        /// Last value reported by the ground or the ceiling. Timeout reads it to decide whether a
        /// buzzer shot is still possible.
        /// </summary>
        private bool mBallTouchingGround;
        /// <summary>
        /// Consecutive baskets scored while the ball is in Fire mode. Any non-fire basket sets it
        /// back to 0.
        /// </summary>
        private int mFireShootsInRow;
        /// <summary>
        /// Set once Timeout has ended the game. After that, hoop passes score nothing and Timeout
        /// does not finish the game again.
        /// </summary>
        private bool mHasTimedOut;
        /// <summary>
        /// True while the clock has run out but the ball is still in the air and can still score.
        /// </summary>
        private bool mIsBuzzerTime;
        private GameModeCoordinator mModeCoordinator;
        /// <summary>
        /// In Endless mode the clock stays idle until the first basket. This flag makes the next
        /// hoop pass start it.
        /// </summary>
        private bool mShouldStartCountdownAfterNextDunk;
        /// <summary>
        /// Ground or ceiling contacts in this game. The DontTouchGround constraint needs this to
        /// stay at 0.
        /// </summary>
        private int mNumberGroundTouches;
        /// <summary>
        /// Baskets scored since the last ground contact. TouchGroundAfterShoot allows at most 1, so
        /// two baskets with no ground contact between them break it.
        /// </summary>
        private int mNumberShootsWithoutTouchingGround;

        /// <summary>
        /// Both properties read objects that PrepareGame creates, so they can be used only after it
        /// has run.
        /// </summary>
        public bool HasStarted { get { return mGameResult.HasStarted; } }
        public bool AllowChance { get { return mModeCoordinator.AllowChance(); } }
        private Basket TargetedBasket { get { return mBasketLeftSide ? leftBasket : rightBasket; } }

        void Start()
        {
            // Read once, so this instance does not see a vibration setting changed later.
            mShouldVibrate = Player.Instance.VibrateOn;
        }

        void OnEnable()
        {
            // Ceiling contact goes to the same handler as ground contact, so it counts toward the
            // ground-touch counters and constraints as well. Each subscription here is removed in
            // OnDisable, so handlers do not pile up when the component is enabled again.
            ceil.OnBallDidTouchCeil += OnBallDidTouchGround;
            ground.OnBallDidTouchGround += OnBallDidTouchGround;
            leftBallDetector.OnBallPassed += OnBallDidPassHoop;
            rightBallDetector.OnBallPassed += OnBallDidPassHoop;
        }

        void OnDisable()
        {
            ceil.OnBallDidTouchCeil -= OnBallDidTouchGround;
            ground.OnBallDidTouchGround -= OnBallDidTouchGround;
            leftBallDetector.OnBallPassed -= OnBallDidPassHoop;
            rightBallDetector.OnBallPassed -= OnBallDidPassHoop;
        }

        /// <summary>
        /// Builds a fresh GameResult seeded with the player's best score. It picks the coordinator
        /// before PrepareGameplayElements runs, because that step reads the time mode, countdown,
        /// environment and basket movement from it.
        /// </summary>
        public void PrepareGame(GameConfig config)
        {
            mGameConfig = config;
            mGameResult = new GameResult(config, Player.Instance.GetBestScore());

            switch (config.Mode)
            {
                case GameConfig.GameMode.Endless:
                    mModeCoordinator = new EndlessModeCoordinator();
                    break;
                case GameConfig.GameMode.Challenge:
                    mModeCoordinator = new ChallengeModeCoordinator();
                    break;
                case GameConfig.GameMode.Mission:
                    mModeCoordinator = new MissionModeCoordinator(config);
                    break;
            }

            PrepareGameplayElements(config);

            if (OnGameReadyToStart != null)
                OnGameReadyToStart(mGameConfig, mGameResult);
        }

        public void StartGame()
        {
            // The start tick is recorded first; then the ball animation starts and, depending on
            // the mode, the countdown.
            mGameResult.TickStart();

            RunGameplayElements();

            if (OnGameDidStart != null)
                OnGameDidStart(mGameConfig, mGameResult);
        }

        public void PauseGame()
        {
            mGameResult.TickPause();

            PauseGameplayElements();

            if (OnGameDidPause != null)
                OnGameDidPause(mGameConfig, mGameResult);
        }

        public void ResumeGame(bool chance)
        {
            mGameResult.TickResume();

            // A chance resume is flagged on the result before the gameplay elements resume. In
            // Endless mode it also resets the ball, counters and clock but keeps the current
            // score.
            if (chance)
                mGameResult.FlagChance();

            ResumeGameplayElements(chance);

            if (OnGameDidResume != null)
                OnGameDidResume(mGameResult, chance);
        }

        public void FinishGame(bool cancelled)
        {
            // The GameOver guard makes sure only the first of the several paths that end a game
            // takes effect: timeout, buzzer shot, delayed mission checks or outside callers.
            if (mGameResult.GameOver)
                return;

            mGameResult.FlagGameOver(cancelled);
            // The goal counts as met only when the mission goal is reached and every constraint
            // holds. Outside Mission mode CheckGoal returns false, so the goal is never flagged
            // there.
            mGameResult.FlagGoal(CheckGoal() && CheckConstraints());
            mGameResult.SetMetric(GameResult.Metric.Dribbles, tapHandler.Dribbles);

            // XP is granted only the first time a mission is achieved. Replaying a mission that
            // was already achieved succeeds with a reward of 0.
            if (mGameConfig.Mode == GameConfig.GameMode.Mission && mGameResult.SucceededGoal)
            {
                var mission = mGameConfig.Metadata[GameConfig.MetadataKey.Mission] as Mission;

                if (MissionLoader.Instance.HasBeenAchieved(mission))
                {
                    mGameResult.SetXPReward(0);
                }
                else
                {
                    MissionLoader.Instance.Achieve(mission);
                    mGameResult.SetXPReward(mission.reward.quantity);
                }
            }

            StopGameplayElements();

            if (OnGameDidFinish != null)
                OnGameDidFinish(mGameResult, cancelled);
        }

        /// <summary>
        /// Puts back the global Time.timeScale and physics gravity that PrepareGame changed, for a
        /// game that was prepared but will not go through FinishGame.
        /// </summary>
        public void CancelPreparedGame()
        {
            ResetGravity();
            ResetTimescale();
        }

        private void PrepareGameplayElements(GameConfig config)
        {
            mHasTimedOut = false;
            mFireShootsInRow = 0;
            mIsBuzzerTime = false;
            mBallTouchingGround = false;
            mNumberGroundTouches = 0;
            mNumberShootsWithoutTouchingGround = 0;

            mTimeMode = mModeCoordinator.GetTimeMode();
            // The countdown length is asked for after the time mode and uses the freshly created
            // result.
            mCountdownTime = mModeCoordinator.GetCountdownTime(mGameResult);

            // Must run before TargetedBasket is used. SetupBaskets resets mBasketLeftSide, and
            // SetupBall spawns the ball that later steps and events rely on.
            SetupEnvironnment(mModeCoordinator.GetEnvironment());
            ResetCountdown();
            TargetedBasket.ToggleSlide(true);

            tapHandler.TutoGo = this.tuto;
            tapHandler.Reset();

            ceil.ToggleReportCollisionEvents(true);
            ground.ToggleReportCollisionEvents(true);

            ballShadow.gameObject.SetActive(true);

            RefreshScore();
            ToggleUserInteraction(true);
        }

        private void RunGameplayElements()
        {
            mBallAnimator.SetTrigger("inGame");

            // Endless waits for the first basket before starting the clock. Challenge and Mission
            // start it at once unless the mode is Timeless.
            switch (mGameConfig.Mode)
            {
                case GameConfig.GameMode.Endless:
                    mShouldStartCountdownAfterNextDunk = true;
                    break;
                case GameConfig.GameMode.Challenge:
                    mShouldStartCountdownAfterNextDunk = false;

                    if (mTimeMode != TimeMode.Type.Timeless)
                        StartCountdown();

                    break;
                case GameConfig.GameMode.Mission:
                    mShouldStartCountdownAfterNextDunk = false;

                    if (mTimeMode != TimeMode.Type.Timeless)
                        StartCountdown();

                    break;
            }

            RefreshScore();
            ToggleUserInteraction(true);
        }

        private void PauseGameplayElements()
        {
            // Freezing the ball and muting collision reports keeps the ball still and stops ground
            // or ceiling contacts from being reported while paused.
            mBall.Freeze();
            ceil.ToggleReportCollisionEvents(false);
            ground.ToggleReportCollisionEvents(false);

            // PauseCountdown keeps mRemainingTime, so ResumeCountdown carries on from the same
            // value.
            if (mTimeMode != TimeMode.Type.Timeless)
                PauseCountdown();

            ToggleUserInteraction(false);
        }

        private void ResumeGameplayElements(bool chance)
        {
            mBall.Unfreeze();
            ceil.ToggleReportCollisionEvents(true);
            ground.ToggleReportCollisionEvents(true);

            switch (mGameConfig.Mode)
            {
                case GameConfig.GameMode.Endless:
                    // A second chance restarts the run on the same score. The counters and ball
                    // are reset, and the clock is refilled but left idle until the next basket, as
                    // at the start of an Endless game.
                    if (chance)
                    {
                        mHasTimedOut = false;
                        mIsBuzzerTime = false;
                        mFireShootsInRow = 0;
                        mBallTouchingGround = false;
                        mNumberGroundTouches = 0;
                        mShouldStartCountdownAfterNextDunk = true;
                        mBall.Reset();
                        mBallAnimator.SetBool("displayed", true);
                        mBallAnimator.SetTrigger("inGame");
                        tapHandler.ResetImpulse();
                        ballShadow.gameObject.SetActive(true);
                        TargetedBasket.ToggleSlide(true);

                        if (mTimeMode != TimeMode.Type.Timeless)
                            ResetCountdown();
                    }
                    else
                    {
                        // Before the first basket the clock has not started yet: it still waits for it.
                        if (mTimeMode != TimeMode.Type.Timeless && !mShouldStartCountdownAfterNextDunk)
                            ResumeCountdown();
                    }

                    break;
                case GameConfig.GameMode.Challenge:
                    if (mTimeMode != TimeMode.Type.Timeless)
                        ResumeCountdown();

                    break;
                case GameConfig.GameMode.Mission:
                    if (mTimeMode != TimeMode.Type.Timeless)
                        ResumeCountdown();

                    break;
            }

            ToggleUserInteraction(true);
        }

        private void StopGameplayElements()
        {
            // Besides hiding the ball and disabling input, this restores normal time scale and
            // gravity, because those are global settings that would otherwise stay changed.
            if (mTimeMode != TimeMode.Type.Timeless)
                StopCountdown();

            mBall.BallMode = Ball.Mode.Normal;
            mBallAnimator.SetBool("displayed", false);
            ballShadow.gameObject.SetActive(false);
            TargetedBasket.ToggleSlide(false);
            ceil.ToggleReportCollisionEvents(false);
            ground.ToggleReportCollisionEvents(false);
            ToggleUserInteraction(false);
            ResetTimescale();
            ResetGravity();
        }

        /* Game events */

        private void OnBallDidTouchGround(bool touched)
        {
            // touched is false when contact ends. Only a new contact increments the count and
            // clears the run of baskets without ground contact.
            mBallTouchingGround = touched;

            if (touched) {
                mNumberGroundTouches++;
                mNumberShootsWithoutTouchingGround = 0;
            }

            // During buzzer time, a new contact makes Timeout see the ball on the ground and end
            // the game. A report that contact has ended keeps the buzzer phase going.
            if (!mHasTimedOut && mIsBuzzerTime)
                Timeout();

            // Mission end checks run half a second later. If the game has already finished by
            // then, FinishGame ignores the call.
            Invoke("TriggerEndOfGameIfNeeded", 0.5f);
        }

        private void OnBallDidPassHoop(Ball.Mode ballMode, int collisionsCount)
        {
            if (mHasTimedOut)
                return;

            // GetWonPoints also moves mBall.BallMode up a step, and DisplayNextBasket reads that
            // new mode later in this handler.
            var points = GetWonPoints();

            mGameResult.IncrementScore(points);
            mGameResult.IncrementMetric(GameResult.Metric.Shoots, 1);
            mGameResult.IncrementMetric(GameResult.Metric.BuzzerShoots, mIsBuzzerTime ? 1 : 0);
            // A pass with no collisions counts as a swish.
            mGameResult.IncrementMetric(GameResult.Metric.SwishShoots, collisionsCount == 0 ? 1 : 0);

            if (ballMode == Ball.Mode.Fire)
            {
                mGameResult.IncrementMetric(GameResult.Metric.FireShoots, 1);
                mFireShootsInRow += 1;

                // StraightFireShoots holds the best fire streak of the game. For example, streaks
                // of 3 and then 2 leave it at 3.
                if (mFireShootsInRow > mGameResult.GetMetric(GameResult.Metric.StraightFireShoots, 0))
                    mGameResult.SetMetric(GameResult.Metric.StraightFireShoots, mFireShootsInRow);
            }
            else
            {
                mFireShootsInRow = 0;
            }

            mNumberShootsWithoutTouchingGround += 1;

            RefreshScore();
            ActivateDunkFeedbacks(points);

            mModeCoordinator.HandleBallDidPassHoop(mGameConfig, mGameResult, ballMode, collisionsCount);

            if (mShouldStartCountdownAfterNextDunk)
            {
                if (mTimeMode != TimeMode.Type.Timeless)
                    StartCountdown();

                mShouldStartCountdownAfterNextDunk = false;
            }

            // A basket during buzzer time is a buzzer shot. In Global mode it ends the game at
            // once without moving the basket. In EveryShoot mode it re-enables input and restarts
            // the clock.
            if (mIsBuzzerTime)
            {
                mIsBuzzerTime = false;

                switch (mTimeMode)
                {
                    case TimeMode.Type.Timeless:
                        break;
                    case TimeMode.Type.Global:
                        FinishGame(false);
                        return;
                    case TimeMode.Type.EveryShoot:
                        tapHandler.Enabled = true;
                        StartCountdown();
                        break;
                }
            }
            // In EveryShoot mode each basket refills the running clock with a newly computed time,
            // which the coordinator may base on the result.
            switch (mTimeMode)
            {
                case TimeMode.Type.Timeless:
                case TimeMode.Type.Global:
                    break;
                case TimeMode.Type.EveryShoot:
                    mCountdownTime = mModeCoordinator.GetCountdownTime(mGameResult);
                    ResetCountdown();
                    break;
            }

            DisplayNextBasket();

            Invoke("TriggerEndOfGameIfNeeded", 0.5f);
        }

        /* Commands */

        private void RefreshScore()
        {
            if (OnGameResultDidChange != null)
                OnGameResultDidChange(mGameConfig, mGameResult);
        }

        private void ToggleUserInteraction(bool enable)
        {
            tapHandler.Enabled = enable;
        }

        /* Gameplay */

        private int GetWonPoints()
        {
            // Points double with each clean basket, and the ball mode climbs with them. Starting
            // from Normal, three baskets in a row score 2, 4 and 8; the third turns the ball to
            // Fire, and further fire baskets keep scoring 8. A ball that hit at least three times
            // before passing scores 1 and falls back to Normal.
            if (mBall.CountCollision >= 3)
            {
                mBall.BallMode = Ball.Mode.Normal;
                return 1;
            }

            switch(mBall.BallMode)
            {
                case Ball.Mode.Normal:
                    mBall.BallMode = Ball.Mode.Intermediate;
                    return 2;
                case Ball.Mode.Intermediate:
                    mBall.BallMode = Ball.Mode.Smoke;
                    return 4;
                case Ball.Mode.Smoke:
                    mBall.BallMode = Ball.Mode.Fire;
                    return 8;
                case Ball.Mode.Fire:
                    return 8;
                default:
                    return 1;
            }
        }

        private void ActivateDunkFeedbacks(int points)
        {
            AudioEventTrigger.Dunk();

            var combo = mBasketLeftSide ? comboPanelLeft : comboPanelRight;
            combo.Show(points);

            // Feedback strength follows the points. 4 gives a medium shake and haptic; 8 gives a
            // strong shake, a heavy haptic, the fire color and the fire sound; 1 or 2 give only a
            // light haptic.
            if (points == 4)
            {
                cameraShake.shakeAmount = 0.05f;
                cameraShake.shakeDuration = 0.2f;

                if (mShouldVibrate)
                    TapticManager.Impact(ImpactFeedback.Medium);

                SetCameraShootColor();
            }
            else if (points == 8)
            {
                cameraShake.shakeAmount = 0.3f;
                cameraShake.shakeDuration = 0.2f;

                if (mShouldVibrate)
                    TapticManager.Impact(ImpactFeedback.Heavy);

                SetCameraShootFireColor();
                AudioEventTrigger.BallOnFire();
            }
            else
            {
                if (mShouldVibrate)
                    TapticManager.Impact(ImpactFeedback.Light);

                SetCameraShootColor();
            }

            // Puts the camera background back to normal 0.15 seconds after the shot color.
            Invoke("SetCameraNormalColor", 0.15f);
        }

        private void SetCameraNormalColor()
        {
            Camera.main.backgroundColor = ColorProvider.GameCameraNormalColor;
        }

        private void SetCameraShootColor()
        {
            Camera.main.backgroundColor = ColorProvider.GameCameraShootColor;
        }

        private void SetCameraShootFireColor()
        {
            Camera.main.backgroundColor = ColorProvider.GameCameraFireShootColor;
        }

        private void DisplayNextBasket()
        {
            // GetWonPoints has already advanced the mode, so the basket that made the ball Fire is
            // burned rather than slid out.
            if (mBall.BallMode == Ball.Mode.Fire)
                TargetedBasket.Burn();
            else
                TargetedBasket.SlideOut();

            mBasketLeftSide = !mBasketLeftSide;

            tapHandler.LeftOrientation = mBasketLeftSide;

            var pos = TargetedBasket.transform.position;
            // The new target gets a random height from 0 to Device.Height / 3.5. For example, a
            // Device.Height of 7 gives 0 to 2.
            TargetedBasket.transform.position = new Vector3(pos.x, UnityEngine.Random.Range(0f, Device.Height / 3.5f), 0);

            TargetedBasket.ToggleSlide(true, true);
            RefreshBasketMovement();
        }

        private void Timeout()
        {
            // Called when the clock runs out, and again on ground contact during buzzer time. If
            // buzzer time is allowed and the ball is in the air, the clock stops, input is
            // disabled and the shot in flight decides the outcome. Otherwise the game ends, at
            // most once.
            var tryToFinish = mModeCoordinator.AllowBuzzerTime() && !mBallTouchingGround;

            if (tryToFinish)
            {
                if (mTimeMode != TimeMode.Type.Timeless)
                    StopCountdown();

                tapHandler.Enabled = false;
                mIsBuzzerTime = true;
            }
            else
            {
                if (mHasTimedOut)
                    return;

                mHasTimedOut = true;
                FinishGame(false);
            }
        }

        /* Countdown */

        private void StartCountdown()
        {
            // Stopping first cancels any running tick, so starting twice never stacks two
            // repeating invokes.
            StopCountdown();

            mRemainingTime = mCountdownTime;
            RefreshCountdown(true);
            AudioEventTrigger.ToggleTimer(true);
            InvokeRepeating("OnCountdownDidTick", 0.0f, mCountdownTimeStep);
        }

        private void StopCountdown()
        {
            AudioEventTrigger.ToggleTimer(false);
            CancelInvoke("OnCountdownDidTick");
            mRemainingTime = 0.0f;
        }

        private void OnCountdownDidTick()
        {
            // At zero the time is clamped, the buzzer sounds, ticking stops and Timeout chooses
            // between buzzer time and game over. Otherwise one step is subtracted. Listeners hear
            // about every tick.
            if (mRemainingTime <= 0.0f)
            {
                mRemainingTime = 0.0f;
                AudioEventTrigger.Buzzer();
                CancelInvoke("OnCountdownDidTick");
                Timeout();
            }
            else
            {
                mRemainingTime -= mCountdownTimeStep;
            }

            RefreshCountdown(true);
        }

        private void PauseCountdown()
        {
            // Unlike StopCountdown, this keeps mRemainingTime, so ResumeCountdown continues from
            // it.
            AudioEventTrigger.ToggleTimer(false);
            CancelInvoke("OnCountdownDidTick");
        }

        private void ResumeCountdown()
        {
            AudioEventTrigger.ToggleTimer(true);
            InvokeRepeating("OnCountdownDidTick", 0.0f, mCountdownTimeStep);
        }

        private void ResetCountdown()
        {
            // Refills the clock without starting or stopping the ticks. A running countdown just
            // continues from the full time.
            mRemainingTime = mCountdownTime;
            RefreshCountdown(false);
        }

        private void RefreshCountdown(bool animated)
        {
            if (OnCountdownDidChange != null)
                OnCountdownDidChange(mRemainingTime, mCountdownTime, animated);
        }

        /* End of game */

        private void TriggerEndOfGameIfNeeded()
        {
            // Only Mission games end on their own. A broken constraint ends the game with the goal
            // failed, and a reached goal ends it with success; FinishGame judges both again.
            if (mGameConfig.Mode != GameConfig.GameMode.Mission)
                return;

            if (!CheckConstraints())
                FinishGame(false);
            else if (CheckGoal())
                FinishGame(false);
        }

        /* Mission */

        private bool CheckGoal()
        {
            if (mGameConfig.Mode != GameConfig.GameMode.Mission)
                return false;
            if (!mGameConfig.Metadata.ContainsKey(GameConfig.MetadataKey.Mission))
                return false;

            var mission = mGameConfig.Metadata[GameConfig.MetadataKey.Mission] as Mission;
            var fulfilled = false;

            // Each goal type compares one metric, or the score, with the goal through IsFulfilled.
            // A goal type not handled here leaves fulfilled false.
            switch (mission.goal.type)
            {
                case Goal.Type.ScoredShoots:
                    var shoots = mGameResult.GetMetric(GameResult.Metric.Shoots, 0);
                    fulfilled = mission.goal.IsFulfilled(shoots);
                        break;
                case Goal.Type.ScoredPoints:
                    fulfilled = mission.goal.IsFulfilled(mGameResult.Score);
                        break;
                case Goal.Type.ScoredFireShootsInARow:
                    var straightFireShoots = mGameResult.GetMetric(GameResult.Metric.StraightFireShoots, 0);
                    fulfilled = mission.goal.IsFulfilled(straightFireShoots);
                        break;
                case Goal.Type.ScoredFireShoots:
                    var fireShoots = mGameResult.GetMetric(GameResult.Metric.FireShoots, 0);
                    fulfilled = mission.goal.IsFulfilled(fireShoots);
                        break;
                case Goal.Type.ScoredBuzzerShoots:
                    var buzzerShoots = mGameResult.GetMetric(GameResult.Metric.BuzzerShoots, 0);
                    fulfilled = mission.goal.IsFulfilled(buzzerShoots);
                        break;
                case Goal.Type.ScoredSwishShoots:
                    var swishShoots = mGameResult.GetMetric(GameResult.Metric.SwishShoots, 0);
                    fulfilled = mission.goal.IsFulfilled(swishShoots);
                        break;
            }

            return fulfilled;
        }

        private bool CheckConstraints()
        {
            if (mGameConfig.Mode != GameConfig.GameMode.Mission)
                return true;
            if (!mGameConfig.Metadata.ContainsKey(GameConfig.MetadataKey.Mission))
                return true;

            var mission = mGameConfig.Metadata[GameConfig.MetadataKey.Mission] as Mission;
            var respected = true;

            // Every constraint is evaluated and the results are combined with AND, so an empty
            // list counts as respected.
            for (int i = 0; i < mission.constraints.Length; i++)
            {
                var constraint = mission.constraints[i];
                respected &= CheckConstraint(constraint.type);
            }

            return respected;
        }

        private bool CheckConstraint(Constraint.Type type)
        {
            var respected = true;

            // A constraint type not handled here counts as respected.
            switch (type)
            {
                case Constraint.Type.DontTouchGround:
                    respected = mNumberGroundTouches <= 0;
                    break;
                case Constraint.Type.TouchGroundAfterShoot:
                    respected = mNumberShootsWithoutTouchingGround <= 1;
                    break;
            }

            return respected;
        }

        /* Environment */

        private void SetupEnvironnment(Environment env)
        {
            SetTimescale(env.timeScale);
            SetGravity(env.gravity);
            SetGraphicMode(env.graphicMode);
            SetupBall(env.ballSpecs);
            SetupBaskets(env.shootDirection);
        }

        private void SetTimescale(Environment.TimeScale scale)
        {
            // Accelerated doubles the game clock and Slowdown halves it. MissionModeCoordinator
            // scales Global countdowns by the same factors.
            switch (scale)
            {
                case Environment.TimeScale.Normal:
                    Time.timeScale = 1.0f;
                    break;
                case Environment.TimeScale.Slowdown:
                    Time.timeScale = 0.5f;
                    break;
                case Environment.TimeScale.Accelerated:
                    Time.timeScale = 2.0f;
                    break;
            }
        }

        private void ResetTimescale()
        {
            Time.timeScale = 1.0f;
        }

        private void SetGravity(Environment.Gravity gravity)
        {
            // Sets both 2D and 3D gravity with the same 9.81 magnitude. The ceiling, ground and
            // tap handler then adapt to the direction.
            switch (gravity)
            {
                case Environment.Gravity.Normal:
                    Physics2D.gravity = new Vector2(0, -9.81f);
                    Physics.gravity = new Vector3(0, -9.81f, 0);
                    break;
                case Environment.Gravity.Reverse:
                    Physics2D.gravity = new Vector2(0, 9.81f);
                    Physics.gravity = new Vector3(0, 9.81f, 0);
                    break;
            }

            ceil.AdaptForGravityMode(gravity);
            ground.AdaptForGravityMode(gravity);
            tapHandler.AdaptForGravityMode(gravity);
        }

        private void ResetGravity()
        {
            SetGravity(Environment.Gravity.Normal);
        }

        private void SetGraphicMode(Environment.GraphicMode mode)
        {
            switch (mode)
            {
                case Environment.GraphicMode.Normal:
                    break;
                case Environment.GraphicMode.Inception:
                    break;
            }
        }

        private void SetupBall(BallSpecs specs = null)
        {
            // Without specs, the player's selected ball skin is used and the prefab keeps its own
            // mass. A new ball is instantiated on every prepare.
            var skin = specs != null ? specs.skin : Singleton<BallsManager>.Instance.GetSelectedBall();
            var clone = Instantiate(skin.ballPrefab, new Vector3(0, -1, 0), Quaternion.identity);
            var ball = clone.GetComponent<Ball>();

            if (ball != null)
            {
                if (specs != null)
                    ball.SetPhysicProperties(specs.mass);

                mBall = ball;
                mBallAnimator = ball.GetComponent<Animator>();
                tapHandler.ball = ball;
                ballShadow.followedObject = ball.transform;
                var ballCollider = ball.GetComponentInChildren<SphereCollider>();
                // One collider pair array is shared by both net cloths and both basket nets, so
                // all four react to this ball.
                var netColliders = new [] { new ClothSphereColliderPair(ballCollider) };
                leftNetCloth.sphereColliders = netColliders;
                rightNetCloth.sphereColliders = netColliders;
                leftBasketNet.SetSphereColliderPairs(netColliders);
                rightBasketNet.SetSphereColliderPairs(netColliders);

                // The tutorial is attached and shown only in Endless games.
                if (mGameConfig.Mode == GameConfig.GameMode.Endless)
                {
                    tuto.ball = mBall.gameObject;
                    tuto.Display();
                }

                ball.Reset();
            }
        }

        private void SetupBaskets(Environment.BasketShootDirection shootDirection)
        {
            // Every game starts aiming at the right basket.
            mBasketLeftSide = false;
            tapHandler.LeftOrientation = mBasketLeftSide;

            // Baskets sit on the screen edges at height 1. For example, a Device.Width of 6 places
            // them at x -3 and 3.
            var viewLimitX = Device.Width / 2f;

            leftBasket.transform.position = new Vector3(-viewLimitX, 1, 0);
            rightBasket.transform.position = new Vector3(viewLimitX, 1, 0);

            leftBallDetector.SetShootDirection(shootDirection);
            rightBallDetector.SetShootDirection(shootDirection);

            RefreshBasketMovement();
        }

        private void RefreshBasketMovement()
        {
            // The coordinator chooses the movement from the current result, and only the targeted
            // basket receives it.
            TargetedBasket.SetMovement(mModeCoordinator.GetBasketMovement(mGameResult));
        }
    }
}
