using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The named animations of the SpriteSheet on the same object.
/// </summary>
public class SpriteSheetAnimator : MonoBehaviour {
	[System.Serializable]
	public class Animation {
		public string name = "";
		public int[] tiles = new int[0];	// tile indices stepped through
		public bool loop = true;			// false holds the last tile
	}

	public List<Animation> animations = new List<Animation>();
}
