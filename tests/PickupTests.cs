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
        Object.Instantiate(red.GetComponent<FireLaser>().BombPickup, red.transform.position, Quaternion.identity);
        Game.Play("wait 0.1");
        Assert.True(bombs.has_bomb);

        // Red turns down towards green, fires and boosts after its bomb.
        Game.Play("stick 1 0 -1\npress 1 Action3\npress 1 Action1\nwait 0.02\nrelease 1 Action1\nwait 0.02");
        GameObject bomb = GameObject.FindWithTag("bomb_powerup");
        Assert.True(bomb.GetComponent<BombBehavior>().is_shot);
        Assert.Equal(new Vector3(0, -35, 0), bomb.GetComponent<Rigidbody>().velocity);
        Assert.Empty(Lasers());
        Assert.False(bombs.has_bomb);
        Assert.Equal(0, Game.Find<Image>("red_laser_gauge").fillAmount);

        Game.Play("wait 0.6");
        Assert.True(bomb.transform.position.y < green.transform.position.y);
        Assert.False(green.GetComponent<BombExplosion>().has_bomb);

        // Past green, red's next shot sets the bomb off with both ships in the blast.
        Game.Play("press 1 Action1\nwait 0.02\nrelease 1 Action1\nrelease 1 Action3\nstick 1 0 0\nwait 0.1");
        Assert.True(bomb == null);
        Assert.True(green == null);
        Assert.True(red != null);
        Assert.Empty(Lasers());
        Assert.Equal(0, Game.Find<Image>("red_laser_gauge").fillAmount);

        Game.Play("wait 0.5\npress 1 Action1\nwait 0.02\nrelease 1 Action1\nwait 0.02");
        Assert.Single(Lasers());
    }
}
