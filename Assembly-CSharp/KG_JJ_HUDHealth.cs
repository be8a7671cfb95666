using UnityEngine;

/// <summary>
/// Holds the player and three heart transforms; Update does not use them.
/// </summary>
public class KG_JJ_HUDHealth : MonoBehaviour {
	
	public Transform player;
	
	public Transform heart1;
	public Transform heart2;
	public Transform heart3;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
