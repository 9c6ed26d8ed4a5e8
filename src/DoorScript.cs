/*
 * Opens a door when the player enters its trigger if two or fewer enemies remain. Otherwise it
 * shows a canvas message for three seconds and leaves the door shut.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DoorScript : MonoBehaviour {
    Animator anim;
    public Canvas clearMsg;
    EnemyManager enemyManager;

    void Start()
    {
        enemyManager = GameObject.FindWithTag("EnemyManager").GetComponent<EnemyManager>();
        anim = GetComponent<Animator>();
        clearMsg.enabled = false;
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // An enemyCount of 3 or more blocks the door; 2 or fewer fires the "open" animator
            // trigger.
            if (enemyManager.enemyCount > 2)
            {
                Debug.Log("total enemy ******  " + enemyManager.enemyCount);
                clearMsg.enabled = true;
                StartCoroutine(stopMsg());
              
            }
            else
            {

                anim.SetTrigger("open");
            }
        }

    }
    IEnumerator stopMsg()
    {
        yield return new WaitForSeconds(3f);
        clearMsg.enabled = false;
    }



}
