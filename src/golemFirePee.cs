/*
 * Damages an object with PlayerHealth that this particle system's particles hit, 5 per collision
 * event, then ignores all hits for 0.6 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class golemFirePee : MonoBehaviour {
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
		PlayerHealth player = other.GetComponent<PlayerHealth>();


		if (player != null && coolBool == true) {

			coolBool = false;

			int numCollisionEvents = part.GetCollisionEvents(other, collisionEvents);
			Debug.Log (numCollisionEvents);
			// For example, 4 events in one collision deal 20; hits during the cooldown are
			// dropped, not queued.
			player.TakeDamage (5 * numCollisionEvents);
			StartCoroutine (coolDown ());
		}
       
    }

	IEnumerator coolDown(){
		yield return new WaitForSeconds (0.6f);
		coolBool = true;
	}


}
