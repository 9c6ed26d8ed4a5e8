using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Shows one weapon's shop card in the main menu, read through weaponIndex from GameController.GC
/// arrays. valueIni sets the sliders, texts and upgrade button from the weapon's current level
/// (weaponStatus) against level entries 1 and 4 of menuWp. upgradeWeapon charges coin, asks
/// GameController to upgrade, then has the parent shop redraw every card, since the coin total
/// changes what each of them can afford.
/// </summary>
public class MainMenuWeaponShopElement : MonoBehaviour 
{

	/// <summary>
	/// Index into GC.menuWp, weaponStatus and ammoStatus; it must be valid for all three.
	/// </summary>
	public int weaponIndex;
	public Text level;
	public Slider accuracy;
	public Slider damage;
	public Slider range;
	public Text cost;
	public Text totallAmmo;
	public Text totallCoin;
	public Text Internet;
	public Button upgradeButton;
	
	
	void OnEnable()
	{
	}
	
	/// <summary>
	/// Damage is the current level's damage over level 4's, so 20 against 50 gives 0.4 and level 4
	/// itself gives 1.
	/// </summary>
	public void valueIni()
	{
		//Set Slider Values
		damage.value = GameController.GC.menuWp [weaponIndex].Menuweapon [GameController.GC.weaponStatus [weaponIndex]].damage 
			/ GameController.GC.menuWp [weaponIndex].Menuweapon [4].damage;
		// Range is scaled between level 1 and level 4: with 10 and 30, a current range of 20 gives
		// 0.5. A level below 1 can give a negative value, which the Slider clamps to its minimum.
		range.value =(GameController.GC.menuWp [weaponIndex].Menuweapon [GameController.GC.weaponStatus [weaponIndex]].range -
		              GameController.GC.menuWp [weaponIndex].Menuweapon [1].range)
			/ (GameController.GC.menuWp [weaponIndex].Menuweapon [4].range -
			   GameController.GC.menuWp [weaponIndex].Menuweapon [1].range);
		// This slider shows MaxAmmo as a share of level 4's MaxAmmo; the float cast keeps 30 over
		// 60 at 0.5 instead of rounding it down to 0.
		accuracy.value = (float)GameController.GC.menuWp [weaponIndex].Menuweapon [GameController.GC.weaponStatus [weaponIndex]].MaxAmmo/
			GameController.GC.menuWp [weaponIndex].Menuweapon [4].MaxAmmo;
		
		//texts
		totallAmmo.text = "Totall Ammo \n "+GameController.GC.ammoStatus[weaponIndex];
		// Shows the price of the next level, read from the entry for the current level.
		cost.text = "Cost :" + GameController.GC.menuWp[weaponIndex].Menuweapon[GameController.GC.weaponStatus [weaponIndex]].nextLevelCost + " Coins";
		totallCoin.text = "COIN: " + GameController.GC.coin.ToString();
		level.text = "WEAPON LEVEL : " + GameController.GC.weaponStatus[weaponIndex].ToString();
		//Check if Upgrade reached max
		if (GameController.GC.weaponStatus [weaponIndex] == 0) 
		{
			upgradeButton.GetComponentInChildren<Text>().text = "BUY";
		}
		
		else if (GameController.GC.weaponStatus [weaponIndex] == 4) {
			upgradeButton.GetComponentInChildren<Text>().text = "MAX REACHED";
			upgradeButton.interactable = false;
			
			//Clear the value of the price
			cost.text = string.Empty;
		}
		else
		{
			upgradeButton.GetComponentInChildren<Text>().text = "UPGRADE";
		}
		
		// Runs after the label switch; at level 4 the button stays disabled.
		if(GameController.GC.coin < GameController.GC.menuWp[weaponIndex].Menuweapon[GameController.GC.weaponStatus [weaponIndex]].nextLevelCost || GameController.GC.weaponStatus [weaponIndex] == 4)
		{
		upgradeButton.interactable = false;
		}
		
		else
		{
		upgradeButton.interactable = true;
		}
	}
	
	/// <summary>
	/// Only redraws the card; it changes no ammo count here.
	/// </summary>
	public void refillAmmo()
	{
		
		valueIni();
	}
	
	//Upgrad Weapon on Call
	public void upgradeWeapon()
	{
		//check if there are enought coin to upgrade 
		if(GameController.GC.coin < GameController.GC.menuWp[weaponIndex].Menuweapon[GameController.GC.weaponStatus [weaponIndex]].nextLevelCost || GameController.GC.weaponStatus [weaponIndex] >= 4)
		{
			//abort the upgrade if no enough coin
			return;
		}
		
		// The cost is charged before the upgrade, so it is the nextLevelCost that was checked above.
		GameController.GC.coin = GameController.GC.coin - GameController.GC.menuWp[weaponIndex].Menuweapon[GameController.GC.weaponStatus [weaponIndex]].nextLevelCost;
		// allInit redraws every sibling card, because the lower coin total may disable other
		// upgrade buttons.
		GameController.GC.upgradeWeaponFromMainMenu(weaponIndex);
		//refresh attributes of the weaponshop
		GetComponentInParent<MainMenuWeaponShop>().allInit();
		
	}
	
	public void InternetWarning(bool show)
	{
		if(show)
		{
			//Display text
			Internet.text = "INERNET CONNECTION REQUIRED";
		}
		
		else
		{
			Internet.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Sets the weapon and fill amount on GameController before asking it to run HeyzapTest, so
	/// they are in place when that call runs.
	/// </summary>
	public void showAds()
	{
		GameController.GC.WeaponToFill = weaponIndex;
		
		GameController.GC.ammountToFill = (int)Math.Ceiling(GameController.GC.menuWp [weaponIndex].Menuweapon [GameController.GC.weaponStatus [weaponIndex]].MaxAmmo * 1.5f);
		GameController.GC.HeyzapTest();
	}
	
	/// <summary>
	/// Computes the same target as showAds, ceil(MaxAmmo × 1.5), but starts nothing.
	/// </summary>
	public void prepareAddForMainMenu()
	{
		
		GameController.GC.WeaponToFill = weaponIndex;
		GameController.GC.ammountToFill = (int)Math.Ceiling(GameController.GC.menuWp [weaponIndex].Menuweapon [GameController.GC.weaponStatus [weaponIndex]].MaxAmmo * 1.5f);
		
		Debug.Log("ssssss vvvvv");
		
	}
	
	public void buyAmmo(int amount)
	{
	}
	
	void Start () {
	}
	
	void Update () {
		
	}
}
