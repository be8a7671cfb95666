using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A chunkWidth x chunkHeight block of a TilemapLayer with its render and collider meshes. Tile id
/// n > 0 shows tileset.tiles[n - 1]; 0 is empty.
/// </summary>
[System.Serializable]
public class Chunk {
	public int x;
	public int y;
	public TilemapLayer layer;
	public Mesh mesh;			// a quad per tile
	public Mesh colliderMesh;	// a box per solid tile
	public bool dirty = true;	// changed since CleanDirt

	static int[] quad = { 0, 2, 1, 2, 3, 1 };
	static int[] box = { 0, 2, 1, 2, 3, 1, 4, 5, 6, 6, 5, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7 };

	public Chunk (int x, int y, TilemapLayer layer) {
		this.x = x;
		this.y = y;
		this.layer = layer;
	}

	// Bottom left front of tile i of GetChunkTiles: rows count down from the chunk's top.
	Vector3 Corner (int i) {
		Tilemap map = layer.tilemap;
		return new Vector3((x * map.chunkWidth + i % map.chunkWidth) * map.tileSize.x, (layer.mapHeight - 1 - y * map.chunkHeight - i / map.chunkWidth) * map.tileSize.y, layer.offsetZ);
	}

	static Mesh Build (List<Vector3> v, List<int> t) {
		Mesh m = new Mesh();
		m.vertices = v.ToArray();
		m.triangles = t.ToArray();
		return m;
	}

	public void GenerateMesh () {
		Tilemap map = layer.tilemap;
		List<Tile> tiles = map.tileset.tiles;
		int[] ids = layer.GetChunkTiles(x, y);
		List<Vector3> v = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> t = new List<int>();
		for (int i = 0; i < ids.Length; i++) {
			if (ids[i] < 1 || ids[i] > tiles.Count) continue;
			Tile tile = tiles[ids[i] - 1];
			foreach (int k in quad) t.Add(v.Count + k);
			for (int c = 0; c < 4; c++) v.Add(Corner(i) + new Vector3((c & 1) * map.tileSize.x, (c >> 1) * map.tileSize.y));
			// getY1 is the tile's lower v, so UV11/UV21 go on the bottom corners: the tile shows upright.
			uv.Add(tile.getUV11());
			uv.Add(tile.getUV21());
			uv.Add(tile.getUV12());
			uv.Add(tile.getUV22());
		}
		mesh = Build(v, t);
		mesh.uv = uv.ToArray();
		dirty = true;
	}

	public void GenerateColliderMesh () {
		Tilemap map = layer.tilemap;
		int[] ids = layer.GetChunkTiles(x, y);
		bool[] no = layer.GetChunkNoCollider(x, y);
		List<Vector3> v = new List<Vector3>();
		List<int> t = new List<int>();
		for (int i = 0; i < ids.Length; i++) {
			if (ids[i] == 0 || no[i] || !layer.createCollider) continue;
			foreach (int k in box) t.Add(v.Count + k);
			// colliderWidth deep, centred on the layer's z.
			for (int c = 0; c < 8; c++) v.Add(Corner(i) + new Vector3((c & 1) * map.tileSize.x, (c >> 1 & 1) * map.tileSize.y, ((c >> 2) - 0.5f) * map.colliderWidth));
		}
		colliderMesh = Build(v, t);
		dirty = true;
	}

	public void CleanDirt () {
		dirty = false;
	}
}
