/*
 * Runs the main-menu weapon shop on its own Canvas. It finds its MainMenuWeaponShopElement
 * children anew on each call and has each one redraw from GameController.GC, refill or show an
 * internet warning. Opening the shop ducks the GUISound volume, plays a UI sound and sets
 * timeScale to 0; closing it sets timeScale back to 1. Unity calls Awake, then OnEnable, then
 * Start, so the warning state set in OnEnable is the one that stays.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class MainMenuWeaponShop : MonoBehaviour {
	
	//Main Weapon shop Functionality
	
	public Canvas weaponShop;
	/// <summary>
	/// Holds MainMenuWeaponShopElement instances typed as Component; every method fills it again
	/// before looping, so children added later are still found.
	/// </summary>
	public Component[] shopElements;
	public GUISound guiS;
	/// <summary>
	/// Set in Start from the guiS object, so weaponShopOffOn(true) must not run before Start.
	/// </summary>
	AudioSource au;
	
	void Awake()
	{
		// Clears every element's warning; OnEnable runs right after and sets it from the current
		// reachability.
		showInternetAlarm(false);
	}
	public void weaponShopOffOn(bool enable)
	{
		if (enable == true)
		{
			au.volume = 0.4f;
			guiS.playUiSound(0);
			StartCoroutine(changeVolume());
			// The game pauses, but changeVolume waits on real time, so the volume is not left
			// ducked.
			Time.timeScale = 0;
			GetComponent<Canvas>().enabled = true;
			// Elements redraw after the Canvas is shown, so coin and level changes made while it
			// was hidden appear.
			shopElements = GetComponentsInChildren<MainMenuWeaponShopElement>();
			
			foreach (MainMenuWeaponShopElement shopElem in shopElements)
			{
				shopElem.valueIni();
			}
		}
		
		else if (enable == false)
		{
			// Closing only hides this Canvas; the element values are left as they were until the
			// next open.
			Time.timeScale = 1;
			GetComponent<Canvas>().enabled = false;
			
		}
	}
	
	public void allAmmoFill()
	{
		shopElements = GetComponentsInChildren<MainMenuWeaponShopElement>();
		
		foreach (MainMenuWeaponShopElement shopElem in shopElements)
		{
			shopElem.refillAmmo();
		}
	}
	
	public void prepareAddForMainMenu(int weaponIndex)
	{
		
		GameController.GC.WeaponToFill = weaponIndex;
		// The fill amount is one and a half times MaxAmmo at the weapon's current level, rounded
		// up: MaxAmmo 25 gives 37.5, stored as 38.
		GameController.GC.ammountToFill = (int)Math.Ceiling(GameController.GC.menuWp [weaponIndex].Menuweapon [GameController.GC.weaponStatus [weaponIndex]].MaxAmmo * 1.5f);
		
		Debug.Log("ssssss vvvvv");
		
	}
	//Show the Intenert Connection needed if no net connection
	
	public void showInternetAlarm(bool value)
	{
		shopElements = GetComponentsInChildren<MainMenuWeaponShopElement>();
		
		foreach (MainMenuWeaponShopElement shopElem in shopElements)
		{
			if(value == true)
			{
				shopElem.InternetWarning(true);
			}
			
			else{
				
				shopElem.InternetWarning(false);
			}
		}
	}
	
	public void allInit()
	{
		shopElements = GetComponentsInChildren<MainMenuWeaponShopElement>();
		
		foreach (MainMenuWeaponShopElement shopElem in shopElements)
		{
			shopElem.valueIni();
		}
	}
	
	void OnEnable()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			showInternetAlarm(true);
		}
		
		else
		{
			showInternetAlarm(false);
		}
	}
	void Start () {
		weaponShop = GetComponent<Canvas>();
		
		au = guiS.GetComponent<AudioSource>();
		
		
		shopElements = GetComponentsInChildren<MainMenuWeaponShopElement>();
		
		foreach (MainMenuWeaponShopElement shopElem in shopElements)
		{
			shopElem.valueIni();
		}
		
		// Hidden only after every element has been filled, so the first open already shows current
		// values.
		weaponShop.enabled = false;
	}
	
	void Update () {
		
	}
	
	
	//Trigger heyZapTest
	public void playAds()
	{
		// Only forwards to GameController; this class sets no fill target for it.
		GameController.GC.HeyzapTest();
	}
	
	public void adsTest()
	{
		
		GameController.GC.HeyzapSuite();
	}
	
	/// <summary>
	/// Waits on real time, so the restore comes two seconds later even with timeScale 0.
	/// </summary>
	IEnumerator changeVolume()
	{
		yield return new WaitForSecondsRealtime(2);
		au.volume = 1f;
	}
	
	
	
	
	
}
