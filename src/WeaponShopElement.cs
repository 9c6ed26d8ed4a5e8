using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Shop row bound to a Weapon; the level display uses the weapon's own level, while BUY and MAX use
/// GameController.weaponStatus.
/// </summary>
public class WeaponShopElement : MonoBehaviour {

	public Weapon weapon;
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

	public void valueIni()
	{
		//Set Slider Values
		damage.value = weapon.wplevel [weapon.currentWeaponLevel].damage / weapon.wplevel [4].damage;
		range.value = weapon.wplevel [weapon.currentWeaponLevel].range / weapon.wplevel [4].range;
		// Higher spread gives a higher value, so this slider grows with spread.
		accuracy.value = weapon.wplevel [weapon.currentWeaponLevel].bulletSpread / weapon.wplevel [4].bulletSpread;

		//texts
		totallAmmo.text = "Totall Ammo \n "+GameController.GC.ammoStatus[weapon.weaponIndex];
		cost.text = "Cost :" + weapon.wplevel [weapon.currentWeaponLevel].nextLevelCost+" Coins";
        totallCoin.text = "COIN: " + GameController.GC.coin.ToString();
        level.text = "WEAPON LEVEL : " + weapon.currentWeaponLevel.ToString();
        //Check if Upgrade reached max
        if (GameController.GC.weaponStatus[weapon.weaponIndex] == 0)
        {
            upgradeButton.GetComponentInChildren<Text>().text = "BUY";
        }

        else if (GameController.GC.weaponStatus[weapon.weaponIndex] == 4)
        {
            upgradeButton.GetComponentInChildren<Text>().text = "MAX REACHED";
			upgradeButton.interactable = false;

			//Clear the value of the price
			cost.text =string.Empty;
        }
        else
        {
            upgradeButton.GetComponentInChildren<Text>().text = "UPGRADE";
        }

		// Runs after the label switch; at level 4 the button stays disabled.
		if(GameController.GC.coin < weapon.wplevel[weapon.currentWeaponLevel].nextLevelCost || GameController.GC.weaponStatus[weapon.weaponIndex] == 4)
		{
			upgradeButton.interactable = false;
		}

		else
		{
			upgradeButton.interactable = true;
		}
    }

	public void refillAmmo()
	{

		// The clip is reloaded before the refresh so the ammo text shows the new total.
		weapon.LoadClip ();
		valueIni();
	}

	public void addAmmo(int amount)
	{
		weapon.addAmmoClip (amount);
		valueIni();
	}

	//Upgrad Weapon on Call
	public void upgradeWeapon()
	{
		//check if there are enought coin to upgrade 
		if(GameController.GC.coin < weapon.wplevel[weapon.currentWeaponLevel].nextLevelCost || GameController.GC.weaponStatus[weapon.weaponIndex] >= 4)
		{
			//abort the upgrade if no enough coin
			return;
		}

        // The cost is charged before upgradeWeapon, so it is the cost that was checked and shown.
        GameController.GC.coin = GameController.GC.coin - weapon.wplevel[weapon.currentWeaponLevel].nextLevelCost;
		GameController.GC.upgradeWeapon(weapon.weaponIndex);
		//refresh attributes of the weaponshop
		GetComponentInParent<WeaponShop> ().allInit ();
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
			Internet.text =string.Empty;
		}
	}

	public void showAds()
	{
		GameController.GC.WeaponToFill = weapon.weaponIndex;

		// Refill is one and a half times the clip size, rounded up: clip 12 gives 18.
		GameController.GC.ammountToFill = (int)Math.Ceiling(weapon.ammo.maxClipAmmo * 1.5f) ;
		GameController.GC.HeyzapTest ();
	}

	public void buyAmmo(int amount)
	{
	}

	void Start () {
	}
	
	void Update () {
	
	}
}
