namespace App.Models
{
    /// <summary>
    /// Head-to-head game, handed to the Game scene under GameConfig.MetadataKey.Challenge: the
    /// names of the player and of the opponent.
    /// </summary>
    public class Challenge
    {
        public string Player { get; private set; }

        public string Opponent { get; private set; }

        public Challenge(string player, string opponent)
        {
            this.Player = player;
            this.Opponent = opponent;
        }
    }
}
