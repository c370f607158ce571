/*
 * Plays through each pickup and checks its effect: the bomb that replaces a shot, coins and coin
 * bags, rapid fire, the timed powerup spawn, invincibility, the magnet, the radial shot and the
 * saw. Most tests run in Main, and the saw test also runs in ReadyUp. Pickups are handed over with
 * Give or reached in flight with FlyTo. Results are read from ship components, tagged objects and
 * player stats. Waits of 2.1 s get past the ships' spawn shields first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class PickupTests
{
    [Fact]
    public void ABombFiresInsteadOfALaserCantBeTakenOnceShotAndItsBlastSparesOnlyTheBomber()
    {
        Game.StartInMain();
        GameObject red = Ship("red"), green = Ship("green");
        BombExplosion bombs = red.GetComponent<BombExplosion>();
        Game.Play("wait 2.1");
        Give("red", red.GetComponent<FireLaser>().BombPickup);
        Game.Play("wait 0.1");
        Assert.True(bombs.has_bomb);

        // Red turns down towards green, fires and boosts after its bomb.
        Game.Play("stick 1 0 -1\npress 1 Action3\npress 1 Action1\nwait 0.02\nrelease 1 Action1\nwait 0.02");
        GameObject bomb = GameObject.FindWithTag("bomb_powerup");
        Assert.True(bomb.GetComponent<BombBehavior>().is_shot);
        // With boost held, the bomb leaves at 35 straight down, the way red's stick turned it.
        Assert.Equal(new Vector3(0, -35, 0), bomb.GetComponent<Rigidbody>().velocity);
        Assert.Empty(Lasers());
        Assert.False(bombs.has_bomb);
        // Shooting the bomb spends it and empties red's laser gauge, and no laser is fired with
        // it.
        Assert.Equal(0, Game.Find<Image>("red_laser_gauge").fillAmount);

        Game.Play("wait 0.6");
        Assert.True(bomb.transform.position.y < green.transform.position.y);
        // Once shot, the bomb passes green without green taking it.
        Assert.False(green.GetComponent<BombExplosion>().has_bomb);

        // Past green, red's next shot sets the bomb off with both ships in the blast.
        Game.Play("press 1 Action1\nwait 0.02\nrelease 1 Action1\nrelease 1 Action3\nstick 1 0 0\nwait 0.1");
        // The next press sets the bomb off instead of firing, and the blast destroys green but
        // spares red, the bomber.
        Assert.True(bomb == null);
        Assert.True(green == null);
        Assert.True(red != null);
        Assert.Empty(Lasers());
        Assert.Equal(0, Game.Find<Image>("red_laser_gauge").fillAmount);

        // After 0.5 s red fires normally again, one laser.
        Game.Play("wait 0.5\npress 1 Action1\nwait 0.02\nrelease 1 Action1\nwait 0.02");
        Assert.Single(Lasers());
    }

    /// <summary>The coin count text that hangs over the ship.</summary>
    static TextMesh CoinText(string colour) => GameObject.FindGameObjectsWithTag("coin_count_text")
        .Select(t => t.GetComponent<TextMesh>()).Single(t => t.transform.position == Ship(colour).transform.position + new Vector3(0, 5, 0));

    [Fact]
    public void FlyingIntoACoinTakesItShowsTheCountOverTheShipAndCountsItInMain()
    {
        Game.StartInMain();
        Game.Play("wait 2.1");
        GameObject coin = Coin(Ship("red").transform.position + new Vector3(8, 0, 0));
        Game.Play("wait 0.3");
        Game.FlyTo("red", coin.transform.position);
        Game.Play("wait 0.05");
        Assert.True(coin == null);
        // One coin taken shows 2, so the count shown is one above the coins taken, while Stats
        // counts just the one.
        Assert.Equal("2", CoinText("red").text);
        Assert.Equal(1, Stats("red").coins_picked_up);
    }

    [Fact]
    public void ACoinBagGivesFiveCoinsAtOnce()
    {
        Game.StartInMain();
        GameObject bag = Give("red", Powerup("coin_bag"));
        Game.Play("wait 0.05");
        Assert.True(bag == null);
        // The bag adds five at once, showing 6.
        Assert.Equal("6", CoinText("red").text);
    }

    [Fact]
    public void RapidFireIsUsedUpWhenTaken()
    {
        Game.StartInMain();
        GameObject rapid_fire = Give("red", Powerup("rapidfire_powerup"));
        Game.Play("wait 0.05");
        Assert.True(rapid_fire == null);
    }

    [Fact]
    public void APowerupAppearsAtTheViewsCentreWithParticlesAndIsGone15sLater()
    {
        Game.StartInMain();
        Game.Play("wait 2.1");
        // Kept invincible, no ship is lost to a stray asteroid and the view stays put.
        KeepInvincible(Colours);
        SpawnPickup spawner = GameObject.Find("PickupSpawner").GetComponent<SpawnPickup>();
        // Every powerup the spawner can place, from common to rare, is matched by tag, so
        // whichever is drawn is found.
        string[] tags = spawner.common_powerups.Concat(spawner.uncommon_powerups).Concat(spawner.rare_powerups).Select(p => p.tag).ToArray();
        GameObject powerup = null;
        // Polls for up to 45 s for the first powerup.
        for (int frame = 0; frame < 45 * 60 && powerup == null; frame++)
        {
            Game.Play("wait 0.02");
            powerup = Host.Objects.FirstOrDefault(g => tags.Contains(g.tag));
        }
        Vector3 centre = Camera.main.transform.position;
        // It appears at the camera's x and y with z -0.5.
        Assert.Equal(new Vector3(centre.x, centre.y, -0.5f), powerup.transform.position);
        Game.Play("wait 0.02");
        Assert.False(spawner.GetComponent<ParticleSystem>().isStopped);

        // At about 14.95 s after it appeared the powerup remains, and 0.1 s later both it and the
        // particles are gone.
        Game.Play("wait 14.93");
        Assert.True(powerup != null);
        Game.Play("wait 0.1");
        Assert.True(powerup == null);
        Assert.True(spawner.GetComponent<ParticleSystem>().isStopped);
    }

    [Fact]
    public void InvincibilityLasts3sThroughMovingFlashesInItsLastSecondAndBreaksAnAsteroidItTouches()
    {
        Game.StartInMain();
        Game.Play("wait 2.1");
        GameObject red = Ship("red");
        Invincibiity invincibility = red.GetComponent<Invincibiity>();
        Give("red", Powerup("invincibility_powerup"));
        // A short push down moves red while shielded, and the rock placed 2 units below is then
        // touched and broken into debris with red unharmed.
        Game.Play("wait 0.05\nstick 1 0 -1\nwait 0.1\nstick 1 0 0");
        Assert.True(invincibility.IsInvincible());
        SpriteRenderer shield = GameObject.FindWithTag("shield").GetComponent<SpriteRenderer>();

        GameObject rock = Asteroid(red.transform.position + new Vector3(0, -2, 0));
        Game.Play("wait 0.05");
        Assert.True(rock == null);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("debris"));
        Assert.True(red != null);

        // About 2.05 s after the pickup its last second has begun: the shield is clear now and
        // white 0.15 s later.
        Game.Play("wait 1.85");
        Assert.Equal(Color.clear, shield.color);
        Game.Play("wait 0.15");
        Assert.Equal(Color.white, shield.color);
        Assert.True(invincibility.IsInvincible());
        Game.Play("wait 0.9");
        // At about 3.1 s it has ended and the shield object is destroyed.
        Assert.False(invincibility.IsInvincible());
        Assert.True(shield == null);

        // Taken under a new ship's spawn shield, the pickup's shield replaces it and lasts its 3 s.
        Object.Destroy(red);
        Game.Play("wait 1.6");
        Give("red", Powerup("invincibility_powerup"));
        Game.Play("wait 1.6");
        Assert.True(Ship("red").GetComponent<Invincibiity>().IsInvincible());
        // Only one shield object exists, so the spawn shield and the pickup's shield do not stack.
        Assert.Single(GameObject.FindGameObjectsWithTag("shield"));
    }

    [Fact]
    public void AMagnetPullsACoinInRangeCloser()
    {
        Game.StartInMain();
        Game.Play("wait 2.1");
        GameObject red = Ship("red"), coin = Coin(red.transform.position + new Vector3(6, 0, 0));
        Game.Play("wait 0.3");
        float before = Vector3.Distance(red.transform.position, coin.transform.position);
        Game.Play("wait 1");
        // Without a magnet, a coin 6 units away stays put over 1 s.
        Assert.Equal(before, Vector3.Distance(red.transform.position, coin.transform.position));

        Give("red", Powerup("magnet_powerup"));
        Game.Play("wait 1");
        // With the magnet, the same second brings the coin more than 0.1 closer.
        Assert.True(Vector3.Distance(red.transform.position, coin.transform.position) < before - 0.1f);
    }

    [Fact]
    public void ARadialShotFiresARingOfEightLasersOfTheShipsColour()
    {
        Game.StartInMain();
        Give("blue", Powerup("radial_powerup"));
        Game.Play("wait 0.02");
        GameObject[] ring = Lasers();
        Assert.Equal(8, ring.Length);
        // Each laser is blue's clone on layer 11.
        Assert.All(ring, l => Assert.Equal(("BlueLaser(Clone)", 11), (l.name, l.layer)));
        // The velocities must cover all eight directions 45° apart at speed 35, starting along +x.
        for (int i = 0; i < 8; i++)
            Assert.Contains(ring, l => Vector3.Distance(l.GetComponent<Rigidbody>().velocity, Quaternion.Euler(0, 0, 45 * i) * new Vector3(35, 0, 0)) < 0.01f);
    }

    [Fact]
    public void ASawFollowsItsShipFor5sDestroysAShipAndSparesAReadyOneInReadyUp()
    {
        Game.StartInMain();
        Game.Play("wait 2.1");
        GameObject red = Ship("red"), blue = Ship("blue");
        Give("red", Powerup("sawblade_powerup"));
        Game.Play("wait 0.05\npress 1 Action3\nstick 1 1 0\nwait 0.5");
        GameObject saw = GameObject.FindWithTag("saw");
        // While red boosts right, the saw sits exactly on red's position.
        Assert.Equal(red.transform.position, saw.transform.position);
        Game.Play("wait 0.6\nrelease 1 Action3\nstick 1 0 0");
        // Red carries the saw into blue, destroying it, and the saw is gone 5.05 s after it was
        // given.
        Assert.True(blue == null);
        Assert.True(red != null);
        Game.Play("wait 3.9");
        Assert.True(saw == null);

        Game.Start();
        // Pad 1 leaves Title and pad 2 presses Menu to ready blue.
        Game.Play("press 1 Action2\nwait 0.05\nrelease 1 Action2\nwait 2.1\npress 2 Menu\nwait 0.05\nrelease 2 Menu");
        Assert.Equal("ReadyUp", Game.Scene);
        blue = Ship("blue");
        Give("red", Powerup("sawblade_powerup"));
        Game.Play("wait 0.05\npress 1 Action3\nstick 1 1 0\nwait 1.1\nrelease 1 Action3\nstick 1 0 0");
        Assert.True(blue != null);
        // The same saw run leaves a ready blue alive, and red ends up right of it, having passed.
        Assert.True(Ship("red").transform.position.x > blue.transform.position.x);
    }
}
