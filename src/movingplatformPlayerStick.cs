/*
 * Does the same parenting as the collision-based platform script, but through trigger enter and
 * exit, so this collider has to be set as a trigger.
 */
using UnityEngine;

public class movingplatformPlayerStick : MonoBehaviour {

     void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Player"){
            Debug.Log("effect &&&&&&&&&&&&&&&&&&&&&&& started");
           other.gameObject.GetComponent<CharacterControllerLogic>().changeParent(transform);
         }
     }

    void OnTriggerExit (Collider other) {
        if(other.gameObject.tag=="Player"){
            Debug.Log("player exit");
           other.gameObject.GetComponent<CharacterControllerLogic>().changeParent(null);
        }
    }
}
