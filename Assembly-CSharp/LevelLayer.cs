using UnityEngine;

/// <summary>
/// One layer of a Level: x and y offsets, z in percent of the level's depth, scale in percent.
/// </summary>
public class LevelLayer : MonoBehaviour {
	public float x, y, z;
	public float scale = 100;
}
