/*
 * Each LateUpdate, places this mesh against one screen anchor read from the HUD_Handler on
 * HUDCamera, then adds the offsets. The five placement flags act as one choice: each branch clears
 * the others, so the first set flag in the order center, topLeft, topRight, bottomLeft,
 * bottomRight wins.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HUD_Element : MonoBehaviour
{
	public Transform HUDCamera;
	public bool center = true;
	public bool topLeft = false;
	public bool topRight = false;
	public bool bottomLeft = false;
	public bool bottomRight = false;


	public float xOffset;
	public float yOffset;

	public float zOffset;

	public bool relativeOffset = true;

	public bool touched;
	public bool constantTouch;

	private Vector3 anchorTL; private Vector3 anchorTR; private Vector3 anchorBL; private Vector3 anchorBR;

	private Vector3 anchorC;

	private int lastClicked = 0;

	private Vector3 positioning;

	void Awake()
	{
		gameObject.layer = 9;
	}

	void Update ()
	{
	}

	void LateUpdate() 
	{
		if (HUDCamera != null)
		{
			anchorTL = HUDCamera.GetComponent<HUD_Handler>().HudTopLeft;
			anchorTR = HUDCamera.GetComponent<HUD_Handler>().HudTopRight;
			
			anchorBL = HUDCamera.GetComponent<HUD_Handler>().HudBottomLeft;
			anchorBR = HUDCamera.GetComponent<HUD_Handler>().HudBottomRight;
			
			anchorC = HUDCamera.GetComponent<HUD_Handler>().HudCenter;
		}
		
		if (HUDCamera != null)
		{
			Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
			Bounds bounds = mesh.bounds;

			// Meshes with zero height are left where they are.
			if (bounds.size.y > 0)
			{
				if (center)
				{
					topLeft = false;
					topRight = false;
					bottomLeft = false;
					bottomRight = false;
					positioning = anchorC;
				}
				if (topLeft)
				{
					center = false;
					topRight = false;
					bottomLeft = false;
					bottomRight = false;
					// Shifting by half the bounds puts the mesh's corner on the anchor, so a 2 by
					// 1 mesh sits at anchorTL plus (1, -0.5).
					positioning = anchorTL + new Vector3(bounds.size.x / 2, -bounds.size.y / 2);
				}
				if (topRight)
				{
					center = false;
					topLeft = false;
					bottomLeft = false;
					bottomRight = false;
					positioning = anchorTR + new Vector3(-bounds.size.x / 2, -bounds.size.y / 2);
				}
				if (bottomLeft)
				{
					center = false;
					topLeft = false;
					topRight = false;
					bottomRight = false;
					positioning = anchorBL + new Vector3(bounds.size.x / 2, bounds.size.y / 2);
				}
				if (bottomRight)
				{
					center = false;
					topLeft = false;
					topRight = false;
					bottomLeft = false;
					positioning = anchorBR + new Vector3(-bounds.size.x / 2, bounds.size.y / 2);
				}
				// With no flag set, the element goes to the origin at the anchors' depth.
				if (!center && !bottomRight && !bottomLeft && !topLeft && !topRight)
				{
					positioning = new Vector3(0, 0, anchorC.z);
				}
				
				
				// Relative offsets are fractions of the orthographic size, so xOffset 0.1 at size
				// 540 moves 54 units; otherwise only z is scaled.
				if (relativeOffset)
				{
					transform.position = positioning + 
						new Vector3(xOffset * HUDCamera.camera.orthographicSize, 
						            yOffset * HUDCamera.camera.orthographicSize,
						            zOffset * HUDCamera.camera.orthographicSize);
				}
				else
				{
					transform.position = positioning + new Vector3(xOffset, yOffset, zOffset * HUDCamera.camera.orthographicSize);
				}
			}
			
		}
	}
}
