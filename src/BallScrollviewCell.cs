using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One ball skin of the balls list: its large image, its name and its state (selected, unlocked,
/// or the XP needed to unlock it, with its price when it can be bought).
/// </summary>
public class BallScrollviewCell : MonoBehaviour
{
    public Image ballImage;
    public TextMeshProUGUI nameLabel;
    public TextMeshProUGUI stateLabel;

    /// <summary>
    /// index is the skin's position in the skin list.
    /// </summary>
    public void Setup(BallSkin skin, int index)
    {
        ballImage.sprite = skin.ballLarge;
        nameLabel.text = skin.displayName;
        nameLabel.color = skin.tintColor;
        stateLabel.text = GetStateText(skin, index);
    }

    private string GetStateText(BallSkin skin, int index)
    {
        BallsManager balls = Singleton<BallsManager>.Instance;

        if (balls.GetSelectedBall().identifier == skin.identifier)
            return Localizer.String("common.selected");

        if (balls.BallIsUnlocked(skin.identifier))
            return string.Empty;

        // XP unlocks the skins that have a threshold; an IAP skin can also be bought, for its price
        // once the store knows it.
        string text = skin.xpThreshold > 0 ? string.Format("{0}<size=60%>xp</size>", balls.GetXPNeededToUnlockNextBallSkin(index)) : string.Empty;
        if (skin.alternativeDelivery == BallSkin.AlternativeDelivery.IAP)
        {
            string price = Singleton<StoreManager>.Instance.GetLocalizedPrice(skin.identifier);
            text += "\n" + Localizer.String("buttons.unlock");
            if (price != null)
                text += " " + price;
        }

        return text;
    }
}
