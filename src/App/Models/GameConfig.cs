using System.Collections.Generic;

namespace App.Models
{
    /// <summary>
    /// What the Game scene is asked to play: the mode, and the data that mode needs under Metadata
    /// (the Mission, or the Challenge).
    /// </summary>
    public class GameConfig
    {
        /// <summary>
        /// Analytics send the mode as its int value, so keep this order.
        /// </summary>
        public enum GameMode
        {
            Endless,
            Challenge,
            Mission,
        }

        public enum MetadataKey
        {
            Mission,
            Challenge,
        }

        public GameMode Mode { get; set; }

        public Dictionary<MetadataKey, object> Metadata { get; private set; }

        public GameConfig()
        {
            this.Mode = GameMode.Endless;
            this.Metadata = new Dictionary<MetadataKey, object>();
        }

        public GameConfig(Mission mission) : this()
        {
            this.Mode = GameMode.Mission;
            this.Metadata[MetadataKey.Mission] = mission;
        }
    }
}
