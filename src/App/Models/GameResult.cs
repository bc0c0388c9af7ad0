/*
 * Records the outcome of one play session: its mode, score, per-metric counters, end flags,
 * timestamps and active play time. Callers are expected to call TickStart, then any
 * TickPause/TickResume pairs, then FlagGameOver; active time only accumulates between the latest
 * start or resume and the next pause or game over. Because this is a struct, each method changes
 * only the copy it is called on, but every copy shares the same Metrics dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Models
{
    public struct GameResult
    {
        public enum Metric
        {
            Shoots,
            FireShoots,
            BuzzerShoots,
            SwishShoots,
            Dribbles,
            StraightFireShoots,
        }

        #region Properties
        public GameConfig.GameMode Mode { get; private set; }

        public int Score { get; private set; }

        /// <summary>
        /// Keys are absent until a metric is first incremented or set, so read through GetMetric
        /// rather than indexing directly.
        /// </summary>
        public Dictionary<Metric, int> Metrics { get; private set; } // Other values that need to be saved for future purpose

        public bool GameOver { get; private set; }

        public bool SucceededGoal { get; private set; }

        public bool CancelledByUser { get; private set; }

        public bool UsedChance { get; private set; }

        public double StartTimestamp { get; private set; }

        public double StopTimestamp { get; private set; }

        public int PreviousHighscore { get; private set; }

        public int XPReward { get; private set; }

        // Computed properties
        public double ElapsedTime
        {
            get { return mElapsedTime; }
        }

        public bool HasStarted
        {
            // The constructor leaves this at 0 until TickStart stores a real Unix timestamp.
            get { return StartTimestamp > 0; }
        }

        /// This property is read after the incrementation of the score so CurrentScore > PreviousHighscore == TRUE when the user has achieved a new highscore
        public bool IsNewHighscore
        {
            // Ties do not count: a score of 40 against a previous best of 40 gives false.
            get { return Score > PreviousHighscore; }
        }
        #endregion

        #region Private attributes
        private double mElapsedTime;
        private double mLastActiveTimestamp;
        #endregion

        public GameResult(GameConfig config, int previousHighscore)
        {
            this.Mode = config.Mode;
            this.Score = 0;
            // The capacity of 6 matches the six Metric values.
            this.Metrics = new Dictionary<Metric, int>(6);
            this.GameOver = false;
            this.SucceededGoal = false;
            this.CancelledByUser = false;
            this.UsedChance = false;
            this.StartTimestamp = 0;
            this.StopTimestamp = 0;
            this.PreviousHighscore = previousHighscore;
            this.XPReward = 0;

            this.mElapsedTime = 0;
            this.mLastActiveTimestamp = 0;
        }

        #region States
        public void IncrementScore(int amount)
        {
            // Scoring stops once the game is over, until FlagChance clears GameOver. Negative
            // amounts are clamped to 0, so IncrementScore(-3) adds nothing.
            if (GameOver) { return; }
            this.Score += Mathf.Max(0, amount);
        }

        public void TickStart()
        {
            // Both fields get the same instant, so the first pause measures from the start.
            // Example: start 100, pause 130 adds 30, resume 150, game over 160 adds 10, giving an
            // ElapsedTime of 40.
            double now = PRUtils.GetUnixTimestamp();
            StartTimestamp = now;
            mLastActiveTimestamp = now;
        }

        public void TickPause()
        {
            // This does not move mLastActiveTimestamp, so each pause must be followed by
            // TickResume before more time is added.
            mElapsedTime += PRUtils.GetUnixTimestamp() - mLastActiveTimestamp;
        }

        public void TickResume()
        {
            mLastActiveTimestamp = PRUtils.GetUnixTimestamp();
        }

        public void FlagGameOver(bool cancelled)
        {
            // Repeat calls do nothing, so the first cancelled value is kept.
            if (GameOver) { return; }

            GameOver = true;
            CancelledByUser = cancelled;
            mElapsedTime += PRUtils.GetUnixTimestamp() - mLastActiveTimestamp;
            StopTimestamp = PRUtils.GetUnixTimestamp();
        }

        public void FlagGoal(bool succeeded)
        {
            SucceededGoal = succeeded;
        }

        public void FlagChance()
        {
            // A chance can be used only once per result. It reopens a finished game, so
            // IncrementScore and FlagGameOver act again.
            if (UsedChance) { return; }
            UsedChance = true;
            GameOver = false;
        }
        #endregion

        public void SetXPReward(int amount)
        {
            XPReward = amount;
        }

        #region Metrics
        public int GetMetric(Metric metric, int defaultValue = 0)
        {
            // A missing metric returns defaultValue and adds no key.
            if (!Metrics.ContainsKey(metric)) { return defaultValue; }
            return Metrics[metric];
        }

        public void IncrementMetric(Metric metric, int amount = 1)
        {
            if (Metrics.ContainsKey(metric))
            {
                Metrics[metric] += amount;
            }
            else
            {
                // The first increment stores the amount itself, as if counting from 0.
                Metrics[metric] = amount;
            }
        }

        public void SetMetric(Metric metric, int amount)
        {
            // Overwrites any existing count.
            Metrics[metric] = amount;
        }
        #endregion
    }
}
