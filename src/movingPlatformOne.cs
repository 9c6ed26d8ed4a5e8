/*
 * Fires the Animator trigger "play" on the assigned movable object whenever the player enters this
 * trigger. The movable's Animator decides what that does.
 */
using UnityEngine;

public class movingPlatformOne : MonoBehaviour {
       public GameObject movable;
       Animator anim;

	// Use this for initialization
	void Start () {
        anim=movable.GetComponent<Animator>();
    }

    void OnTriggerEnter(Collider other){
        if(other.gameObject.tag=="Player"){
            anim.SetTrigger("play");
        }
    }
}
