/*
 * Colors a mission badge: the background and title take the given tint, and the index label shows
 * the number as plain text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace App.Components.UI
{
    public class MissionIconView : MonoBehaviour
    {
        public Image backgroundImage;
        public TextMeshProUGUI indexLabel;
        public TextMeshProUGUI titleLabel;

        public void Setup(int index, Color color)
        {
            backgroundImage.color = color;
            titleLabel.color = color;
            indexLabel.text = index.ToString();
        }
    }
}
