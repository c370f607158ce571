/*
 * Checks the world around the ships: scoring in the moving score zone, the score ship, the
 * leader's crown, the camera following the ships with walls on the view's edges, the button guide
 * in ReadyUp, and small effect components. Tests steer ships with scripted input, place coins or
 * effects directly, and read positions, text and component flags.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class WorldTests
{
    [Fact]
    public void AShipWithCoinsBanksThemAPointATickInTheZoneOneWithNoneBanksNothingAndTheZoneMovesAfterItsDelay()
    {
        Game.StartInMain();
        // start marks the session's start, so the zone's move can be awaited from it.
        float start = Time.time;
        Game.Play("wait 2.1");
        KeepInvincible("red", "green");
        GameObject red = Ship("red"), zone = GameObject.FindWithTag("score_zone"), score_ship = GameObject.FindWithTag("score_ship");
        Vector3 ship_place = score_ship.transform.position, ship_scale = score_ship.transform.localScale;
        // The coin is placed on red, so red takes it at once.
        Coin(red.transform.position);
        Text score = Game.Find<Text>("red_player_stats");
        Vector2 way = (zone.transform.position - red.transform.position).normalized;
        // Red flies straight at the zone; Invariant keeps a decimal point in the script whatever
        // the culture.
        Game.Play(System.FormattableString.Invariant($"wait 0.05\nstick 1 {way.x} {way.y}"));
        // Polls for up to 4 s for the first point.
        for (int frame = 0; frame < 200 && score.text == "0"; frame++) Game.Play("wait 0.02");
        Game.Play("stick 1 0 0");
        // One coin is banked per tick: at the first point red has 1 coin left, the second point
        // comes 0.1 to 0.17 s later, and after that the score stays at 2.
        Assert.Equal("1", score.text);
        Assert.Equal(1, red.GetComponent<Inventory>().GetCoinCount());
        Game.Play("wait 0.1");
        Assert.Equal("1", score.text);
        Game.Play("wait 0.07");
        Assert.Equal("2", score.text);
        Game.Play("wait 0.5");
        Assert.Equal("2", score.text);

        Game.FlyTo("green", zone.transform.position);
        Game.Play("wait 0.5");
        // Green in the zone banks nothing, and its score text stays 0.
        Assert.Equal("0", Game.Find<Text>("green_player_stats").text);

        // The zone starts at the origin and has moved by 31.1 s after the start.
        Assert.Equal(Vector3.zero, zone.transform.position);
        Game.Wait(start + 31.1f - Time.time);
        Assert.NotEqual(Vector3.zero, zone.transform.position);

        // The score ship has teleported a few times; between teleports it is back at its own size.
        for (int frame = 0; frame < 60 && !score_ship.GetComponent<SphereCollider>().enabled; frame++) Game.Play("wait 0.02");
        Assert.NotEqual(ship_place, score_ship.transform.position);
        Assert.Equal(ship_scale, score_ship.transform.localScale);
    }

    [Fact]
    public void TheCrownSitsOverASingleLeaderAndComesOffOnATie()
    {
        Game.StartInMain();
        Game.Play("wait 2.1");
        KeepInvincible("red");
        Stats("red").current_score = 2;
        Game.Play("stick 1 1 0\nwait 0.5");
        // The crown sits 2.5 above the single leader and follows it as it moves.
        Assert.Equal(Ship("red").transform.position + new Vector3(0, 2.5f, 0), GameObject.FindWithTag("crown").transform.position);

        Stats("blue").current_score = 2;
        Game.Play("wait 0.05");
        // A tie at 2 removes the crown.
        Assert.Null(GameObject.FindWithTag("crown"));
    }

    /// <summary>The walls sit on the edges of a view this big round the camera.</summary>
    static void AssertWallsOnTheEdges(Vector3 camera, float width, float height)
    {
        // Each of the four edge midpoints, offset from the camera, must have a wall within 0.01,
        // comparing only x and y.
        Vector3[] walls = GameObject.FindGameObjectsWithTag("wall").Select(w => w.transform.position).ToArray();
        foreach (Vector3 edge in new[] { new Vector3(0, height / 2, 0), new Vector3(0, -height / 2, 0), new Vector3(width / 2, 0, 0), new Vector3(-width / 2, 0, 0) })
            Assert.Contains(walls, w => Vector2.Distance(w, camera + edge) < 0.01f);
    }

    [Fact]
    public void TheCameraFollowsTheShipsAverageAndTheWallsSitOnTheViewsEdgesAndRefit()
    {
        Game.StartInMain();
        Camera view = Camera.main;
        // The view is 40 high at 16:9, so about 71.1 wide.
        AssertWallsOnTheEdges(view.transform.position, 40 * 16 / 9f, 40);

        Game.Play("stick 1 1 0\nstick 3 1 0\nwait 1\nstick 1 0 0\nstick 3 0 0\nwait 1");
        Vector3 sum = Colours.Aggregate(Vector3.zero, (total, c) => total + Ship(c).transform.position);
        // The camera sits at the mean of the four ships' x and y, to two places, and red and green
        // flying right pull it past x 4.
        Assert.Equal(sum.x / 4, view.transform.position.x, 2);
        Assert.Equal(sum.y / 4, view.transform.position.y, 2);
        Assert.True(view.transform.position.x > 4);

        // Orthographic size 25 gives a view 50 high, so the walls move out and the widest is
        // stretched to 50·16/9 ≈ 88.9.
        view.orthographicSize = 25;
        Game.Play("wait 0.05");
        AssertWallsOnTheEdges(view.transform.position, 50 * 16 / 9f, 50);
        Assert.Equal(50 * 16 / 9f, GameObject.FindGameObjectsWithTag("wall").Max(w => w.transform.localScale.x), 3);
    }

    [Fact]
    public void HoldingDPadDownSwapsInTheButtonGuideAndLettingGoSwapsItBack()
    {
        Game.Start();
        Game.Play("press 1 Action2\nwait 0.05\nrelease 1 Action2\nwait 0.1");
        Text guide = GameObject.Find("Instructions").GetComponent<Text>(), hint = GameObject.Find("ControlsHint").GetComponent<Text>();
        Image a_button = GameObject.Find("AButton").GetComponent<Image>();
        // In ReadyUp the hint shows while the guide and A button are hidden, and any pad's D-pad
        // down swaps them while it is held.
        Assert.Equal((false, true, false), (guide.enabled, hint.enabled, a_button.enabled));
        Game.Play("press 3 DPadDown\nwait 0.05");
        Assert.Equal((true, false, true), (guide.enabled, hint.enabled, a_button.enabled));
        Game.Play("release 3 DPadDown\nwait 0.05");
        Assert.Equal((false, true, false), (guide.enabled, hint.enabled, a_button.enabled));
    }

    [Fact]
    public void RotateSpinsAutodestroyRemovesTestTurnsBackAndDoJumpMakesATextHop()
    {
        Game.StartInMain();
        Game.Play("wait 2.1");
        KeepInvincible("red");
        GameObject red = Ship("red");
        GameObject coin = Coin(red.transform.position + new Vector3(8, 0, 0));
        GameObject effect = Object.Instantiate(red.GetComponent<Damage>().ship_destroyed_ps);
        Game.Play("wait 0.5");
        // Coins spin: 0.5 s after placing, the coin's y rotation is 90.
        Assert.Equal(90, coin.transform.rotation.eulerAngles.y, 0);
        Game.Play("wait 0.45");
        // The destroyed-ship effect removes itself between 0.95 and 1.05 s.
        Assert.True(effect != null);
        Game.Play("wait 0.1");
        Assert.True(effect == null);

        // A trigger with Test placed 6 above red turns red's tapped laser back downward.
        var mirror = new GameObject("Mirror");
        mirror.transform.position = red.transform.position + new Vector3(0, 6, 0);
        mirror.AddComponent<SphereCollider>().isTrigger = true;
        mirror.AddComponent<Test>();
        Game.Play("press 1 Action1\nwait 0.02\nrelease 1 Action1\nwait 0.3");
        Assert.True(Lasers().Single().GetComponent<Rigidbody>().velocity.y < 0);

        GameObject label = GameObject.Find("RedLabel");
        Jump jump = label.GetComponent<Jump>();
        Vector3 rest = label.transform.position;
        // DoJump lifts the label and turns it yellow, and by 0.2 s the label is back at rest and
        // white.
        jump.StartCoroutine(jump.DoJump());
        Game.Play("wait 0.1");
        Assert.True(label.transform.position.y > rest.y);
        Assert.Equal(Color.yellow, label.GetComponent<Text>().color);
        Game.Play("wait 0.1");
        Assert.Equal(rest, label.transform.position);
        Assert.Equal(Color.white, label.GetComponent<Text>().color);
    }
}
