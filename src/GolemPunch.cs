/*
 * Same as the head punch but dealing 12 damage: hits land only while GolemAI.canHit is false, and
 * each hit locks this collider for 3 seconds.
 */
using UnityEngine;
using System.Collections;

public class GolemPunch : MonoBehaviour
{	GolemAI golem;
	bool canPunch = true;
    void Start()
    {
        golem = GetComponentInParent<GolemAI>();
    }


    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "Player")
        {
			if(!golem.canHit && canPunch){
			canPunch = false;
			Debug.Log("Golem &&&&&&& hand damages player");
            collision.gameObject.GetComponent<PlayerHealth>().TakeDamage(12);
			StartCoroutine (punchAgain());}
        }
    }
	IEnumerator punchAgain(){
		yield return new WaitForSeconds (3.0f);
		canPunch = true;
		}
}
