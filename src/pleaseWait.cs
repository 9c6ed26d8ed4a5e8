/*
 * Hides its Canvas at Start; openOption shows it, and nothing here hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class pleaseWait : MonoBehaviour {
    
	void Start () {
		GetComponent<Canvas>().enabled = false;
	}
	
	void Update () {
	}

	public void openOption()
	{
		GetComponent<Canvas>().enabled = true;
	}
}
