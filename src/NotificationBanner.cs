/*
 * Drives an animated banner that shows a message, an icon and a tint. It raises events at each
 * step of showing, hiding and clicking. Show and Hide only fire Animator triggers and lock further
 * calls. The animation callbacks then set the displayed state, unlock the banner and notify
 * listeners. Setup has to be called before Show to fill in the content. A positive waiting time
 * makes the banner hide itself that many seconds after it has finished showing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(Animator))]
public class NotificationBanner : MonoBehaviour
{
    // MARK: Public members

    public delegate void BannerEvent(NotificationBanner banner);

    public Image icon;
    public Button button;
    public TextMeshProUGUI label;

    public event BannerEvent OnBannerWillShow;
    public event BannerEvent OnBannerDidShow;
    public event BannerEvent OnBannerWillHide;
    public event BannerEvent OnBannerDidHide;
    public event BannerEvent OnBannerDidClick;

    // MARK: Private members

    private Animator mAnimator;

    private float mWaitingTime;
    private bool mSkippable;

    /// <summary>
    /// These two flags make Show and Hide no-ops while an animation is running or when the banner
    /// is already in the requested state.
    /// </summary>
    private bool mIsDisplayed = false;
    private bool mIsAnimating = false;

    // MARK: Methods

    void Awake()
    {
        mAnimator = GetComponent<Animator>();
    }

    public void Setup(string message, Sprite icon, Color tintColor, bool skippable, float waitingTime = 0.0f)
    {
        mSkippable = skippable;
        mWaitingTime = waitingTime;

        label.text = message;
        label.color = tintColor;

        // A null icon keeps the sprite that is already there, but the tint is still applied to it.
        if (icon != null)
        {
            this.icon.sprite = icon;
        }

        this.icon.color = tintColor;
    }

    public void Show()
    {
        if (mIsDisplayed) { return; }

        if (mIsAnimating) { return; }

        mIsAnimating = true;

        mAnimator.SetTrigger("Show");
    }

    public void Hide()
    {
        if (!mIsDisplayed) { return; }

        if (mIsAnimating) { return; }

        // Cancels a pending timed auto-hide, so a manual hide does not leave another Hide queued.
        CancelInvoke("Hide");

        mIsAnimating = true;

        mAnimator.SetTrigger("Hide");
    }

    public void OnNotificationDidClick()
    {
        // A banner that is not skippable stays up when clicked, but listeners still get the click
        // event.
        if (mSkippable)
        {
            Hide();
        }

        if (OnBannerDidClick != null)
        {
            OnBannerDidClick(this);
        }
    }

    private void OnShowAnimationDidBegin()
    {
        if (OnBannerWillShow != null)
        {
            OnBannerWillShow(this);
        }
    }

    private void OnShowAnimationDidFinish()
    {
        // The state changes only once the show animation ends, so Hide calls made during it are
        // ignored.
        mIsDisplayed = true;

        mIsAnimating = false;

        if (OnBannerDidShow != null)
        {
            OnBannerDidShow(this);
        }

        // A waiting time of 0 leaves the banner up until Hide is called.
        if (mWaitingTime > 0)
        {
            Invoke("Hide", mWaitingTime);
        }
    }

    private void OnHideAnimationDidBegin()
    {
        if (OnBannerWillHide != null)
        {
            OnBannerWillHide(this);
        }
    }

    private void OnHideAnimationDidFinish()
    {
        mIsDisplayed = false;

        mIsAnimating = false;

        if (OnBannerDidHide != null)
        {
            OnBannerDidHide(this);
        }
    }
}
