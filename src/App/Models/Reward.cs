/*
 * A serializable reward of a given type and quantity that Activate pays out to the player.
 */
using System;

namespace App.Models
{
    [Serializable]
    public class Reward
    {
        public enum RewardType
        {
            XP,
            Coins,
        }

        public int quantity; // Runs/Points/XPPoints
        public RewardType type;

        public Reward() { }

        public void Activate()
        {
            // Only XP is handled; a Coins reward does nothing here.
            switch (type)
            {
                case RewardType.XP:
                    Player.Instance.AddXP(quantity);
                    string text = string.Format(Localizer.String("ntf.reward.xp.format"), quantity);
                    AppHelpers.NotifySuccess(text, true, 2);

                    // Unlock a new ball skin if allowed
                    BallSkin ballSkinUnlocked = BallsManager.Instance.UnlockBallSkinsIfNecessary();
                    if (ballSkinUnlocked != null)
                    {
                        AppHelpers.NotifySuccess(Localizer.String("ntf.new.ball.unlocked"), true, 4);
                    }

                    break;
            }
        }
    }
}
