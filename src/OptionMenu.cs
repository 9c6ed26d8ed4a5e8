/*
 * Keeps its Canvas hidden from Start until openOption shows it; closeOption hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionMenu : MonoBehaviour {
    
	void Start () {
		GetComponent<Canvas>().enabled = false;
	}
	
	void Update () {
	}

	public void openOption()
	{
		GetComponent<Canvas>().enabled = true;
	}
	public void closeOption()
	{
		GetComponent<Canvas>().enabled = false;
	}

}
