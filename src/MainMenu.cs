using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	/// <summary>
	/// Both canvases are switched against this object's own Canvas, so only one of main menu, shop
	/// or scene menu shows at a time.
	/// </summary>
	public Canvas weaponShop;
	public Canvas sceneMenu;
	Canvas mainMenu;


	//weapon Shop On/Off
	public void weaponShopOffOn(bool enable)
	{
		if (enable)
		{
			weaponShop.enabled = true;
			mainMenu.enabled = false;
		}
		else
		{
			weaponShop.enabled = false;
			mainMenu.enabled = true;
		}
	}
	//sceneMenu On/Off
	public void SceneMenuOffOn(bool enable)
	{
		if (enable)
		{
			sceneMenu.enabled = true;
			mainMenu.enabled = false;
		}
		else
		{
			sceneMenu.enabled = false;
			mainMenu.enabled = true;
		}
	}

	public void disableMain()
	{
		mainMenu.enabled = false;
	}

	public void enableMain()
	{
		mainMenu.enabled = true;
	}

	void Start () 
	{
		// Cached here, so the toggle methods fail with a null reference if called before Start
		// runs.
		mainMenu = GetComponent<Canvas>();
		// To enable Main Menu After coming back from different scenes
		mainMenu.enabled = true;
		// Make sure the weapon Shop is off when the main Menu is on
		weaponShop.enabled = false;
		// Shop and scene menu always start hidden, whatever state they were left in.
		sceneMenu.enabled = false;
		

	}
	void Update () {
	}


}
