using UnityEngine;

/// <summary>
/// Interface sounds, played as one-shots on this object's AudioSource.
/// </summary>
public class GUISound : MonoBehaviour {

	public AudioClip[] clips;

	public void playUiSound (int index) {
		GetComponent<AudioSource>().PlayOneShot(clips[index]);
	}
}
