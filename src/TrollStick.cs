/*
 * Deals 8 damage to a Player-tagged object this stick hits, only while the parent TrollAI's canHit
 * is false, then ignores further hits for 3 s.
 */
using UnityEngine;
using System.Collections;

public class TrollStick : MonoBehaviour {
	TrollAI troll;
	bool canPunch = true;

	// Use this for initialization
	void Start () {
		troll = GetComponentInParent<TrollAI> ();
		
	}


	void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "Player" && troll.canHit == false && canPunch == true){
			canPunch = false;
			Debug.Log ("troll damages player");
			collision.gameObject.GetComponent<PlayerHealth>().TakeDamage(8);
			StartCoroutine(punchAgain());
		}
		  
	}


	IEnumerator punchAgain(){
		yield return new WaitForSeconds (3);
		
		canPunch = true;
		           
	}


}
