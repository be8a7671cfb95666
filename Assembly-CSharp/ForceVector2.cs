using UnityEngine;

/// <summary>
/// Data-only component carrying a destination vector.
/// </summary>
public class ForceVector2 : MonoBehaviour {
	public Vector3 destination;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
