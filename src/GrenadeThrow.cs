/*
 * A grenade that detonates 2.5 s after it spawns. It places an explosion copy 1.7 units above
 * itself at the configured particle size, then damages each collider tagged enemy within range
 * using a linear falloff. After that it plays a sound and removes itself. The timeline in explode
 * is a 2.5 s fuse, 0.3 s to the clip and 1.4 s to removal, so the grenade lives about 4.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class GrenadeThrow : MonoBehaviour {
    public GameObject explosion;
    ParticleSystem part;
    public float power = 10;
    public float range = 0.5f;
    public AudioClip clip;
    public float size=5;

    // Use this for initialization
    void Start () {
        part = explosion.GetComponent<ParticleSystem>();
        StartCoroutine(explode());
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator explode() {
        yield return new WaitForSeconds(2.5f);
       
        GameObject blast=Instantiate(explosion, transform.position+new Vector3(0,1.7f,0), transform.rotation);
        // startSize is set on the spawned copy, not on the explosion prefab, so each blast takes
        // this grenade's own size.
        blast.GetComponent<ParticleSystem>().startSize=size;
            blast.GetComponent<ParticleSystem>().Play();
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, range);
        for (int i = 0; i < hitColliders.Length; i++) {
            // Every collider tagged enemy must carry EnemyHealth on the same object, or the damage
            // call throws.
            if(hitColliders[i].gameObject.tag =="enemy") {
                float dist = Vector3.Distance(hitColliders[i].gameObject.transform.position,transform.position);
                Debug.Log("distance is "+ dist);
                Debug.Log((power-(power*Mathf.Min(dist, range)/range)) + " is the grenade damage   ");
                // Example: power 10, range 0.5, enemy pivot 0.25 away gives 10 - 10*0.25/0.5 = 5
                // damage; a pivot beyond range, with the collider still touching, takes 0.
                hitColliders[i].gameObject.GetComponent<EnemyHealth>().TakeDamage(power-(power*Mathf.Min(dist, range)/range), Vector3.zero);
            }
        }
        yield return new WaitForSeconds(0.3f);
        GetComponent<AudioSource>().PlayOneShot(clip);
        yield return new WaitForSeconds(1.4f);
        Destroy(gameObject);
    }
}
