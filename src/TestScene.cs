/*
 * Test buttons that drive FeedbackHUD: one pushes a notification, one pushes a numbered loader,
 * and the others pop or dismiss a loader.
 */
using UnityEngine;
using UnityEngine.UI;

using TeltaVio.Components.UX;

public class TestScene : MonoBehaviour {
    public Sprite icon;

    int mCount;

    public TestScene () {
    }

    public void OnPushNotifButtonDidClick () {
        FeedbackHUD.Instance.PushNotification("This is a test notification...", icon, Color.white, true, 2);
    }

    public void OnPushLoaderButtonDidClick () {
        // The count goes up on each push, so every loader label is distinct, for example "#1",
        // then "#2".
        mCount++;
        FeedbackHUD.Instance.PushLoader("Purchasing ball... #" + mCount.ToString(), Color.yellow, true);
    }

    public void OnPopLoaderButtonDidClick () {
        FeedbackHUD.Instance.PopLoader();
    }

    public void OnDismissLoaderButtonDidClick () {
        FeedbackHUD.Instance.DismissLoader();
    }
}
