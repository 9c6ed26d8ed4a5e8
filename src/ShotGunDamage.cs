/*
 * Deals a fixed 3 damage, with a zero vector, to any collider tagged enemy each time that collider
 * enters this trigger.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ShotGunDamage : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	 void OnTriggerEnter(Collider collision) {
        if(collision.gameObject.tag=="enemy") {
            collision.gameObject.GetComponent<EnemyHealth>().TakeDamage(3, Vector3.zero);
            Debug.Log("shotgun damage");
        }
    }
}
