using UnityEngine;
using System;

/// <summary>
/// A weapon the player carries: its level table, its clip and the carried ammo it reloads from,
/// which GameController keeps by weaponIndex.
/// </summary>
public class Weapon : MonoBehaviour {

	[Serializable]
	public struct WeaponLevel
	{
		public int MaxAmmo;
		public float damage;
		public int nextLevelCost;
		public float range;
		public float bulletSpread;
	}

	[Serializable]
	public class Ammo
	{
		public int clipAmmo;
		public int maxClipAmmo;
	}

	public WeaponName weaponType;
	public int weaponIndex;
	public WeaponLevel[] wplevel = new WeaponLevel[5];
	public int currentWeaponLevel;
	public Ammo ammo = new Ammo();
	public AudioClip gunshotClip;

	public WeaponLevel currentWpLevel
	{
		get { return wplevel[currentWeaponLevel]; }
	}

	void Awake () {
		// The level is the saved one; GameController.upgradeWeapon keeps the two in step.
		currentWeaponLevel = GameController.GC.weaponStatus[weaponIndex];
	}

	// Fills the clip up to maxClipAmmo from the carried ammo, which drops by what was moved.
	public void LoadClip () {
		int moved = Math.Min(ammo.maxClipAmmo - ammo.clipAmmo, GameController.GC.ammoStatus[weaponIndex]);
		if (moved <= 0)
			return;
		ammo.clipAmmo += moved;
		GameController.GC.ammoStatus[weaponIndex] -= moved;
	}

	public void addAmmoClip (int amount) {
		GameController.GC.addAmmo(weaponIndex, amount);
	}

	public void PlayGunshotSound () {
		GetComponent<AudioSource>().PlayOneShot(gunshotClip);
	}
}
