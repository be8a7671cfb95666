/*
 * Moves its object repeatedly from its start position toward an offset target, snapping back to
 * the start to loop.
 */
using UnityEngine;
using System.Collections;

public class KG_JJ_TouchInputIndicator : MonoBehaviour {

	Vector3 startPos;
	public Vector2 targetPos;
	Vector3 aim;
	public float speed = 0.5f;
	
	Transform obj;

	// Use this for initialization
	void Start () {
		startPos = transform.position;
		// The target is the start position shifted by targetPos in x and y, at the same depth.
		aim = new Vector3(targetPos.x+startPos.x, targetPos.y+startPos.y, transform.position.z);
		obj = transform.parent;
	}
	
	// Update is called once per frame
	void Update () {
		// Slerp eases toward the target each frame; within 0.1 units of it, the object jumps back
		// to the start.
		if(Vector3.Distance(transform.position, aim) > 0.1f)
			transform.position = Vector3.Slerp(transform.position, aim, Time.deltaTime*speed);
		else
			transform.position = startPos;

		if(obj.GetComponent<KK_JJ_ObjectDragger>().dragged){
			StartCoroutine(Boom());
		}
	}
	
	public IEnumerator Boom(){
		yield return new WaitForSeconds(0);
	}
}
