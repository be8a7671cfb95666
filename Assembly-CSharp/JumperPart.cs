using UnityEngine;

public class JumperPart : MonoBehaviour {
	
	public static int JUMPER = 0;
	public static int AIRSHIP = 1;
	public static int WORM = 2;
	public static int DUNKWART = 3;
	public static int VANICE = 4;
	
	protected Vector3 velocity; // awesome bounce acceleration visual...
	protected float lifeTime; // life time before death...
	public int mode; // mode (for Doom jumpers, aka Dunkwart/vanice)
	
	public void ChangeMode(int mode){ // pick a random tile for the given boss type...
		// If no mode matches, the array stays empty and indexing it below throws.
		int[] ourTiles = new int[0];
		if(mode == JUMPER){
			ourTiles = new int[] {4, 5, 8, 9, 10, 11};
		}
		if(mode == AIRSHIP){
			ourTiles = new int[] {0, 1, 2, 8, 9, 12};
		}
		if(mode == WORM){
			ourTiles = new int[] {6, 7};
		}
		if(mode == DUNKWART){
			ourTiles = new int[] {0, 2, 3, 8, 9, 12};
		}
		if(mode == VANICE){
			ourTiles = new int[] {0, 1, 2, 4, 5, 8, 9, 12};
		}
		
		// Random.value can return exactly 1, which would index past the end, so the index is
		// clamped to the last entry.
		int index = (int)(Random.value * ourTiles.Length);
		if(index >= ourTiles.Length)
			index = ourTiles.Length-1;
		
		GetComponent<Sprite>().tile = ourTiles[index];
		// Sets the width to a random value from 0.02 up to 0.22.
		GetComponent<Sprite>().width = (Random.value + 0.1f) * 0.2f;
	}
	// Use this for initialization
	void Start () {
		// Launch speed is -2.5 to 2.5 horizontally and 5 to 15 upward.
		velocity = new Vector3((Random.value - 0.5f) * 5f, 
			(Random.value + 0.5f) * 10f, 0f);
	}
	
	void FixedUpdate(){
		transform.position += velocity * Time.deltaTime;
		// Uses the same 20 units/s² gravity as the jumping boss.
		velocity.y -= 20f * Time.deltaTime; // world effects...
		
		lifeTime += Time.deltaTime; // destroy at life time reached...
		if(lifeTime > 2f){
			Destroy(this.gameObject);
		}
	}
}
