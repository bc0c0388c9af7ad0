using System;

namespace App.Models
{
    /// <summary>
    /// World settings of a game: time scale, gravity, graphic mode, ball and baskets. A new
    /// instance is the normal world (every enum at its first member, no ball specs).
    /// </summary>
    [Serializable]
    public class Environment
    {
        public enum TimeScale
        {
            Normal,
            Slowdown,
            Accelerated,
        }

        public enum Gravity
        {
            Normal,
            Reverse,
        }

        public enum GraphicMode
        {
            Normal,
            Inception,
        }

        public enum BasketMovement
        {
            None,
            Vertical,
            Horizontal,
            Rotation,
        }

        public enum BasketShootDirection
        {
            FromTop,
            FromBottom,
        }

        public TimeScale timeScale;
        public Gravity gravity;
        public GraphicMode graphicMode;
        /// <summary>
        /// Null keeps the player's selected ball.
        /// </summary>
        public BallSpecs ballSpecs;
        public BasketShootDirection shootDirection;
        public BasketMovement basketMovement;

        public Environment() { }
    }
}
