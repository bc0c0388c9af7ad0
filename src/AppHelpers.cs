/*
 * Decides when to ask for a store review and drives the feedback HUD. Each Notify method first
 * dismisses any loader, then pushes a notification with its own icon and color. DisplayLoader does
 * the reverse, dismissing the current notification before pushing a loader, so a loader and a
 * notification replace each other.
 */
using TeltaVio.Components.UX;
using BriteTix;
using Dunkz;
using UnityEngine;

public static class AppHelpers
{
    /// <summary>
    /// Colors for the notification kinds; the purchase color is also used by the loader.
    /// </summary>
    private static Color mInfoColor = Color.white;
    private static Color mErrorColor = Color.red;
    private static Color mSuccessColor = new Color(0f, 219f /255f, 55f / 255f);
    private static Color mPurchaseColor = new Color(255f / 255f, 195f / 255f, 2f / 255f);

    public static void RequestReview(int score)
    {
        // No review is requested until the number of endless games played reaches a
        // remote-settings threshold, with a constant as the fallback.
        var gamesCountThreshold = RemoteSettings.GetInt(RemoteSettingsKeys.kReviewGamesThreshold, Constants.kReviewGamesDefaultThreshold);
        if (Singleton<Player>.Instance.EndlessGamesCount < gamesCountThreshold)
        {
            return;
        }

        var highscore = Singleton<Player>.Instance.GetBestScore();
        var percentage = RemoteSettings.GetFloat(RemoteSettingsKeys.kReviewHighscoreReachPercentage, Constants.kReviewHighscoreReachDefaultPercentage);
        // The score has to reach a remote fraction of the best score: with a best of 200 and a
        // fraction of 0.8, any score below 160 returns. When there is no positive best score, no
        // review is requested.
        if (highscore <= 0 || score < highscore * percentage)
        {
            return;
        }

        // Popup texts are localized before being handed to the ratings request.
        var title = Localizer.String("review.popup.title");
        var message = Localizer.String("review.popup.message");
        var cancel = Localizer.String("common.cancel");
        var review = Localizer.String("common.review");

        InAppRatings.RequestReview(Constants.kAppProductID, title, message, cancel, review);
    }

    public static void DisplayLoader(string message, bool animated = true)
    {
        FeedbackHUD.Instance.DismissCurrentNotification();
        FeedbackHUD.Instance.PushLoader(message, mPurchaseColor, animated);
    }

    public static void NotifyInfo(string message, bool skippable = true, float waitingTime = 2f)
    {
        FeedbackHUD.Instance.DismissLoader();

        // The icon comes from the GUI sprite bundle, so SpriteLoader has to be loaded first.
        var sprite = SpriteLoader.GetSprite(UIRuntimeElement.NotificationIconLoader);
        FeedbackHUD.Instance.PushNotification(message, sprite, mInfoColor, skippable, waitingTime);
    }

    public static void NotifySuccess(string message, bool skippable = true, float waitingTime = 2f)
    {
        FeedbackHUD.Instance.DismissLoader();

        var sprite = SpriteLoader.GetSprite(UIRuntimeElement.NotificationIconSuccess);
        FeedbackHUD.Instance.PushNotification(message, sprite, mSuccessColor, skippable, waitingTime);
    }

    public static void NotifyError(string message, bool skippable = true, float waitingTime = 2f)
    {
        FeedbackHUD.Instance.DismissLoader();

        var sprite = SpriteLoader.GetSprite(UIRuntimeElement.NotificationIconError);
        FeedbackHUD.Instance.PushNotification(message, sprite, mErrorColor, skippable, waitingTime);
    }
}
