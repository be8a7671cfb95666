/*
 * In the editor, pins this group to its parent's origin and gives every child that has neither a
 * Tilemap nor a LevelLayerObject a LevelLayerObject component. AddObject only reparents.
 */
using UnityEngine;
[ExecuteInEditMode]
public class LevelLayerGroup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!Application.isPlaying) {
	  transform.localPosition = new Vector3(0,0,0);
			for(int i=0; i<transform.childCount; i++) {
				if(transform.GetChild(i).GetComponent<Tilemap>() == null && transform.GetChild(i).GetComponent<LevelLayerObject>() == null) {
					transform.GetChild(i).gameObject.AddComponent<LevelLayerObject>();
				}
			}
		}
	}
	
	public void AddObject(LevelLayerObject obj) {
		obj.transform.parent = transform;
	}
}
