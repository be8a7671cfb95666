using UnityEngine;

/// <summary>
/// A texture cut into columns x rows equal tiles, numbered row by row from the top left.
/// </summary>
public class SpriteSheet : MonoBehaviour {
	public Texture2D texture;
	public int columns = 1;
	public int rows = 1;
}
