using TMPro;
using UnityEngine;

/// <summary>
/// Panel beside a basket that shows the points won by a basket, e.g. "+4", for a short time.
/// </summary>
public class Combo : MonoBehaviour
{
    public TextMeshProUGUI label;
    public float displayDuration = 1f;

    private void Awake()
    {
        label.gameObject.SetActive(false);
    }

    /// <summary>
    /// A new basket before the end of the display replaces the points and restarts the delay.
    /// </summary>
    public void Show(int points)
    {
        label.text = "+" + points;
        label.gameObject.SetActive(true);

        CancelInvoke("Hide");
        Invoke("Hide", displayDuration);
    }

    private void Hide()
    {
        label.gameObject.SetActive(false);
    }
}
