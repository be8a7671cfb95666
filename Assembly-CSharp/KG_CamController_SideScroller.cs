/*
 * Follows a target with a lead in its direction of motion, reading lastVelocity from the target's
 * CharController. LateUpdate pushes projectionSize into the camera, as orthographic size or as a
 * field of view ten times larger. FixedUpdate widens projectionSize while the target moves and
 * narrows it at half that rate when it is still, then eases the camera toward a lead point. Both
 * look up the controller lazily and do nothing until one is found.
 */
using UnityEngine;
using System;

[System.Serializable]
[AddComponentMenu("BeldeRo/Cam Controller 2D")]
public class KG_CamController_SideScroller : MonoBehaviour
{
public Transform target;
public float projectionSize = 4f;
public float maxProjectionSize = 8f;
public float minProjectionSize = 2f;
public float height = 0f;
public float damping = 5f;
public float camDamping = 0.1f;
public float visDistance = 2;
public float verticalShift = 0.33f;
private float prepos;
private float vpos;
private float zpos;
private float distanceAdder;
public float inputPosX; //for adjustable controls
public float inputPosY;
protected CharController controller;

public void Start(){
	camera.transparencySortMode = TransparencySortMode.Orthographic;
	Screen.orientation = ScreenOrientation.LandscapeLeft;
}

public void LateUpdate () {
	if(controller == null)
		controller = target.GetComponent<CharController>();
	// A projectionSize of 4 gives an orthographic size of 4 or a 40 degree field of view.
	if (camera.isOrthoGraphic)
		camera.orthographicSize = projectionSize;
	else
		camera.fieldOfView = projectionSize*10;
	if(controller == null)
		return;
	if(controller.lastVelocity.x > 0.5f){
		prepos = Mathf.SmoothStep(prepos, visDistance, Time.deltaTime);
	} else if(controller.lastVelocity.x < -0.5f){
		prepos = Mathf.SmoothStep(prepos, -visDistance, Time.deltaTime);
	} else {
		prepos = Mathf.SmoothStep(prepos, 0f, Time.deltaTime);
	}
	vpos = Mathf.RoundToInt(controller.lastVelocity.y * verticalShift);
}

public void FixedUpdate()
{
	if(controller == null)
		controller = target.GetComponent<CharController>();
	if(controller == null)
		return;

	if(camera.isOrthoGraphic){
		if(Mathf.Abs(controller.lastVelocity.x) > 0.1f){
			// Growth is proportional to the current size: with camDamping 0.1 and size 4 it is
			// about 0.013 per second.
			if(projectionSize < maxProjectionSize)
				projectionSize += (camDamping/30 * projectionSize)*Time.deltaTime;
		} else {
			if(projectionSize > minProjectionSize)
				projectionSize -= (camDamping/30 * projectionSize)/2*Time.deltaTime;
		}
		Vector3 temp;
		// The lead is the scaled velocity rounded to whole units: an x velocity of 6 puts the
		// point 4 units ahead.
		temp.x = target.position.x + Mathf.Round(controller.lastVelocity.x/1.5f) + inputPosX;
    	temp.y = target.position.y + height + Mathf.Round(controller.lastVelocity.y/3) + inputPosY;
    	temp.z = -10;
		
		if(!target.GetComponent<KG_2DCharController>().alive){
			temp.x = target.GetComponent<KG_2DCharController>().lastCheckpoint.x;
    		temp.y = target.GetComponent<KG_2DCharController>().lastCheckpoint.y;
    		// A dead target pans toward the checkpoint at deltaTime alone; alive, damping 5 at a
    		// 0.02 s step closes 10% of the remaining gap each step.
    		transform.position = Vector3.Lerp (transform.position, temp, Time.deltaTime);
		} else {
    		transform.position = Vector3.Lerp(transform.position, temp, Time.deltaTime * damping);
    	}

	} else {
	    // Depth speed of the target; the camera backs off by half its magnitude, so moving 2 units
	    // per second in z adds 1 unit of distance.
	    float speed = (target.transform.position.z - zpos)/Time.deltaTime;
	    Vector3 temp;
	    temp.x = target.position.x + Mathf.Round(controller.lastVelocity.x/1.5f) + inputPosX;
	    temp.y = target.position.y + Mathf.Round(controller.lastVelocity.y * verticalShift) + (height - Mathf.Clamp(Mathf.Abs(controller.lastVelocity.y), 0, height)) + inputPosY;
	    temp.z = target.position.z - (Mathf.Abs(speed/2)) - 10;
	    zpos = target.transform.position.z; 
	    
	    if(target.GetComponent<CharController>() != null){
		    // A non-zero override replaces the computed point entirely.
		    if(controller.overrideCameraPosition != Vector3.zero)
		    	temp = controller.overrideCameraPosition;
		    if (target.GetComponent<CharController>().isDead) {
		    	temp.x = target.GetComponent<CharController>().lastCheckpoint.x;
		    	temp.y = target.GetComponent<CharController>().lastCheckpoint.y;
		    	transform.position = Vector3.Lerp (transform.position, temp, Time.deltaTime);
		    } else {
		    	transform.position = Vector3.Lerp(transform.position, temp, Time.deltaTime * damping);
		    }
		}
    	if(target.GetComponent<KG_2DCharController>() == null)
    		transform.position = Vector3.Lerp(transform.position, temp, Time.deltaTime * damping);
    		     
	}
}
}
