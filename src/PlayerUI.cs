using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's HUD, which GameController.UpdateUI writes every frame.
/// </summary>
public class PlayerUI : MonoBehaviour {

	public Text ammoText;
	public Slider healthBar;
	public Text healthText;
	public Text coin;

	void Start () {
		GameController.GC.playerUI = this;
	}
}
