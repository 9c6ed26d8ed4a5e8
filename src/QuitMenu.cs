/*
 * Hides its Canvas at Start, shows or hides it through openOption and closeOption, and quit calls
 * Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;


public class QuitMenu : MonoBehaviour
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

	public void quit()
	{
		Application.Quit();
	}

	void Update()
	{
	}

}
