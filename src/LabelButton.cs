using UnityEngine;
using TMPro;

/// <summary>
/// The LabelButton instance handles a label which
/// is refreshed on Awake. Override the RefreshLabel()
/// method to update the label text property only.
/// </summary>
public abstract class LabelButton : MonoBehaviour
{
    public TextMeshProUGUI label;               // The label attached to the button

    private void Awake()
    {
        // Runs once only; a label that must change later needs RefreshLabel to be called again.
        RefreshLabel();
    }

    // Abstract Methods
    //---------------------------------------------------------------------

    internal abstract void RefreshLabel();
}
