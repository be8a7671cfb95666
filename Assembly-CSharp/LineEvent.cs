/*
 * Named marker stored in a Line's lineEvents and found with Line.GetEvent. It is hidden from the
 * hierarchy and has editor hooks that subclasses can override.
 */
using UnityEngine;

[System.Serializable]
public class LineEvent : ScriptableObject {
	public float phase;
	public string name;
	void OnEnable() {
		hideFlags = HideFlags.HideInHierarchy;
	}
	
	public virtual void ShowEditorGUI() {
		
	}
	
	public virtual int GetEditorHeight() {
		return 0;
	}
}
