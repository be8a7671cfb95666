/*
 * Shows the banana and coin totals as "x" followed by the number on two text meshes, refreshed
 * every frame.
 */
using UnityEngine;

public class ItemCounterSCR : MonoBehaviour {
	
	public Transform BananaCount;
	public Transform CoinCount;

	public int bananas;
	public int coins;

	// Update is called once per frame
	void Update () {
		BananaCount.GetComponent<TextMesh>().text = "x" + bananas;
		CoinCount.GetComponent<TextMesh>().text = "x" + coins;
	}
}
