using UnityEngine;

/// <summary>
/// The dragon-axe enemy's state that EnemyHealth switches and reads.
/// </summary>
public class DragonAxeAI : MonoBehaviour {

	public enum AIState { Attack };
	public AIState aiState;
	public bool alive = true;
	public int EngageForce = 20;
}
