using UnityEngine;

/// <summary>
/// The player's component that GameController knows the player by.
/// </summary>
public class UserInput : MonoBehaviour {

	void Start () {
		GameController.GC.player = this;
	}
}
