/*
 * Shows the no-ads product's localized price as the button text once the store is ready, and empty
 * text if the store failed or has no price. Start covers a store that is already initialized. The
 * store events, subscribed only while enabled, cover initialization that finishes later.
 */
#region Namespaces

using UnityEngine.Purchasing;

#endregion

namespace App.Components.UI
{
	public class NoAdsButton : GenericButton
	{
		#region Methods

		private void Start()
		{
			Refresh(Singleton<StoreManager>.Instance.Initialized);
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			StoreManager.OnInitializationSucceed += OnStoreInitializationSucceed;
			StoreManager.OnInitializationFailed += OnStoreInitializationFailed;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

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

		/// <summary>
		/// A failed store or a missing price both leave the text empty.
		/// </summary>
		private void Refresh(bool success)
		{
			if(success)
			{
				string price = Singleton<StoreManager>.Instance.GetLocalizedPrice(ProductRefs.NoAds);
				if(price != null)
					SetText(price);
				else
					SetText(string.Empty);
			}
			else
			{
				SetText(string.Empty);
			}
		}

		#endregion
	}
}
