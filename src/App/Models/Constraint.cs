using System;

namespace App.Models
{
    [Serializable]
    public class Constraint
    {
        public enum Type
        {
            DontTouchGround,        // The ball must never touch the ground (or the ceiling in reverse gravity)
            TouchGroundAfterShoot,  // The ball must touch the ground between two shoots
        }

        public Type type;

        public Constraint() { }
    }
}
