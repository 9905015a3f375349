using System.Reflection;
using UnityEngine;
using Xunit;
using static Example;
using static PlayerMovement;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static Rigidbody2D Body => body.GetComponent<Rigidbody2D>();

    // A fresh scene, static state as at a first run, and a tap after a wait.
    static void Begin(int wait = 10)
    {
        // These flags are static and outlive a reload, which only rebuilds objects, so they are
        // reset here by hand.
        playerAlive = packAlive = drillAlive = true;
        gameOver = false;
        Score.score = Score.highscore = 0;
        ObstacleCoordinator.reset();
        Time.time += 10; // past an earlier test's last signal
        Example.Load();
        Frames(wait, false);
        // Runs wait frames without a tap, then one tapped frame. The first test shows that after a
        // single frame this tap comes too early to start the game.
        Engine.Frame(true);
    }

    /// <summary>
    /// Taps fall on frames 0, 10, 20 and so on of each call, so Frames(2, true) taps only on its
    /// first frame.
    /// </summary>
    static void Frames(int count, bool taps) { for (int i = 0; i < count; i++) Engine.Frame(taps && i % 10 == 0); }

    // A waiting pillar touches, for one step, what it is put under.
    static void Touch(GameObject what)
    {
        var pillar = pillars[2].transform;
        // The pillar is 4 high and centred 2 below the target, so the vertical overlap test is 4 <
        // 4 + height, which holds for any part. For the body that is 4 < 4.6.
        pillar.position = new Vector2(what.transform.position.x, what.transform.position.y - 2);
        Engine.Frame(false);
        // Moving the pillar back after one frame keeps the hit to a single step and restores its
        // waiting place at x = 6.
        pillar.position = new Vector2(6, 0);
    }

    /// <summary>
    /// Reads the private static float field of ObstacleCoordinator by name.
    /// </summary>
    static float Interval() => (float)typeof(ObstacleCoordinator).GetField("timeBetweenSignals", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    [Fact]
    public void StartScreenIgnoresAnEarlyTapAndALaterOneStarts()
    {
        Begin(1);
        Assert.Equal(0, Time.timeScale);
        Frames(5, false);
        Engine.Frame(true);
        Assert.False(startScreen.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.Null(startScreen.GetComponent<TapToStart>());
    }

    [Fact]
    public void TapPushesUpCappedOnceWithinMinTimeKeepingXAndNotWithoutThePack()
    {
        Begin();
        Frames(30, false);
        Frames(2, true);
        Assert.Equal(3.8f, Body.velocity.y, 1); // 5 from upForce, capped at 4, less a step of gravity
        Frames(2, true);
        Assert.Equal(3.4f, Body.velocity.y, 1);
        Touch(drill); // knocks it back
        Frames(10, false);
        Assert.Equal(-1, Body.position.x, 1);
        Touch(pack);
        Frames(2, true);
        Assert.True(Body.velocity.y < 3);
    }

    [Fact]
    public void PillarWaitsForItsSignalMovesLeftAndComesBack()
    {
        Begin();
        Frames(11, true);
        Assert.Equal(5.5f, pillars[0].transform.position.x, 2);
        Assert.Equal(6, pillars[1].transform.position.x);
        Frames(175, true);
        Assert.Equal(6, pillars[0].transform.position.x);
    }

    [Fact]
    public void TouchesKnockOffDrillPackAndBodyThatComeLooseAndDie()
    {
        Begin();
        Touch(drill);
        Assert.Equal(new Vector2(-1, 3), Body.velocity);
        Frames(1, false);
        Assert.False(drillAlive || drill.GetComponent<FixedJoint2D>().enabled || drill.GetComponent<PolygonCollider2D>().isTrigger);
        Assert.True(drill.GetComponent<Animator>().GetBool("DrillDead"));
        Touch(pack);
        Assert.True(!packAlive && playerAlive);
        Touch(body);
        Frames(1, false);
        Assert.True(gameOver && body.GetComponent<Animator>().GetBool("BodyDead") && Body.velocity.x == -3);
        Assert.False(body.GetComponent<CircleCollider2D>().isTrigger || pack.GetComponent<FixedJoint2D>().enabled);
    }

    [Fact]
    public void PassingAPillarScoresOnceAndATapAfterDeathRestartsKeepingTheHighScore()
    {
        Begin();
        Frames(200, true);
        Assert.Equal("Score: 1", score.GetComponent<GUIText>().text);
        Touch(body);
        Frames(2, true);
        Assert.True(Score.score == 0 && Score.highscore == 1 && Interval() == 5);
        Assert.True(playerAlive && packAlive && drillAlive);
        Assert.True(startScreen.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void BackgroundScrollsWhileThePlayerLives()
    {
        Begin();
        Frames(10, false);
        Touch(body);
        Frames(10, false);
        // The test expects 11 frames of scrolling at 0.1 * 0.02 each, about 0.022: the 10 plain
        // frames plus the frame of the touch, and none after the body dies.
        Assert.Equal(11 * 0.1f * 0.02f, background.GetComponent<Renderer>().material.mainTextureOffset.x, 4);
    }

    [Fact]
    public void PanelEnteringTheLooperMovesAheadByTwoWidths()
    {
        var log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Begin();
        Frames(250, false); // panel 0 drifts from 0 to the looper at -10 in 4.5 s
        // Drifting alone, panel 0 would be near x = -5 after 5 s, so a move ahead by two widths of
        // 10 puts it near 15.
        Assert.Equal(15, panels[0].transform.position.x, 1);
        Assert.Contains("Triggered", log.ToString());
    }

    [Fact]
    public void CoordinatorIntervalShrinksByBandUntilUnder1Point8AndResets()
    {
        ObstacleCoordinator.reset();
        for (int signal = 0; signal < 50; signal++)
        {
            float interval = Interval();
            Time.time += 10;
            Assert.True(ObstacleCoordinator.ShouldIStartMoving());
            // Adding 10 s to the clock means each call comes long after the last signal. The
            // expected drop depends on the band: 5 becomes 4.8, a value in (3, 4] drops by 0.1,
            // one in (2, 3] by 0.05 and one in (1.8, 2] by 0.025, and the interval stays put once
            // it is 1.8 or less.
            Assert.Equal(interval - (interval <= 1.8f ? 0 : interval > 4 ? 0.2f : interval > 3 ? 0.1f : interval > 2 ? 0.05f : 0.025f), Interval(), 4);
        }
        ObstacleCoordinator.reset();
        Assert.Equal(5, Interval());
    }
}
