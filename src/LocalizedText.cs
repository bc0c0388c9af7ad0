/*
 * Sets the sibling Text component once in Awake to the localized string for localizedKey.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizedText : MonoBehaviour
{
    public string localizedKey;

    private Text mText;

    private void Awake()
    {
        mText = GetComponent<Text>();
        mText.text = Localizer.Shared.Localize(localizedKey);
    }
}
