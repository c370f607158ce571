/*
 * Walks the scenes from Title through ReadyUp and Intro to Main and the end of a session, then
 * back to ReadyUp. Each test starts with Game.Start or Game.StartInMain and steers play with
 * scripted pad, stick and key input. Progress is read from Game.Scene, the countdown and clock
 * text meshes, and the game-over text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneFlowTests
{
    [Fact]
    public void TitleLoadsReadyUpOnAPadButtonOrAKeyButNotOnAStick()
    {
        Game.Start();
        // A full stick push held 0.5 s is not a button, so Title stays.
        Game.Play("stick 1 1 0\nwait 0.5");
        Assert.Equal("Title", Game.Scene);
        // A button on any pad works: pad 3's Action4 loads ReadyUp.
        Game.Play("press 3 Action4\nwait 0.05");
        Assert.Equal("ReadyUp", Game.Scene);

        Game.Start();
        Game.Play("key Space down\nwait 0.05");
        Assert.Equal("ReadyUp", Game.Scene);
    }

    /// <summary>
    /// Ready ships are counted by their text mesh reading Ready!, found under the coin_count_text
    /// tag.
    /// </summary>
    static int ReadyTexts() => GameObject.FindGameObjectsWithTag("coin_count_text").Count(t => t.GetComponent<TextMesh>().text == "Ready!");

    [Fact]
    public void ThreeReadyShipsWaitAPadReadiesOnceAndTheFourthCountsDownIntoIntro()
    {
        Game.Start();
        Game.Play("press 1 Action2\nwait 0.05\nrelease 1 Action2\nwait 0.5");
        // Pads 1 to 3 press Menu, and pad 1 releases and presses again without it counting twice,
        // which leaves three ready and no countdown.
        Game.Play("press 1 Menu\npress 2 Menu\npress 3 Menu\nwait 0.1\nrelease 1 Menu\nwait 0.1\npress 1 Menu\nwait 0.1");
        Game.Play("release 1 Menu\nrelease 2 Menu\nrelease 3 Menu\nwait 4");
        Assert.Equal("ReadyUp", Game.Scene);
        Assert.Equal("", Game.Find<TextMesh>("count_down_text").text);
        Assert.Equal(3, ReadyTexts());
        Assert.Single(GameObject.FindGameObjectsWithTag("start_button"));

        TextMesh count_down = Game.Find<TextMesh>("count_down_text");
        // The fourth ready starts the countdown at 3, ticking each second, and Intro follows
        // within 1.3 s after 1.
        Game.Play("press 4 Menu\nwait 0.1\nrelease 4 Menu");
        Assert.Equal(4, ReadyTexts());
        Assert.Equal("3", count_down.text);
        Game.Play("wait 1");
        Assert.Equal("2", count_down.text);
        Game.Play("wait 1");
        Assert.Equal("1", count_down.text);
        Game.Play("wait 1.3");
        Assert.Equal("Intro", Game.Scene);
    }

    [Fact]
    public void SpaceInReadyUpStartsTheCountdownWithoutReadyShips()
    {
        Game.Start();
        // Pad 2's press leaves Title, and Space in ReadyUp then starts the countdown with no ship
        // ready.
        Game.Play("press 2 Action1\nwait 0.05\nrelease 2 Action1\nwait 0.5\nkey Space down\nwait 0.1");
        Assert.Equal("3", Game.Find<TextMesh>("count_down_text").text);
        Assert.Equal(0, ReadyTexts());
        Game.Play("key Space up\nwait 3.3");
        Assert.Equal("Intro", Game.Scene);
    }

    /// <summary>
    /// Expects Intro to be running: after 4 s OrangePlayer is gone, the camera has left (-35, 16,
    /// -20) and the story text is written; by 10.5 s GreenPlayer is gone, and Main loads between
    /// 10.5 and 11.5 s.
    /// </summary>
    static void IntroPlaysOutToMain()
    {
        Assert.Equal("Intro", Game.Scene);
        Text story = GameObject.Find("IntroText").GetComponent<Text>();
        Game.Play("wait 4");
        Assert.Null(GameObject.Find("OrangePlayer"));
        Assert.NotEqual(new Vector3(-35, 16, -20), Camera.main.transform.position);
        Assert.NotEmpty(story.text);
        Game.Play("wait 6.5");
        Assert.Null(GameObject.Find("GreenPlayer"));
        Assert.Equal("Intro", Game.Scene);
        Game.Play("wait 1");
        Assert.Equal("Main", Game.Scene);
    }

    [Fact]
    public void IntroPlaysThroughToMainOnTheFirstRoundAndOnALaterOne()
    {
        Game.Start();
        Game.Play("key Space down\nwait 0.1\nkey Space up\nwait 3.3");
        IntroPlaysOutToMain();
        // 135 s covers the rest of the two-minute session and the end screen, and pad 1's press
        // then restarts into ReadyUp, where a second countdown must bring the same Intro.
        Game.Play("wait 135\npress 1 Action2\nwait 0.1\nrelease 1 Action2\nwait 1.5");
        Assert.Equal("ReadyUp", Game.Scene);
        Game.Play("key Space down\nwait 0.1\nkey Space up\nwait 3.3");
        IntroPlaysOutToMain();
    }

    [Fact]
    public void MenuOnAnyPadSkipsTheIntro()
    {
        Game.Start();
        Game.Play("key Space down\nwait 0.1\nkey Space up\nwait 3.3");
        Assert.Equal("Intro", Game.Scene);
        // Menu on pad 3 jumps straight to Main.
        Game.Play("press 3 Menu\nwait 0.05");
        Assert.Equal("Main", Game.Scene);
    }

    [Fact]
    public void ClockCountsDownFlashesMovesToTheCentreAndEndsTheSession()
    {
        Game.StartInMain();
        GameObject clock = GameObject.Find("Timer");
        TextMesh text = clock.GetComponent<TextMesh>();
        // At 1.1 s the clock shows 1:59 in yellow, 16 below the camera's centre, and by 2.6 s it
        // is white.
        Game.Play("wait 1.1");
        Assert.Equal("1:59", text.text);
        Assert.Equal(Color.yellow, text.color);
        Assert.Equal(Camera.main.transform.position.y - 16, clock.transform.position.y, 3);
        Game.Play("wait 1.5");
        Assert.Equal(Color.white, text.color);

        // At 90.2 s the 0:30 mark turns it yellow again and scales it up.
        Game.Play("wait 87.6");
        Assert.Equal("0:30", text.text);
        Assert.Equal(Color.yellow, text.color);
        Assert.True(clock.transform.localScale.x > 1);

        // At 111.7 s, with 8.3 s left, it shows plain seconds rounded up to 9 and has moved to the
        // camera's centre height.
        Game.Play("wait 21.5");
        Assert.Equal("9", text.text);
        Assert.Equal(Camera.main.transform.position.y, clock.transform.position.y, 3);
        Assert.True(GameManager.game_in_session);
        // At 120.7 s it reads 0 and the session has ended.
        Game.Play("wait 9");
        Assert.Equal("0", text.text);
        Assert.False(GameManager.game_in_session);
    }

    [Fact]
    public void EndClearsTheMapRanksTheShipsByScoreAndAButtonRestartsOnlyOnceAsked()
    {
        Game.StartInMain();
        // Blue scores 3 and green 1, while red and orange score nothing.
        Game.Find<PlayerStats>("blue_player_stats").score(3);
        Game.Find<PlayerStats>("green_player_stats").score(1);
        Game.Play("wait 120.5");
        Assert.False(GameManager.game_in_session);
        Assert.Empty(GameObject.FindGameObjectsWithTag("score_zone"));
        // Ending the session clears the score zones and the coin texts.
        Assert.Empty(GameObject.FindGameObjectsWithTag("coin_count_text"));

        Game.Play("wait 5");
        GameObject blue = GameObject.FindWithTag("blue_player"), red = GameObject.FindWithTag("red_player");
        // Five seconds later red is hidden with no collider, while blue stays visible.
        Assert.Null(red.GetComponent<BoxCollider>());
        Assert.False(red.GetComponent<SpriteRenderer>().enabled);
        Assert.True(blue.GetComponent<SpriteRenderer>().enabled);
        Vector3 blue_at = blue.transform.position;

        // Blue's pad still moves it more than 10 units in 4 s, and that press does not restart the
        // game.
        Game.Play("press 2 Action1\nwait 4\nrelease 2 Action1");
        Assert.True(Vector3.Distance(blue_at, blue.transform.position) > 10);
        string board = Game.Find<Text>("game_over_text").text;
        // The board ranks ships by score with colour tags and shows no restart prompt yet.
        Assert.StartsWith("Game Over\nFinal Rankings:\n<color=#", board);
        Assert.Contains("1. Blue Player 3", board);
        Assert.Contains("2. Green Player 1", board);
        Assert.DoesNotContain("Press any button", board);
        Assert.Equal("Main", Game.Scene);

        Game.Play("wait 3.5");
        // 3.5 s later the prompt appears, and a button on any pad loads ReadyUp.
        Assert.EndsWith("Press any button to restart", Game.Find<Text>("game_over_text").text);
        Game.Play("press 4 Action3\nwait 0.1\nrelease 4 Action3");
        Assert.Equal("ReadyUp", Game.Scene);
    }
}
