/*
 * Keeps the GUI camera orthographic and sized to the screen so that one world unit matches one
 * pixel, and publishes the screen size and this instance statically for the helper that converts
 * screen points.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUICamera : MonoBehaviour 
{
	public Camera camera;

	public static Vector2 size;

	public static GUICamera instance;

	void Start () 
	{
		instance = this;
		camera = GetComponent<Camera>();
		camera.isOrthoGraphic = true;
		camera.transparencySortMode = TransparencySortMode.Orthographic;
	}

	void Update() 
	{
		// Orthographic size is half the visible height, so a 1080-pixel screen gives 540.
		camera.orthographicSize = camera.GetScreenHeight() / 2;
		size = new Vector2(camera.GetScreenWidth(), camera.GetScreenHeight());
	}

	public static Vector3 ScreenToVector3(Vector2 screen)
	{
		return new Vector3(screen.x - instance.camera.GetScreenWidth() / 2, screen.y - instance.camera.GetScreenHeight());
	}
}
