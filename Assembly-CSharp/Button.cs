/*
 * Base class for clickable sprites. Each frame it builds a screen rectangle from the attached
 * Sprite or S9Sprite and calls the overridable Action when a mouse press or a touch release lands
 * inside it. Start caches the components, adds a SpriteAnimator if none exists, then calls Init
 * for subclass setup.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	protected S9Sprite s9sprite;
	protected Sprite sprite;
	protected SpriteAnimator animator;
	protected bool mouseDown = false;
	
	void Start() {
		s9sprite = gameObject.GetComponent<S9Sprite>();
		sprite = gameObject.GetComponent<Sprite>();
		if(gameObject.GetComponent<SpriteAnimator>() == null)
			gameObject.AddComponent<SpriteAnimator>();
		animator = gameObject.GetComponent<SpriteAnimator>();
		Init ();
	}
	
	public virtual void Init() {}
	
	void Update() {
		// Beyond z 500 or hidden, nothing fires, but a held mouse button still sets mouseDown, so
		// a press begun then cannot fire once the button shows.
		if(transform.position.z > 500.0f || !renderer.enabled) {
			if(Input.GetMouseButton(0)) mouseDown = true;
			return;
		}

		var rect = new Rect(0,0,0,0);
		if(sprite != null) {
			// Sprite size is scaled by the parent's x scale, and the rectangle is centered on the
			// object's screen point.
			var size = new Vector3(sprite.currentSize.x, sprite.currentSize.y, 0) * transform.parent.localScale.x;
			var pos = Camera.main.WorldToScreenPoint(transform.position) - size / 2.0f;
			rect = new Rect(pos.x, pos.y, size.x, size.y);
		}
		else if(s9sprite != null) {
			// S9Sprite positions are centered GUI coordinates, so half of GUICamera.size shifts
			// them to the screen's corner origin.
			rect = new Rect (transform.position.x - s9sprite.currentSize.x / 2 + GUICamera.size.x / 2, transform.position.y - s9sprite.currentSize.y / 2 + GUICamera.size.y / 2, s9sprite.currentSize.x, s9sprite.currentSize.y);
		}
		// mouseDown clears only when all mouse and touch input is released, so each press fires
		// once; a touch does not set it, as it fires once, on its release.
		if(!Input.GetMouseButton(0) && Input.touchCount == 0) mouseDown = false;
		if(!mouseDown) {
			// A mouse click fires on the frame it goes down, not on release.
			if(Input.GetMouseButton(0)) mouseDown = true;
			if(rect.Contains(Input.mousePosition) && Input.GetMouseButton(0)) {
				Action ();
			}
			// Each touch ending inside the rectangle calls Action, so two ending together fire
			// twice.
			for(int i = 0; i < Input.touchCount; i++) {
				if(Input.touches[i].phase == TouchPhase.Ended && rect.Contains(Input.touches[i].position))
					Action();
			}
		}
	}
	
	public virtual void Action() {}
}
