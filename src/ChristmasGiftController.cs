/*
 * A gift popup that, when created, unlocks a free ball skin if the balls manager offers one and
 * shows its large image. OnClickGetIt marks the gift as received and closes the popup.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.UI;

#endregion

public class ChristmasGiftController : MonoBehaviour
{
	public delegate void ChrismasGiftEvent();

	#region Fields

	public Image ballImage;
	public Button getButton;

	private BallSkin mFreeBallSkin;

	#endregion

	#region Methods

	private void Awake()
	{
		mFreeBallSkin = Singleton<BallsManager>.Instance.GetFreeBallSkin();
		if(mFreeBallSkin != null)
		{
			// Unlocking happens in Awake, so the skin is owned even if OnClickGetIt never runs.
			Singleton<BallsManager>.Instance.UnlockBall(mFreeBallSkin.identifier, false);
			ballImage.sprite = mFreeBallSkin.ballLarge;
		}
	}

	private void Start()
	{
		SetupAppleTVNavigation();
	}

	/// <summary>
	/// Selects the free skin found in Awake, if there was one.
	/// </summary>
	public void OnClickGetIt()
	{
		// Set whether or not a free skin was found, so the gift counts as received either way.
		Singleton<Player>.Instance.AlreadyHaveChristmasGift = true;
		
		if(mFreeBallSkin != null)
		{
			Singleton<BallsManager>.Instance.SelectBall(mFreeBallSkin.identifier);
		}

		Destroy(gameObject);
	}

	private void SetupAppleTVNavigation()
	{
	}

	#endregion
}
