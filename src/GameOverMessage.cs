/*
 * Hides its own Canvas at Start; openOption shows it again, while closeOption and HardExit both
 * only hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverMessage : MonoBehaviour
{
    
    void Start()
    {
		GetComponent<Canvas>().enabled = false;

	}

	public void openOption()
	{
		GetComponent<Canvas>().enabled = true;
	}
	public void closeOption()
	{
		GetComponent<Canvas>().enabled = false;
	}
	public void HardExit()
	{
		GetComponent<Canvas>().enabled = false;
	}
}
