/*
 * Labels an unlock button with the unlock text and a smaller watch-video line.
 */
using TMPro;

public class UnlockVideoButton : LabelButton
{
    internal override void RefreshLabel()
    {
        label.text = string.Format("{0}\n<size=60%>{1}", Localizer.String("buttons.unlock"), Localizer.String("buttons.watch.video"));
    }
}
