using UnityEngine;

/// <summary>
/// Shows a Chunk: its mesh with the tileset's material, and its collider mesh.
/// </summary>
public class ChunkComponent : MonoBehaviour {
	public Chunk chunk;

	public void SetChunk (Chunk c) {
		chunk = c;
		MeshFilter f = GetComponent<MeshFilter>();
		if (f == null) f = gameObject.AddComponent<MeshFilter>();
		f.sharedMesh = c.mesh;
		if (renderer == null) gameObject.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = c.layer.tilemap.tileset.material;
		MeshCollider m = GetComponent<MeshCollider>();
		if (m == null) m = gameObject.AddComponent<MeshCollider>();
		m.sharedMesh = c.colliderMesh;
	}
}
