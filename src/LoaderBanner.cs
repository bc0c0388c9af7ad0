/*
 * A notification banner that can spin its icon while shown, as a loading indicator. Setup passes
 * the shared banner settings to the base class and records whether to animate. Update then rotates
 * the icon each frame.
 */
using UnityEngine;

public class LoaderBanner : NotificationBanner
{
    public float spinSpeed;

    // Declarations
    //---------------------------------------------------------------------

    private bool mAnimated;

    // Monobehaviour Methods
    //---------------------------------------------------------------------

    // Directly inherited from Monobehaviour
    private void Update()
    {
        if (mAnimated)
        {
            // spinSpeed is in degrees per second, scaled by frame time.
            icon.transform.Rotate(Vector3.back, spinSpeed * Time.deltaTime);
        }
    }

    // Loader Methods
    //---------------------------------------------------------------------

    public void Setup(string message, Sprite icon, Color tintColor, bool animated, bool skippable, float waitingTime = 0)
    {
        base.Setup(message, icon, tintColor, skippable, waitingTime);
        mAnimated = animated;
    }
}
