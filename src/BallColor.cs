// The colours and kinds of ball. ColorBallScript.sprites is indexed in this order.
public enum BallColor
{
    blue, green, red, violet, yellow,
    largepanda, largekey, centerball, plus3, fire, thunder,
    bluepanda, greenpanda, redpanda, violetpanda, yellowpanda,
    bluekey, greenkey, redkey, violetkey, yellowkey,
    bluechain, greenchain, redchain, violetchain, yellowchain,
    bluespider, greenspider, redspider, violetspider, yellowspider
}
