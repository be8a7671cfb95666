/*
 * Placement data for one object in a layer group, with size read from the first Sprite component
 * on the object or its children.
 */
using UnityEngine;
[ExecuteInEditMode]
public class LevelLayerObject : MonoBehaviour {
	public Vector3 position;
	public Vector3 positionOffset;
	public string groupName;
	public bool snapToGround = false;
	
	
	protected Transform lastParent;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Returns 0 with no Sprite, 1 when currentSize.x is not positive, and currentSize.x otherwise;
	/// height follows the same rule with y.
	/// </summary>
	public float width {
		get {
			Sprite sprite = transform.GetComponentInChildren <Sprite>();
			if(sprite != null ) {
				return (sprite.currentSize.x > 0)?sprite.currentSize.x:1;
			}
			return 0;
		}
	}
	
	public float height {
		get {
			Sprite sprite = transform.GetComponentInChildren <Sprite>();
			if(sprite != null ) {
				return (sprite.currentSize.y > 0)?sprite.currentSize.y:1;
			}
			return 0;
		}
	}
}
