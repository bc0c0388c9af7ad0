/*
 * Lists the items the store can sell and grants each one after it is bought. ProductRef pairs a
 * store product type with its identifier string. ProductCatalog.references holds one such pair per
 * item, all non-consumable. ActivateProduct maps a completed purchase's identifier to its unlock,
 * either the no-ads option on the Player singleton or a ball on the BallsManager singleton, and
 * then reports the purchase to analytics with two label strings.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using App.Appendix;

/// <summary>
/// Value type pairing a Unity IAP ProductType with the store identifier; reading an array entry
/// yields a copy, so changing a field on that copy leaves the catalog entry as it was.
/// </summary>
public struct ProductRef
{
    public ProductType type;
    public string identifier;

    public ProductRef(ProductType type, string identifier)
    {
        this.type = type;
        this.identifier = identifier;
    }
}

/// <summary>
/// Plain class rather than a MonoBehaviour; references is an instance field initializer, so each
/// instance gets its own array and editing one leaves the others unchanged.
/// </summary>
public class ProductCatalog
{
    /// <summary>
    /// Every entry is NonConsumable, so the store treats each item as a one-time purchase. Order
    /// here has no effect on ActivateProduct, which switches on the identifier. Adding an item
    /// needs both an entry here and a case in ActivateProduct; without the case, the purchase
    /// completes and nothing is unlocked.
    /// </summary>
    public ProductRef[] references = {
        new ProductRef(ProductType.NonConsumable, ProductRefs.NoAds),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_IceBlue),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Ultraviolet),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Citrus),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Raspberry),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_LosAngeles),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Miami),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Oakland),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Chicago),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Boston),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Tennis),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Bowling),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Billiard),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Zombie),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Pumpkin),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Snowball),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Ladybug),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Candy),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Disco),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_USArmy),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Orange),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_Watermelon),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_ChristmasBlue),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_ChristmasRed),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_SantaBelt),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_SnowFlake),
        new ProductRef(ProductType.NonConsumable, ProductRefs.Ball_SantaClaus)
	};

    /// <summary>
    /// Grants by product.definition.id. An identifier with no matching case passes through the
    /// switch with no effect and no analytics event. Calling this twice for the same product
    /// repeats the unlock and sends a second event, since nothing here checks whether the item is
    /// already owned.
    /// </summary>
    public void ActivateProduct(Product product)
    {
        // Matching is on the exact identifier string, so a change to an identifier in ProductRefs
        // must be made in the store listing too.
        switch (product.definition.id)
        {
            // No-ads is tracked with the labels option and home, unlike every ball, which uses
            // ball and balls.
            case ProductRefs.NoAds:
                // Within each case the unlock runs before the tracking, so an exception from the
                // unlock skips the analytics call.
                Singleton<Player>.Instance.ActivateNoAds();
                GameAnalytics.TrackPurchasedProduct(product, "option", "home");
                break;

            // Case labels must be distinct constants, so two ProductRefs values with the same
            // string would fail to compile here.
            case ProductRefs.Ball_IceBlue:
                // The ball is unlocked by the same string the store uses, so BallsManager must
                // know balls by their ProductRefs values; every purchased ball passes true as the
                // second argument. Each of the following ball cases repeats this unlock-then-track
                // pattern with only the identifier changed.
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_IceBlue, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Ultraviolet:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Ultraviolet, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Citrus:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Citrus, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Raspberry:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Raspberry, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_LosAngeles:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_LosAngeles, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Miami:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Miami, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Oakland:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Oakland, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Chicago:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Chicago, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Boston:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Boston, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Tennis:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Tennis, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Bowling:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Bowling, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Billiard:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Billiard, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Zombie:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Zombie, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Pumpkin:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Pumpkin, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Snowball:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Snowball, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Ladybug:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Ladybug, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Candy:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Candy, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Disco:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Disco, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_USArmy:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_USArmy, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Orange:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Orange, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case ProductRefs.Ball_Watermelon:
                Singleton<BallsManager>.Instance.UnlockBall(ProductRefs.Ball_Watermelon, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            // These five labels share one body; the switch is on product.definition.id, so passing
            // that id gives the same string as the matched constant.
            case ProductRefs.Ball_ChristmasBlue:
            case ProductRefs.Ball_ChristmasRed:
            case ProductRefs.Ball_SantaBelt:
            case ProductRefs.Ball_SnowFlake:
            case ProductRefs.Ball_SantaClaus:
                Singleton<BallsManager>.Instance.UnlockBall(product.definition.id, true);
                // Grouped or not, all ball purchases report the same ball and balls labels.
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;
        }
    }
}
