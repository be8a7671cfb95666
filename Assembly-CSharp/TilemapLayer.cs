using UnityEngine;

[ExecuteInEditMode]
public class TilemapLayer : MonoBehaviour {

	// Map data
	public Tilemap tilemap;

	public int[] tiles;				// Store tiles for the map
	public int[] meta;				// Metadata for each tile
	public bool[] noCollider;		// Store if we don't want to create a collider for a specific tile

	public int mapWidth;			// Number of tiles wide
	public int mapHeight;			// Number of tiles high

	// Offset for map (if we want different tilemaps to be interlocking)
	public int offsetX;
	public int offsetY;

	// Track the top y-value for a given x
	public int firstY;

	// The z-order for the mesh
	public float offsetZ = 0;

	public bool createCollider = true;

	// Cached chunk data
	public Chunk[] chunks;
	public int numChunksW;
	public int numChunksH;

	// Store mapping back to GameObject
	protected GameObject[] objectMap;

	// Flag to indicate not to update the mesh (only to update if new chunks added or tiles change)
	protected bool updateMesh = true;

	/*
	 * TILE DATA RETRIEVAL
	 */

	public void SetMapSize (int width, int height) {
		// Resizing replaces all three arrays, so every tile, meta and collider flag is reset to
		// zero/false; callers must refill them afterwards.
		this.tiles = new int[width * height];
		this.meta = new int[width * height];
		this.noCollider = new bool[width * height];

		this.mapWidth = width;
		this.mapHeight = height;
	}

	public void SetTile (int x, int y, int tile, int meta) {
		// Out-of-range coordinates are silently ignored rather than throwing.
		if (x >= 0 && x < mapWidth && y >= 0 && y < mapHeight) {
			this.tiles[GetKey(x, y)] = tile;
			this.meta[GetKey(x, y)] = meta;
		}
	}

	public void SetTile (int x, int y, int tile) {
		if (x >= 0 && x < mapWidth && y >= 0 && y < mapHeight) {
			this.tiles[GetKey(x, y)] = tile;
		}
	}

	public void SetTileMeta (int x, int y, int meta) {
		if (x >= 0 && x < mapWidth && y >= 0 && y < mapHeight) {
			this.meta[GetKey(x, y)] = meta;
		}
	}

	public void SetNoCollider (int x, int y, bool noCollider) {
		if (x >= 0 && x < mapWidth && y >= 0 && y < mapHeight) {
			this.noCollider[GetKey(x, y)] = noCollider;
		}
	}

	public int GetTile (int x, int y) {
		// Lazily reallocates when the array is missing or shorter than width*height (e.g. after a
		// serialized resize), which wipes any stored tiles.
		if (tiles == null || tiles.Length < mapWidth * mapHeight) {
			tiles = new int[mapWidth * mapHeight];
		}
		if (x >= 0 && x < mapWidth && y >= 0 && y < mapHeight) {
			return tiles[GetKey(x, y)];
		}
		// Anything outside the map reads as tile 0, so chunks that overhang the map edge see empty
		// tiles.
		return 0;
	}

	public int GetMeta (int x, int y) {
		if (meta == null || meta.Length < mapWidth * mapHeight) {
			meta = new int[mapWidth * mapHeight];
		}
		if (x >= 0 && x < mapWidth && y >= 0 && y < mapHeight) {
			return meta[GetKey(x, y)];
		}
		return 0;
	}

	public bool GetNoCollider (int x, int y) {
		if (noCollider == null || noCollider.Length < mapWidth * mapHeight) {
			noCollider = new bool[mapWidth * mapHeight];
		}
		if (x >= 0 && x < mapWidth && y >= 0 && y < mapHeight) {
			return noCollider[GetKey(x, y)];
		}
		return false;
	}

	
	/* 
	 * Create / update map mesh
	 */
	public void GenerateMesh () {
		// Chunk counts round up, e.g. a 50-wide map with 16-wide chunks gives 4 chunks, the last
		// covering x 48..63.
		numChunksW = (int)Mathf.Ceil((float)mapWidth / tilemap.chunkWidth);
		numChunksH = (int)Mathf.Ceil((float)mapHeight / tilemap.chunkHeight);

		chunks = new Chunk[numChunksW * numChunksH];

		// Generate render meshes
		for (int x = 0; x < numChunksW; x++) {
			for (int y = 0; y < numChunksH; y++) {
				Chunk newChunk = new Chunk(x, y, this);
				SetChunk(x, y, newChunk);
				newChunk.GenerateMesh();
			}
		}

		// Generate collider meshes (we need all renderers to exist first)
		for (int x = 0; x < numChunksW; x++) {
			for (int y = 0; y < numChunksH; y++) {
				GetChunk(x, y).GenerateColliderMesh();
			}
		}

		// Clean changed flags from chunks (done setting up first time)
		for (int x = 0; x < numChunksW; x++) {
			for (int y = 0; y < numChunksH; y++) {
				GetChunk(x, y).CleanDirt();
			}
		}

		transform.localPosition = new Vector3(0, 0, 0);

		// Flag to update meshes
		updateMesh = true;
	}

	/*
	 * Change number of points
	 */
	public void RemapMesh () {
		updateMesh = true;
	}

