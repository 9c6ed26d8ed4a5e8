/*
 * A rocket held at a constant speed, thrust, along its facing. On its first collision with
 * anything not tagged Player or weapon, it spawns an explosion at the contact point, damages
 * enemies around that point with a linear falloff and hides its mesh. The explosion copy is
 * removed after 1.3 s. playSound plays the clip 1 s after impact and destroys the rocket 2.5 s
 * later. Start's 4 s timer removes the rocket anyway if that comes first or if nothing is hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MissileScript : MonoBehaviour {
    Rigidbody rb;
    public float power;
    public float range;
    public AudioClip clips;
    ParticleSystem part;
    AudioSource audio;
    public GameObject explode;
    GameObject rocketInstance;
    public float thrust = 60;
    /// <summary>
    /// True until the rocket has exploded once.
    /// </summary>
    bool used = true;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
        audio = GetComponent<AudioSource>();
        part = explode.GetComponent<ParticleSystem>();
        Destroy(gameObject, 4f);
    }

    void OnCollisionEnter(Collision other) {
        if(other.gameObject.tag=="Player" || other.gameObject.tag=="weapon"){
            return;
        }
        // The rocket keeps flying after its first hit; only that hit explodes and deals damage.
        if(!used) {
            return;
        }
        // The overlap and the explosion both use the first contact point Unity reports for this
        // collision.
        Collider[] hitColliders = Physics.OverlapSphere(other.contacts[0].point, range);
        rocketInstance = Instantiate(explode, other.contacts[0].point, transform.rotation);
        Destroy(rocketInstance, 1.3f);
        StartCoroutine(playSound());
        used = false;
        GetComponentInChildren<MeshRenderer>().enabled = false;

        for (int i = 0; i < hitColliders.Length; i++) {
            if(hitColliders[i].gameObject.tag =="enemy") {
                Debug.Log("^^^^^^^^^^^^^^^^^^^^^Got git with damage " + power);
                // Falloff is measured from the contact point. Example: power 40, range 4, enemy 1
                // away gives 40 - 40*1/4 = 30; a pivot beyond range, with the collider touching, 0.
                float dist = Vector3.Distance(hitColliders[i].gameObject.transform.position,other.contacts[0].point);
                hitColliders[i].gameObject.GetComponent<EnemyHealth>().TakeDamage(power-(power*Mathf.Min(dist, range)/range), Vector3.zero);
            }
        }
    }

    void FixedUpdate() {
        // Velocity is overwritten every physics step, so the rocket keeps the speed thrust along
        // its current facing, before and after impact.
        rb.velocity = transform.forward * thrust;
    }

    IEnumerator playSound() {
        yield return new WaitForSeconds(1);
        audio.PlayOneShot(clips);
        yield return new WaitForSeconds(2.5f);
        Destroy(gameObject);
    }
}
