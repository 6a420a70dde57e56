using UnityEngine;

/// <summary>
/// Has empty Start and Update methods and does nothing at runtime.
/// </summary>
public class HotPot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
