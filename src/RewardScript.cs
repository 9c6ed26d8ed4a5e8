/*
 * Shows the end-of-level reward panel on its own Canvas. It reads the coins collected from the
 * Player's WeaponHandler, credits bonus through GameController and can unlock the next level.
 * delayShow opens the panel seven scaled seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class RewardScript : MonoBehaviour 
{
	 WeaponHandler wp;
	public Text rewardText;
	public int bonus;
	void Start () 
	{
		GetComponent<Canvas>().enabled = false;
		wp = GameObject.FindGameObjectWithTag("Player").GetComponent<WeaponHandler>();
	}
	
	public void openOption()
	{
		Debug.Log("gggg calling !!!!");
		Time.timeScale = 0;
		GetComponent<Canvas>().enabled = true;

        rewardText.text = "Coin Collected :  " + wp.totallCoinCollected + "\nBonus  :  " + bonus;
		// Each call to openOption credits the bonus again.
		GameController.GC.addCoin(bonus);

		GetComponent<AudioSource> ().Play ();
	}
	public void closeOption()
	{
		GetComponent<Canvas>().enabled = false;
	}

	/// <summary>
	/// Unlocks the entry after presentLevel: presentLevel 2 sets levelStatus[3]. presentLevel + 1
	/// must be inside the array.
	/// </summary>
	public void unlockLevel(int presentLevel)
	{
		if (GameController.GC.levelStatus[presentLevel+1] == false) 
			GameController.GC.levelStatus [presentLevel+1] = true;
	}

	public void delayShow()
	{
		StartCoroutine (showRewards ());
	}

	IEnumerator showRewards()
	{
		// Scaled time, so a lower timeScale stretches the delay.
		yield return new WaitForSeconds (7);
		openOption ();
	}
}
