/*
 * Melee hit detection. The collider starts disabled, and enableCol and disableCol switch it on and
 * off, so hits count only while it is enabled. Hitting an object tagged enemy deals 20 damage at
 * the first contact point and plays the weapon sound. Hitting an object tagged coin_crates only
 * plays the sound.
 */
using UnityEngine;


using DigitalRuby.PyroParticles;
using FyberPlugin;

public class hammerDamage : MonoBehaviour {
	
	private Collider col;
	private Weapon weap;


	// Use this for initialization
	void Start () {
		col = GetComponent<Collider>();
		col.enabled = false;
		weap = GetComponent<Weapon>();
	}

	public void enableCol()
	{
		col.enabled = true;
	}

	public void disableCol()
	{
		col.enabled = false;
	}

	void OnCollisionEnter(Collision collision) {
		// The first contact point is passed to TakeDamage as the place the hit landed.
		ContactPoint contact = collision.contacts[0];
		//if collide with enemies
		if (collision.gameObject.tag == "enemy") {
			collision.gameObject.GetComponent<EnemyHealth>().TakeDamage(20, contact.point);
			weap.PlayGunshotSound();
		}
		
		if (collision.gameObject.tag == "coin_crates") {
			weap.PlayGunshotSound();
		}
	}
}
