/*
 * Destroys this object as soon as its parent's EndCannonController reports aiming.
 */
using UnityEngine;

[System.Serializable]
public class arrowKill : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (((EndCannonController)transform.parent.GetComponent(typeof(EndCannonController))).aiming == true)
			Destroy(gameObject);

	}
}
