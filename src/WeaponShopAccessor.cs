/*
 * Opens the weapon shop when the player enters this trigger. It then ignores further entries for 3
 * s, so stepping out and back in within that time does not call weaponShopOffOn again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponShopAccessor : MonoBehaviour {
    public WeaponShop wpShop;
    bool canOpen=true;

	// Use this for initialization
	void Start () {
        
    }

    void OnTriggerEnter(Collider other){
        if(canOpen && other.gameObject.tag=="Player"){
            Debug.Log("!!! ses !!!");
            wpShop.weaponShopOffOn(true);
            // Cleared before the coroutine starts; enableOpen sets it back after 3 s.
            canOpen=false;
            StartCoroutine(enableOpen());
        }
    }

    IEnumerator enableOpen(){
        yield return new WaitForSeconds(3);
        canOpen=true;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
