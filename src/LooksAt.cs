using UnityEngine;

/// <summary>
/// Where the character looks.
/// </summary>
public class LooksAt : MonoBehaviour {

	public Vector3 lookAtTargetPosition;
}
