/*
 * Pulses a particle system's start size up and down without end. Every 0.4 s, changeShape steps x
 * by 0.5, applies it as the start size, replays the system and schedules itself again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MagicRing : MonoBehaviour {
    public ParticleSystem part;
    public List<ParticleCollisionEvent> collisionEvents;
    bool coolBool = true;
    float x;
    bool goingUp = true;

	// Use this for initialization
	void Start () {
        part = GetComponent<ParticleSystem>();
        collisionEvents = new List<ParticleCollisionEvent>();
        StartCoroutine(changeShape());
    }
    
    void OnParticleCollision(GameObject other) {
            Debug.Log("hits ((((((((((((   "+other.gameObject.name);
    }

    IEnumerator coolDown() {
        yield return new WaitForSeconds(0.6f);
        coolBool = true;
    }


    IEnumerator changeShape() {
        yield return new WaitForSeconds(0.4f);
        // Worked cycle: x starts at 0 and climbs by 0.5 to 13. The tick that finds 13 flips
        // direction without changing x. It then falls to 1.5, the first value below 2, flips again
        // and climbs from there, so later cycles run between 1.5 and 13.
        if (goingUp) {
            if (x < 13) {
                x += 0.5f;
            } else {
                goingUp = false;
            }
        } else {
            if (x >= 2) {
                x -= 0.5f;
            } else {
                goingUp = true;
            }
        }
        part.startSize = x;
        part.Play();
        // Each tick starts a new coroutine instead of looping, so the pulse continues until the
        // object is deactivated or destroyed.
        StartCoroutine(changeShape());
    }
}
