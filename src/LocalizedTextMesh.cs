/*
 * Sets the sibling TextMeshProUGUI text once in Awake to the localized string for localizedKey, so
 * an unknown key shows the key itself.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class LocalizedTextMesh : MonoBehaviour
{
    public string localizedKey;

    private TextMeshProUGUI mText;

    private void Awake()
    {
        mText = GetComponent<TextMeshProUGUI>();
        mText.text = Localizer.Shared.Localize(localizedKey);
    }
}
