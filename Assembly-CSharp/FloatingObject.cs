using UnityEngine;

public class FloatingObject : MonoBehaviour {
	protected float currentRad;
	public Vector3 center;
	public float FloatingHeight = 0.3f;
	public float FloatingSpeed = 0.5f;

	// Use this for initialization
	void Start () {
		center = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		currentRad += FloatingSpeed * Time.deltaTime;
		// Wrapping at 2π keeps the angle small; cosine is unchanged, so the bob stays smooth.
		currentRad = currentRad % (Mathf.PI * 2.0f);
		transform.position = center + new Vector3(0,Mathf.Cos (currentRad) * FloatingHeight,0);
	}
}
