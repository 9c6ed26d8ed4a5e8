/*
 * Trigger on a golem part that deals 15 damage to a Player-tagged collider entering it, only while
 * the golem's canHit is false, then blocks further hits for 3 seconds.
 */
using UnityEngine;
using System.Collections;

public class GolemHeadPunch : MonoBehaviour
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
			Debug.Log("Golem &&&&&&&  headPunch damages player");
            collision.gameObject.GetComponent<PlayerHealth>().TakeDamage(15);
			StartCoroutine (punchAgain());}
        }
    }
	
	IEnumerator punchAgain(){
		yield return new WaitForSeconds (3.0f);
		canPunch = true;
		}
}
