/*
 * Styles a ball-selection button from a BallSkin. The square and the label take the skin's tint,
 * and the preview shows its normal ball sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SelectBallButton : MonoBehaviour
{
    public Image squareIamge;
    public Image ballPreviewImage;
    public TextMeshProUGUI selectLabel;

    public void SetColor(BallSkin ballskin)
    {
        squareIamge.color = ballskin.tintColor;
        ballPreviewImage.sprite = ballskin.ballNormal;
        selectLabel.color = ballskin.tintColor;
    }
}
