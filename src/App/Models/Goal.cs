using System;

namespace App.Models
{
    [Serializable]
    public class Goal
    {
        // Note: You need to check manually that the goal has been validated

        public enum ThresholdType
        {
            Min, // value >= threshold
            Max, // value <= threshold
        }

        public enum Type
        {
            ScoredShoots,             // The user (A) must score a certain amount of shoots
            ScoredPoints,             // The user (A) must score a certain amount of points
            ScoredFireShoots,         // The user (A) must score a certain amount of fire shoots
            ScoredFireShootsInARow,   // The user (A) must score a certain amount of fire shoots in a row
            ScoredSwishShoots,        // The user (A) must score a certain amount of swish shoots
            ScoredBuzzerShoots,       // The user (A) must score a certain amount of buzzer shoots
            HitGoldenRing,            // The user (A) must hit the golden ring
        }

        public ThresholdType thresholdType;
        public int threshold;
        public Type type;

        public Goal() { }

        /// <summary>
        /// Both bounds are inclusive. Min 10 with value 10 is true, and Max 3 with value 4 is
        /// false. Any other threshold type counts as fulfilled.
        /// </summary>
        public bool IsFulfilled(int value)
        {
            bool fulfilled = true;
            switch (thresholdType)
            {
                case ThresholdType.Min:
                    fulfilled = value >= threshold;
                    break;

                case ThresholdType.Max:
                    fulfilled = value <= threshold;
                    break;

                default:
                    break;
            }

            return fulfilled;
        }
    }
}
