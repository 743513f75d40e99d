/*
 * Plays the game's first level frame by frame through Engine and checks its behaviour through
 * positions, fields, the hint panel and the lines the game writes to the console. The constructor
 * clears PJ's static event listeners, points Engine at Scenes.Build, loads scene 1 and runs two
 * frames, so every test starts from a freshly loaded level. The helpers at the end find objects,
 * move the miner and read the hint. Console output, Engine's fields and PJ's events are all
 * static, which is why the assembly runs its tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads its scene through the example's builder and plays it with keys.</summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // PJ's static events keep the listeners of earlier tests' scenes.
        PJ.OnHit.RemoveAllListeners();
        PJ.OnInitPlayer.RemoveAllListeners();
        PJ.OnCollection.RemoveAllListeners();
        PJ.OnEscape.RemoveAllListeners();
        // Console output is captured so that tests can look for lines such as "Sound: jump".
        Console.SetOut(output);
        Engine.build = Scenes.Build;
        Engine.quit = false;
        Engine.Load(1);
        Frames(2);
    }

    /// <summary>
    /// Each key is passed to every one of the n frames, so it is held for the whole batch.
    /// Engine.Release runs once, after the batch.
    /// </summary>
    static void Frames(int n, params string[] keys)
    {
        for (int i = 0; i < n; i++) Engine.Frame(keys);
        Engine.Release();
    }

    [Fact]
    public void Menu_buttons_escape_and_the_level_end_load_their_scenes()
    {
        Frames(1, "escape");
        Assert.Equal(0, Engine.sceneIndex);
        foreach (var (button, scene) in new[] { ("Level1", 1), ("ShowCredist", 4), ("Final", 2), ("DeathScene", 3), ("MainMenu", 0) })
        {
            Scenes.Click(button);
            Assert.Equal(scene, Engine.sceneIndex);
        }
        Scenes.Click("Level1");
        Frames(2);
        // At (39.5, -3.5), two frames are enough to reach the level end and load scene 2.
        Place(39.5f, -3.5f);
        Frames(2);
        Assert.Equal(2, Engine.sceneIndex);
        Scenes.Click("Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void D_and_A_walk_and_turn_and_space_jumps_until_landing()
    {
        Frames(20, "d");
        Assert.InRange(Miner.transform.position.x, 1.8f, 2.1f);
        Frames(5, "a");
        Assert.False(Miner.side);
        Assert.InRange(Miner.transform.position.x, 1.4f, 1.8f);
        Frames(10, "space");
        Assert.True(Miner.isJumping);
        Assert.True(Miner.transform.position.y > 0.5f);
        Assert.Contains("Sound: jump", output.ToString());
        Frames(60);
        Assert.False(Miner.isJumping);
        // The third argument rounds both values to two decimals, so the miner must be back within
        // about 0.005 of the floor at y = 0.
        Assert.Equal(0, Miner.transform.position.y, 2);
    }

    [Fact]
    public void Holding_w_at_a_ladder_climbs_it_without_gravity_and_leaving_it_restores_gravity()
    {
        Place(15.5f);
        // Holding d as well keeps the miner moving right, so he steps off the ladder's top, as the
        // x > 16.4 check shows.
        Frames(10, "d", "w");
        Assert.True(Miner.climb);
        Assert.Equal(0, Miner.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(Miner.transform.position.y > 0.2f);
        Frames(60, "d", "w");
        Assert.False(Miner.climb);
        Assert.Equal(1, Miner.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(3, Miner.transform.position.y, 2);
        Assert.True(Miner.transform.position.x > 16.4f);
    }

    [Fact]
    public void The_pickaxe_flies_ahead_bounces_off_the_wall_and_comes_back_before_the_next_throw()
    {
        Place(23.2f);
        Frames(5);
        // Pressing j for two frames throws, and ammo stays false while the pickaxe is out.
        Frames(2, "j");
        Assert.False(Miner.ammo);
        Frames(10);
        Assert.True(Find<Pickaxe>().transform.position.x > 24.5f);
        Frames(30);
        Assert.True(Miner.ammo);
        Assert.Null(Find<Pickaxe>());
        // The bounce off the wall cost it one life.
        Assert.Equal(4, Find<Wall>().wallLife);

        Place(25.5f);
        // One frame of a turns the miner left, so the throw has to land more than 1 unit to his
        // left.
        Frames(1, "a");
        Frames(2, "j");
        Frames(8);
        Assert.True(Find<Pickaxe>().transform.position.x < Miner.transform.position.x - 1);
    }

    [Fact]
    public void Coins_count_up_and_the_twentieth_opens_a_hint_for_ten_seconds()
    {
        // cantCoins counts the coins left in the level. It is 21 at the start and 1 after the
        // 88-frame walk right from x = 4.7 picks up twenty.
        Assert.Equal(21, GameManager.Instance.cantCoins);
        Place(4.7f);
        Frames(88, "d");
        Assert.Equal(20, GameManager.Instance.coinsCollected);
        Assert.Equal(1, GameManager.Instance.cantCoins);
        Assert.Equal("20", UImanager.Instance.textElement.text);
        Assert.Contains("Sound: getCoin", output.ToString());
        Assert.StartsWith("Tengo muchas monedas", Hint);
        // After 490 more frames the hint still shows, and 20 frames later it is gone, so its timer
        // ends within that window.
        Frames(490);
        Assert.NotNull(Hint);
        Frames(20);
        Assert.Null(Hint);
    }

    [Fact]
    public void Meeting_the_rat_with_twenty_coins_unlocks_the_hammer_for_twenty_coins()
    {
        Place(3);
        Frames(2);
        Assert.StartsWith("Que tal minero?", Hint);
        Assert.True(Miner.foundRat);
        // Because the rat was met first, the twentieth coin gives a different hint here than in
        // the coin test.
        Place(4.7f);
        Frames(88, "d");
        Assert.StartsWith("Tengo las monedas que me dijo la rata", Hint);
        Place(3);
        Frames(2);
        Assert.StartsWith("Perfecto!", Hint);
        Assert.True(Hammer.active);
        // The counter reads 0, so the 20 coins were paid.
        Assert.Equal("0", UImanager.Instance.textElement.text);
    }

    [Fact]
    public void K_swings_the_unlocked_hammer_whose_shockwave_breaks_the_fragile_floor()
    {
        // Setting active directly skips the purchase from the rat.
        Hammer.active = true;
        Place(39.5f);
        Frames(5);
        Frames(2, "k");
        Assert.Contains("Sound: mazazo", output.ToString());
        Frames(20);
        Assert.InRange(Scenes.cooldown.fillAmount, 0.1f, 0.2f);
        Assert.True(Scenes.cooldown.gameObject.activeSelf);
        Assert.NotEmpty(All<ParticleSystem>());
        // A fall below y = -0.1 after the swing shows that the floor under x = 39.5 broke.
        Assert.True(Miner.transform.position.y < -0.1f);
    }

    [Fact]
    public void Each_life_is_a_heart_a_hazard_takes_one_and_at_zero_the_death_scene_loads()
    {
        Assert.Equal(3, UImanager.Instance.vidas.Count);
        Place(24.6f);
        Frames(2);
        // The heart list shrinks by one for each life lost; touching what lies at x = 24.6 costs
        // one.
        Assert.Equal(2, UImanager.Instance.vidas.Count);
        Assert.Contains("Sound: takeDamage", output.ToString());
        // With one life left, the bomber's area at x = 43 is enough to load the death scene, index
        // 3.
        Miner.lifetime = 1;
        Place(43);
        Frames(60);
        Assert.Contains("Sound: death", output.ToString());
        Assert.Equal(3, Engine.sceneIndex);
    }

    [Fact]
    public void The_enemy_walks_hurts_on_contact_stops_when_hit_and_goes_at_zero_life()
    {
        Enemy enemy = Find<Enemy>();
        Place(27.2f);
        Frames(60);
        // Sixty frames of contact cost only one life.
        Assert.Equal(2, Miner.lifetime);
        Frames(2, "j");
        Frames(1);
        Assert.True(enemy.gotHit);
        Assert.Equal(3, enemy.life);
        float x = enemy.transform.position.x;
        Frames(25);
        // A hit enemy stands still: its x is unchanged 25 frames later, and it does no harm in
        // that time.
        Assert.Equal(x, enemy.transform.position.x);
        Assert.Equal(2, Miner.lifetime);
        // Thrown from a jump at the enemy further off, it comes back to the miner in the air.
        enemy.transform.position = new Vector3(30.5f, 0, 0);
        // Space and j on the same frames make the throw from mid-jump.
        Frames(2, "space", "j");
        Frames(30);
        Assert.True(Miner.ammo);
        // The wall is expected to keep its 5 lives, because this throw goes toward the enemy.
        Assert.Equal(5, Find<Wall>().wallLife);
        Frames(30);
        Frames(2, "j");
        Frames(30);
        // An enemy that has been removed compares as false.
        Assert.False(enemy);
    }

    [Fact]
    public void The_mole_turns_at_the_ledge_and_the_wall_then_throws_rocks_at_the_miner()
    {
        // Mole(false) picks the mole that is not a bomber. It turns around within 200 frames and
        // turns back within 300 more.
        Topo mole = Mole(false);
        Frames(200);
        Assert.Equal(180, mole.transform.eulerAngles.y, 1);
        Frames(300);
        Assert.Equal(0, mole.transform.eulerAngles.y, 1);
        Place(mole.transform.position.x + 2.5f);
        Frames(110);
        Assert.False(mole.inGround);
        Assert.True(Miner.lifetime < 3);
        Assert.Contains("Sound: takeDamage", output.ToString());
        // A miner in range above its sight line, on the pillar, is faced and not turned from.
        Miner.lifetime = 3;
        mole.transform.position = new Vector3(34, 0, 0);
        // At x = 31.15 the miner stands on the pillar, 2.85 left of the mole at 34 and above its
        // sight line. The mole must face him (180) and still face him one frame later.
        Place(31.15f, 1.2f);
        Frames(5);
        Assert.Equal(180, mole.transform.eulerAngles.y, 1);
        Frames(1);
        Assert.Equal(180, mole.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void The_bomber_throws_a_bomb_that_hurts_the_miner_once_and_pushes_him()
    {
        // The floor's layer listed too: its collider comes before the miner's.
        Find<bombThrow>().bomb.GetComponent<Bombs>().layers = (1 << 6) | (1 << 12);
        Place(43);
        Frames(5);
        Assert.Single(All<Bombs>());
        Frames(25);
        Assert.Empty(All<Bombs>());
        Assert.Equal(2, Miner.lifetime);
        // A y above 0.3 shows that the blast pushed him up.
        Assert.True(Miner.transform.position.y > 0.3f);
        Frames(150);
        // After 150 more frames he has lost no further life, so the bomb hurt him once.
        Assert.Equal(2, Miner.lifetime);
    }

    [Fact]
    public void A_hint_shows_until_its_first_exit_and_not_again()
    {
        Assert.StartsWith("Bienvenido", Hint);
        // x = -2 lies outside the welcome hint's area, and going back to 0 must not show the hint
        // again.
        Place(-2);
        Frames(2);
        Assert.Null(Hint);
        Place(0);
        Frames(2);
        Assert.Null(Hint);
    }

    [Fact]
    public void Each_clip_gets_an_audio_source_and_the_music_plays_on_awake()
    {
        // There are six sources, one per clip. playSound with an unknown name writes an error line
        // and the test goes on.
        Assert.Equal(6, All<AudioSource>().Length);
        Assert.Contains("Sound: musica", output.ToString());
        soundManager.Instance.playSound("nada");
        Assert.Contains("Error: No existe el sonido", output.ToString());
    }

    [Fact]
    public void The_camera_follows_the_miner_smoothly_with_its_offset()
    {
        var camera = Find<Camera_Movement>().transform;
        Place(10);
        Frames(1);
        // One frame after the jump to x = 10, the camera is still between 0.5 and 1.5, so it eases
        // rather than snaps. After 100 frames it sits at the miner's (10, 0) plus (0, 1, -10).
        Assert.InRange(camera.position.x, 0.5f, 1.5f);
        Frames(100);
        Assert.Equal(10, camera.position.x, 1);
        Assert.Equal(1, camera.position.y, 1);
        Assert.Equal(-10, camera.position.z, 1);
    }

    [Fact]
    public void The_rat_greets_then_reminds_and_charges_only_once()
    {
        Place(3);
        Frames(2);
        Assert.StartsWith("Que tal minero?", Hint);
        Place(1);
        Frames(2);
        Assert.Null(Hint);
        Place(3);
        Frames(2);
        // Coming back without the coins gives the reminder, not the greeting.
        Assert.StartsWith("Todavia no pudiste", Hint);
        // The miner's trigger may run before the rat's and pay first.
        GameManager.Instance.coinsCollected = 20;
        Collider2D rat = Find<RatChat>().GetComponent<Collider2D>();
        Miner.gameObject.SendMessage("OnTriggerEnter2D", rat);
        rat.gameObject.SendMessage("OnTriggerEnter2D", Miner.GetComponent<Collider2D>());
        Assert.StartsWith("Perfecto!", Hint);
        GameManager.Instance.coinsCollected = 40;
        // With 40 coins, each of two more visits shows "Perfecto!" yet leaves the 40 untouched, so
        // the rat charges only once.
        foreach (int coins in new[] { 40, 40 })
        {
            Place(1);
            Frames(2);
            Place(3);
            Frames(2);
            Assert.StartsWith("Perfecto!", Hint);
            Assert.Equal(coins, GameManager.Instance.coinsCollected);
        }
        Assert.True(Hammer.active);
    }

    [Fact]
    public void The_hammer_waits_for_the_rat_and_its_cooldown_and_swings_in_the_air()
    {
        // Swings are counted by "Sound: mazazo" lines: splitting on that text gives one more piece
        // than there are matches.
        int Swings() => output.ToString().Split("Sound: mazazo").Length - 1;
        Place(-2);
        // At x = -2, before the rat is met, k does nothing while the hammer is locked.
        Frames(2, "k");
        Frames(5);
        Assert.Equal(0, Swings());
        Hammer.active = true;
        Frames(2, "k");
        Assert.Equal(1, Swings());
        Frames(100);
        // A press 100 frames after the first swing is refused by the cooldown; 50 frames later the
        // bar is empty and hidden.
        Frames(2, "k");
        Assert.Equal(1, Swings());
        Frames(50);
        Assert.Equal(0, Scenes.cooldown.fillAmount);
        Assert.False(Scenes.cooldown.gameObject.activeSelf);
        Frames(10, "space");
        Frames(2, "k");
        Assert.Equal(2, Swings());
        // Mid-jump, the hammer sits 0.2 above the miner, compared to one decimal.
        Assert.Equal(Miner.transform.position.y + 0.2f, Find<HammerTime>().transform.position.y, 1);
    }

    [Fact]
    public void Enemy_contact_within_a_second_of_the_last_hit_does_not_hurt()
    {
        Transform enemy = Find<Enemy>().transform;
        Place(enemy.position.x - 1.2f);
        // Calling takeDamage directly starts the hit timer, so 40 frames of enemy contact cost
        // nothing. After 60 frames in all, a new contact costs a life.
        Miner.takeDamage();
        Frames(40);
        Assert.Equal(2, Miner.lifetime);
        Frames(20);
        Place(enemy.position.x - 1.2f);
        Frames(40);
        Assert.Equal(1, Miner.lifetime);
    }

    [Fact]
    public void The_fragile_floor_hint_shows_on_every_entry_and_tells_of_the_rat_once_met()
    {
        Place(39.5f);
        Frames(2);
        Assert.Contains("con mi pico actual no puedo romperlo", Hint);
        // Leaving the floor's area hides the hint, so the next visit is a new entry.
        Place(36);
        Frames(2);
        Assert.Null(Hint);
        Miner.foundRat = true;
        Place(39.5f);
        Frames(2);
        Assert.Contains("la modificación que me ofrece la Rata", Hint);
    }

    [Fact]
    public void The_mole_throws_by_distance_band_and_nothing_on_a_boundary()
    {
        Topo mole = Mole(false);
        mole.transform.position = new Vector3(34, 0, 0);
        // Each pair gives the distance from the mole and the expected rock speed. At distance 4, a
        // band boundary, no rock appears; speed 0 stands for that.
        foreach (var (distance, speed) in new[] { (5f, 7.5f), (3f, 5f), (1.5f, 4f), (4f, 0f) })
        {
            Place(34 + distance);
            Frames(1);
            int rocks = All<Rock>().Length;
            mole.gameObject.SendMessage("shoot");
            Assert.Equal(speed > 0 ? rocks + 1 : rocks, All<Rock>().Length);
            if (speed > 0)
                Assert.Equal(speed, ((Vector3)All<Rock>().Last().GetComponent<Rigidbody2D>().velocity).magnitude, 3);
        }
    }

    [Fact]
    public void The_pickaxe_hurts_a_mole_only_above_ground_and_it_goes_at_zero_life()
    {
        Topo mole = Mole(false);
        Place(mole.transform.position.x - 2.5f);
        Frames(5);
        Assert.False(mole.inGround);
        // Forcing inGround makes the first throw do nothing, so life stays at 5.
        mole.inGround = true;
        Frames(2, "j");
        Frames(20);
        Assert.Equal(5, mole.life);
        // Each hit above ground takes 2 lives, 5 to 3 to 1 to -1, and one more frame then removes
        // the mole.
        foreach (int life in new[] { 3, 1, -1 })
        {
            mole.inGround = false;
            Frames(10);
            Frames(2, "j");
            Frames(20);
            Assert.Equal(life, mole.life);
        }
        Frames(1);
        Assert.False(mole);
    }

    static PJ Miner => Scenes.miner;
    static Hammer Hammer => Miner.GetComponentInChildren<Hammer>();
    static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
    static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// Gives null when no mole matches.
    /// </summary>
    static Topo Mole(bool bomber) => All<Topo>().FirstOrDefault(t => t.soyBombardero == bomber);
    /// <summary>
    /// Gives null when the panel is hidden, so Assert.Null checks that no hint shows.
    /// </summary>
    static string Hint => Scenes.panel.activeSelf ? Scenes.panel.GetComponent<TMP_Text>().text : null;
    /// <summary>
    /// Only the position is set, so the miner keeps whatever velocity he had.
    /// </summary>
    static void Place(float x, float y = 0) => Miner.transform.position = new Vector3(x, y, 0);
}
