/*
 * Turns particle collisions into enemy damage, with a 0.6 second cooldown between hits. When a
 * particle hits an object that has EnemyHealth and coolBool is set, the flag is cleared. Damage
 * equal to the parent Weapon's current level damage times the number of collision events is then
 * applied, and a coroutine sets the flag again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DigitalRuby.PyroParticles;
using FyberPlugin;

public class plasmaWeaponScript : MonoBehaviour {

	public ParticleSystem part;
	public List<ParticleCollisionEvent> collisionEvents;

	/// <summary>
	/// Set while damage may be applied. This one flag covers every enemy, so a hit on one enemy
	/// also blocks damage to others during the cooldown.
	/// </summary>
	bool coolBool = true;

	void Start () {
		part = GetComponent<ParticleSystem>();
		collisionEvents = new List<ParticleCollisionEvent>();
	}

	void OnParticleCollision(GameObject other)
	{
		Collider col = other.GetComponent<Collider>();
		EnemyHealth enemyHealth = col.GetComponent<EnemyHealth>();

		if (enemyHealth != null)
		{ 
			if (coolBool)
			{
				// The flag is cleared before damage is applied, so collisions during the cooldown
				// are ignored.
				coolBool = false;
                int numCol = part.GetCollisionEvents(other, collisionEvents);
                Debug.Log(numCol);
                // For example, level damage 5 and 3 collision events give 15 damage; the position
                // passed is Vector3.zero.
                enemyHealth.TakeDamage(transform.parent.GetComponent<Weapon>().currentWpLevel.damage * numCol, Vector3.zero);
				StartCoroutine(coolDown());
			}
		}
	}

	IEnumerator coolDown() 
	{
		yield return new WaitForSeconds (0.6f);
		coolBool = true;
	}
}
