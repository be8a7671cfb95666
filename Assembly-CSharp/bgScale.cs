/*
 * Sets this renderer's material colour to opaque white every frame.
 */
using UnityEngine;

[System.Serializable]
public class bgScale : MonoBehaviour
{

	public virtual void Update()
	{
		renderer.material.SetColor("_Color", new Color(1, 1, 1, 1));
	}
}
