/*
 * A bullet pushed forward each physics step. It damages the first enemy it touches by power and
 * disappears, or is removed after 1.8 s at most.
 */
using UnityEngine;
using UnityEngine.Networking;

public class HandGunAmmo : MonoBehaviour {
    public Rigidbody rb;
    public float power;
    public float thrust = 150;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
        Destroy(gameObject, 1.8f);
    }

    void OnTriggerEnter(Collider other) {
        Debug.Log(" Name::   "+other.gameObject.name);
        if (other.gameObject.tag == "enemy") {
            Debug.Log("^^^^^^^^^^^^^^^^^^^^^Got git with damage "+power+ " tag   " + other.gameObject.tag);
            other.gameObject.GetComponent<EnemyHealth>().TakeDamage(power, Vector3.zero);
            Destroy(gameObject);
        }
        else if(other.gameObject.tag !="weapon" && other.gameObject.tag !="Player"){
            Destroy(gameObject);
        }
    }

    void FixedUpdate() {
        // Force is added every step rather than velocity being set, so the bullet's speed keeps
        // rising for as long as it lives.
        rb.AddForce(transform.forward * thrust);
    }
}
