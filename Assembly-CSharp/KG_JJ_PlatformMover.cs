/*
 * Moves a platform back and forth between two offsets measured from an anchor object it creates at
 * start, and, if a Sprite is present, alternates that sprite's tile between 6 and 7 every 0.03
 * seconds. Awake adds a kinematic, gravity-free Rigidbody when none exists. Start creates the
 * anchor. FixedUpdate then steps the platform toward one end point or the other, and a pair of
 * direction flags flips whenever it comes near a limit.
 */
using UnityEngine;

[System.Serializable]
public class KG_JJ_PlatformMover : MonoBehaviour
{
	public bool moving;
	public float xPlus;
	public float xMinus;
	public float yPlus;
	public float yMinus;
	public float speed = 10;

	/// <summary>
	/// Seconds since the last tile swap; it goes back to zero at each swap.
	/// </summary>
	float flipTimer;

	/// <summary>
	/// Direction flags: right/left drive the X pass and high/low drive the Y pass, and exactly one
	/// flag of each pair is set at any time.
	/// </summary>
	bool right = true;
	bool left;
	bool high = true;
	bool low;

	string playing = "movingPlatform";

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
		GameObject obj = null;
		obj = new GameObject("movingPlatform");
		obj.transform.position = transform.position;
		// Parenting to the new object makes transform.parent.position a fixed anchor, and every
		// limit below is an offset from it.
		transform.parent = obj.transform;
	}

	public virtual void FixedUpdate()
	{
		if (((Sprite)(GetComponent(typeof(Sprite)))) != null)
		{
			flipTimer += Time.deltaTime;
			if (flipTimer > 0.03f)
			{
				if (((Sprite)(GetComponent(typeof(Sprite)))).tile == 6)
					((Sprite)(GetComponent(typeof(Sprite)))).tile = 7;
				else
					((Sprite)(GetComponent(typeof(Sprite)))).tile = 6;

				flipTimer = 0;
			}
		}

		Vector3 prevPos = transform.position;

		#region platformX

		// The X pass runs only when xPlus exceeds xMinus. It heads for anchor+(xPlus,yPlus) while
		// right is set and for anchor+(xMinus,yMinus) while left is set. For example, with anchor
		// x=0, xMinus=-2 and xPlus=3, it moves right until x>=2.9, then left until x<=-1.9.
		if (xPlus > xMinus && moving)
		{
			if (transform.position.x > transform.parent.position.x + xMinus && left)
				transform.position = Vector3.MoveTowards(prevPos, transform.parent.position + new Vector3(xMinus, yMinus, 0), Time.deltaTime * speed);

			if (transform.position.x < transform.parent.position.x + xPlus && right)
				transform.position = Vector3.MoveTowards(prevPos, transform.parent.position + new Vector3(xPlus, yPlus, 0), Time.deltaTime * speed);

			if (transform.position.x >= transform.parent.position.x + xPlus - 0.1f)
			{
				right = false;
				left = true;
			}
			if (transform.position.x <= transform.parent.position.x + xMinus + 0.1f)
			{
				left = false;
				right = true;
			}
		}
		#endregion

		#region platformY
		// The Y pass mirrors the X pass, using high/low and the y limits, and aims at the same two
		// corner points.
		if (yPlus > yMinus && moving)
		{
			if (transform.position.y > transform.parent.position.y + yMinus && low)
				transform.position = Vector3.MoveTowards(prevPos, transform.parent.position + new Vector3(xMinus, yMinus, 0), Time.deltaTime * speed);

			if (transform.position.y < transform.parent.position.y + yPlus && high)
				transform.position = Vector3.MoveTowards(prevPos, transform.parent.position + new Vector3(xPlus, yPlus, 0), Time.deltaTime * speed);

			if (transform.position.y >= transform.parent.position.y + yPlus - 0.1f)
			{
				high = false;
				low = true;
			}
			if (transform.position.y <= transform.parent.position.y + yMinus + 0.1f)
			{
				low = false;
				high = true;
			}
		}
		#endregion
	}
}
