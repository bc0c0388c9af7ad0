using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using App.Appendix;

/// <summary>
/// Pairs a store product identifier with its product type so the catalog can be registered with
/// Unity IAP.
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
/// Lists every store product and maps a completed purchase to its in-game effect.
/// </summary>
public class ProductCatalog
{
    /// <summary>
    /// Every identifier here needs a matching case in ActivateProduct; a product listed here but
    /// not handled there can be bought with nothing granted and nothing tracked. All entries are
    /// non-consumable, so the store keeps ownership and can restore it.
    /// </summary>
    public ProductRef[] references = {
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.noads"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.cobalt.blue"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.ultraviolet"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.citrus"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.raspberry"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.los.angeles"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.miami"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.oakland"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.chicago"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.boston"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.tennis"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.bowling"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.billiard.ball"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.zombie"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.pumpkin"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.snowball"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.ladybug"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.candy"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.disco.ball"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.us.army"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.orange"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.watermelon"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.christmas.blue"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.christmas.red"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.santa.belt"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.snowflake"),
        new ProductRef(ProductType.NonConsumable, "io.teltavio.dunkz.products.balls.santa.claus")
	};

    /// <summary>
    /// Grants the effect of a purchased product and reports it to analytics. An identifier with no
    /// case falls through the switch with no grant and no analytics event.
    /// </summary>
    public void ActivateProduct(Product product)
    {
        // Matching is on the exact identifier string, so any change to an identifier must be made
        // here, in the references list and in the store listing together.
        switch (product.definition.id)
        {
            case "io.teltavio.dunkz.products.noads":
                // The grant runs before tracking, so the player is given the purchase even when
                // the analytics call fails.
                Singleton<Player>.Instance.ActivateNoAds();
                // The trailing arguments label the purchase as an option bought from the home
                // screen for analytics grouping.
                GameAnalytics.TrackPurchasedProduct(product, "option", "home");
                break;

            case "io.teltavio.dunkz.products.balls.cobalt.blue":
                // The ball identifier passed to the unlock is the store identifier, so the ball
                // catalog must use the same string.
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.cobalt.blue", true);
                // Every ball purchase is reported with the same type and screen labels.
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.ultraviolet":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.ultraviolet", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.citrus":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.citrus", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.raspberry":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.raspberry", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.los.angeles":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.los.angeles", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.miami":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.miami", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.oakland":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.oakland", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.chicago":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.chicago", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.boston":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.boston", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.tennis":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.tennis", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.bowling":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.bowling", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.billiard.ball":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.billiard.ball", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.zombie":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.zombie", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.pumpkin":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.pumpkin", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.snowball":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.snowball", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.ladybug":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.ladybug", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.candy":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.candy", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.disco.ball":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.disco.ball", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.us.army":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.us.army", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.orange":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.orange", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.watermelon":
                Singleton<BallsManager>.Instance.UnlockBall("io.teltavio.dunkz.products.balls.watermelon", true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;

            case "io.teltavio.dunkz.products.balls.christmas.blue":
            case "io.teltavio.dunkz.products.balls.christmas.red":
            case "io.teltavio.dunkz.products.balls.santa.belt":
            case "io.teltavio.dunkz.products.balls.snowflake":
            case "io.teltavio.dunkz.products.balls.santa.claus":
                // The grouped cases pass the incoming product id directly, so the unlock key
                // always equals the case that matched.
                Singleton<BallsManager>.Instance.UnlockBall(product.definition.id, true);
                GameAnalytics.TrackPurchasedProduct(product, "ball", "balls");
                break;
        }
    }
}
