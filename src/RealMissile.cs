/*
 * A homing missile. Each physics step while _target exists, it sets its speed to _velocity along
 * its facing and turns toward the target. Within 1.7 units of the target it detonates once: it
 * gives full power to every enemy collider within range of itself, plays its particle system,
 * hides its mesh and starts playSound. playSound plays the clip after 1 s and destroys the missile
 * 3 s later. With no target, or once the target is destroyed, the missile does nothing but wait
 * for its 6 s timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class RealMissile : MonoBehaviour {
    [HideInInspector]
    public GameObject _target;
    public float _velocity =1f;
    public float turn = 10f;
    Rigidbody rg;
    ParticleSystem part;
    public float range;
    public float power;
    public Renderer render;
    bool canDetonate = true;
    AudioSource audio;
    public AudioClip clips;

     // Use this for initialization
    void Start () {
        // The missile is gone after 6 s, whether it reached its target or not.
        Destroy(gameObject,6f);
        rg = GetComponent<Rigidbody>();
        part = GetComponent<ParticleSystem>();
        render = GetComponentInChildren<Renderer>();
        // The particle system is stopped at start so the effect shows only on detonation.
        part.Stop();
        audio = GetComponent<AudioSource>();
    }

    void FixedUpdate() {
        if(!_target){
           return;
        }
        rg.velocity = transform.forward * _velocity ;
        Quaternion towardTarget = Quaternion.LookRotation(_target.transform.position - transform.position);
        // RotateTowards caps the turn at turn degrees per physics step; with the default 10 at a
        // 0.02 s fixed step, that is up to 500 degrees a second.
        rg.MoveRotation(Quaternion.RotateTowards(transform.rotation, towardTarget, turn));
        if (Math.Abs(Vector3.Distance(_target.transform.position, transform.position)) < 1.7f && canDetonate) {
            // Clearing canDetonate limits the blast to one, even though FixedUpdate keeps running
            // while the target exists.
            canDetonate = false;
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, range);
            for (int i = 0; i < hitColliders.Length; i++) {
                if(hitColliders[i].gameObject.tag =="enemy") {
                    // There is no distance falloff here: each enemy collider in range takes the
                    // full power, unlike the grenade and the rocket.
                    hitColliders[i].gameObject.GetComponent<EnemyHealth>().TakeDamage(power, Vector3.zero);
                }
            }
            Debug.Log("++++++++++++++++++");
            GetComponent<ParticleSystem>().Play();
            GetComponentInChildren<MeshRenderer>().enabled = false;
            StartCoroutine(playSound());
           
        }
    }

    void OnTriggerEnter(Collider collision) {
        if(collision.gameObject.tag=="enemy") {
            
        }
    }

    IEnumerator destroyMissile() {
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }

    IEnumerator playSound() {
        
        yield return new WaitForSeconds(1);
        audio.PlayOneShot(clips);
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}
