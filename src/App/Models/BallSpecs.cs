using System;

namespace App.Models
{
    /// <summary>
    /// Ball imposed by an environment: its skin and its mass.
    /// </summary>
    [Serializable]
    public class BallSpecs
    {
        public BallSkin skin;
        public float mass;

        public BallSpecs() { }
    }
}
