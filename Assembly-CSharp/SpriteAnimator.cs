using UnityEngine;

/// <summary>
/// Plays the named animations of the Sprite's sheet (its SpriteSheetAnimator) by stepping
/// Sprite.tile. A name the sheet lacks still runs for its time, showing nothing.
/// </summary>
public class SpriteAnimator : MonoBehaviour {
	public SpriteSheetAnimator.Animation currentAnimation = new SpriteSheetAnimator.Animation();
	public bool endReached;	// ran through once since playAnimation
	protected Interpolator frame = new Interpolator();

	public void playAnimation (string name, int ms) {
		Sprite s = GetComponent<Sprite>();
		SpriteSheetAnimator a = s == null || s.spriteSheet == null ? null : s.spriteSheet.GetComponent<SpriteSheetAnimator>();
		currentAnimation = a == null ? null : a.animations.Find(n => n.name == name);
		if (currentAnimation == null) currentAnimation = new SpriteSheetAnimator.Animation { name = name };
		endReached = false;
		if (currentAnimation.loop) frame.setLoopTo(0, 1, ms);
		else frame.setTo(0, 1, ms);
		frame.setValue(0);
		Show();
	}

	void Update () {
		frame.Update();
		endReached |= frame.endReached;
		Show();
	}

	protected void Show () {
		Sprite s = GetComponent<Sprite>();
		int[] t = currentAnimation.tiles;
		if (s != null && t.Length > 0) s.tile = t[Mathf.Min((int)(frame.getValue() * t.Length), t.Length - 1)];
	}
}
