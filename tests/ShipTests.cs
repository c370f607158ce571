/*
 * Flies, boosts and fires the four ships in Main to check movement, the boost and its gauge,
 * tapped, held and fully charged lasers, shields, kills and respawns. Pads 1 to 4 drive red, blue,
 * green and orange. Positions, velocities, components and PlayerStats are read after scripted
 * waits. Ships keep their heading at rest, so a brief stick push turns them to face a mark before
 * firing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class ShipTests
{
    /// <summary>
    /// Speed is the magnitude of the rigidbody's velocity, with direction ignored.
    /// </summary>
    static float Speed(GameObject go) => go.GetComponent<Rigidbody>().velocity.magnitude;

    [Fact]
    public void TheStickFliesTheShipAtTenFacingItsWayAndAtRestItKeepsItsHeading()
    {
        Game.StartInMain();
        GameObject red = Ship("red");
        Vector3 start = red.transform.position;
        // A stick at only 0.3 still gives speed 10, so red covers 10 along x in 1 s and faces +x.
        Game.Play("stick 1 0.3 0\nwait 1");
        Assert.Equal(10, Speed(red), 3);
        Assert.Equal(start.x + 10, red.transform.position.x, 0);
        Assert.Equal(start.y, red.transform.position.y, 3);
        // The ship's forward z axis, rotated, points along its flight.
        Assert.Equal(new Vector3(1, 0, 0), red.transform.rotation * new Vector3(0, 0, 1));

        Game.Play("stick 1 0 0\nwait 0.5");
        Vector3 rest = red.transform.position;
        Game.Play("wait 0.5");
        Assert.Equal(rest, red.transform.position);
        // After 0.5 s stopped red is at rest, and the movement direction keeps the last heading.
        Assert.Equal(new Vector3(1, 0, 0), red.GetComponent<PlayerMovement>().GetMovmentDirection());
    }

    [Fact]
    public void BoostRunsAt34ShowsTheGaugeFallsBackToTenWhenDryWithAShakeAndRefillsOnRelease()
    {
        Game.StartInMain();
        GameObject red = Ship("red");
        Image gauge = Game.Find<Image>("red_boost_gauge");
        float y = red.transform.position.y;
        // Holding Action3 with the stick right boosts red to 34, shrinks its x scale below 1.5 and
        // shows the gauge.
        Game.Play("press 1 Action1\nwait 0.02\nrelease 1 Action1\npress 1 Action3\nstick 1 1 0\nwait 1");
        Assert.Equal(34, Speed(red), 3);
        Assert.True(red.transform.localScale.x < 1.5f);
        Assert.True(gauge.enabled);

        // After 3.7 s of boost the energy is dry: speed falls back to 10, the cooldown runs, and
        // red's y has shifted.
        Game.Play("wait 2.7");
        Assert.Equal(10, Speed(red), 3);
        Assert.True(red.GetComponent<Energy>().CooldownActive());
        Assert.NotEqual(y, red.transform.position.y);

        // Once released, the gauge refills: it is still shown and above 0.2 after 2 s, and hidden
        // by 5 s.
        Game.Play("release 1 Action3\nstick 1 0 0\nwait 2");
        Assert.True(gauge.enabled);
        Assert.True(gauge.fillAmount > 0.2f);
        Game.Play("wait 3");
        Assert.False(gauge.enabled);
    }

    [Fact]
    public void ATapFiresAlongTheFacingALongerHoldFiresFasterAndAPressWhileReloadingFizzles()
    {
        Game.StartInMain();
        GameObject red = Ship("red");
        LineRenderer aim = red.GetComponent<LineRenderer>();
        // The aim line shows while Action1 is held and hides once the laser leaves.
        Game.Play("press 1 Action1\nwait 0.02");
        Assert.True(aim.enabled);
        Game.Play("release 1 Action1\nwait 0.02");
        Assert.False(aim.enabled);
        GameObject tap = Assert.Single(Lasers());
        // Red faces up at the start, so the tap goes along +y.
        Assert.Equal(new Vector3(0, 1, 0), tap.GetComponent<Rigidbody>().velocity.normalized);
        float tap_speed = Speed(tap);

        Game.Play("press 1 Action1\nwait 0.02");
        // A press right after the tap, while reloading, makes a slow laser at 17.5 that is gone
        // 0.26 s after the release.
        GameObject fizzle = Assert.Single(Lasers(), l => l != tap);
        Assert.Equal(17.5f, Speed(fizzle), 3);
        Game.Play("release 1 Action1\nwait 0.26");
        Assert.True(fizzle == null);

        // After a 0.1 s hold, four shield particles appear; they are gone by 0.4 s, and the
        // release then fires a laser more than 10 faster than the tap.
        Game.Play("wait 0.5\npress 1 Action1\nwait 0.1");
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("shield_particle").Length);
        Game.Play("wait 0.3");
        Assert.Empty(GameObject.FindGameObjectsWithTag("shield_particle"));
        Game.Play("release 1 Action1\nwait 0.02");
        Assert.True(Lasers().Max(Speed) > tap_speed + 10);

        // A 0.05 s push turns red right, and the aim line drawn while holding points along the new
        // heading.
        Game.Play("stick 1 1 0\nwait 0.05\nstick 1 0 0\npress 1 Action1\nwait 0.04");
        Assert.Equal(new Vector3(1, 0, 0), (aim.GetPosition(1) - red.transform.position).normalized);
    }

    [Fact]
    public void EqualLasersMeetingBothGoAndALaserReachingAWallGoes()
    {
        Game.StartInMain();
        // Red turns right and blue left to face each other, and both tap; the two equal lasers
        // meet and both vanish, and both ships survive.
        Game.Play("stick 1 1 0\nstick 2 -1 0\nwait 0.05\nstick 1 0 0\nstick 2 0 0");
        Game.Play("press 1 Action1\npress 2 Action1\nwait 0.02\nrelease 1 Action1\nrelease 2 Action1\nwait 0.2");
        Assert.Equal(2, Lasers().Length);
        Game.Play("wait 0.5");
        Assert.Empty(Lasers());
        Assert.NotNull(Ship("red"));
        Assert.NotNull(Ship("blue"));

        // Green turns up and fires, and its lone laser is gone within 1 s.
        Game.Play("stick 3 0 1\nwait 0.05\nstick 3 0 0\nwait 0.5\npress 3 Action1\nwait 0.02\nrelease 3 Action1\nwait 0.5");
        Assert.Single(Lasers());
        Game.Play("wait 0.5");
        Assert.Empty(Lasers());
    }

    /// <summary>Red turns to face blue across the top of the map, waits out the spawn shields, and fires.</summary>
    static void RedFiresAtBlue() =>
        Game.Play("stick 1 1 0\nwait 0.05\nstick 1 0 0\nwait 2\npress 1 Action1\nwait 0.02\nrelease 1 Action1");

    [Fact]
    public void ALaserDestroysAShipPastItsSpawnShieldWhichDropsItsCoinsAndTheKillAndDeathCount()
    {
        Game.StartInMain();
        // Blue holds one extra coin, so its death drops two.
        Ship("blue").GetComponent<Inventory>().AddCoin();
        RedFiresAtBlue();
        Game.Play("wait 1.1");
        Assert.Null(Ship("blue"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("coin").Length);
        // The kill goes to red and the death to blue.
        Assert.Equal(1, Game.Find<PlayerStats>("red_player_stats").players_killed);
        Assert.Equal(1, Game.Find<PlayerStats>("blue_player_stats").deaths);

        // A laser still destroys its mark after its shooter is gone: a tap's kill is the shooter's,
        // and a full charge steals no score.
        Stats("red").current_score = 2;
        // Blue and orange turn left; orange taps while blue holds 0.62 s for a full charge, and
        // then both shooters are destroyed before their lasers land.
        Game.Play("wait 1\nstick 2 -1 0\nstick 4 -1 0\nwait 0.05\nstick 2 0 0\nstick 4 0 0\npress 2 Action1\npress 4 Action1");
        Game.Play("wait 0.02\nrelease 4 Action1\nwait 0.6\nrelease 2 Action1\nwait 0.02");
        Object.Destroy(Ship("orange"));
        Object.Destroy(Ship("blue"));
        Game.Play("wait 1.1");
        // Green and red are still destroyed: orange's tap counts as its kill, and red keeps its
        // score of 2 against blue's full charge.
        Assert.Null(Ship("green"));
        Assert.Null(Ship("red"));
        Assert.Equal(1, Stats("orange").players_killed);
        Assert.Equal(2, Stats("red").current_score);
    }

    [Fact]
    public void ARaisedChargeShieldSendsTheLaserBackAndCountsItDeflected()
    {
        Game.StartInMain();
        RedFiresAtBlue();
        // 0.75 s after red fires, blue holds Action1 and raises its charge shield; the laser comes
        // back heading left on layer 0, and blue counts a deflection.
        Game.Play("wait 0.75\npress 2 Action1\nwait 0.3");
        GameObject blue = Ship("blue");
        Assert.NotNull(blue);
        Assert.True(Game.Find<PlayerStats>("blue_player_stats").shots_deflected > 0);
        GameObject laser = Assert.Single(Lasers());
        Assert.True(laser.GetComponent<Rigidbody>().velocity.x < 0);
        Assert.Equal(0, laser.layer);
    }

    [Fact]
    public void ADestroyedShipIsBackAtItsCornerAfterTheSpiral()
    {
        Game.StartInMain();
        // Blue is pushed left first, so it is hit away from its corner.
        Game.Play("stick 2 -1 0\nwait 0.5\nstick 2 0 0");
        RedFiresAtBlue();
        Game.Play("wait 1.1");
        Assert.Null(Ship("blue"));
        Vector3 spiral = GameObject.FindWithTag("spiral").transform.position;
        // The spiral appears at blue's corner, at y 10 and x past 15, and after 1 s blue respawns
        // exactly there.
        Assert.Equal(10, spiral.y, 3);
        Assert.True(spiral.x > 15);
        Game.Play("wait 1");
        Assert.Empty(GameObject.FindGameObjectsWithTag("spiral"));
        Assert.Equal(spiral, Ship("blue").transform.position);
    }

    [Fact]
    public void ANewShipPushedLeftLosesItsSpawnShieldAtOnceAndOneLeftAloneKeepsItTwoSeconds()
    {
        Game.StartInMain();
        // Pushing red's stick ends its spawn shield at once, while blue, left alone, keeps its
        // shield until between 1.9 and 2.1 s.
        Game.Play("stick 1 -1 0\nwait 0.05");
        Assert.False(Ship("red").GetComponent<Invincibiity>().IsInvincible());
        Assert.True(Ship("blue").GetComponent<Invincibiity>().IsInvincible());
        Game.Play("wait 1.85");
        Assert.True(Ship("blue").GetComponent<Invincibiity>().IsInvincible());
        Game.Play("wait 0.2");
        Assert.False(Ship("blue").GetComponent<Invincibiity>().IsInvincible());
    }

    [Fact]
    public void AFullChargeShowsOnTheGaugeAndFiresABiggerFasterShotThroughAShieldAndAnAsteroidThatStealsScoreAsCoins()
    {
        Game.StartInMain();
        // Blue holds 5 and orange 1, and the asteroid at (0, 10) lies in red's path along the top.
        Stats("blue").current_score = 5;
        Stats("orange").current_score = 1;
        GameObject asteroid = Asteroid(new Vector3(0, 10, -0.5f));
        Image gauge = Game.Find<Image>("red_laser_gauge");
        // Red and green turn right, and after 1.2 s both start charging.
        Game.Play("stick 1 1 0\nstick 3 1 0\nwait 0.05\nstick 1 0 0\nstick 3 0 0\nwait 1.2\npress 1 Action1\npress 3 Action1\nwait 0.2");
        Assert.True(gauge.enabled);
        // The charge counts the time of each frame and of each fixed step.
        Assert.InRange(gauge.fillAmount, 0.38f, 0.42f);

        Game.Play("wait 0.6\nrelease 1 Action1\nrelease 3 Action1\nwait 0.02");
        Assert.False(gauge.enabled);
        GameObject[] shots = GameObject.FindGameObjectsWithTag("fully_charged_laser");
        Assert.Equal(2, shots.Length);
        // Full-charge lasers carry their own tag, are scaled past 4 in x and fly faster than 65.
        Assert.True(shots[0].transform.localScale.x > 4);
        Assert.True(Speed(shots[0]) > 65);

        // Red's shot has broken the asteroid, and blue now raises its charge shield, which the
        // full shot goes through.
        Game.Play("wait 0.3\npress 2 Action1\nwait 0.05");
        Assert.True(asteroid == null);
        Assert.True(Ship("blue").GetComponent<FireLaser>().ShieldIsUp());
        Game.Play("wait 0.3");
        Assert.Null(Ship("blue"));
        Assert.Null(Ship("orange"));
        // Full shots take score as coins: blue drops from 5 to 2 and red then holds 4, while
        // orange's 1 goes to green, which then holds 2.
        Assert.Equal(2, Stats("blue").current_score);
        Assert.Equal(4, Ship("red").GetComponent<Inventory>().GetCoinCount());
        Assert.Equal(0, Stats("orange").current_score);
        Assert.Equal(2, Ship("green").GetComponent<Inventory>().GetCoinCount());
    }

    [Fact]
    public void OfTwoClashingLasersTheBiggerSurvivesAndHitsItsMark()
    {
        Game.StartInMain();
        // Red faces right and starts charging; 0.3 s later blue, facing left, taps, and both
        // release together.
        Game.Play("stick 1 1 0\nstick 2 -1 0\nwait 0.05\nstick 1 0 0\nstick 2 0 0\nwait 2\npress 1 Action1\nwait 0.3");
        Game.Play("press 2 Action1\nwait 0.02\nrelease 1 Action1\nrelease 2 Action1\nwait 0.4");
        GameObject survivor = Assert.Single(Lasers());
        // Only red's bigger laser, on layer 10, survives, and it goes on to destroy blue.
        Assert.Equal(10, survivor.layer);
        Game.Play("wait 0.3");
        Assert.Null(Ship("blue"));
        Assert.NotNull(Ship("red"));
    }

    [Fact]
    public void BehindTheLeaderARespawnWaitsItsShareOfTheDelayAndWithNoScoresTheMinimum()
    {
        Game.StartInMain();
        // Red leads with 5 and blue has 4, and both are destroyed together.
        Stats("red").current_score = 5;
        Stats("blue").current_score = 4;
        Object.Destroy(Ship("red"));
        Object.Destroy(Ship("blue"));
        Game.Play("wait 2.35");
        Assert.Null(Ship("blue"));
        Game.Play("wait 0.15");
        // Blue, one point behind, is back between 2.35 and 2.5 s, while red, the leader, returns
        // only between 2.5 and 3.05 s.
        Assert.NotNull(Ship("blue"));
        Assert.Null(Ship("red"));
        Game.Play("wait 0.55");
        Assert.NotNull(Ship("red"));

        Stats("red").current_score = 0;
        Stats("blue").current_score = 0;
        Object.Destroy(Ship("green"));
        // With every score at 0, green is back within 1.05 s.
        Game.Play("wait 1.05");
        Assert.NotNull(Ship("green"));
    }
}
