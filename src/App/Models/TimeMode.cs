/*
 * A serializable time rule for a mission. Mission reads limit only for the Global and EveryShoot
 * types.
 */
using System;
using App.Models;

namespace App.Models
{
    [Serializable]
    public class TimeMode
    {
        public enum Type
        {
            Timeless, // No limit
            Global,
            EveryShoot,
        }

        public Type type;
        public float limit;

        public TimeMode() { }
    }
}
