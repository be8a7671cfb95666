/*
 * Each frame, the camera's four screen corners and its center are projected hudZDepth units along
 * their view rays, and the world positions go into the public Hud fields. The attached AudioSource
 * is then muted or unmuted from the SaveManager flags. In LateUpdate every child HUD_Element's
 * touched flag is cleared, then each active touch is raycast and the HUD_Element it hits is marked
 * touched. When there are no touches, the held left mouse button is raycast instead.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HUD_Handler : MonoBehaviour {

	public Vector3 HudTopLeft; 
	public Vector3 HudTopRight;

	public Vector3 HudBottomLeft;
	public Vector3 HudBottomRight;

	public Vector3 HudCenter;	

	protected AudioSource audioSource;

	private Vector2 touchOnePos = new Vector2 ( -1000,-1000);
	private Vector2 touchTwoPos = new Vector2 ( -1001,-1001);
	
	public float hudZDepth = 10.0f;



	// Use this for initialization
	void Start () {
		
		audioSource = GetComponent<AudioSource>();

	}
	
	// Update is called once per frame
	void Update () {

		// Get the corner positions of the HUD
		Ray PixelRay1 = GetComponent<Camera>().ScreenPointToRay( new Vector2(0,Screen.height) );
		// Screen coordinates start at the bottom-left, so (0, Screen.height) is the top-left
		// corner; the point lies hudZDepth units along the ray, e.g. 10 units from its origin.
		HudTopLeft = PixelRay1.origin + (PixelRay1.direction * hudZDepth);
		
		Ray PixelRay2 = GetComponent<Camera>().ScreenPointToRay( new Vector2(Screen.width, Screen.height) );
		HudTopRight =  PixelRay2.origin + (PixelRay2.direction * hudZDepth);
		
		Ray PixelRay3 =  GetComponent<Camera>().ScreenPointToRay( new Vector2(0, 0) );
		HudBottomLeft = PixelRay3.origin + (PixelRay3.direction * hudZDepth);
		
		Ray PixelRay4 = GetComponent<Camera>().ScreenPointToRay( new Vector2(Screen.width, 0) );
		HudBottomRight =  PixelRay4.origin + (PixelRay4.direction * hudZDepth);
		
		Ray PixelRay5 = GetComponent<Camera>().ScreenPointToRay( new Vector2(Screen.width / 2 , Screen.height / 2)  );
		HudCenter = PixelRay5.origin + (PixelRay5.direction * hudZDepth);
		
		
		if(audioSource != null)
		{
			// A volume of 0 marks the music as muted; full volume comes back only when music is
			// enabled and sound is not muted.
			if( audioSource.volume == 0 && SaveManager.musicEnabled && !SaveManager.soundMuted) audioSource.volume = 1.0f;
			if( audioSource.volume != 0 ) if(!SaveManager.musicEnabled || SaveManager.soundMuted ) audioSource.volume = 0.0f;
		}
	}
	
	void LateUpdate()
	{
		// reset all touched flags
		HUD_Element[] children = transform.GetComponentsInChildren<HUD_Element>();
		foreach ( HUD_Element child in children)
		{
			// Clearing first means touched reflects only presses found later in this frame, so a
			// released element reads false.
			if(child != null) child.touched = false;
		}

		// Four or more simultaneous touches, or F12, reload the current level before any touch is
		// processed.
		if (Input.touchCount >= 4 || Input.GetKeyDown( KeyCode.F12)) Application.LoadLevel(Application.loadedLevelName);
        	
		if(Input.touchCount > 0)
		{
			for(int i=0; i< Input.touchCount; i++)
			{
				// Ended and Canceled touches are skipped, so a lifted finger does not mark an
				// element.
				if(Input.GetTouch(i).phase == TouchPhase.Began || 
				   Input.GetTouch(i).phase == TouchPhase.Stationary || 
				   Input.GetTouch(i).phase == TouchPhase.Moved)
				{
					Vector2 touchPos = Input.GetTouch( i ).position;
					
					RaycastHit hudHit;
					Ray touchRay = GetComponent<Camera>().ScreenPointToRay( touchPos );
					if (Physics.Raycast( touchRay, out hudHit ))
					{	
						if(hudHit.transform.GetComponent<HUD_Element>() != null)
						{
							hudHit.transform.GetComponent<HUD_Element>().touched = true;
						}
					}
				}
			}
			
		}
		
		// editor basic click test:
		if(Input.touchCount == 0)
		{
			// Only used with zero touches, so touch and mouse input never both mark elements in
			// the same frame.
			if( Input.GetMouseButton(0))
			{
				RaycastHit hudHit;
				Ray touchRay = GetComponent<Camera>().ScreenPointToRay( Input.mousePosition );
				if (Physics.Raycast( touchRay, out hudHit ))
				{	
					if(hudHit.transform.GetComponent<HUD_Element>() != null)
					{
						hudHit.transform.GetComponent<HUD_Element>().touched = true;
					}
				}
			}
		}
    }
}
