using UnityEngine;

/// <summary>
/// The player's health, shown on the HUD health bar; the game-over message opens when it first
/// reaches zero.
/// </summary>
public class PlayerHealth : MonoBehaviour {

	public float startingHealth = 100f;
	public float currentHealth;
	public GameOverMessage gameOverMessage;
	bool isDead;

	void Awake () {
		currentHealth = startingHealth;
	}

	public void TakeDamage (float amount) {
		currentHealth -= amount;
		GameController.GC.playerUI.healthBar.value = currentHealth;
		if (currentHealth <= 0 && !isDead) {
			isDead = true;
			gameOverMessage.openOption();
		}
	}

	public void addHealth (int amount) {
		currentHealth += amount;
		GameController.GC.playerUI.healthBar.value = currentHealth;
	}
}
