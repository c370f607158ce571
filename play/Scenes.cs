// The host's part that Unity's scene and prefab files would play: each scene and prefab is built here in
// code with the components, fields, names, tags and layers the scripts in src/ look up. The art and
// sounds are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    static readonly string[] colours = { "red", "blue", "green", "orange" };
    static readonly List<GameObject> built = new List<GameObject>();
    static GameObject wall, coin, coin_count_text, start_button, spawn_shield, blast, bomb, spiral, crown, asteroid, effect;
    static GameObject charge_particle, shield_particle;
    static GameObject[] ships, lasers, stats_holders;
    static List<GameObject> common_powerups, uncommon_powerups, rare_powerups;

    /// <summary>Clears the world, then registers the four scenes, plugs in four pads and makes the prefabs.</summary>
    public static void Setup()
    {
        Host.Reset();
        for (int layer = 10; layer <= 13; layer++) Physics.IgnoreLayerCollision(layer, layer);
        for (int i = 0; i < 4; i++) InputManager.Attach();
        MakePrefabs();
        Host.Scene("Title", Title);
        Host.Scene("ReadyUp", ReadyUp);
        Host.Scene("Intro", Intro);
        Host.Scene("Main", MainScene);
    }

    static string Capital(string colour) => char.ToUpper(colour[0]) + colour.Substring(1);

    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        // Sounds and materials are blank placeholders named after their field.
        foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Material)))
            if (f.GetValue(c) == null) f.SetValue(c, f.FieldType == typeof(AudioClip) ? new AudioClip { name = f.Name } : new Material { name = f.Name });
        return c;
    }

    static GameObject Prefab(string name, string tag = "Untagged", int layer = 0, float scale = 1)
    {
        GameObject go = Host.Prefab(name);
        go.tag = tag;
        go.layer = layer;
        go.transform.localScale = new Vector3(scale, scale, 1);
        return go;
    }

    /// <summary>A scene object, built inactive; Activate wakes the scene's objects once all of them exist.</summary>
    static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name) { tag = tag };
        go.SetActive(false);
        go.transform.position = new Vector3(x, y, z);
        built.Add(go);
        return go;
    }

    static void Activate()
    {
        foreach (GameObject go in built) go.SetActive(true);
        built.Clear();
    }

    static void Body(GameObject go, float radius, bool trigger = true)
    {
        Add<Rigidbody>(go);
        Add<SphereCollider>(go, c => { c.radius = radius; c.isTrigger = trigger; });
    }

    static GameObject Effect(string name, float seconds, string tag = "effect")
    {
        GameObject go = Prefab(name, tag);
        Add<ParticleSystem>(go, p => p.duration = p.startLifetime = seconds);
        Add<Autodestroy>(go, a => a.time_to_destruction = seconds);
        return go;
    }

    static void MakePrefabs()
    {
        wall = Prefab("Wall", "wall");
        Add<BoxCollider>(wall);
        effect = Effect("Explosion", 1);
        blast = Effect("BombBlast", 1, "explosion");
        blast.transform.localScale = new Vector3(8, 8, 1);
        Add<SphereCollider>(blast, c => c.isTrigger = true);
        coin = Prefab("Coin", "coin");
        Body(coin, 0.5f);
        Add<CoinEffects>(coin);
        Add<Rotate>(coin, r => r.rotation = Rotate.Rotation.y);
        coin_count_text = Prefab("CoinCountText", "coin_count_text");
        Add<TextMesh>(coin_count_text);
        Add<FollowPlayerFromAbove>(coin_count_text);
        start_button = Prefab("StartButton", "start_button");
        Add<SpriteRenderer>(start_button);
        Add<FollowPlayerFromAbove>(start_button, f => f.offset = 3);
        spawn_shield = Prefab("SpawnShield", "shield", 0, 3);
        Add<SpriteRenderer>(spawn_shield);
        Add<FollowPlayer>(spawn_shield);
        spiral = Prefab("SpawnSpiral", "spiral", 0, 4);
        Add<SpriteRenderer>(spiral);
        Add<SpiralShrink>(spiral);
        crown = Prefab("Crown", "crown");
        Add<SpriteRenderer>(crown);
        Add<FollowPlayer>(crown, f => f.Yoffset = 2.5f);

        charge_particle = Prefab("ChargeParticle", "charge_particle", 0, 0.5f);
        Body(charge_particle, 0.5f);
        Add<TrailRenderer>(charge_particle);
        Add<GoToPlayer>(charge_particle);
        shield_particle = Prefab("ShieldParticle", "shield_particle");
        Add<Rigidbody>(shield_particle);
        Add<TrailRenderer>(shield_particle);
        Add<DetermineColor>(shield_particle);
        Add<DestroyWhenPlayerDead>(shield_particle);
        GameObject laser_particle = Prefab("LaserParticle", "laser_particle", 0, 0.5f);
        Body(laser_particle, 0.5f);
        Add<TrailRenderer>(laser_particle);
        Add<DetermineColor>(laser_particle);
        Add<Autodestroy>(laser_particle);

        lasers = new GameObject[4];
        ships = new GameObject[4];
        stats_holders = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            string colour = colours[i];
            lasers[i] = Prefab(Capital(colour) + "Laser", "laser", 10 + i);
            Body(lasers[i], 0.5f);
            Add<TrailRenderer>(lasers[i]);
            Add<LaserCollisions>(lasers[i]);
            Add<LaserBehavior>(lasers[i]);
            Add<SpawnLaserParticles>(lasers[i], s => { s.laser_particle_prefab = laser_particle; s.color = colour; });
            // What Inventory.stats holds where a scene has no stats text (ReadyUp).
            stats_holders[i] = Prefab(Capital(colour) + "Stats");
            Add<Text>(stats_holders[i]);
            Add<PlayerStats>(stats_holders[i]);
        }

        asteroid = Prefab("Asteroid", "asteroid", 0, 3);
        Body(asteroid, 0.5f, false);
        GameObject debris = Prefab("AsteroidDebris", "debris", 0, 0.5f);
        Add<Rigidbody>(debris);
        Add<Autodestroy>(debris, a => a.time_to_destruction = 1);
        Add<AsteroidMovement>(asteroid);
        Add<BreakAsteroid>(asteroid, b => b.asteroid_debris_prefab = debris);
        Add<Rotate>(asteroid, r => r.rotation = Rotate.Rotation.z);

        bomb = Powerup("Bomb", "bomb_powerup");
        Add<BombBehavior>(bomb);
        GameObject saw = Prefab("Saw", "saw", 0, 3);
        Body(saw, 0.5f);
        Add<FollowPlayer>(saw);
        Add<Rotate>(saw, r => r.rotation = Rotate.Rotation.z);
        GameObject radial = Powerup("RadialShot", "radial_powerup");
        Add<RadialShot>(radial, r => { r.redShot = lasers[0]; r.blueShot = lasers[1]; r.greenShot = lasers[2]; r.orangeShot = lasers[3]; });
        GameObject sawblade = Powerup("Sawblade", "sawblade_powerup");
        Add<Sawblade>(sawblade, s => s.sawblade = saw);
        GameObject coin_bag = Powerup("CoinBag", "coin_bag");
        Add<MultipleCoinDrop>(coin_bag);
        common_powerups = new List<GameObject> { coin_bag, Powerup("RapidFire", "rapidfire_powerup"), radial };
        uncommon_powerups = new List<GameObject> { Powerup("Magnet", "magnet_powerup"), sawblade, bomb };
        rare_powerups = new List<GameObject> { Powerup("Invincibility", "invincibility_powerup") };

        for (int i = 0; i < 4; i++) ships[i] = Ship(i);
    }

    static GameObject Powerup(string name, string tag)
    {
        GameObject go = Prefab(name, tag, 0, 2);
        Body(go, 0.5f);
        Add<SpriteRenderer>(go);
        return go;
    }

    static GameObject Ship(int i)
    {
        GameObject ship = Prefab(Capital(colours[i]) + "Player", colours[i] + "_player", 10 + i, 2);
        Add<Rigidbody>(ship);
        Add<BoxCollider>(ship);
        Add<SpriteRenderer>(ship);
        Add<TrailRenderer>(ship);
        Add<LineRenderer>(ship);
        Add<PlayerController>(ship, p => p.playerNum = i);
        Add<PlayerMovement>(ship);
        Add<Energy>(ship);
        Add<CooldownEffect>(ship);
        Add<FireLaser>(ship, f =>
        {
            f.laser_prefab = lasers[i];
            f.BombPickup = bomb;
            f.charge_particle_prefab = charge_particle;
            f.shield_particle = shield_particle;
        });
        Add<Damage>(ship, d => { d.coin_prefab = coin; d.ship_destroyed_ps = effect; });
        Add<Inventory>(ship, v =>
        {
            v.coin_count_text_prefab = coin_count_text;
            v.start_button_prefab = start_button;
            v.stats = stats_holders[i].GetComponent<PlayerStats>();
        });
        Add<PlayerReady>(ship);
        Add<Invincibiity>(ship, v => v.shield = spawn_shield);
        Add<CoinPickup>(ship);
        Add<MagnetHandler>(ship);
        Add<BombExplosion>(ship, b => b.explosion_prefab = blast);
        Add<RapidFire>(ship);
        Add<AimMechanic>(ship);
        Add<PlayerExplosion>(ship, p => p.explosion_prefab = effect);
        return ship;
    }

    static GameObject Camera(float x, float y, float z)
    {
        GameObject cam = Make("Main Camera", "MainCamera", x, y, z);
        Add<Camera>(cam, c => c.orthographicSize = 20);
        Add<AudioSource>(cam);
        return cam;
    }

    static void Title()
    {
        Camera(0, 0, -60);
        Add<TitleManager>(Make("TitleManager"));
        Add<Text>(Make("TitleText"), t => t.text = "Press any button");
        Activate();
    }

    static void Walls() => Add<MakeMapBorder>(Make("MapBorder"), m => m.border_prefab = wall);

    static PlayerSpawnManager SpawnManager(GameObject go) => Add<PlayerSpawnManager>(go, p =>
    {
        p.spawn_spiral = spiral;
        (p.red_player_prefab, p.blue_player_prefab, p.green_player_prefab, p.orange_player_prefab) = (ships[0], ships[1], ships[2], ships[3]);
    });

    static void Gauges()
    {
        foreach (string colour in colours)
        {
            GameObject boost = Make(Capital(colour) + "BoostGauge", colour + "_boost_gauge");
            Add<Image>(boost);
            Add<BoostGauge>(boost);
            GameObject laser = Make(Capital(colour) + "LaserGauge", colour + "_laser_gauge");
            Add<Image>(laser);
            Add<LaserGauge>(laser);
        }
    }

    static void ReadyUp()
    {
        Camera(0, 0, -60);
        Add<GameManager>(Make("GameManager", "game_manager"), g => g.winnerMovementMultiplier = 30);
        Add<TextMesh>(Make("CountDown", "count_down_text"));
        Walls();
        SpawnManager(Make("PlayerSpawnManager"));
        Gauges();
        GameObject Icon(string name)
        {
            GameObject go = Make(name);
            Add<Image>(go, m => m.enabled = false);
            return go;
        }
        GameObject hint = Make("ControlsHint");
        Add<Text>(hint, t => t.text = "Hold d-pad down for the controls");
        GameObject instructions = Make("Instructions");
        Add<Text>(instructions, t => t.text = "Left stick: fly  A: shoot, hold to charge  X: boost  Menu: ready");
        Add<DisplayInstructions>(instructions, d =>
            (d.xButton, d.aButton, d.leftStick, d.dPad, d.controlsText) = (Icon("XButton"), Icon("AButton"), Icon("LeftStick"), Icon("DPad"), hint));
        Activate();
    }

    // The intro's ships are scripted actors: they take hits and coins but no pad drives them.
    static GameObject IntroShip(int i, float x, float y)
    {
        GameObject ship = Make(Capital(colours[i]) + "Player", colours[i] + "_player", x, y, -0.5f);
        ship.layer = 10 + i;
        ship.transform.localScale = new Vector3(2, 2, 1);
        Add<Rigidbody>(ship);
        Add<BoxCollider>(ship);
        Add<SpriteRenderer>(ship);
        Add<Damage>(ship, d => { d.coin_prefab = coin; d.ship_destroyed_ps = effect; });
        Add<Inventory>(ship, v => { v.coin_count_text_prefab = coin_count_text; v.stats = stats_holders[i].GetComponent<PlayerStats>(); });
        Add<CoinPickup>(ship);
        Add<Invincibiity>(ship, v => { v.shield = spawn_shield; v.enabled = false; });
        Add<PlayerReady>(ship, p => p.enabled = false);
        Add<FireLaser>(ship, f => f.enabled = false);
        return ship;
    }

    static void Intro()
    {
        GameObject cam = Camera(-35, 16, -20);
        GameObject orange = IntroShip(3, -42, 14), green = IntroShip(2, -20, -5), red = IntroShip(0, 0, 26);
        GameObject purple = Make("PurpleShip", "Untagged", 0, 7.5f, 0.7f);
        Add<SphereCollider>(purple);
        Add<SpriteRenderer>(purple);
        Add<ScoreShipMovement>(purple, s => s.effect_prefab = effect);
        Body(Make("IntroCoin", "coin", -38, 14, -0.5f), 0.5f);
        // The asteroid meets the orange ship 0.6 s in, just after it has taken the coin.
        GameObject rock = Make("IntroAsteroid", "asteroid", -13.2f, -4.6f, -0.5f);
        rock.transform.localScale = new Vector3(3, 3, 1);
        Body(rock, 0.5f, false);
        Text story = Add<Text>(Make("IntroText"), t => t.text =
            "A score ship has come down among the stars.\nBank its coins before the others shoot you down.");
        Add<IntroScript>(Make("IntroScript"), s =>
        {
            (s.camera, s.orange_player, s.red_player, s.green_player, s.purple_ship, s.asteroid) = (cam, orange, red, green, purple, rock);
            s.red_laser_prefab = lasers[0];
            s.intro_text = story;
        });
        Add<SkipIntro>(Make("SkipIntro"));
        Activate();
    }

    static void MainScene()
    {
        GameObject psm = Make("PlayerSpawnManager");
        GameObject cam = Camera(0, 0, -60);
        GameObject background = Make("Background", "Untagged", 0, 0, 10);
        background.transform.localScale = new Vector3(160, 90, 1);
        Add<SpriteRenderer>(background);
        Add<SpriteRenderer>(Make("star_layer_1", "Untagged", 0, 0, 8));
        Add<SpriteRenderer>(Make("star_layer_2", "Untagged", 0, 0, 6));
        Add<PositionRelativeToPlayers>(cam, p => { p.PlayerSpawnManager = psm; p.background = background; p.backgroundLayers = new List<Transform>(); });
        Walls();
        ScoreManager sm = Add<ScoreManager>(psm, s => s.crown = crown);
        SpawnManager(psm).sm = sm;
        GameObject timer = Make("Timer");
        Add<TextMesh>(timer, t => t.text = "2:00");
        Add<Timer>(timer);

        GameObject zone = Make("ScoreZone", "score_zone");
        zone.transform.localScale = new Vector3(2, 2, 1);
        TextMesh zone_label = Add<TextMesh>(zone, t => t.text = "Score Zone");
        Add<SpriteRenderer>(zone);
        Add<SphereCollider>(zone, c => c.isTrigger = true);
        Add<ScoreZoneCollisions>(zone, s => s.scoreparticlesysytem_prefab = effect);
        Add<ScoreZoneEffects>(zone);
        Add<ScoreZoneMovement>(zone, m => { m.text = zone_label; m.sprite = zone.GetComponent<SpriteRenderer>(); m.sc = zone.GetComponent<SphereCollider>(); });
        GameObject score_ship = Make("ScoreShip", "score_ship", 0, 0, 0.7f);
        Add<SphereCollider>(score_ship);
        Add<SpriteRenderer>(score_ship);
        Add<ScoreShipMovement>(score_ship, s => s.effect_prefab = effect);

        Add<SpawnAsteroids>(Make("AsteroidSpawner"), s => s.asteroid_prefab = asteroid);
        GameObject spawner = Make("PickupSpawner");
        Add<ParticleSystem>(spawner);
        Add<StayInCameraCenter>(spawner);
        Add<SpawnPickup>(spawner, s => (s.common_powerups, s.uncommon_powerups, s.rare_powerups) = (common_powerups, uncommon_powerups, rare_powerups));
        Gauges();
        for (int i = 0; i < 4; i++)
        {
            GameObject label = Make(Capital(colours[i]) + "Label", "Untagged", -30 + 20 * i, 18);
            Add<RectTransform>(label);
            Add<Text>(label, t => t.text = Capital(colours[i]));
            Add<Rigidbody>(label);
            Add<Jump>(label);
            GameObject stats = Make(Capital(colours[i]) + "Stats", colours[i] + "_player_stats", -30 + 20 * i, 16);
            stats.transform.parent = label.transform;
            Add<Text>(stats, t => { t.text = "0"; t.color = new[] { Color.red, new Color(0, 0.95f, 0.96f), Color.green, new Color(1, 0.64f, 0) }[i]; });
            Add<PlayerStats>(stats);
        }
        Add<Text>(Make("GameOverText", "game_over_text"));
        Add<Image>(Make("GameOverPanel", "game_over_panel"), m => m.enabled = false);
        Activate();
    }
}
