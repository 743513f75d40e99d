// Does the host's part that Unity's scene files, prefabs and animation clips would do: builds each scene in
// code, as its scene file would hold it, sets each script's serialized fields and fills the animation events.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static fields carry what Level builds over to Status, which reads them after every command; they
/// point into the level scene only.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Cleared by Build on every load, so in a scene without the level Status skips the miner part
    /// instead of reading objects from the destroyed level.
    /// </summary>
    public static PJ miner;
    public static GameObject panel;
    /// <summary>
    /// The Hammer script gets it as ShowCooldown; Status prints its fillAmount to two decimals
    /// while the hammer is unlocked.
    /// </summary>
    public static Image cooldown;

    /// <summary>
    /// Called with the build index on each scene load; every scene gets a GameManager, and only
    /// index 1 gets the level, so any other index holds the GameManager alone.
    /// </summary>
    public static void Build(int index)
    {
        miner = null;
        Add<GameManager>(new GameObject("GameManager"));
        if (index == 1) Level();
    }

    /// <summary>A menu button: calls that GameManager method, then the frame ends.</summary>
    public static void Click(string button)
    {
        // Looks up a public GameManager method by the exact button name and calls it without
        // arguments on the current instance; the frame after it, with no key held, lets its
        // destroys or scene load take effect before Status prints.
        typeof(GameManager).GetMethod(button).Invoke(GameManager.Instance, null);
        Engine.Frame();
    }

    public static string Status()
    {
        // Starts with the build index; the miner, hearts, coins, pickaxe and hammer parts follow
        // only while a live miner exists.
        string s = $"scene {Engine.sceneIndex}";
        if (miner)
        {
            // The Hammer script sits on a child of the miner, so the search has to go below the
            // miner's own object.
            Hammer hammer = miner.GetComponentInChildren<Hammer>();
            // The Vector2 casts drop z, so positions print as two numbers; a thrown pickaxe is
            // located as the first live Pickaxe in the scene.
            s += $" | miner {(Vector2)miner.transform.position} | hearts {UImanager.Instance.vidas.Count}"
                + $" | coins {UImanager.Instance.textElement.text} | pickaxe {(miner.ammo ? "in hand" : $"thrown {(Vector2)Object.FindObjectOfType<Pickaxe>()?.transform.position}")}"
                + $" | hammer {(hammer.active ? $"unlocked, cooldown {cooldown.fillAmount:F2}" : "locked")}";
        }
        // The hint text is flattened onto the one status line; an inactive or destroyed panel adds
        // nothing.
        if (panel && panel.activeSelf) s += " | hint: " + panel.GetComponent<TMP_Text>().text.Replace("\n", " ");
        return s;
    }

    static void Level()
    {
        // Block takes the corners (x0, y0) and (x1, y1): the floor runs from -3 to 38 and from 41
        // to 50.5 with its top at y 0, leaving a gap from 38 to 41; floor and pit bottom share
        // layer 12, the layer that the contactsPiso mask 1 << 12 in Mole picks.
        Block("Suelo", 12, -3, -5, 38, 0);
        Block("Suelo", 12, 41, -5, 50.5f, 0);
        // Pit bottom at y -5 to -4, under the gap; the Final trigger lies on it.
        Block("Fondo", 12, 38, -5, 41, -4);
        Block("Borde", 0, -4, 0, -3, 5);
        Block("Borde", 0, 50, 0, 50.5f, 3);
        Block("Plataforma", 12, 16.4f, 0, 22, 3);
        Block("Escalera", 13, 16, 0, 16.4f, 3);
        Block("Columna", 0, 31, 0, 31.3f, 1.2f);
        // A layer-8 barrier 3 units tall at x 26 to 26.3, between the spikes and the enemy.
        Add<Wall>(Block("Pared", 8, 26, 0, 26.3f, 3));
        Block("Pinches", 21, 24.4f, 0, 24.8f, 0.2f, true);
        // The goodEnding trigger covers the pit bottom from x 38 to 41, below the fragile floor.
        Add<goodEnding>(Block("Final", 23, 38, -4, 41, -3, true));
        // Spans the gap at y -1 to 0, one unit below the floor on either side.
        GameObject fragile = Block("PisoFragil", 20, 38, -1, 41, 0);
        for (int i = 0; i < 21; i++)
        {
            // Coins 0 to 19 run from x 5 in steps of 0.45 up to 13.55; coin 20 stands alone at x
            // 23, just before the spikes at 24.4. Each is a 0.3 square trigger on layer 15, from y
            // 0.35 to 0.65.
            float x = i < 20 ? 5 + 0.45f * i : 23;
            Add<Coin>(Block("Pepita", 15, x - 0.15f, 0.35f, x + 0.15f, 0.65f, true));
        }

        var canvas = new GameObject("Canvas");
        GameObject hearts = Child("Vidas", canvas, 0, 0);
        // Kept out of the scene as a prefab, so only copies made with Instantiate enter it;
        // UImanager gets it together with the Vidas transform.
        GameObject heart = Engine.Prefab(new GameObject("Corazon"));
        heart.AddComponent<Image>();
        var coins = Child("Monedas", canvas, 0, 0).AddComponent<Text>();
        coins.text = "0";
        // Starts hidden; the Hammer script receives it as ShowCooldown.
        cooldown = Child("Cooldown", canvas, 0, 0).AddComponent<Image>();
        cooldown.gameObject.SetActive(false);
        // One panel and its text are shared by PJ, RatChat and every Hint zone, so Status shows
        // whatever text was written to it last.
        panel = Child("Panel", canvas, 0, 0);
        var dialog = panel.AddComponent<TMP_Text>();
        panel.SetActive(false);
        // Fields are given as name/value pairs; vidas starts as an empty list.
        Add<UImanager>(new GameObject("UImanager"), "vidas", new List<GameObject>(), "corazonPadre", hearts.transform,
            "corazonPrefab", heart, "textElement", coins);

        // One sound entry per clip name; only musica plays on awake and loops.
        string[] clips = { "musica", "jump", "getCoin", "takeDamage", "death", "mazazo" };
        Add<soundManager>(new GameObject("SoundManager"), "sounds", clips.Select(n => new sound
        {
            name = n, clip = new AudioClip { name = n }, volumen = 1, pitch = 1, playOnAwake = n == "musica", loop = n == "musica"
        }).ToArray());

        // The miner has its feet at the origin, is 0.6 wide and 1 tall, and sits on layer 6, the
        // layer that the contactsPJ and bomb masks (1 << 6) select.
        GameObject pj = Body("Minero", 6, 0, 0, 0.6f, 1);
        pj.AddComponent<Rigidbody2D>();
        // Trigger or bool names paired with the methods they call: Attack calls throwP, Hammer and
        // HammerAir both call secondaryAttack, takingDamage calls isDying, and isDead calls
        // isDead.
        Events(pj, "Attack", "throwP", "Hammer", "secondaryAttack", "HammerAir", "secondaryAttack",
            "takingDamage", "isDying", "isDead", "isDead");
        miner = Add<PJ>(pj, "speed", 5f, "climbingSpeed", 3f, "jumpForce", 6f, "lifetime", 3, "dialogText", dialog, "Panel", panel);
        // The pickaxe is a 0.4 square trigger prefab on layer 10; PickaxeThrow sits on a child 0.4
        // forward and 0.5 up from the miner's feet and gets the pickaxe as pic.
        GameObject pick = Engine.Prefab(Block("Pico", 10, -0.2f, -0.2f, 0.2f, 0.2f, true));
        Add<Pickaxe>(pick, "speed", 10f);
        Add<PickaxeThrow>(Child("PickaxeThrow", pj, 0.4f, 0.5f), "pic", pick, "tiempoEntreDisparo", 0.5f);
        var parts = Engine.Prefab(new GameObject("Particulas")).AddComponent<ParticleSystem>();
        // The hammer wave is a 0.6 by 0.3 trigger prefab, also on layer 10, and carries the
        // particle prefab in parts.
        GameObject wave = Engine.Prefab(Block("Onda", 10, -0.3f, -0.15f, 0.3f, 0.15f, true));
        Add<HammerTime>(wave, "parts", parts, "hammerSpeed", 8f);
        GameObject hammer = Child("Hammer", pj, 0, 0);
        // Must come after miner is assigned, since personaje takes miner and would be null before
        // that; AirHammer sits at (0.8, 0.2) and FloorHammer at (0.8, 0.6) relative to the miner's
        // feet.
        Add<Hammer>(hammer, "AirHammer", Child("AirHammer", hammer, 0.8f, 0.2f).transform, "floorHammer",
            Child("FloorHammer", hammer, 0.8f, 0.6f).transform, "ShowCooldown", cooldown, "hammer", wave, "personaje", miner);

        var cam = new GameObject("Main Camera");
        // Starts at the miner's position plus the same offset given to Camera_Movement.
        cam.transform.position = new Vector3(0, 1, -10);
        Add<Camera_Movement>(cam, "target", pj.transform, "offset", new Vector3(0, 1, -10), "smoothFactor", 5f);

        // Hint zones are 2 units tall from the floor up; their x ranges rise in order: movement,
        // then the rat, coins, climbing, attack and the wall.
        Hint<MovementInstruction>(-1, 2);
        Add<RatChat>(Block("Rata", 19, 2.6f, 0, 3.4f, 0.8f, true), "dialogText", dialog, "Panel", panel);
        Hint<CoinInstruction>(3.8f, 4.6f);
        Hint<ClimbInstructions>(14.5f, 15.8f);
        Hint<AttackInstruction>(22.5f, 24.2f);
        Hint<AttackIinstruction2>(26.5f, 28);
        // Calling Add on the returned component sets the extra aux field after Hint has set the
        // panel fields.
        Add(Hint<BreakableFloor>(38, 41), "aux", miner);

        // Turned 180 degrees about y, so transform.right points to -x and Enemy walks it from x 29
        // toward the wall that ends at 26.3.
        GameObject enemy = Body("Enemigo", 11, 29, 0, 0.8f, 1);
        enemy.transform.eulerAngles = new Vector3(0, 180, 0);
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Animator>();
        Add<Enemy>(enemy, "vel", 1f);

        // Rock prefab: a 0.25 square trigger on layer 21, the same layer as the spikes.
        GameObject rock = Engine.Prefab(Block("Roca", 21, -0.125f, -0.125f, 0.125f, 0.125f, true));
        rock.AddComponent<Rigidbody2D>();
        rock.AddComponent<Rock>();
        // Mole at x 34 with detect ranges of 6, 4 and 2, the maximum being the middle range plus
        // 2.
        GameObject thrower = Mole("Topo", 34, 4, 2, false, pj);
        GameObject rockThrower = Child("RockThrow", thrower, 0.3f, 0.8f);
        // Tilted 35 degrees about z, so the shot point's right axis points 35 degrees above its
        // parent's x axis.
        rockThrower.transform.localRotation = Quaternion.Euler(0, 0, 35);
        Add<rockThrow>(rockThrower, "aLanzar", rock, "shotPoint", rockThrower.transform);
        // Its throwRock trigger calls shoot one frame later.
        Events(thrower, "throwRock", "shoot");

        GameObject bomb = Engine.Prefab(Block("Bomba", 9, -0.15f, -0.15f, 0.15f, 0.15f));
        bomb.AddComponent<Rigidbody2D>();
        Events(bomb, "TouchingGround", "DestroyBomb");
        // The mask 1 << 6 picks only layer 6, the miner's layer.
        Add<Bombs>(bomb, "radius", 1.5f, "explotionForce", 5f, "layers", (LayerMask)(1 << 6));
        // Bomber at x 46, with ranges of 5, 3 and 1.5 and soyBombardero set.
        GameObject bomber = Mole("TopoBombardero", 46, 3, 1.5f, true, pj);
        Add<bombThrow>(bomber, "bomb", bomb, "shotPoint", Child("ShotPoint", bomber, 0.3f, 1).transform);
        // The pair form passes an argument: a throwBomb trigger makes the event call throwRock
        // with 4f.
        Events(bomber, "throwBomb", ("throwRock", 4f));
    }

    /// <summary>
    /// A layer-22 body, 0.8 square; the ray children sit 0.6 and 0.5 ahead of its feet, at heights
    /// 0.1 and 0.4.
    /// </summary>
    static GameObject Mole(string name, float x, float medRange, float minRange, bool bomber, GameObject pj)
    {
        GameObject mole = Body(name, 22, x, 0, 0.8f, 0.8f);
        Add<Topo>(mole, "vel", 1f, "rayCastDist", 0.5f, "detectMaxRange", medRange + 2, "detectMedRange", medRange,
            "detectMinRange", minRange, "target", pj.transform, "contactsPiso", (LayerMask)(1 << 12), "contactsPJ", (LayerMask)(1 << 6),
            "rayPoint", Child("RayPoint", mole, 0.6f, 0.1f).transform, "rayView", Child("RayView", mole, 0.5f, 0.4f).transform,
            "soyBombardero", bomber);
        return mole;
    }

    /// <summary>A hint zone on layer 2 (ignored by the game's layer checks), sharing the one panel.</summary>
    static T Hint<T>(float x0, float x1) where T : Component =>
        Add<T>(Block(typeof(T).Name, 2, x0, 0, x1, 2, true), "dialogText", panel.GetComponent<TMP_Text>(), "Panel", panel);

    /// <summary>The animation events of the object's clips: a trigger or bool, then the method it calls
    /// (with a float, given as a pair).</summary>
    static void Events(GameObject g, params object[] table)
    {
        var animator = g.GetComponent<Animator>() ?? g.AddComponent<Animator>();
        // Reads the table in pairs; a (string, float) pair becomes a method with that float boxed
        // as its argument, and a plain string becomes a method called with null.
        for (int i = 0; i < table.Length; i += 2)
            animator.events[(string)table[i]] = table[i + 1] is (string method, float value) ? (method, value) : ((string)table[i + 1], null);
    }

    /// <summary>Sets fields by name, as a scene file sets serialized fields.</summary>
    static T Add<T>(GameObject g, params object[] fields) where T : Component => Add(g.AddComponent<T>(), fields);

    /// <summary>
    /// Sets each name/value pair by reflection on the component's runtime type, private fields
    /// included; a private field declared only in a base class is not found this way.
    /// </summary>
    static T Add<T>(T c, params object[] fields) where T : Component
    {
        for (int i = 0; i < fields.Length; i += 2)
            c.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
        return c;
    }

    static GameObject Block(string name, int layer, float x0, float y0, float x1, float y1, bool trigger = false)
    {
        var g = new GameObject(name) { layer = layer };
        // Centre of the two corners: Suelo from (-3, -5) to (38, 0) gets position (17.5, -2.5) and
        // size (41, 5).
        g.transform.position = new Vector3((x0 + x1) / 2, (y0 + y1) / 2, 0);
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(x1 - x0, y1 - y0);
        box.isTrigger = trigger;
        return g;
    }

    /// <summary>A character whose pivot is at its feet.</summary>
    static GameObject Body(string name, int layer, float x, float y, float width, float height)
    {
        // Block centres the box, and moving the pivot down to the feet while offsetting the
        // collider up by half the height keeps the box from y to y + height; for the miner, centre
        // (0, 0.5) becomes pivot (0, 0) with offset 0.5.
        GameObject g = Block(name, layer, x - width / 2, y, x + width / 2, y + height);
        g.transform.position = new Vector3(x, y, 0);
        g.GetComponent<BoxCollider2D>().offset = new Vector2(0, height / 2);
        return g;
    }

    static GameObject Child(string name, GameObject parent, float x, float y)
    {
        var g = new GameObject(name);
        // Setting parent keeps the world position, so the local offset is written only after it.
        g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }
}
