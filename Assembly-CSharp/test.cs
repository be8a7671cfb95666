/*
 * A component with an empty Update, so attaching it changes nothing.
 */
using UnityEngine;

[System.Serializable]
public class test : MonoBehaviour
{
	public virtual void Update()
	{
	}
}
