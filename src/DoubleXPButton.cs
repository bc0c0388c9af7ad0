using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DoubleXPButton : MonoBehaviour
{
    public Image squareImage;
    public TextMeshProUGUI label;

    /// <summary>
    /// The square and the label take the colour of the next skin to unlock.
    /// </summary>
    public void SetColor(Color color)
    {
        squareImage.color = color;
        label.color = color;
    }
}
