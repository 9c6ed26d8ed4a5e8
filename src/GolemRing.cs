/*
 * Particles hitting an object with PlayerHealth deal 10 damage; further hits are then ignored for
 * 0.6 seconds, until coolDown re-arms the shared flag.
 */
using UnityEngine;
using System.Collections;

public class GolemRing : MonoBehaviour {

    public ParticleSystem part;

    private bool coolBool = true;
	
	void Start () {
		part = GetComponent<ParticleSystem>();
	}
	
	
	void OnParticleCollision(GameObject other) {
		PlayerHealth playerHealth = other.GetComponent<Collider>().GetComponent<PlayerHealth>();
		if(playerHealth != null && coolBool)
		{
			Debug.Log("ring hits !! ");
			// Cleared before dealing damage so that other particles colliding during the cooldown
			// deal none.
			coolBool = false;
			playerHealth.TakeDamage(10);
			StartCoroutine(coolDown() );
		}
	}

	IEnumerator coolDown()
	{
		yield return new WaitForSeconds(0.6f);
		coolBool = true;
	}
}
