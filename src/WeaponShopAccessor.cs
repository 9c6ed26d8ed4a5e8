using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponShopAccessor : MonoBehaviour {
    public WeaponShop wpShop;
    /// <summary>
    /// Debounce flag. While it is false, re-entering the trigger does not reopen the shop.
    /// </summary>
    bool controll=true;

	// Use this for initialization
	void Start () {
        
    }

    void OnTriggerEnter(Collider other){
        if(controll && other.gameObject.tag=="Player"){
            Debug.Log("!!! ses !!!");
            wpShop.weaponShopOffOn(true);
            controll=false;
            StartCoroutine(controllEnable());
        }
    }

    /// <summary>
    /// Allows the shop to open again three seconds after it last opened.
    /// </summary>
    IEnumerator controllEnable(){
        yield return new WaitForSeconds(3);
        controll=true;
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
