/*
 * Shows the localized price of the no-ads product on a label. The label is blank if the store is
 * not initialized, failed to initialize, or returns no price. Start reads the store's current
 * state, and the store's initialization events refresh the label again if they fire while the
 * button is enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;

public class NoAdsButton : MonoBehaviour
{
	public TextMeshProUGUI priceLabel;

	private void Start()
	{
		Refresh(Singleton<StoreManager>.Instance.Initialized);
	}

	private void OnEnable()
	{
		StoreManager.OnInitializationSucceed += OnStoreInitializationSucceed;
		StoreManager.OnInitializationFailed += OnStoreInitializationFailed;
	}

	private void OnDisable()
	{
		StoreManager.OnInitializationSucceed -= OnStoreInitializationSucceed;
		StoreManager.OnInitializationFailed -= OnStoreInitializationFailed;
	}

	private void OnStoreInitializationSucceed()
	{
		Refresh(true);
	}

	private void OnStoreInitializationFailed(InitializationFailureReason reason)
	{
		Refresh(false);
	}

	private void Refresh(bool success)
	{
		if (success)
		{
			string localizedPrice = Singleton<StoreManager>.Instance.GetLocalizedPrice(ProductRefs.NoAds);

			if (localizedPrice != null) priceLabel.text = localizedPrice;
			else priceLabel.text = string.Empty;
		}
		else
		{
			priceLabel.text = string.Empty;
		}
	}
}
