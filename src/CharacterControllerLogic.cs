using UnityEngine;

/// <summary>
/// The player's controller: the weapon-menu flag, the ammo-received reaction and riding platforms.
/// </summary>
public class CharacterControllerLogic : MonoBehaviour {

	public bool inWeaponMenu;

	public void PlayAmmoReceived () {
		GetComponent<Animator>().SetTrigger("ammoReceived");
	}

	// The player rides the platform it stands on; null lets go.
	public void changeParent (Transform platform) {
		transform.parent = platform;
	}
}
