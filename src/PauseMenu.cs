using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Pause overlay that toggles on each call and slows time instead of stopping it.
/// </summary>
public class PauseMenu : MonoBehaviour {

	public Canvas joystick;

	bool open = false;
	public bool menuStatus;
	public GameObject blurPanel;
	public CharacterControllerLogic playerController;

	// Use this for initialization
	void Start () {
		playerController = GameObject.FindWithTag("Player").GetComponent<CharacterControllerLogic>();
		blurPanel.SetActive(false);
	}

	public void OpenMenu(){
		blurPanel.SetActive(true);
		// Each call flips the state, so the same button opens and closes the menu.
		open = !open;
		if (open)
		{
			// Auto-closes after five real seconds; real time is used because timeScale is 0.3
			// while open. An earlier open's timer is stopped so it cannot close this one.
			StopAllCoroutines();
			StartCoroutine(closeMenu());
		}
		
		if (open) 
		{
			joystick.enabled = false;
			playerController.inWeaponMenu = true;
			menuStatus = true;
			Time.timeScale = 0.3f;
		}
		else{
			Time.timeScale = 1;
			joystick.enabled = true;
			menuStatus = false;
			playerController.inWeaponMenu = false;
	
			blurPanel.SetActive(false);

		}
	}
	
	IEnumerator closeMenu()
	{
		yield return new WaitForSecondsRealtime(5);
		// Skipped if the player already closed it, so a stale coroutine does not reopen the menu.
		if(open)
		{
			OpenMenu();
		}
	}

	public void goMainMenu(){
		// Time is restored before loading, otherwise the next scene would start slowed.
		Time.timeScale = 1;
        GameObject.FindWithTag("GameController").GetComponent<ClickToLoadAsync>().ClickAsync(0);
	}

	public void restart(){
		Time.timeScale = 1;
		GameObject.FindWithTag("GameController").GetComponent<ClickToLoadAsync>().restart();
	}

	void Update () {
	
	}
}
