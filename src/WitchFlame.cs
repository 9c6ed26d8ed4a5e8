/*
 * Damages the player when this particle system's particles hit them, scaled by how many collision
 * events the hit produced, then ignores further hits for 2 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class WitchFlame : MonoBehaviour {
	public ParticleSystem part;
	public List<ParticleCollisionEvent> collisionEvents;

	bool coolBool = true;

	// Use this for initialization
	void Start () {
		part = GetComponent<ParticleSystem>();
		collisionEvents = new List<ParticleCollisionEvent>();
	}
	

	void OnParticleCollision(GameObject other)
    {
		PlayerHealth player = other.GetComponent<Collider>().GetComponent<PlayerHealth>();

		if (player != null && coolBool == true) {
			coolBool = false;

			int numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);

			Debug.Log ("event num " + numCollisionEvents);
			// Each event deals 2.3, so a hit with 3 events deals 6.9.
			player.TakeDamage (2.3f * numCollisionEvents);
			StartCoroutine (coolDown ());
		}
       
    }

	IEnumerator coolDown(){
		yield return new WaitForSeconds (2);
		coolBool = true;
	}


}
