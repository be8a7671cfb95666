/*
 * Runs in edit mode so that, while editing is on, the marker's depth follows the parent jump pad's
 * target layer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class KG_JumpTarget : MonoBehaviour {

	public bool editing = true;
	public Vector3 pos;

	// Use this for initialization
	void Awake () {
		// Awake records the position and turns editing off.
		pos = transform.position;
		editing = false;
	}
	
	void LateUpdate(){
		if(editing){
			if(transform.parent.GetComponent<KG_JJ_JumpPad>().targetLayer != null){
				transform.position = new Vector3(transform.position.x, transform.position.y, transform.parent.GetComponent<KG_JJ_JumpPad>().targetLayer.position.z);
			}
		}
	}
}
