/*
 * Lets the player drag this object with the left mouse button inside a box around its starting
 * position, and can ease it back there after release. Awake adds a kinematic Rigidbody if one is
 * missing. Start normalises the lower limits and records the anchor, and FixedUpdate does the
 * raycast and the movement.
 */
using UnityEngine;

[System.Serializable]
public class KK_JJ_ObjectDragger : MonoBehaviour
{
	#region var
	public bool draggable = true;

	public float xMin;
	public float xMax;
	public float yMin;
	public float yMax;

	public bool rubberband;
	public float speed = 1;
	public bool dragged;

	Vector3 pos = new Vector3(0, 0, 0);
	#endregion

	public virtual void Awake()
	{
		if (((Rigidbody)(GetComponent(typeof(Rigidbody)))) == null)
		{
			gameObject.AddComponent(typeof(Rigidbody));
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
			rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		}

	}

	public virtual void Start()
	{
		// Lower limits are forced to zero or below, so 2 becomes -2; with pos.x at 5, the X range
		// then runs from 3 to 5 plus xMax.
		if (!(xMin <= 0))
			xMin *= -1;

		if (!(yMin <= 0))
			yMin *= -1;

		pos = transform.position;
	}

	public virtual void FixedUpdate()
	{
		Ray relativeRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		#region dragging
		// Movement happens only while the ray from the cursor hits this object itself. If the hit
		// point is outside the box, the object moves only along an axis that is still strictly
		// inside, and the other axis stays at its start value.
		if (Input.GetKey(KeyCode.Mouse0))
		{
			if (Physics.Raycast(relativeRay, out hit))
			{
				if (hit.transform == gameObject.transform)
				{
					dragged = true;
				#region vertical and horizontal
					if ( (!(hit.point.x < xMin + pos.x))
					&&   (!(hit.point.x > xMax + pos.x))
					&& 	 (!(hit.point.y > yMax + pos.y))
					&&  (!(hit.point.y < yMin + pos.y))
					)
						transform.position = new Vector3(hit.point.x, hit.point.y, pos.z);
					else 
					#endregion

				#region horizontal
				if((!(hit.point.x <= xMin + pos.x))
				&& (!(hit.point.x >= xMax + pos.x)))
						transform.position = new Vector3(hit.point.x, pos.y, pos.z);
					else 
					#endregion

					#region vertical
				if((!(hit.point.y >= yMax + pos.y))
				 && (!(hit.point.y <= yMin + pos.y)))
						transform.position = new Vector3(pos.x, hit.point.y, pos.z);
					#endregion
				}
			}
		}
		#endregion

		#region rubberband
		else if (rubberband)
		{
			// While the button is up, each step covers the fraction deltaTime*speed of the
			// remaining distance to the start.
			transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * speed);
		}
		#endregion
	}
}
