/*
 * Builds test scenes the way saved scene data is loaded. Make.Obj creates each object inactive,
 * components are added and their fields set while it is inactive, and the object is activated last
 * so its scripts start on a finished object. Make.Fresh resets the Engine and points the save
 * folder at a new temporary directory before starting a GameController, so each test begins with
 * no saves. Level builds a player with eight weapons, a HUD, a game-over message and an
 * EnemyManager, and builds a pause menu, shop or enemies on request. Its constructor and builders
 * take one 0.02 s step so Start has run before a test acts.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>Builds scenes as their saved data would: objects inactive, fields set, then activated.</summary>
static class Make
{
    /// <summary>A fresh engine, an empty save folder and a started GameController (first start).</summary>
    public static GameController Fresh()
    {
        Engine.BuildScenes = new[] { "MainMenu", "Level1" };
        // Reset clears the objects and time left by the previous test.
        Engine.Reset();
        // A new GUID folder under the temp path gives each test an empty save location.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Application.persistentDataPath);
        return Controller();
    }

    public static GameController Controller()
    {
        GameObject go = Obj("GameController", "GameController");
        GameController gc = go.AddComponent<GameController>();
        go.AddComponent<ClickToLoadAsync>();
        go.SetActive(true);
        return gc;
    }

    public static GameObject Obj(string name, string tag = "Untagged", Transform parent = null, float z = 0)
    {
        // Each object gets a RectTransform so UI components can sit on it. It is deactivated at
        // once so none of its scripts start before the caller has set them up.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.tag = tag;
        go.transform.parent = parent;
        // z is local, so under a parent it is an offset from that parent.
        go.transform.localPosition = new Vector3(0, 0, z);
        return go;
    }

    /// <summary>An active object holding T, with the components listed before it.</summary>
    public static T One<T>(string tag = "Untagged", Transform parent = null, params Type[] before) where T : Component
    {
        GameObject go = Obj(typeof(T).Name, tag, parent);
        // The before types are added first, so T finds them on its object when it starts.
        foreach (Type t in before) go.AddComponent(t);
        T c = go.AddComponent<T>();
        go.SetActive(true);
        return c;
    }

    /// <summary>The objects that Instantiate made from the one named name.</summary>
    public static GameObject[] Clones(string name) { return Engine.objects.Where(o => o.name == name + "(Clone)").ToArray(); }

    /// <summary>Seeds Random with the first seed whose next draws satisfy fits.</summary>
    public static void Seed(Func<bool> fits)
    {
        int seed = 0;
        // fits makes its own draws, so each candidate seed 1, 2, ... is set before calling it.
        // Once one fits, the same seed is set again so the code under test replays those draws.
        do UnityEngine.Random.InitState(++seed); while (!fits());
        UnityEngine.Random.InitState(seed);
    }

    public static Text Label() { return One<Text>(); }
    /// <summary>
    /// One second of mono audio at 44100 Hz.
    /// </summary>
    public static AudioClip Clip(string name = "clip") { return AudioClip.Create(name, 44100, 1, 44100, false); }
    public static AudioClip[] Clips() { return new[] { Clip("a"), Clip("b"), Clip("c"), Clip("d") }; }

    /// <summary>Gives every Text, Slider, Button, Canvas and GUISound field of c its own widget.</summary>
    public static T Fill<T>(T c)
    {
        // Only the public fields of the static type T are filled, and fields of other types are
        // left unchanged.
        foreach (var f in typeof(T).GetFields())
        {
            if (f.FieldType == typeof(Text)) f.SetValue(c, Label());
            else if (f.FieldType == typeof(Slider)) f.SetValue(c, One<Slider>());
            else if (f.FieldType == typeof(Button)) f.SetValue(c, One<Button>("Untagged", null, typeof(Text)));
            else if (f.FieldType == typeof(Canvas)) f.SetValue(c, One<Canvas>());
            else if (f.FieldType == typeof(GUISound))
            {
                // GUISound gets an AudioSource before it and one click clip.
                GUISound gui = One<GUISound>("Untagged", null, typeof(AudioSource));
                gui.clips = new[] { Clip("click") };
                f.SetValue(c, gui);
            }
        }
        return c;
    }

    /// <summary>The main menu's weapon shop, tagged weaponShop, with a row for each weapon.</summary>
    public static MainMenuWeaponShop MenuShop(out MainMenuWeaponShopElement[] rows)
    {
        GameObject shop = Obj("WeaponShop", "weaponShop");
        shop.AddComponent<Canvas>();
        MainMenuWeaponShop s = shop.Add<MainMenuWeaponShop>(x => Fill(x));
        // Eight rows, one for each weapon index from 0 to 7.
        rows = new MainMenuWeaponShopElement[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject r = Obj("Row" + i, "Untagged", shop.transform);
            // Add runs its lambda at once, so weaponIndex takes the i of this iteration even
            // though the loop variable is shared.
            rows[i] = r.Add<MainMenuWeaponShopElement>(e => { Fill(e); e.weaponIndex = i; });
            r.SetActive(true);
        }
        shop.SetActive(true);
        return s;
    }

    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        // set runs right after AddComponent, so on an inactive object it fills fields before the
        // component starts.
        if (set != null) set(c);
        return c;
    }

    /// <summary>
    /// Contact and Trigger call the collision handlers by message with the other object's Collision
    /// or Collider, as physics would; message can name another trigger handler.
    /// </summary>
    public static void Contact(Component at, GameObject other) { at.gameObject.SendMessage("OnCollisionEnter", new Collision(other)); }
    public static void Trigger(Component at, Component other, string message = "OnTriggerEnter") { at.gameObject.SendMessage(message, other.GetComponent<Collider>()); }
}

/// <summary>A level scene: the player with weapons, HUD, pickup labels, game-over message and enemy manager.</summary>
class Level
{
    public GameController gc;
    public GameObject player;
    public PlayerHealth health;
    public WeaponHandler hand;
    public PlayerUI ui;
    public EnemyManager manager;
    public GameOverMessage gameOver;
    /// <summary>
    /// The same array is handed to the WeaponHandler as its list.
    /// </summary>
    public Weapon[] weapons = new Weapon[8];

    public Level()
    {
        gc = Make.Fresh();
        gameOver = Make.One<GameOverMessage>("Untagged", null, typeof(Canvas));
        ui = Make.Fill(Make.One<PlayerUI>());
        player = Make.Obj("Player", "Player");
        player.Add<UserInput>();
        player.Add<Animator>();
        player.Add<CharacterControllerLogic>();
        player.Add<Collider>(c => c.radius = 1.5f);
        health = player.Add<PlayerHealth>(h => h.gameOverMessage = gameOver);
        hand = player.Add<WeaponHandler>(h => h.weaponsList = weapons);
        // Ten pickup labels, and the ad test reads label 0.
        hand.pickupLabels = new Text[10];
        for (int i = 0; i < 10; i++) hand.pickupLabels[i] = Make.Label();
        for (int i = 0; i < 8; i++)
        {
            GameObject w = Make.Obj("Weapon" + i, "weapon", player.transform);
            w.Add<AudioSource>();
            w.Add<Collider>();
            // Each weapon's clip holds 12, and x gets this iteration's i because Add runs the
            // lambda at once.
            weapons[i] = w.Add<Weapon>(x => { x.weaponIndex = i; x.ammo.maxClipAmmo = 12; x.gunshotClip = Make.Clip("shot"); });
            for (int l = 0; l < 5; l++)
                weapons[i].wplevel[l] = new Weapon.WeaponLevel { damage = 10 * (l + 1), range = 5 * (l + 1), bulletSpread = l + 1, nextLevelCost = 100 * (l + 1), MaxAmmo = 10 * l };
            w.SetActive(true);
        }
        hand.currentWeapon = weapons[0];
        player.SetActive(true);
        GameObject em = Make.Obj("EnemyManager", "EnemyManager");
        // Two chokepoints, so startAttack has two flags.
        manager = em.Add<EnemyManager>(m => { m.playerHealth = health; m.totallChokepoint = 2; });
        em.SetActive(true);
        // One step so that every Start has run.
        Engine.Step(0.02f);
    }

    public PauseMenu Pause()
    {
        GameObject go = Make.Obj("PauseMenu");
        PauseMenu pause = go.Add<PauseMenu>(p => { Make.Fill(p); p.blurPanel = Make.Obj("Blur"); });
        go.SetActive(true);
        return pause;
    }

    /// <summary>The level's weapon shop, tagged weaponShop, with the pause menu as its circle and a row per weapon.</summary>
    public WeaponShop Shop(out PauseMenu pause, out WeaponShopElement[] rows)
    {
        pause = Pause();
        GameObject go = Make.Obj("WeaponShop", "weaponShop");
        go.AddComponent<Canvas>();
        WeaponShop shop = go.Add<WeaponShop>(s => Make.Fill(s));
        // circle links the shop to the pause menu, which keeps the shop from opening or closing
        // while the menu is open.
        shop.circle = pause;
        rows = new WeaponShopElement[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject r = Make.Obj("Row" + i, "Untagged", go.transform);
            // Each row is bound to the weapon at the same index.
            rows[i] = r.Add<WeaponShopElement>(e => { Make.Fill(e); e.weapon = weapons[i]; });
            r.SetActive(true);
        }
        go.SetActive(true);
        Engine.Step(0.02f);
        return shop;
    }

    /// <summary>An enemy as its prefab holds it: agent, animator or animation, audio, collider, AI, extras, health; started.</summary>
    public T Enemy<T>(float z, bool legacy = false, params Type[] extra) where T : MonoBehaviour { return (T)Enemy(typeof(T), z, legacy, extra); }

    public MonoBehaviour Enemy(Type ai, float z, bool legacy, params Type[] extra)
    {
        GameObject e = Make.Obj(ai.Name, "enemy", null, z);
        // Every enemy gets a stopping distance of 1.5.
        e.Add<NavMeshAgent>(a => a.stoppingDistance = 1.5f);
        // Enemies built as legacy get an Animation, and the rest an Animator.
        e.AddComponent(legacy ? typeof(Animation) : typeof(Animator));
        e.Add<AudioSource>();
        e.Add<Collider>();
        MonoBehaviour c = (MonoBehaviour)e.AddComponent(ai);
        // Only AIs with a public clips field get four clips; for the others GetField returns null
        // and nothing is set.
        ai.GetField("clips")?.SetValue(c, Make.Clips());
        foreach (Type t in extra) e.AddComponent(t);
        // EnemyHealth is added last, after the AI and the extras.
        e.Add<EnemyHealth>();
        e.SetActive(true);
        Engine.Step(0.02f);
        return c;
    }

    /// <summary>Opens the attack at chokepoint 0 and steps until the condition holds (at most a minute).</summary>
    public void AttackUntil(Func<bool> done)
    {
        // 3000 steps of 0.02 s make 60 s, and the final assert fails the test if the condition
        // never held.
        manager.controlAttackVar(true, 0);
        for (int i = 0; i < 3000 && !done(); i++) Engine.Step(0.02f);
        Xunit.Assert.True(done());
    }
}
