using UnityEngine;

/// <summary>
/// A quad width units wide showing one tile of spriteSheet (the whole material texture without
/// one). Adds its MeshFilter and MeshRenderer if missing; rebuilds when anything shown changes.
/// </summary>
public class Sprite : MonoBehaviour {
	public SpriteSheet spriteSheet;
	public int tile;
	public float width = 1;
	public bool flipHorizontal;
	public bool flipVertical;
	public bool recalculateSize;	// rebuild at the next LateUpdate
	protected SpriteSheet builtSheet;
	protected string built;

	/// <summary>
	/// Width by the tile's aspect.
	/// </summary>
	public Vector2 currentSize {
		get {
			Texture t = spriteSheet != null ? spriteSheet.texture : renderer != null && renderer.sharedMaterial != null ? renderer.sharedMaterial.GetTexture("_MainTex") : null;
			float a = t == null ? 1 : (float)t.height / t.width;
			if (spriteSheet != null) a = a * spriteSheet.columns / spriteSheet.rows;
			return new Vector2(width, width * a);
		}
	}

	protected string key {
		get { return tile + " " + width + flipHorizontal + flipVertical; }
	}

	void Awake () {
		CreateNewMesh();
	}

	void LateUpdate () {
		if (recalculateSize || spriteSheet != builtSheet || built != key) CreateNewMesh();
	}

	public void SetSpriteSheet (SpriteSheet sheet) {
		spriteSheet = sheet;
		CreateNewMesh();
	}

	public void CreateNewMesh () {
		MeshFilter f = GetComponent<MeshFilter>();
		if (f == null) f = gameObject.AddComponent<MeshFilter>();
		if (renderer == null) gameObject.AddComponent<MeshRenderer>();
		// A new sheet gives this renderer its own material with the sheet's texture.
		if (spriteSheet != null && spriteSheet != builtSheet) {
			if (renderer.sharedMaterial == null) renderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
			renderer.material.SetTexture("_MainTex", spriteSheet.texture);
		}
		builtSheet = spriteSheet;
		built = key;
		recalculateSize = false;

		float u0 = 0, u1 = 1, v0 = 0, v1 = 1;
		if (spriteSheet != null) {
			int c = spriteSheet.columns, r = spriteSheet.rows, t = tile % (c * r);
			u0 = (float)(t % c) / c;
			u1 = u0 + 1f / c;
			v1 = 1 - (float)(t / c) / r;
			v0 = v1 - 1f / r;
		}
		float swap;
		if (flipHorizontal) {
			swap = u0;
			u0 = u1;
			u1 = swap;
		}
		if (flipVertical) {
			swap = v0;
			v0 = v1;
			v1 = swap;
		}
		Vector2 s = currentSize * 0.5f;
		Mesh m = new Mesh();
		m.vertices = new Vector3[] { new Vector3(-s.x, -s.y), new Vector3(s.x, -s.y), new Vector3(-s.x, s.y), new Vector3(s.x, s.y) };
		m.uv = new Vector2[] { new Vector2(u0, v0), new Vector2(u1, v0), new Vector2(u0, v1), new Vector2(u1, v1) };
		m.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		f.mesh = m;
	}
}
