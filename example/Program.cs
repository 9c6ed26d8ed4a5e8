// Plays the Unity player's part on the engine stand-in: builds the main menu and level 1 from the game's
// own classes, with the fields their scenes would hold, and runs them. Usage: dotnet run --project example [saveFolder]
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

static class Example
{
    /// <summary>
    /// Builds a component on a fresh object that has a RectTransform. The object is held inactive
    /// while it is tagged, parented and given T, so, as in Unity, T wakes only when it is switched
    /// on. Under an inactive parent, as the shop rows are, T waits until that parent is activated.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, string tag = "Untagged") where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.tag = tag;
        go.transform.parent = parent;
        T c = go.AddComponent<T>();
        go.SetActive(true);
        return c;
    }

    static Text Label(Transform parent = null) { return Make<Text>("Text", parent); }
    /// <summary>
    /// A one-second mono clip: 44100 samples at 44100 Hz.
    /// </summary>
    static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

    static void Main(string[] args)
    {
        // The save folder is the first argument, or save under the current directory. It is made
        // absolute and created before anything can write to it.
        Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
        Directory.CreateDirectory(Application.persistentDataPath);
        // Reset reads BuildScenes[0] as the active scene, so the build list must be set first.
        // Build index 0 is MainMenu and index 1 is Level1.
        Engine.BuildScenes = new[] { "MainMenu", "Level1" };
        Engine.Reset();

        // Main menu scene.
        GameObject control = new GameObject("GameController", typeof(GameController), typeof(ClickToLoadAsync)) { tag = "GameController" };
        // gc is kept for reading coins, loading Level1 and the final switch-off.
        GameController gc = control.GetComponent<GameController>();
        Canvas shopCanvas = Make<Canvas>("WeaponShop", null, "weaponShop");
        // The shop is built inactive. The shop script and all eight rows are attached and given
        // their fields before activation wakes them together.
        shopCanvas.gameObject.SetActive(false);
        MainMenuWeaponShop shop = shopCanvas.gameObject.AddComponent<MainMenuWeaponShop>();
        shop.guiS = Make<GUISound>("GUISound");
        shop.guiS.gameObject.AddComponent<AudioSource>();
        shop.guiS.clips = new[] { Clip("click") };
        for (int i = 0; i < 8; i++)
        {
            // There are eight rows, one for each weapon index from 0 to 7. Each row is a child of
            // the inactive shop canvas, so it wakes only when that canvas is activated.
            MainMenuWeaponShopElement row = Make<MainMenuWeaponShopElement>("Row" + i, shopCanvas.transform);
            row.weaponIndex = i;
            row.level = Label(); row.cost = Label(); row.totallAmmo = Label(); row.totallCoin = Label(); row.Internet = Label();
            row.accuracy = Make<Slider>("Accuracy"); row.damage = Make<Slider>("Damage"); row.range = Make<Slider>("Range");
            row.upgradeButton = Make<Button>("Upgrade");
            // The Text on the upgrade button is read back as the button's caption when the rows
            // are printed.
            row.upgradeButton.gameObject.AddComponent<Text>();
        }
        shopCanvas.gameObject.SetActive(true);
        Canvas sceneCanvas = Make<Canvas>("SceneMenu");
        // The level picker is filled the same way while its canvas is off.
        sceneCanvas.gameObject.SetActive(false);
        ScrollRectSnap picker = sceneCanvas.gameObject.AddComponent<ScrollRectSnap>();
        picker.panel = Make<RectTransform>("Panel", sceneCanvas.transform);
        picker.center = Make<RectTransform>("Center", sceneCanvas.transform);
        picker.title = Label(sceneCanvas.transform);
        picker.bttn = new Button[5];
        for (int i = 0; i < 5; i++)
        {
            picker.bttn[i] = Make<Button>("Level" + (i + 1), picker.panel);
            // Buttons sit 500 units apart along x, from Level1 at 0 up to Level5 at 2000.
            picker.bttn[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i * 500, 0);
        }
        picker.buttonPanel = picker.panel.gameObject;
        picker.loadingPanel = Make<Image>("Loading").gameObject;
        sceneCanvas.gameObject.SetActive(true);
        // Unlike the shop, this object is already active when MainMenu is added. Only MainMenu's
        // Start, at the first step, is sure to see the two canvases set just below.
        MainMenu menu = Make<Canvas>("MainCanvas").gameObject.AddComponent<MainMenu>();
        menu.weaponShop = shopCanvas;
        menu.sceneMenu = sceneCanvas;
        Make<Canvas>("Options").gameObject.AddComponent<OptionMenu>();
        Make<Canvas>("Quit").gameObject.AddComponent<QuitMenu>();

        // One second of 0.02 s frames is 50 steps. The first step runs every behaviour's Start.
        Engine.Run(1);
        // The shop is opened through both the main menu and the shop script before its rows are
        // read. It is closed in the reverse order afterwards.
        menu.weaponShopOffOn(true);
        shop.weaponShopOffOn(true);
        foreach (MainMenuWeaponShopElement row in shopCanvas.GetComponentsInChildren<MainMenuWeaponShopElement>())
            Console.WriteLine("weapon {0}: {1} | {2} | {3} | {4}", row.weaponIndex, row.level.text, row.cost.text,
                row.upgradeButton.GetComponent<Text>().text, row.totallAmmo.text.Replace("\n", ""));
        Console.WriteLine("coins: " + gc.coin);
        shop.weaponShopOffOn(false);
        menu.weaponShopOffOn(false);
        menu.SceneMenuOffOn(true);
        // Two more seconds, or 100 frames, pass before the picker's title and buttons are read.
        Engine.Run(2);
        Console.Write("level picker: " + picker.title.text + "; open levels:");
        // Levels are printed one-based, from 1 to 5. A level counts as open when its button is
        // interactable.
        for (int i = 0; i < 5; i++) if (picker.bttn[i].interactable) Console.Write(" " + (i + 1));
        Console.WriteLine();

        // Level 1, loaded as a level button does.
        gc.loadScene("Level1");
        // The level's objects are made only after the load, since a load through SceneManager
        // destroys every root object that DontDestroyOnLoad did not keep.
        PlayerUI hud = Make<PlayerUI>("HUD");
        hud.ammoText = Label(); hud.healthText = Label(); hud.coin = Label();
        hud.healthBar = Make<Slider>("HealthBar");
        // The bar starts at 100, PlayerHealth's starting health. TakeDamage and addHealth write
        // currentHealth into it.
        hud.healthBar.value = 100;
        GameObject player = new GameObject("Player") { tag = "Player" };
        // The player stays off while it is built, so its components and the gun child wake
        // together on activation. Weapon's Awake then reads the saved level through
        // GameController.GC.
        player.SetActive(false);
        player.AddComponent<UserInput>();
        player.AddComponent<Animator>();
        player.AddComponent<CharacterControllerLogic>();
        player.AddComponent<Collider>().radius = 1;
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        health.gameOverMessage = Make<Canvas>("GameOver").gameObject.AddComponent<GameOverMessage>();
        WeaponHandler hand = player.AddComponent<WeaponHandler>();
        // The gun is tagged weapon and parented to the player. Its weaponIndex stays 0, the first
        // slot of GameController's tables.
        Weapon gun = Make<Weapon>("HandGun", player.transform, "weapon");
        gun.ammo.maxClipAmmo = 12;
        hand.weaponsList = new[] { gun };
        hand.currentWeapon = gun;
        player.SetActive(true);
        // Tops up the 12-round clip from weapon 0's carried ammo. With 30 carried, 12 move and 18
        // stay carried; with 5 carried, all 5 move.
        gun.LoadClip();
        // Tagged so that enemies can find it with FindWithTag("EnemyManager"), as SquirrelAI's
        // Start does.
        EnemyManager manager = Make<EnemyManager>("EnemyManager", null, "EnemyManager");
        manager.playerHealth = health;
        manager.totallChokepoint = 1;

        GameObject troll = new GameObject("Troll") { tag = "enemy" };
        // The troll is built while off, 6 units along z, with a 1.5 unit stopping distance. It
        // wakes with its agent, animator, audio, collider, health and stick already in place.
        troll.SetActive(false);
        troll.transform.position = new Vector3(0, 0, 6);
        troll.AddComponent<NavMeshAgent>().stoppingDistance = 1.5f;
        troll.AddComponent<Animator>();
        troll.AddComponent<AudioSource>();
        Collider trollBody = troll.AddComponent<Collider>();
        trollBody.radius = 1;
        TrollAI trollAI = troll.AddComponent<TrollAI>();
        trollAI.clips = new[] { Clip("swing") };
        EnemyHealth trollHealth = troll.AddComponent<EnemyHealth>();
        Make<TrollStick>("Stick", troll.transform);
        troll.SetActive(true);

        // A template that is never activated here. Each shot is an Instantiate copy that keeps the
        // public power of 25.
        GameObject bullet = new GameObject("Bullet") { tag = "bullet" };
        bullet.SetActive(false);
        bullet.AddComponent<Rigidbody>();
        HandGunAmmo round = bullet.AddComponent<HandGunAmmo>();
        round.power = 25;
        List<HandGunAmmo> shots = new List<HandGunAmmo>();

        // One frame runs first, so every Start has run before the attack is switched on. Those
        // Starts register the HUD, the player and the weapons with GameController.
        Engine.Step(0.02f);
        manager.controlAttackVar(true, 0);
        bool swinging = false;
        // 750 frames of 0.02 s make 15 seconds of play.
        for (int frame = 1; frame <= 750; frame++)
        {
            Engine.Step(0.02f);
            // A destroyed troll tests false here, which ends both the swings and the shots.
            if (troll)
            {
                bool swing = troll.GetComponent<Animator>().GetBool("attack_bool");
                // A swing hits only on the frame attack_bool turns on, and only within 2.5 units.
                // The stick's collision with the player is delivered by hand through SendMessage.
                if (swing && !swinging && Vector3.Distance(troll.transform.position, player.transform.position) < 2.5f)
                    troll.GetComponentInChildren<TrollStick>().gameObject.SendMessage("OnCollisionEnter", new Collision(player));
                swinging = swing;
                // From frame 250 (5 s), every 25 frames (0.5 s) while the troll lives, a round
                // starts 1 unit from the player toward the troll and faces it. That makes at most
                // 21 shots, from frame 250 to frame 750.
                if (frame >= 250 && frame % 25 == 0 && trollHealth.currentHealth > 0)
                {
                    Vector3 aim = troll.transform.position - player.transform.position;
                    shots.Add(UnityEngine.Object.Instantiate(round, player.transform.position + aim.normalized, Quaternion.LookRotation(aim)));
                }
                // Each frame, a shot that is still alive and within the troll's 1 unit radius is
                // told it entered the troll's collider. Destroyed shots test false and are
                // skipped.
                foreach (HandGunAmmo shot in shots)
                    if (shot && Vector3.Distance(shot.transform.position, troll.transform.position) <= trollBody.radius)
                        shot.gameObject.SendMessage("OnTriggerEnter", trollBody);
            }
            // Prints once a second: frame / 50 gives t from 1 to 15.
            if (frame % 50 == 0)
                Console.WriteLine("t={0,2}s HUD ammo {1}, health {2}, coins {3}; troll {4}", frame / 50, hud.ammoText.text,
                    hud.healthText.text, hud.coin.text, troll ? trollHealth.currentHealth + " health, " + trollAI.aiState : "gone");
        }

        // Disabling gc sends it OnDisable, as switching off an enabled behaviour on an active
        // object does in Unity. The path printed next is playerGameInfo.dat in the save folder.
        gc.enabled = false;
        Console.WriteLine("saved to " + Path.Combine(Application.persistentDataPath, "playerGameInfo.dat"));
    }
}
