using UnityEngine;

/**
 * Auto-creates a tilemap from a array of tile IDs. Individual orientation can be applied with the meta array.
 */
[ExecuteInEditMode]
public class Tilemap: MonoBehaviour {
	public Tileset tileset; // The tileset represented in this tilemap
	// Layout of tilemap
	//
	// Index is (y * numChunksW + x) * chunkWidth * chunkHeight + ty * chunkWidth + tx
	public int[] tiles;
	public int[] meta;
	public int numChunksW;
	public int numChunksH;
	public int mapWidth;
	public int mapHeight;

	public TilemapLayer[] layers;

	public int chunkWidth = 16;  // Width of each tilemap chunk
	public int chunkHeight = 16;  // Height of each tilemap chunk
	public Vector2 tileSize = new Vector2 (1f, 1f);  // World size of each tile
	public float layerZ = 1f;
	public float colliderWidth = 1f; // Width/depth of collider box

	/// <summary>
	/// Start is called on the frame when a script is enabled just before
	/// any of the Update methods is called the first time.
	/// </summary>
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void GenerateMesh()
    {
		// layers must be assigned and hold no null entries, or this throws.
		for (int i = 0; i < layers.Length; i++)
        {
			layers[i].GenerateMesh();
        }
    }

	public void RemapMesh()
    {
		for (int i = 0; i < layers.Length; i++)
		{
			layers[i].RemapMesh();
		}
	}
}
