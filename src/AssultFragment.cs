using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Has no behaviour of its own, because Start and Update are empty.
/// </summary>
public class AssultFragment : MonoBehaviour {
    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
		
	}
}
