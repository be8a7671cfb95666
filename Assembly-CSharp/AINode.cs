using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A node of an enemy's AI tree, linked under its parent, woken by a wakeup signal and updated
/// once per tick together with its children.
/// </summary>
public class AINode : ScriptableObject {
	public EnemyNPC npc;
	/// <summary>
	/// Replaced by the Brain every tick; a node updates once per array.
	/// </summary>
	public static bool[] updated;
	public AINode parent;
	public List<AINode> children = new List<AINode>();
	public bool awake;
	/// <summary>
	/// Milliseconds updated while awake.
	/// </summary>
	public int time;
	protected bool[] lastTick;

	public void initialize(AINode parent) {
		this.parent = parent;
		if (parent != null) parent.children.Add(this);
	}

	public void SendSignal(AISignal signal) {
		if (signal.wakeup) awake = true;
		foreach (AINode child in children) child.SendSignal(signal);
	}

	public void _update(int ms) {
		if (updated != null && lastTick == updated) return;
		lastTick = updated;
		if (awake) time += ms;
		foreach (AINode child in children) child._update(ms);
	}
}
