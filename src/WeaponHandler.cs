using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's weapons, the one in hand, the coins collected in this level and the pickup labels.
/// </summary>
public class WeaponHandler : MonoBehaviour {

	public Weapon[] weaponsList;
	public Weapon currentWeapon;
	public int currentWeaponIndex;
	public int totallCoinCollected;
	// Labels 0 to 7 show a weapon's ammo received, 8 the coins, 9 the health.
	public Text[] pickupLabels;

	void Start () {
		// GameController outlives the scenes, so the level hands its player's weapons to it.
		GameController.GC.wp = this;
	}

	public void playAmmoCoin (int index, int amount) {
		pickupLabels[index].text = "+" + amount;
	}
}
