/*
 * When the player enters this trigger, the "FireLevelAnim" clip plays on this object. If the
 * EnemyManager counts more than two enemies, a message canvas also shows for three seconds. Start
 * finds the manager by tag, so an object tagged EnemyManager must exist before this runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class FireLevelClearAllEnemies : MonoBehaviour {
    Animation anim;
    public Canvas clearMsg;
    EnemyManager enemyManager;

    // Use this for initialization
    void Start () {
        enemyManager = GameObject.FindWithTag("EnemyManager").GetComponent<EnemyManager>();
        anim = GetComponent<Animation>();
        clearMsg.enabled = false;
    }

    private void OnTriggerEnter(Collider other) {
        Debug.Log("nooooooooo  enemy ******  ");
        if (other.gameObject.tag == "Player") {
            // With three or more enemies the message shows as well; with two or fewer only the
            // animation plays.
            if (enemyManager.enemyCount > 2) {
                Debug.Log("total enemy ******  "+ enemyManager.enemyCount);
                anim.Play("FireLevelAnim");
                clearMsg.enabled = true;
                StartCoroutine(stopMsg());
            }
            else {
                Debug.Log("nooooooooo  enemy ******  ");
                anim.Play("FireLevelAnim");
            }
        }
    }

    IEnumerator stopMsg() {
        yield return new WaitForSeconds(3);
        clearMsg.enabled = false;
    }
}
