/*
 * Exercises the menu side of the game through the Make and Engine test helpers, checking what the
 * GameController writes on first start, what survives a reset, and how coins, unlocks and weapon
 * levels move. It also checks how the main-menu canvases, the shop rows, the level picker, scene
 * loading and the menu music respond to calls and to simulated time. Most tests start from
 * Make.Fresh(), which returns the single controller that GameController.GC points at, and then
 * build the objects under test before stepping time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstStartWritesAndLoadsTheDefaultTables()
    {
        GameController gc = Make.Fresh();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "playerGameInfo.dat")));
        Assert.Same(gc, GameController.GC);
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 1, 0, 0, 0 }, gc.weaponStatus);
        Assert.Equal(new[] { 50, 20, 20, 20, 20, 20, 20, 20, 20 }, gc.ammoStatus);
        Assert.Equal(new[] { true, true, true, true }, gc.preference);
        Assert.Equal(175, gc.menuWp[0].Menuweapon[4].MaxAmmo);
        Assert.Equal(110, gc.menuWp[7].Menuweapon[4].damage);
        Assert.Equal(75000, gc.menuWp[7].Menuweapon[3].nextLevelCost);
        // Weapon 1 keeps its level 4 damage; 75 is its level 0 damage, as for every other weapon.
        Assert.Equal(2.2f, gc.menuWp[1].Menuweapon[4].damage);
        Assert.Equal(75, gc.menuWp[1].Menuweapon[0].damage);
    }

    [Fact]
    public void SaveAndRestore()
    {
        GameController gc = Make.Fresh();
        gc.coin = 1234;
        // A scene's second controller is removed and leaves the unsaved progress alone.
        Make.Controller();
        Assert.Equal(1234, gc.coin);
        gc.levelStatus[2] = true;
        gc.ammoStatus[3] = 77;
        gc.weaponStatus[4] = 3;
        gc.tutViewCount = 2;
        gc.preference[1] = false;
        gc.menuWp[2].Menuweapon[1].range = 9;
        gc.enabled = false;
        // The controller made after Engine.Reset sees each changed value only if it was persisted,
        // including the nested menuWp range, so the asserts below cover every kind of table.
        Engine.Reset();
        GameController next = Make.Controller();
        Assert.Equal(1234, next.coin);
        Assert.True(next.levelStatus[2]);
        Assert.Equal(77, next.ammoStatus[3]);
        Assert.Equal(3, next.weaponStatus[4]);
        Assert.Equal(2, next.tutViewCount);
        Assert.False(next.preference[1]);
        Assert.Equal(9, next.menuWp[2].Menuweapon[1].range);
    }

    [Fact]
    public void CoinsAndUnlocks()
    {
        // Level builds a controller together with the hand and weapons, so addCoin can be checked
        // on both the saved total and the hand's per-level count.
        Level level = new Level();
        GameController gc = level.gc;
        gc.addCoin(30);
        Assert.Equal(30, gc.coin);
        Assert.Equal(30, level.hand.totallCoinCollected);
        // With no level unlocked the result is 1; unlocking level 0 through RewardScript raises it
        // to 2.
        Assert.Equal(1, gc.topUnlockedScene());
        Make.One<RewardScript>("Untagged", null, typeof(Canvas), typeof(AudioSource)).unlockLevel(0);
        Assert.Equal(2, gc.topUnlockedScene());
        gc.upgradeWeapon(0);
        Assert.Equal(2, gc.weaponStatus[0]);
        Assert.Equal(2, level.weapons[0].currentWeaponLevel);
        // Five upgrades from level 0 end at 4: the main-menu upgrade stops at level 4 instead of
        // going on to 5.
        for (int i = 0; i < 5; i++) gc.upgradeWeaponFromMainMenu(1);
        Assert.Equal(4, gc.weaponStatus[1]);
    }

    [Fact]
    public void TopUnlockedSceneIsThreeWhenAllAreOpen()
    {
        GameController gc = Make.Fresh();
        gc.levelStatus = new[] { true, true, true, true, true };
        // Even with all five flags set, the result is 3 and not 5, so the value is capped below
        // the flag count.
        Assert.Equal(3, gc.topUnlockedScene());
    }

    [Fact]
    public void MainMenuSwapsCanvases()
    {
        Make.Fresh();
        GameObject go = Make.Obj("MainMenu");
        Canvas main = go.Add<Canvas>(c => c.enabled = false);
        MainMenu menu = go.Add<MainMenu>(m => Make.Fill(m));
        go.SetActive(true);
        // The main canvas starts disabled and one step turns it on, while the shop and scene
        // canvases stay off.
        Engine.Step(0.02f);
        Assert.True(main.enabled);
        Assert.False(menu.weaponShop.enabled || menu.sceneMenu.enabled);
        // Each submenu toggle hides the main canvas when opening and restores it when closing, so
        // only one of them is ever on at a time.
        menu.weaponShopOffOn(true);
        Assert.True(menu.weaponShop.enabled && !main.enabled);
        menu.weaponShopOffOn(false);
        Assert.True(!menu.weaponShop.enabled && main.enabled);
        menu.SceneMenuOffOn(true);
        Assert.True(menu.sceneMenu.enabled && !main.enabled);
        menu.SceneMenuOffOn(false);
        Assert.True(!menu.sceneMenu.enabled && main.enabled);
        menu.disableMain();
        Assert.False(main.enabled);
        menu.enableMain();
        Assert.True(main.enabled);
    }

    [Fact]
    public void SmallCanvasesStartHiddenAndOpenAndClose()
    {
        Make.Fresh();
        OptionMenu option = Make.One<OptionMenu>("Untagged", null, typeof(Canvas));
        QuitMenu quit = Make.One<QuitMenu>("Untagged", null, typeof(Canvas));
        GameOverMessage over = Make.One<GameOverMessage>("Untagged", null, typeof(Canvas));
        pleaseWait wait = Make.One<pleaseWait>("Untagged", null, typeof(Canvas));
        Engine.Step(0.02f);
        Assert.All(new Component[] { option, quit, over, wait }, c => Assert.False(c.GetComponent<Canvas>().enabled));
        option.openOption();
        quit.openOption();
        over.openOption();
        wait.openOption();
        Assert.All(new Component[] { option, quit, over, wait }, c => Assert.True(c.GetComponent<Canvas>().enabled));
        // pleaseWait is left out here because it has no close call, so its canvas stays enabled.
        option.closeOption();
        quit.closeOption();
        over.HardExit();
        Assert.All(new Component[] { option, quit, over }, c => Assert.False(c.GetComponent<Canvas>().enabled));
        quit.quit();
        Assert.True(Application.quitRequested);
    }

    /// <summary>
    /// Reads the label under a row's upgrade button, which shows UPGRADE, BUY or MAX REACHED
    /// depending on the weapon's level.
    /// </summary>
    static string Caption(MainMenuWeaponShopElement row) { return row.upgradeButton.GetComponentInChildren<Text>().text; }

    [Fact]
    public void MainMenuShopOpensPausedAndFillsEveryRow()
    {
        GameController gc = Make.Fresh();
        gc.coin = 1200;
        MainMenuWeaponShop shop = Make.MenuShop(out MainMenuWeaponShopElement[] rows);
        Engine.Step(0.02f);
        Canvas canvas = shop.GetComponent<Canvas>();
        AudioSource music = shop.guiS.GetComponent<AudioSource>();
        Assert.False(canvas.enabled);
        shop.weaponShopOffOn(true);
        Assert.True(canvas.enabled);
        // Opening the shop pauses time with timeScale 0 and turns the music down to 0.4, and
        // closing it later sets timeScale back to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0.4f, music.volume);
        Assert.True(music.isPlaying);
        MainMenuWeaponShopElement row = rows[0];
        // The damage slider is the current-level damage over the level 4 damage, here 10 against
        // 30; accuracy is likewise a fraction, 80 of 175.
        Assert.Equal(10f / 30f, row.damage.value, 4);
        Assert.Equal(80f / 175f, row.accuracy.value, 4);
        Assert.Equal("Totall Ammo \n 50", row.totallAmmo.text);
        Assert.Equal("Cost :10000 Coins", row.cost.text);
        Assert.Equal("COIN: 1200", row.totallCoin.text);
        Assert.Equal("WEAPON LEVEL : 1", row.level.text);
        Assert.Equal("UPGRADE", Caption(row));
        // Row 0 is owned but costs 10000 while only 1200 coins are held, so the button is off; row
        // 3 is not owned, so its caption is BUY and its button stays on.
        Assert.False(row.upgradeButton.interactable);
        Assert.Equal("BUY", Caption(rows[3]));
        Assert.True(rows[3].upgradeButton.interactable);
        // Weapon 1 at level 1 against its level 4 damage of 2.2.
        gc.weaponStatus[1] = 1;
        // allInit has to run again after weaponStatus changes, because the rows do not refresh by
        // themselves.
        shop.allInit();
        Assert.Equal(1.6f / 2.2f, rows[1].damage.value, 4);
        shop.weaponShopOffOn(false);
        Assert.False(canvas.enabled);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RowShowsMaxReachedAtLevelFour()
    {
        GameController gc = Make.Fresh();
        gc.weaponStatus[0] = 4;
        Make.MenuShop(out MainMenuWeaponShopElement[] rows);
        Engine.Step(0.02f);
        Assert.Equal("MAX REACHED", Caption(rows[0]));
        // At level 4 the cost label is cleared and the button is turned off, so no further upgrade
        // is offered.
        Assert.Equal("", rows[0].cost.text);
        Assert.False(rows[0].upgradeButton.interactable);
    }

    [Fact]
    public void MusicIsDuckedForTwoRealSecondsWhileTheShopIsOpen()
    {
        Make.Fresh();
        MainMenuWeaponShop shop = Make.MenuShop(out _);
        Engine.Step(0.02f);
        AudioSource music = shop.guiS.GetComponent<AudioSource>();
        shop.weaponShopOffOn(true);
        // Time is paused while the shop is open, so the two-second duck has to be timed in real
        // time: the volume is still 0.4 at 1.9 s and back at 1 by 2.1 s.
        Engine.Run(1.9f);
        Assert.Equal(0.4f, music.volume);
        Engine.Run(0.2f);
        Assert.Equal(1f, music.volume);
    }

    [Fact]
    public void MainMenuUpgradeChargesTheShownCost()
    {
        GameController gc = Make.Fresh();
        gc.coin = 10000;
        Make.MenuShop(out MainMenuWeaponShopElement[] rows);
        // With exactly 10000 coins the level 1 upgrade goes through and leaves 0, so the check
        // lets the coin total equal the cost.
        rows[0].upgradeWeapon();
        Assert.Equal(2, gc.weaponStatus[0]);
        Assert.Equal(0, gc.coin);
        Assert.Equal("WEAPON LEVEL : 2", rows[0].level.text);
        gc.weaponStatus[0] = 3;
        gc.coin = 45000;
        // The step from level 3 to 4 costs 45000, and 45000 coins again leave exactly 0.
        rows[0].upgradeWeapon();
        Assert.Equal(4, gc.weaponStatus[0]);
        Assert.Equal(0, gc.coin);
    }

    [Fact]
    public void MainMenuUpgradeNeedsTheCoinsAndStopsAtFour()
    {
        GameController gc = Make.Fresh();
        gc.coin = 9999;
        Make.MenuShop(out MainMenuWeaponShopElement[] rows);
        // Being one coin short of 10000 leaves both the level and the coins unchanged.
        rows[0].upgradeWeapon();
        Assert.Equal(1, gc.weaponStatus[0]);
        Assert.Equal(9999, gc.coin);
        gc.weaponStatus[0] = 4;
        gc.coin = 100000;
        // At level 4 nothing is charged, however many coins are held.
        rows[0].upgradeWeapon();
        Assert.Equal(4, gc.weaponStatus[0]);
        Assert.Equal(100000, gc.coin);
    }

    [Fact]
    public void ShopWarnsWhileTheNetworkIsUnreachable()
    {
        Make.Fresh();
        Application.internetReachability = NetworkReachability.NotReachable;
        MainMenuWeaponShop shop = Make.MenuShop(out MainMenuWeaponShopElement[] rows);
        Assert.All(rows, r => Assert.Equal("INERNET CONNECTION REQUIRED", r.Internet.text));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Toggling enabled off and on runs the reachability check again, which then clears the
        // warning on every row.
        shop.enabled = false;
        shop.enabled = true;
        Assert.All(rows, r => Assert.Equal("", r.Internet.text));
    }

    [Fact]
    public void RewardedAdFillsAmmoFromTheMainMenu()
    {
        GameController gc = Make.Fresh();
        Make.MenuShop(out MainMenuWeaponShopElement[] rows);
        Engine.Step(0.02f);
        rows[0].showAds();
        // The refill is 120, 1.5 times this weapon's max ammo, and the 50 already held becomes
        // 170; timeScale stays 1 afterwards.
        Assert.Equal(120, gc.ammountToFill);
        Assert.Equal(170, gc.ammoStatus[0]);
        Assert.Equal("Totall Ammo \n 170", rows[0].totallAmmo.text);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RefillIsOneAndAHalfMaxAmmoRoundedUp()
    {
        GameController gc = Make.Fresh();
        gc.weaponStatus[1] = 1;
        MainMenuWeaponShop shop = Make.MenuShop(out MainMenuWeaponShopElement[] rows);
        // Weapon 1 at level 1 gets 53, which is 1.5 times its max ammo rounded up, so 52.5 becomes
        // 53.
        shop.prepareAddForMainMenu(1);
        Assert.Equal(1, gc.WeaponToFill);
        Assert.Equal(53, gc.ammountToFill);
        gc.ammountToFill = 0;
        // The row's own prepareAddForMainMenu gives the same amount, because it passes its own
        // weapon index to the shop method.
        rows[1].prepareAddForMainMenu();
        Assert.Equal(53, gc.ammountToFill);
        Heyzap.HeyzapAds.testSuiteShown = false;
        shop.adsTest();
        Assert.True(Heyzap.HeyzapAds.testSuiteShown);
    }

    /// <summary>
    /// Builds a level picker with five buttons 500 units apart on a panel, so the panel position
    /// -500 × i centres button i.
    /// </summary>
    static ScrollRectSnap Picker()
    {
        GameObject go = Make.Obj("SceneMenu");
        ScrollRectSnap picker = go.Add<ScrollRectSnap>(p =>
        {
            Make.Fill(p);
            p.panel = Make.One<RectTransform>();
            p.center = Make.One<RectTransform>();
            p.bttn = new Button[5];
            for (int i = 0; i < 5; i++)
            {
                p.bttn[i] = Make.One<Button>("Untagged", p.panel);
                p.bttn[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i * 500, 0);
            }
            p.buttonPanel = p.panel.gameObject;
            p.loadingPanel = Make.One<Image>().gameObject;
            p.loadingImages = new[] { new Sprite(), new Sprite() };
        });
        go.SetActive(true);
        return picker;
    }

    [Fact]
    public void LevelPickerSnapsToTheNearestLevel()
    {
        GameController gc = Make.Fresh();
        gc.levelStatus = new[] { true, true, true, false, false };
        ScrollRectSnap picker = Picker();
        Engine.Run(0.1f);
        // Three levels are unlocked, so the picker opens at the highest of them, index 2 at -1000,
        // and turns off the locked buttons 3 and 4.
        Assert.Equal(-1000, picker.panel.anchoredPosition.x);
        Assert.Equal("Mission Three", picker.title.text);
        Assert.True(picker.bttn[2].interactable);
        Assert.False(picker.bttn[3].interactable || picker.bttn[4].interactable);
        picker.StartDrag();
        picker.panel.anchoredPosition = new Vector2(-1400, 0);
        Engine.Run(0.5f);
        // While a drag is in progress the snap is held back, and the panel keeps the position it
        // was dragged to.
        Assert.Equal(-1400, picker.panel.anchoredPosition.x);
        picker.EndDrag();
        Engine.Run(2);
        // After the drag ends, -1400 snaps to the nearest button at -1500, index 3, whose title is
        // shown even though that level is locked.
        Assert.Equal(-1500, picker.panel.anchoredPosition.x, 0);
        Assert.Equal("Mission Four", picker.title.text);
        // Choosing a loading image swaps the button panel for the loading panel and shows the
        // sprite at that index.
        picker.showLoadingImage(1);
        Assert.Same(picker.loadingImages[1], picker.loadingPanel.GetComponent<Image>().sprite);
        Assert.False(picker.buttonPanel.activeSelf);
        Assert.True(picker.loadingPanel.activeSelf);
    }

    [Fact]
    public void ScenesLoadAndTheControllerStays()
    {
        GameController gc = Make.Fresh();
        Text left = Make.Label();
        gc.loadScene("Level1");
        Assert.Equal("Level1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The label belongs to the scene being left, so loading destroys it, while the controller
        // survives the load.
        Assert.True(left == null);
        Assert.True(gc != null);
        PauseMenu pause = Make.One<PauseMenu>();
        Time.timeScale = 0.3f;
        pause.restart();
        // restart reloads the active scene, here build index 1, and destroys the PauseMenu along
        // with it.
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.True(pause == null);
        pause = Make.One<PauseMenu>();
        pause.goMainMenu();
        Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        // goMainMenu loads build index 0 and sets the 0.3 time scale back to 1.
        Assert.Equal(1, Time.timeScale);
        Assert.True(pause == null && gc != null);
    }

    [Fact]
    public void MenuMusicPlaysRandomClipsAndOneShots()
    {
        Make.Fresh();
        GameObject go = Make.Obj("Music");
        AudioSource source = go.Add<AudioSource>();
        MainMenuSoundController music = go.Add<MainMenuSoundController>(m => m.musicClips = new[] { Make.Clip("x"), Make.Clip("y") });
        go.SetActive(true);
        Engine.Run(4.9f);
        // No clip is chosen before 5 s; by 15.1 s one of the two music clips is playing.
        Assert.Null(source.clip);
        Engine.Run(10.2f);
        Assert.Contains(source.clip, music.musicClips);
        AudioClip clip = Make.Clip("z");
        music.PlaySound(source, clip, true, 1.5f, 2f);
        Assert.Same(clip, source.clip);
        // The pitch is drawn from the given range, here 1.5 to 2.
        Assert.InRange(source.pitch, 1.5f, 2f);
        Assert.True(source.isPlaying);
        music.InstantiateClip(new Vector3(1, 2, 3), clip, 2f);
        // InstantiateClip makes a separate object named "one shot audio" at the given point, fully
        // 3D, which is destroyed once the clip's 2 s have run out.
        GameObject shot = Engine.objects.Single(o => o.name == "one shot audio");
        Assert.Equal(3, shot.transform.position.z);
        Assert.Equal(1, shot.GetComponent<AudioSource>().spatialBlend);
        Assert.True(shot.GetComponent<AudioSource>().isPlaying);
        Engine.Run(2.1f);
        Assert.True(shot == null);
    }
}