	/*
	 * Arrays of tiles
	 */
	public int[] GetChunkTiles (int x, int y) {
		int left = x * tilemap.chunkWidth;
		// Chunk rows are counted down from the top of the map, so chunk y = 0 starts at row
		// mapHeight - 1 and tile yy reads row top - yy.
		int top = mapHeight - 1 - y * tilemap.chunkHeight; // for clarity
		int right = left + tilemap.chunkWidth; // for clarity
		int bottom = top - tilemap.chunkHeight; // for clarity
		int[] tileList = new int[(tilemap.chunkWidth) * (tilemap.chunkHeight)];
		for (int xx = 0; xx < tilemap.chunkWidth; xx++) {
			for (int yy = 0; yy < tilemap.chunkHeight; yy++) {
				tileList[GetChunkTileKey(xx, yy)] = GetTile(left + xx, top - yy);
			}
		}
		return tileList;
	}
	public bool[] GetChunkNoCollider (int x, int y) {
		int left = x * tilemap.chunkWidth;
		int top = mapHeight - 1 - y * tilemap.chunkHeight; // for clarity
		int right = left + tilemap.chunkWidth; // for clarity
		int bottom = top - tilemap.chunkHeight; // for clarity
		bool[] tileList = new bool[(tilemap.chunkWidth) * (tilemap.chunkHeight)];
		for (int xx = 0; xx < tilemap.chunkWidth; xx++) {
			for (int yy = 0; yy < tilemap.chunkHeight; yy++) {
				tileList[GetChunkTileKey(xx, yy)] = GetNoCollider(left + xx, top - yy);
			}
		}
		return tileList;
	}


	/*
	 * CHUNK DATA RETRIEVAL
	 */
	
	public int GetChunkKeyAt (int x, int y) {
		// Integer division maps a tile to its chunk, e.g. tile x = 35 with 16-wide chunks is chunk
		// column 2; negative tile coordinates are not clamped.
		int mX = x / tilemap.chunkWidth;
		int mY = y / tilemap.chunkHeight;
		return GetChunkKey(mX, mY);
	}

	public Chunk GetChunkAt (int x, int y) {
		return chunks[GetChunkKeyAt(x, y)];
	}

	public int GetChunkKey (int x, int y) {
		return x + y * numChunksW;
	}

	public Chunk GetChunk (int x, int y) {
		int key = GetChunkKey(x, y);
		// Only the flat key is range-checked, so an x beyond numChunksW wraps into the next chunk
		// row instead of returning null.
		if (key < 0 || key >= chunks.Length) {
			// Chunk doesn't exist
			return null;
		} else {
			// Chunk exists, return
			return chunks[key];
		}
	}

	public void SetChunk (int x, int y, Chunk c) {
		chunks[GetChunkKey(x, y)] = c;
	}


	/*
	 * TILE DATA RETRIEVAL
	 */

	// Chunk
	public int GetChunkTileKey (int x, int y) {
		return x + y * tilemap.chunkWidth;
	}

	// Tile map
	public int GetKey (int x, int y) {
		return x + y * mapWidth;
	}

	// Update is called once per frame
	void Update () {
		// Chunk GameObjects are only managed in the editor; at play time the scene keeps whatever
		// was built.
		if (Application.isPlaying) {
			return;
		}

		int numChunks = numChunksW * numChunksH;
		if (objectMap == null || objectMap.Length != numChunks) {
			objectMap = new GameObject[numChunks];
		}

		// Cleanup destroyed chunks
		for (int i = 0; i < gameObject.transform.childCount; i++) {
			Transform child = gameObject.transform.GetChild(i);
			// Child names must be "Chunk x-y"; int.Parse throws on any other text after the
			// prefix.
			if (child.name.StartsWith("Chunk ")) {
				string remainder = child.name.Substring(6);
				int split = remainder.IndexOf("-");
				int x = int.Parse(remainder.Substring(0, split));
				int y = int.Parse(remainder.Substring(split + 1));
				// Chunks outside the current grid are removed, e.g. after the map shrinks.
				if (x < 0 || x >= numChunksW || y < 0 || y >= numChunksH) {
					// destroy
					DestroyImmediate(child.gameObject);
					// Destroying shifts the remaining children down, so the index steps back to
					// avoid skipping one.
					i--;
				}
			} else {
				// Any child not named as a chunk is destroyed too, so nothing else can be parented
				// under this layer.
				DestroyImmediate(child.gameObject);
				i--;
			}
		}

		for (int x = 0; x < numChunksW; x++) {
			for (int y = 0; y < numChunksH; y++) {
				int key = GetChunkKey(x, y);
				// Create any new chunks
				if (objectMap[key] == null) {
					// Reuses an existing child with the same name before creating one, so
					// reloading the scene does not duplicate chunks.
					Transform chunkTransform = gameObject.transform.Find("Chunk " + x + "-" + y);
					if (chunkTransform != null) {
						objectMap[key] = chunkTransform.gameObject;
					} else {
						objectMap[key] = new GameObject("Chunk " + x + "-" + y);
						objectMap[key].transform.parent = gameObject.transform;
					}

					// A newly linked object needs its mesh assigned, so this forces the mesh pass
					// below.
					updateMesh = true;
				}
				// Set new mesh
				if (updateMesh) {
					if (objectMap[key].GetComponent<ChunkComponent>() == null) {
						objectMap[key].AddComponent<ChunkComponent>();
					}

					ChunkComponent chunkComponent = objectMap[key].GetComponent<ChunkComponent>();
					if (chunkComponent != null && chunks != null && chunks[key] != null) {
						chunkComponent.SetChunk(chunks[key]);
					}
				}

				// Make sure chunk's are all in the right place
				if (objectMap[key].transform.localPosition != new Vector3(0, 0, 0)) {
					objectMap[key].transform.localPosition = new Vector3(0, 0, 0);
				}
			}
		}

		// Cleared only after every chunk has been visited this frame.
		updateMesh = false;
	}

}
