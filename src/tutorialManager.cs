/*
 * Plays up to five tutorial canvases in sequence on a game's first three scene starts. Start hides
 * every canvas, then counts the view in GameController.GC.tutViewCount and starts a coroutine that
 * shows each canvas in turn, triggers its Animator "play" and hides it after a few seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class tutorialManager : MonoBehaviour {

    public Canvas[] tuts;

    void Start()
    {
        for (int i = 0; i < tuts.Length; i++)
        {
            tuts[i].enabled = false;
        }

        // Counts 0, 1 and 2 pass, so the tutorial runs on three starts and then stops.
        if (GameController.GC.tutViewCount < 3)
        {
            GameController.GC.tutViewCount++;

            StartCoroutine(startTutorial());
        }
    }

    /// <summary>
    /// Indexes tuts 0 to 4, so the array needs at least five canvases, each with an Animator. All
    /// waits add up to 117 scaled seconds, and a lower timeScale stretches them.
    /// </summary>
    IEnumerator startTutorial()
    {
        yield return new WaitForSeconds(5);
		tuts[0].enabled = true;
		tuts[0].GetComponent<Animator>().SetTrigger("play");
		yield return new WaitForSeconds(6);
        tuts[0].enabled = false;

		yield return new WaitForSeconds(6);
		tuts[1].enabled = true;
		tuts[1].GetComponent<Animator>().SetTrigger("play");
		yield return new WaitForSeconds(6);
        tuts[1].enabled = false;
		yield return new WaitForSeconds(15);
		tuts[2].enabled = true;
		tuts[2].GetComponent<Animator>().SetTrigger("play");
		yield return new WaitForSeconds(4);
        tuts[2].enabled = false;
		yield return new WaitForSeconds(15);
		tuts[3].enabled = true;
		tuts[3].GetComponent<Animator>().SetTrigger("play");
		yield return new WaitForSeconds(4);
        tuts[3].enabled = false;
		// The longest gap, 50 seconds, comes before the last canvas.
		yield return new WaitForSeconds(50);
		tuts[4].enabled = true;
		tuts[4].GetComponent<Animator>().SetTrigger("play");
		yield return new WaitForSeconds(6);
        tuts[4].enabled = false;

    }

    void Update()
    {
    }
	
}
