/*
 * A health crate. The first time a hand-gun weapon collider hits it, it heals the player by
 * health, triggers the coin effect with index 9 and plays the first clip. It then hides its
 * renderer after 0.15 s and destroys itself 0.9 s later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LifeCollection : MonoBehaviour {
    Rigidbody body;
    public int ammoAmount;
    public int health;
    AudioSource audio;
    public AudioClip[] clips;
    /// <summary>
    /// True while the crate can still pay out; if it is set false in the Inspector, the crate never
    /// heals.
    /// </summary>
    public bool hasUsed = true;

    void OnEnable () {
        body=GetComponent<Rigidbody>();
        audio = GetComponent<AudioSource>();
    }

    void OnCollisionEnter(Collision other){
        if(other.gameObject.tag=="weapon" && other.gameObject.GetComponent<Weapon>().weaponType == WeaponName.HAND_GUN && hasUsed ){
            // Cleared first so that further hits during the 1.05 s teardown give nothing more.
            hasUsed=false;
            GameController.GC.player.GetComponent<PlayerHealth>().addHealth(health);
            GameController.GC.player.GetComponent<WeaponHandler>().playAmmoCoin(9,health);
            audio.clip = clips[0];
            audio.Play();
                destroyCrate();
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
        yield return new WaitForSeconds(0.15f);
       // The Renderer must be on this same object, not on a child.
       gameObject.GetComponent<Renderer>().enabled=false;
        yield return new WaitForSeconds(0.9f);
        Destroy(gameObject);
    }

    IEnumerator playCoinLate(){
        yield return new WaitForSeconds(0.8f);
        GameController.GC.player.GetComponent<WeaponHandler>().playAmmoCoin(8,health);
            audio.clip = clips[1];
            audio.Play();
    }
}
