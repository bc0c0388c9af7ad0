/// <summary>
/// Store product identifiers: one for ad removal and 26 purchasable balls. The struct holds only
/// const strings, so members are read as ProductRefs.Name without creating an instance.
/// </summary>
public struct ProductRefs {
  public const string NoAds = "io.teltavio.dunkz.products.noads";

  /// <summary>
  /// Member names and ID suffixes follow no single rule: Ball_IceBlue maps to cobalt.blue, and
  /// Ball_Billiard and Ball_Disco add .ball, so reference these constants rather than building IDs
  /// from member names.
  /// </summary>
  public const string Ball_IceBlue = "io.teltavio.dunkz.products.balls.cobalt.blue";
  public const string Ball_Ultraviolet = "io.teltavio.dunkz.products.balls.ultraviolet";
  public const string Ball_Citrus = "io.teltavio.dunkz.products.balls.citrus";
  public const string Ball_Raspberry = "io.teltavio.dunkz.products.balls.raspberry";
  /// <summary>
  /// Multi-word names become dotted segments, for example LosAngeles becomes los.angeles and USArmy
  /// becomes us.army.
  /// </summary>
  public const string Ball_LosAngeles = "io.teltavio.dunkz.products.balls.los.angeles";
  public const string Ball_Miami = "io.teltavio.dunkz.products.balls.miami";
  public const string Ball_Oakland = "io.teltavio.dunkz.products.balls.oakland";
  public const string Ball_Chicago = "io.teltavio.dunkz.products.balls.chicago";
  public const string Ball_Boston = "io.teltavio.dunkz.products.balls.boston";
  public const string Ball_Tennis = "io.teltavio.dunkz.products.balls.tennis";
  public const string Ball_Bowling = "io.teltavio.dunkz.products.balls.bowling";
  public const string Ball_Billiard = "io.teltavio.dunkz.products.balls.billiard.ball";
  public const string Ball_Zombie = "io.teltavio.dunkz.products.balls.zombie";
  public const string Ball_Pumpkin = "io.teltavio.dunkz.products.balls.pumpkin";
  public const string Ball_Snowball = "io.teltavio.dunkz.products.balls.snowball";
  public const string Ball_Ladybug = "io.teltavio.dunkz.products.balls.ladybug";
  public const string Ball_Candy = "io.teltavio.dunkz.products.balls.candy";
  public const string Ball_Disco = "io.teltavio.dunkz.products.balls.disco.ball";
  public const string Ball_USArmy = "io.teltavio.dunkz.products.balls.us.army";
  public const string Ball_Orange = "io.teltavio.dunkz.products.balls.orange";
  public const string Ball_Watermelon = "io.teltavio.dunkz.products.balls.watermelon";
  public const string Ball_ChristmasBlue = "io.teltavio.dunkz.products.balls.christmas.blue";
  public const string Ball_ChristmasRed = "io.teltavio.dunkz.products.balls.christmas.red";
  public const string Ball_SantaBelt = "io.teltavio.dunkz.products.balls.santa.belt";
  public const string Ball_SnowFlake = "io.teltavio.dunkz.products.balls.snowflake";
  public const string Ball_SantaClaus = "io.teltavio.dunkz.products.balls.santa.claus";
}
