/*
 * Control point of a Line; its position is local to the Line, and zero handles leave the segment
 * straight.
 */
using UnityEngine;
[System.Serializable]
public class LinePoint  {
	public Vector3 position;
	public Vector3 bezierA;
	public Vector3 bezierB;
	public bool grounded;
	public float groundDistance;
}
