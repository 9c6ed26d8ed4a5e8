/*
 * Checks the level's HUD, player health, pause menu, weapon shop, tutorial and reward panel on a
 * Level or a fresh GameController, advancing the Engine clock past each timer. Coins, weapon
 * levels and carried ammo live on the GameController as coin, weaponStatus and ammoStatus, while
 * each Weapon holds its own clip, so tests read both. Time spent in menus shows in Time.timeScale,
 * which the pause menu sets to 0.3 and the shop and reward panel set to 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void HudShowsAmmoHealthAndCoins()
    {
        Level level = new Level();
        level.gc.coin = 42;
        level.weapons[0].ammo.clipAmmo = 7;
        level.ui.healthBar.value = 80;
        Engine.Step(0.02f);
        // Ammo reads as the clip, two slashes, then the clip maximum of 12, and the health text
        // follows the bar's value.
        Assert.Equal("7//12", level.ui.ammoText.text);
        Assert.Equal("80", level.ui.healthText.text);
        Assert.Equal("42", level.ui.coin.text);
        // With no weapon in hand the text reads Unarmed.
        level.hand.currentWeapon = null;
        Engine.Step(0.02f);
        Assert.Equal("Unarmed.", level.ui.ammoText.text);
    }

    [Fact]
    public void PlayerHealthMovesTheBarAndEndsTheGameAtZero()
    {
        Level level = new Level();
        PlayerHealth health = level.health;
        Canvas over = level.gameOver.GetComponent<Canvas>();
        Assert.False(over.enabled);
        // 100 - 30 = 70 and 70 + 20 = 90 move the bar. Another 89.5 leaves 0.5 without a game
        // over, and the last 0.5 reaches exactly 0 and ends the game.
        health.TakeDamage(30);
        Assert.Equal(70, health.currentHealth);
        Assert.Equal(70, level.ui.healthBar.value);
        health.addHealth(20);
        Assert.Equal(90, level.ui.healthBar.value);
        health.TakeDamage(89.5f);
        Assert.False(over.enabled);
        health.TakeDamage(0.5f);
        Assert.True(over.enabled);
    }

    [Fact]
    public void PauseMenuSlowsTimeAndClosesItselfAfterFiveRealSeconds()
    {
        Level level = new Level();
        PauseMenu pause = level.Pause();
        Engine.Step(0.02f);
        // Opening slows time to 0.3, disables the joystick, shows the blur and marks the player as
        // in a menu. At 4.9 s it is still open, and by 5.1 s all of that is undone.
        pause.OpenMenu();
        Assert.Equal(0.3f, Time.timeScale);
        Assert.False(pause.joystick.enabled);
        Assert.True(pause.blurPanel.activeSelf);
        Assert.True(pause.menuStatus);
        Assert.True(level.player.GetComponent<CharacterControllerLogic>().inWeaponMenu);
        Engine.Run(4.9f);
        Assert.True(pause.menuStatus);
        Engine.Run(0.2f);
        Assert.False(pause.menuStatus);
        Assert.Equal(1, Time.timeScale);
        Assert.True(pause.joystick.enabled);
        Assert.False(pause.blurPanel.activeSelf);
        Assert.False(level.player.GetComponent<CharacterControllerLogic>().inWeaponMenu);
    }

    [Fact]
    public void SecondOpenMenuClosesAtOnce()
    {
        Level level = new Level();
        PauseMenu pause = level.Pause();
        Engine.Step(0.02f);
        pause.OpenMenu();
        // A second call while the menu is open closes it at once and restores time.
        pause.OpenMenu();
        Assert.False(pause.menuStatus);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WalkingIntoTheAccessorOpensTheShop()
    {
        Level level = new Level();
        WeaponShop shop = level.Shop(out _, out WeaponShopElement[] rows);
        WeaponShopAccessor accessor = Make.One<WeaponShopAccessor>();
        accessor.wpShop = shop;
        // Entering the trigger opens the shop and stops time with both info panels hidden. It also
        // reloads weapon 0's clip to 12, leaving 38 carried, which its row shows.
        Make.Trigger(accessor, level.player.transform);
        Assert.True(shop.GetComponent<Canvas>().enabled);
        Assert.Equal(0, Time.timeScale);
        Assert.False(shop.StatInfo.enabled || shop.WeaponSelect.enabled);
        Assert.Equal(12, level.weapons[0].ammo.clipAmmo);
        Assert.Equal(38, level.gc.ammoStatus[0]);
        Assert.Equal("Totall Ammo \n 38", rows[0].totallAmmo.text);
    }

    [Fact]
    public void AccessorOpensTheShopAgainOnlyAfterThreeSeconds()
    {
        Level level = new Level();
        WeaponShop shop = level.Shop(out _, out _);
        Canvas canvas = shop.GetComponent<Canvas>();
        WeaponShopAccessor accessor = Make.One<WeaponShopAccessor>();
        accessor.wpShop = shop;
        Make.Trigger(accessor, level.player.transform);
        // After closing, a re-entry at 2 s is ignored; after 3.1 s it opens the shop again.
        shop.weaponShopOffOn(false);
        Engine.Run(2);
        Make.Trigger(accessor, level.player.transform);
        Assert.False(canvas.enabled);
        Engine.Run(1.1f);
        Make.Trigger(accessor, level.player.transform);
        Assert.True(canvas.enabled);
    }

    [Fact]
    public void ShopNeitherOpensNorClosesWhileThePauseMenuIsOpen()
    {
        Level level = new Level();
        WeaponShop shop = level.Shop(out PauseMenu pause, out _);
        Canvas canvas = shop.GetComponent<Canvas>();
        // While the pause menu is open, opening the shop is ignored. Once the menu closes, the
        // shop opens. With the menu open again, closing is ignored and the canvas stays on.
        pause.OpenMenu();
        shop.weaponShopOffOn(true);
        Assert.False(canvas.enabled);
        pause.OpenMenu();
        shop.weaponShopOffOn(true);
        pause.OpenMenu();
        shop.weaponShopOffOn(false);
        Assert.True(canvas.enabled);
    }

    [Fact]
    public void InLevelUpgradeChargesTheShownCost()
    {
        Level level = new Level();
        level.gc.coin = 250;
        level.Shop(out _, out WeaponShopElement[] rows);
        Assert.Equal("Cost :200 Coins", rows[0].cost.text);
        // 250 coins pay the shown 200 to reach level 2, leaving 50. The next cost of 300 is more
        // than 50, so the second call changes nothing.
        rows[0].upgradeWeapon();
        Assert.Equal(2, level.gc.weaponStatus[0]);
        Assert.Equal(2, level.weapons[0].currentWeaponLevel);
        Assert.Equal(50, level.gc.coin);
        Assert.Equal("Cost :300 Coins", rows[0].cost.text);
        rows[0].upgradeWeapon();
        Assert.Equal(2, level.gc.weaponStatus[0]);
        Assert.Equal(50, level.gc.coin);
    }

    [Fact]
    public void InLevelAdFillsTheAmmoAndTheClip()
    {
        Level level = new Level();
        level.Shop(out _, out WeaponShopElement[] rows);
        // addAmmo(5) takes the total from 50 to 55. The ad fills 18, making 73, and refilling the
        // empty clip to 12 leaves 61, as the accessor test's 50 - 12 = 38 also shows.
        rows[0].addAmmo(5);
        Assert.Equal("Totall Ammo \n 55", rows[0].totallAmmo.text);
        rows[0].showAds();
        Assert.Equal(18, level.gc.ammountToFill);
        Assert.Equal(12, level.weapons[0].ammo.clipAmmo);
        Assert.Equal("Totall Ammo \n 61", rows[0].totallAmmo.text);
        // The +18 label and ammoReceived appear about 1 s after the ad, not before 0.9 s.
        Engine.Run(0.9f);
        Assert.Equal("", level.hand.pickupLabels[0].text);
        Engine.Run(0.2f);
        Assert.Equal("+18", level.hand.pickupLabels[0].text);
        Assert.True(level.player.GetComponent<Animator>().GetBool("ammoReceived"));
    }

    [Fact]
    public void LoadClipTakesOnlyWhatTheCarriedAmmoHolds()
    {
        Level level = new Level();
        level.gc.ammoStatus[1] = 5;
        level.weapons[1].ammo.clipAmmo = 2;
        // Only 5 rounds are carried, so the clip goes from 2 to 7 rather than 12, and none are
        // left.
        level.weapons[1].LoadClip();
        Assert.Equal(7, level.weapons[1].ammo.clipAmmo);
        Assert.Equal(0, level.gc.ammoStatus[1]);
    }

    static Canvas[] Tutorial()
    {
        // Five hint canvases, each with an Animator, handed to tutorialManager.
        Canvas[] tuts = Enumerable.Range(0, 5).Select(i => Make.One<Canvas>("Untagged", null, typeof(Animator))).ToArray();
        GameObject go = Make.Obj("Tutorial");
        go.Add<tutorialManager>(t => t.tuts = tuts);
        go.SetActive(true);
        return tuts;
    }

    [Fact]
    public void TutorialShowsFiveHintsInTurn()
    {
        GameController gc = Make.Fresh();
        Canvas[] tuts = Tutorial();
        // The first hint shows at 5.1 s, counting one view and playing its animation.
        Engine.Run(5.1f);
        Assert.Equal(1, gc.tutViewCount);
        Assert.True(tuts[0].enabled);
        Assert.True(tuts[0].GetComponent<Animator>().GetBool("play"));
        // Total times by which hints 1 to 4 are showing. Each hint hides the one before, and the
        // last is gone within 6 s.
        float[] shown = { 17.1f, 38.1f, 57.1f, 111.1f };
        float now = 5.1f;
        for (int i = 1; i < 5; i++)
        {
            Engine.Run(shown[i - 1] - now);
            now = shown[i - 1];
            Assert.True(tuts[i].enabled);
            Assert.False(tuts[i - 1].enabled);
        }
        Engine.Run(6);
        Assert.False(tuts[4].enabled);
    }

    [Fact]
    public void NoTutorialAfterThreeViews()
    {
        GameController gc = Make.Fresh();
        // With three views already counted, nothing shows and the count stays at 3.
        gc.tutViewCount = 3;
        Canvas[] tuts = Tutorial();
        Engine.Run(6);
        Assert.False(tuts[0].enabled);
        Assert.Equal(3, gc.tutViewCount);
    }

    [Fact]
    public void RewardPanelOpensSevenSecondsLaterWithTheBonus()
    {
        Level level = new Level();
        // 40 coins collected during the level.
        level.gc.addCoin(40);
        GameObject go = Make.Obj("Reward");
        Canvas canvas = go.Add<Canvas>();
        AudioSource sound = go.Add<AudioSource>(a => a.clip = Make.Clip());
        RewardScript reward = go.Add<RewardScript>(r => { Make.Fill(r); r.bonus = 100; });
        go.SetActive(true);
        Engine.Step(0.02f);
        // The panel opens between 6.9 s and 7.1 s. It stops time, lists the 40 coins and the 100
        // bonus, adds the bonus for 140, and plays its sound.
        reward.delayShow();
        Engine.Run(6.9f);
        Assert.False(canvas.enabled);
        Engine.Run(0.2f);
        Assert.True(canvas.enabled);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Coin Collected :  40\nBonus  :  100", reward.rewardText.text);
        Assert.Equal(140, level.gc.coin);
        Assert.True(sound.isPlaying);
        // Closing hides the panel, and openOption adds another 100, making 240.
        reward.closeOption();
        Assert.False(canvas.enabled);
        reward.openOption();
        Assert.Equal(240, level.gc.coin);
    }
}
