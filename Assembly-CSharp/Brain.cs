/*
A brain. Points to a root AINode.

*/

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs fixed 50 ms ticks. With 30 ms frames the total reaches 60 on the second frame, a tick fires
/// and 10 ms carries over. At most one tick runs per Update, so after a long frame the tree catches
/// up over later frames.
/// </summary>
[ExecuteInEditMode()]
public class Brain : MonoBehaviour {

	public AINode rootAINode;
	protected float deltaTime;
	public List<AINode> freeNodes = new List<AINode>();
	public List<AINode> allNodes = new List<AINode>();

	void Start () {
	}

	
	
	void Update () {

		if (PauseScreen.paused) {
			return;
		}

		if (rootAINode == null) {
			rootAINode = ScriptableObject.CreateInstance<AINode>();
			rootAINode.initialize(null);
		}

		rootAINode.npc = transform.parent.GetComponent<EnemyNPC>();

		if (Application.isPlaying) {
			deltaTime += Time.deltaTime;
			if (deltaTime*1000 > 50 ) {
				AISignal signal = AISignal.getInstance();
				signal.wakeup = true;
				rootAINode.SendSignal(signal);


				// The static updated array is replaced before each tick, with one slot more than
				// allNodes holds.
				AINode.updated = new bool[allNodes.Count + 1];

				rootAINode._update( 50 );
				deltaTime -= 0.05f;


			}
		}



	}
}
