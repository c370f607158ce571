using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class AsteroidTests
{
    /// <summary>Asteroids whose flight runs straight through where the red ship stands.</summary>
    static int AimedAtRed()
    {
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
        GameObject.FindWithTag("red_player").GetComponent<Invincibiity>().SetInvincible(true);
        Stats("red").current_score = 15;
        foreach (string colour in new[] { "blue", "green", "orange" }) Stats(colour).current_score = 5;
        for (int second = 0; second < 20; second++)
        {
            Game.Play("wait 1");
            Assert.Equal(0, AimedAtRed());
        }

        Stats("blue").current_score = 3;
        Game.Play("wait 3.1");
        Assert.True(AimedAtRed() > 0);
    }
}
