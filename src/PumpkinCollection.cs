/*
 * An ammo crate that pays out only when a hand-gun weapon collider hits it while the player's base
 * Animator layer is in a state tagged PunchOne, PunchTwo or PunchThree. On the first valid hit, it
 * adds ammoAmount to the currently selected weapon in GameController's list and shows the coin
 * effect for that weapon index. It also pushes itself away along the reverse of the weapon's
 * forward axis, plays its clip and destroys itself 0.3 s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PumpkinCollection : MonoBehaviour {
    Rigidbody body;
    public int ammoAmount;
    public AudioClip clip;
    AudioSource audio;
    public bool hasUsed = true;

    void OnEnable () {
        body=GetComponent<Rigidbody>();
        audio = GetComponent<AudioSource>();
    }

    void OnCollisionEnter(Collision other){
        if(other.gameObject.tag=="weapon" && other.gameObject.GetComponent<Weapon>().weaponType == WeaponName.HAND_GUN && hasUsed ){
            Animator anim = GameController.GC.player.GetComponent<Animator>();
            AnimatorStateInfo animState = anim.GetCurrentAnimatorStateInfo(0);
            // Hits outside the three punch states return without touching hasUsed, so the crate
            // stays available for a later punch.
            if(!animState.IsTag("PunchOne")&&!animState.IsTag("PunchTwo")&&!animState.IsTag("PunchThree")){
                return;
            } else {
                 hasUsed=false;
                GameController.GC.player.GetComponent<WeaponHandler>().playAmmoCoin(GameController.GC.wp.currentWeaponIndex,ammoAmount);
                // ForceMode.Acceleration ignores the crate's mass, so every crate gets the same
                // push from the 500 value.
                body.AddForce(-other.transform.forward*500f, ForceMode.Acceleration);
                Debug.Log("current weapon    "+ GameController.GC.wp.currentWeaponIndex);
                // currentWeaponIndex has to be a valid index into weaponsList here.
                GameController.GC.wp.weaponsList[GameController.GC.wp.currentWeaponIndex].addAmmoClip(ammoAmount);
                audio.clip = clip;
                audio.Play();
                destroyCrate();
            }
        }
    }

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void destroyCrate(){
        StartCoroutine(crateDest());
    }

    IEnumerator crateDest(){
        yield return new WaitForSeconds(0.3f);
        Destroy(gameObject);
    }
}
