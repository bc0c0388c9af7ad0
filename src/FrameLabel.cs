/*
 * Colours an Image and a TextMeshPro label and sets localized text for one of four label kinds.
 * Awake caches the Image on the same GameObject and applies the current kind. After that,
 * assigning CurrentType applies the new kind at once. Selected is drawn in green, and the other
 * three kinds share one red with different text keys.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FrameLabel : MonoBehaviour
{
    public TextMeshProUGUI label;

    #region Constant Declarations

    public enum Type { Selected, New, Replay, Free };
 
    #endregion

    /// <summary>
    /// This is the serialized starting kind. Writing the field directly does not update the
    /// visuals; only CurrentType does.
    /// </summary>
    public Type type;
 
    #region Getter use for read the value
 
    public Type CurrentType
    {
        get
        {
            return type;
        }
 
        // Setting this relies on Awake having already cached mImage, because RefreshLabel writes
        // its colour for every kind.
        set
        {
            type = value;
            RefreshLabel();
        }
    } 
 
    #endregion
    
    private Image mImage;
 
    #region Private Methods
 
    private void Awake()
    {
        // The Image must sit on the same GameObject. RefreshLabel colours it in every case of the
        // switch.
        mImage = GetComponent<Image>();
        RefreshLabel();
    }
 
    private void RefreshLabel()
    {
        switch (type)
        {
            case Type.Selected:
                Color selectColor = new Color(0f, 0.85882354f, 0.21568628f);
                mImage.color = selectColor;
                label.color = selectColor;
                label.text = Localizer.String("common.selected");
            break;
 
            case Type.New:
                Color newColor = new Color(0.90588236f, 0f, 0f);
                mImage.color = newColor;
                label.color = newColor;
                label.text = Localizer.String("common.new");
            break;

            case Type.Replay:
                Color replayColor = new Color(0.90588236f, 0f, 0f);
                mImage.color = replayColor;
                label.color = replayColor;
                label.text = Localizer.String("common.replay");
            break; 

            case Type.Free:
                Color freeColor = new Color(0.90588236f, 0f, 0f);
                mImage.color = freeColor;
                label.color = freeColor;
                label.text = Localizer.String("common.free");
            break; 
        }
    } 
 
    #endregion
}
