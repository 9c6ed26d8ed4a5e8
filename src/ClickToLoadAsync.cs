using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by build index in the background.
/// </summary>
public class ClickToLoadAsync : MonoBehaviour {

	public void ClickAsync (int level) {
		SceneManager.LoadSceneAsync(level);
	}

	public void restart () {
		ClickAsync(SceneManager.GetActiveScene().buildIndex);
	}
}
