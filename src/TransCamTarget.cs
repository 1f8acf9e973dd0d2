using UnityEngine;

/// <summary>
/// Marker: the camera focuses on a child carrying this instead of the unit's root.
/// </summary>
public class TransCamTarget : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
