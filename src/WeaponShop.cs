/*
 * Runs the in-game weapon shop on its own Canvas, swapping it with the StatInfo and WeaponSelect
 * canvases. Open and close are both ignored while the PauseMenu in circle reports menuStatus true.
 * Opening ducks the GUISound volume, sets timeScale to 0, refills every WeaponShopElement child
 * and redraws it; closing restores timeScale 1 and the two other canvases. The element list is
 * looked up anew on each call.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class WeaponShop : MonoBehaviour {
	
    //Main Weapon shop Functionality

    public PauseMenu circle;

    public Canvas StatInfo;
    public Canvas WeaponSelect;
    /// <summary>
    /// Set in Start, like au, so weaponShopOffOn must not run before Start.
    /// </summary>
    Canvas weaponShop;
    public Component[] shopElements;
	public GUISound guiS;
	AudioSource au;

	void Awake()
	{
		// Clears all warnings first; OnEnable follows Awake and sets them from reachability.
		showInternetAlarm(false);
	}
	public void weaponShopOffOn(bool enable)
	{
        // Both branches need menuStatus false, so a call made while the pause menu is open does
        // nothing.
        if (enable == true && circle.menuStatus == false)
		{
			au.volume = 0.4f;
			guiS.playUiSound(0);
			StartCoroutine(changeVolume());
			Time.timeScale = 0;
			weaponShop.enabled = true;
		    StatInfo.enabled = false;
		    WeaponSelect.enabled = false;
			// Each element reloads its weapon clip and redraws before the loop below redraws it
			// again.
			allAmmoFill();
			shopElements = GetComponentsInChildren<WeaponShopElement>();
			
			foreach (WeaponShopElement shopElem in shopElements)
			{
				shopElem.valueIni();
			}
		}
		
        else if (enable == false && circle.menuStatus == false)
		{
			Time.timeScale = 1;
			weaponShop.enabled = false;
            // The stats and weapon-select canvases come back only on this closing branch.
            StatInfo.enabled = true;
            WeaponSelect.enabled = true;
			
		}
	}
	
	public void allAmmoFill()
	{
		shopElements = GetComponentsInChildren<WeaponShopElement>();
		
		foreach (WeaponShopElement shopElem in shopElements)
		{
			shopElem.refillAmmo();
		}
	}
	
	//Show the Intenert Connection needed if no net connection
	
	public void showInternetAlarm(bool value)
	{
		shopElements = GetComponentsInChildren<WeaponShopElement>();
		
		foreach (WeaponShopElement shopElem in shopElements)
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
		shopElements = GetComponentsInChildren<WeaponShopElement>();
		
		foreach (WeaponShopElement shopElem in shopElements)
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
		au = guiS.GetComponent<AudioSource>();

		// Elements are filled before the Canvas is hidden, so they hold values on first open.
		shopElements = GetComponentsInChildren<WeaponShopElement>();
       
        foreach (WeaponShopElement shopElem in shopElements)
        {
            shopElem.valueIni();
        }

        weaponShop = GetComponent<Canvas>();
		weaponShop.enabled = false;
	}
	
	void Update () {
		
	}
		
    
    public void adsTest()
    {
		  
        GameController.GC.HeyzapSuite();
    }
	
	IEnumerator changeVolume()
	{
		yield return new WaitForSeconds(2);
		au.volume = 1f;
	}
	
	
	
	
}
