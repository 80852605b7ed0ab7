/*
 * Runs xUnit checks of ColorBallScript through Program's Spawn and the stub engine's Step and
 * SendMessage. xUnit builds a new instance for each test, and its constructor calls Setup, so each
 * test starts from an empty scene with fresh creatorBall and mainscript singletons. Parallel runs
 * are turned off because Engine, Program.balls and the singletons are static and shared by every
 * test.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static BallColor;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ColorBallTests
{
    public ColorBallTests() => Setup();

    static string SpriteName(Component c) => c.GetComponent<SpriteRenderer>().sprite?.name;
    static Transform Mark(ColorBallScript b) => b.transform.Find("smallpanda");

    [Fact]
    public void SetColorSetsPlainColourAndMarks()
    {
        // Balls are spawned 3 units apart, beyond the 1.1 touching distance of ball.nearBalls, so
        // none reaches another.
        var plain = Spawn(green, 0, 0);
        Assert.Equal(("ball_green", "green", null), (SpriteName(plain), plain.tag, SpriteName(Mark(plain))));
        var panda = Spawn(redpanda, 3, 0);
        Assert.Equal(("ball_red", "smallPanda", true), (SpriteName(panda), SpriteName(Mark(panda)), panda.SmallPandaKey));
        Assert.Same(Mark(panda).GetComponent<PandaAnimation>(), Assert.Single(creatorBall.Instance.Pandas));
        var key = Spawn(bluekey, 6, 0);
        Assert.Equal(("smallKey", 1.1f, true), (SpriteName(Mark(key)), Mark(key).localScale.x, key.SmallPandaKey));
        var chain = Spawn(violetchain, 9, 0);
        Assert.Equal((null, true, true, false), (SpriteName(Mark(chain)), chain.transform.Find("chain").gameObject.activeSelf,
            chain.GetComponent<ball>().isChainBall, chain.SmallPandaKey));
        var spider = Spawn(yellowspider, 12, 0);
        Assert.Equal(("smallspider", 1f, true, false), (SpriteName(Mark(spider)), Mark(spider).localScale.x,
            spider.GetComponent<ball>().isSpiderBall, spider.SmallPandaKey));
    }

    [Fact]
    public void SetColorSetsSpecialBalls()
    {
        var large = Spawn(largepanda, 1, 1);
        var t = large.transform;
        // From (1, 1), the large panda ball ends at (0.985, 1.0155): SetColor shifts it by -0.015
        // in x and +0.0155 in y. It is drawn at order 9, against 0 for a plain ball.
        Assert.Equal((9, 1.15f, 0.985f, 1.0155f), (large.GetComponent<SpriteRenderer>().sortingOrder, t.localScale.x, t.position.x, t.position.y));
        Assert.Equal(0, Spawn(red, 4, 0).GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void WheelsGetTheirSpriteAndTurnEachFrame()
    {
        var balls = new[] { plus3, fire, thunder }.Select((c, i) => Spawn(c, 3 * i, 0)).ToList();
        // After two frames, plus3's wheel has turned +4 degrees a frame to reach 8. The fire wheel
        // and the first thunder wheel turn -4 a frame, wrapped to 356 and then 352. The second
        // thunder wheel stays at 0.
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        var wheels = balls.SelectMany(b => b.transform.Cast<Transform>().Where(t => t.gameObject.name == "RotateWheel"))
            .Select(t => (SpriteName(t), t.GetComponent<SpriteRenderer>().sortingLayerName, t.GetComponent<SpriteRenderer>().sortingOrder, t.eulerAngles.z));
        Assert.Equal(new[] { ("plus3Wheel", "MiddleGround", 0, 8f), ("fireWheel", "MiddleGround", 0, 352f),
            ("thunderWheel1", "MiddleGround", 0, 352f), ("thunderWheel2", "MiddleGround", -1, 0f) }, wheels);
    }

    [Fact]
    public void SetColorByIdChangesColourAndSpriteButNotTag()
    {
        var b = Spawn(green, 0, 0);
        b.SetColor((int)fire);
        Assert.Equal((fire, "ball_fire", "green"), (b.mainColor, SpriteName(b), b.tag));
    }

    [Fact]
    public void ChangeRandomColorPicksAColourStillInGameAndStopsAnimation()
    {
        var b = Spawn(red, 0, 0);
        Spawn(yellow, 3, 0);
        Spawn(fire, 6, 0);
        for (int i = 0; i < 20; i++)
        {
            b.GetComponent<Animation>().Play();
            b.ChangeRandomColor();
            // fire comes after yellow in BallColor, so it is not a plain colour, and only red or
            // yellow are expected.
            Assert.Contains(b.mainColor, new[] { red, yellow });
            Assert.False(b.GetComponent<Animation>().isPlaying);
        }
        Assert.Equal(yellow, b.mainColor);
    }

    [Fact]
    public void SpiderEventSilversTouchingBallsOnly()
    {
        var spider = Spawn(bluespider, 0, 0);
        var near = Spawn(red, 1, 0);
        // near is 1 unit away, inside the 1.1 reach of ball.nearBalls; far is 2.2 away, outside
        // it.
        var far = Spawn(green, 2.2f, 0);
        spider.gameObject.SendMessage("EndSpiderAnimation");
        Assert.Equal((true, "spider", "silverBall"), (near.IsSpiderActive(), near.tag, SpriteName(near)));
        Assert.Equal((false, "green"), (far.IsSpiderActive(), far.tag));
    }

    [Fact]
    public void FallenBallWithoutParentIsDestroyed()
    {
        Spawn(red, 0, -16);
        var held = Spawn(red, 3, -20);
        // After one frame, the ball at y -16 is gone while the one at -15.9 stays. held sits at
        // -20 but survives because it has a parent, and SetParent keeps its world position.
        var above = Spawn(red, 6, -15.9f);
        held.transform.SetParent(above.transform);
        Engine.Step(0.1f);
        Assert.Equal(new[] { held, above }, Object.FindObjectsOfType<ColorBallScript>().OrderBy(b => b.transform.position.x));
    }

    [Fact]
    public void AnimationsPlayOnTime()
    {
        var key = Spawn(redkey, 0, 0);
        var large = Spawn(largepanda, 3, 0);
        Engine.Step(0.1f);
        Assert.Equal("largepanda1", SpriteName(large));
        Engine.Step(0.1f);
        Assert.Equal("largepanda2", SpriteName(large));
        large.CanAnimation = false;
        Assert.False(Mark(key).GetComponent<Animation>().isPlaying);
        // Run(3.5) is 210 frames. The key mark's animation starts within that time, and with
        // CanAnimation false the large panda's sprite stays at largepanda2.
        Run(3.5f);
        Assert.True(Mark(key).GetComponent<Animation>().isPlaying);
        Assert.Equal("largepanda2", SpriteName(large));
        // SendMessage passes 4 through Engine.Call to the ball's ChangeSortingOrder.
        large.gameObject.SendMessage("ChangeSortingOrder", 4);
        Assert.Equal(4, large.GetComponent<SpriteRenderer>().sortingOrder);
    }
}
