using UnityEngine;

/// <summary>
/// Nine-slice sprite: its size in GUI pixels, which Button clicks are tested against.
/// </summary>
public class S9Sprite : MonoBehaviour {
	public Vector2 currentSize;
}
