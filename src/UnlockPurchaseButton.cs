/*
 * Shows an unlock button's label with the product's localised price. The label is refreshed
 * whenever the store manager reports that it has finished initialising, and the button listens for
 * that only while it is enabled.
 */
using TMPro;

public class UnlockPurchaseButton : LabelButton
{
    public string productId;

    private void OnEnable()
    {
        StoreManager.OnInitializationSucceed += OnStoreManagerInitializationSucceed;
    }

    private void OnDisable()
    {
        StoreManager.OnInitializationSucceed -= OnStoreManagerInitializationSucceed;
    }

    private void OnStoreManagerInitializationSucceed()
    {
        RefreshLabel();
    }

    internal override void RefreshLabel()
    {
        // A null price keeps the label to the unlock text alone.
        string priceLabel = Singleton<StoreManager>.Instance.GetLocalizedPrice(productId);
        if (priceLabel != null)
        {
            // The TextMeshPro size tag shrinks the price line to 60% under the unlock text.
            label.text = string.Format("{0}\n<size=60%>{1}", Localizer.String("buttons.unlock"), priceLabel);
        }
        else
        {
            label.text = Localizer.String("buttons.unlock");
        }    
    }
}
