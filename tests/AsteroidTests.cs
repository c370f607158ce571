/*
 * Drives the game through scripted waits and inputs to check three things about asteroids: when
 * they are sent at a leading ship, where they spawn and how they leave, and what a laser or a ship
 * does on contact. Each test begins with Game.StartInMain and reads ships, scores and rocks
 * through tags, components and the static Game helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class AsteroidTests
{
    /// <summary>Asteroids whose flight runs straight through where the red ship stands.</summary>
    static int AimedAtRed()
    {
        // A rock counts as aimed when the unit vector from it to red matches its unit velocity
        // within 0.001, so a rock on a line merely passing near red is not counted.
        Vector2 red = GameObject.FindWithTag("red_player").transform.position;
        return GameObject.FindGameObjectsWithTag("asteroid").Count(a =>
            Vector2.Distance((red - (Vector2)a.transform.position).normalized, ((Vector2)a.GetComponent<Rigidbody>().velocity).normalized) < 0.001f);
    }

    [Fact]
    public void From20sAsteroidsAreSentAtALeaderMoreThan10OverTheOthersAverage()
    {
        Game.StartInMain();
        // Kept invincible past its spawn shield, the leader can't be destroyed by a stray asteroid.
        Game.Play("wait 2.1");
        KeepInvincible("red");
        Stats("red").current_score = 15;
        foreach (string colour in new[] { "blue", "green", "orange" }) Stats(colour).current_score = 5;
        // Checked every second for 20 s, red leads by exactly 10 (15 against an average of 5),
        // which is not more than 10, so nothing may be aimed at red yet.
        for (int second = 0; second < 20; second++)
        {
            Game.Play("wait 1");
            Assert.Equal(0, AimedAtRed());
        }

        // Lowering blue to 3 drops the others' average to 13/3, about 4.33, so red now leads by
        // about 10.67 and at least one rock must be on a line through red within 3.1 s.
        Stats("blue").current_score = 3;
        Game.Play("wait 3.1");
        Assert.True(AimedAtRed() > 0);
    }

    /// <summary>
    /// True strictly inside a box the size of the map border centred on the origin, not on the
    /// camera.
    /// </summary>
    static bool InView(Vector3 p) => Mathf.Abs(p.x) < MakeMapBorder.width / 2 && Mathf.Abs(p.y) < MakeMapBorder.height / 2;

    [Fact]
    public void AnAsteroidSpawnsOffViewCrossesTheViewAndGoesFarOut()
    {
        Game.StartInMain();
        GameObject rock = null;
        // Polls every 0.02 s for up to 6 s (360 steps), so the checks below see the first rock at
        // its spawn point.
        for (int frame = 0; frame < 6 * 60 && rock == null; frame++)
        {
            Game.Play("wait 0.02");
            rock = GameObject.FindWithTag("asteroid");
        }
        // As far from the view's centre as the view's diagonal is long, so off-view whatever the direction.
        Assert.Equal(SpawnAsteroids.min_dist, ((Vector2)rock.transform.position).magnitude, 3);
        // Rocks fly at speed 20, checked to three decimal places.
        Assert.Equal(20, rock.GetComponent<Rigidbody>().velocity.magnitude, 3);

        bool crossed = false;
        Vector3 last = rock.transform.position;
        // Polls for up to 20 s, and last keeps the position from the step before the rock was
        // destroyed, so the final check measures how far out it got.
        for (int frame = 0; frame < 20 * 60 && rock != null; frame++)
        {
            last = rock.transform.position;
            crossed |= InView(last);
            Game.Play("wait 0.02");
        }
        Assert.True(crossed);
        Assert.True(rock == null);
        // The rock must be destroyed only beyond 1.5 times its spawn distance, with a margin of 1.
        Assert.True(last.magnitude > 1.5f * SpawnAsteroids.min_dist - 1);
    }

    [Fact]
    public void ALaserBreaksAnAsteroidIntoDebrisAndOnlyAFastAsteroidDestroysAShip()
    {
        Game.StartInMain();
        Game.Play("wait 2.1");
        GameObject red = Ship("red");
        // Red faces up at its start, so a rock 5 units above is in the path of a tapped laser, and
        // 0.15 s lets the laser reach it.
        GameObject rock = Asteroid(red.transform.position + new Vector3(0, 5, 0));
        Game.Play("press 1 Action1\nwait 0.02\nrelease 1 Action1\nwait 0.15");
        Assert.True(rock == null);
        Assert.Empty(Lasers());
        // The laser is used up by the hit, and the rock breaks into 3 to 7 pieces of debris.
        Assert.InRange(GameObject.FindGameObjectsWithTag("debris").Length, 3, 7);

        rock = Asteroid(red.transform.position + new Vector3(0, -4, 0));
        // At speed 5 a rock hitting red leaves it alive, while at 20 the next hit destroys it.
        rock.GetComponent<Rigidbody>().velocity = new Vector3(0, 5, 0);
        Game.Play("wait 0.5");
        Assert.True(red != null);
        rock.GetComponent<Rigidbody>().velocity = new Vector3(0, 20, 0);
        Game.Play("wait 0.05");
        Assert.True(red == null);
    }
}
