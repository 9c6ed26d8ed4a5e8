/*
 * Passes this platform's transform to the player's CharacterControllerLogic.changeParent when a
 * solid collision with the player begins, and passes null when it ends.
 */
using UnityEngine;

public class movingPlatformPlayerStickTwo : MonoBehaviour {

    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
		
	}

     void OnCollisionEnter(Collision other) {
        Debug.Log("effect &&&&&&&&&&&&&&&&&&&&&&& ");
        // Only the object tagged Player is handled, and it must carry CharacterControllerLogic, or
        // the call throws.
        if(other.gameObject.tag == "Player"){
            Debug.Log("effect &&&&&&&&&&&&&&&&&&&&&&& started");
            other.gameObject.GetComponent<CharacterControllerLogic>().changeParent(transform);
         }
     }

    void OnCollisionExit (Collision other) {
        if(other.gameObject.tag=="Player"){
            Debug.Log("player exit");
            other.gameObject.GetComponent<CharacterControllerLogic>().changeParent(null);
        }
    }
}
