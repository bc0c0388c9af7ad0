/*
 * Plays menu animator transitions for screen changes and shows the no-ads purchase button only
 * while the player lacks no-ads. The button click asks the store to start a purchase, then shows a
 * pending loader or an error. While enabled, a static Player event re-checks the button's
 * visibility.
 */
using UnityEngine;

public class MenuUICoordinator : MonoBehaviour 
{
    public UnityEngine.UI.Button noAdsButton;

    Animator mAnimator;

    private void Awake() 
	{
        mAnimator = GetComponent<Animator>();
	}

    private void Start()
    {
        RefreshNoAdsButton();
    }

    void OnEnable()
    {
        // Must be paired with the removal in OnDisable, or the static event keeps calling into a
        // disabled or destroyed component.
        Player.OnNoAdsActivated += OnNoAdsActivated;
    }

	void OnDisable()
	{
        Player.OnNoAdsActivated -= OnNoAdsActivated;
    }

    public void RefreshUI( MainController.Screen screen )
    {
        switch( screen )
        {
            case MainController.Screen.Home:
                mAnimator.SetTrigger( "Home" );
                break;

            case MainController.Screen.Game:
                mAnimator.SetTrigger( "Game" );
                break;

            // No trigger here, so the animator stays in the previous screen's state.
            case MainController.Screen.RewardedVideoOverlay:
                break;

            case MainController.Screen.GameOver:
                mAnimator.SetTrigger( "GameOver" );
                break;
        }
    }

    public void OnNoAdsButtonDidClick()
    {
        // A false result means the purchase could not start, so the error is shown instead of the
        // loader.
        bool purchasing = Singleton<StoreManager>.Instance.Purchase( ProductRefs.NoAds );

        if( purchasing )
        {
            AppHelpers.DisplayPurchaseLoader( Localizer.String( "feedback.purchase.pending" ), true );
        }
        else
        {
            AppHelpers.NotifyError( Localizer.String( "feedback.purchase.unavailable" ), true, 2f );
        }
    }

    private void OnNoAdsActivated()
    {
        RefreshNoAdsButton();
    }

    private void RefreshNoAdsButton()
    {
        // Runs at Start and again on activation, hiding the button once NoAdsEnabled is true.
        noAdsButton.gameObject.SetActive( !Singleton<Player>.Instance.NoAdsEnabled );
    }
}
