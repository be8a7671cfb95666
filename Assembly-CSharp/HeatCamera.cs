/*
 * Draws the main camera's view into a screen-sized RenderTexture and shows that texture on a grid
 * mesh, which this object's own orthographic camera views. Each fixed step it shifts the grid's
 * UVs sideways so the picture wavers column by column. FixedUpdate does all the work. On its first
 * call, and whenever the screen size changes, it rebuilds the mesh through createMesh and replaces
 * the texture and material. On later calls it animates the UVs that createMesh stored. The mesh is
 * built in pixel units, so it fills the view once orthographicSize is half the screen height.
 */
using UnityEngine;

public class HeatCamera : MonoBehaviour {
	public Camera mainCamera;
	protected RenderTexture texture;
	protected Mesh mesh;
	protected Camera selfCamera;
	protected MeshFilter meshFilter;
	/// <summary>
	/// Grid cells across and down; the mesh has (vertsX+1)*(vertsY+1) vertices, so 10 by 10 gives
	/// 121.
	/// </summary>
	public int vertsX = 10;
	public int vertsY = 10;
	protected Material mat;
	protected Vector2[] uvs;
	protected float phase = 0;
	/// <summary>
	/// One entry per cell column, refilled on every createMesh: wave amplitude in UV units, current
	/// angle, and angular speed.
	/// </summary>
	protected float[] xOffsets;
	protected float[] phases;
	protected float[] speeds;
	// Use this for initialization
	void Start () {
		selfCamera = GetComponent<Camera>();
		transform.position = new Vector3(-10000, -10000, -20);
		selfCamera.orthographic = true;
		meshFilter = GetComponent<MeshFilter>();
	
	}
	
	void createMesh() {
		if(mesh != null) {
			mesh.Clear();
		}else {
			mesh = new Mesh();
		}
		Vector3[] verts = new Vector3[(vertsX+1) * (vertsY+1)];
		// Sized with the same vertsX+1 stride used for ti below; slots for the extra column and
		// row are never written and stay 0.
		int[] triangles = new int[(vertsX+1) * (vertsY+1) * 2 * 3];
		uvs = new Vector2[(vertsX+1) * (vertsY+1)];
		float width = Screen.width;
		float height = Screen.height;
		
		// Example: an 800x600 screen with 10x10 cells gives 80x60 pixel cells spanning (-400,-300)
		// to (400,300), centred on this object.
		float vWidth = width/vertsX;
		float vHeight = height/vertsY;
		float xZero = width/-2;
		float yZero = height/-2;
		xOffsets = new float[vertsX];
		speeds = new float[vertsX];
		phases = new float[vertsX];
		for(int x=0; x<vertsX; x++) {
			// Random.value lies in 0..1, so the amplitude is 0.00125..0.00375 of the texture
			// width, about 1 to 3 pixels on an 800-wide screen.
			xOffsets[x] = (Random.value + 0.5f)/400;
			
			phases[x] = Random.value;
			speeds[x] = 3 + Random.value*2;
		
			for(int y=0; y<vertsY; y++) {
				// Corners of cell (x,y): lower-left, lower-right, upper-left, upper-right;
				// neighbouring cells rewrite shared vertices with identical values.
				int i = y*(vertsX+1)+x;
				int ri = y*(vertsX+1)+(x+1);
				int o = (y+1)*(vertsX+1)+x;
				int ro = (y+1)*(vertsX+1)+(x+1);
				verts[i] = new Vector3(xZero + x*vWidth, yZero + y*vHeight, 5);
				verts[ri] =  new Vector3(xZero + (x+1)*vWidth, yZero + y*vHeight, 5);
				verts[o] = new Vector3(xZero + x*vWidth, yZero + (y+1)*vHeight, 5);
				verts[ro] =  new Vector3(xZero + (x+1)*vWidth, yZero + (y+1)*vHeight, 5);
				uvs[i] = new Vector2((float)x/vertsX,  (float)y/vertsY);
				uvs[ri] = new Vector2((x+1.0f)/vertsX, (float)y/vertsY);
				uvs[o]   = new Vector2((float)x/vertsX,  (y+1.0f)/vertsY);
				uvs[ro]  = new Vector2((x+1.0f)/vertsX, (y+1.0f)/vertsY);
				// Six slots per cell, filled back to front, giving triangles (o, ri, i) and (ri,
				// o, ro).
				int ti = (x+(y*(vertsX+1)))*2*3;
				triangles[ti+2] = i;
				triangles[ti+1] = ri;
				triangles[ti] = o;
				triangles[ti+5] = ro;
				triangles[ti+4] = o;
				triangles[ti+3] = ri;
			}
		}
		// Vertices go in before triangles because Unity rejects triangle indices beyond the
		// current vertex count.
		mesh.vertices = verts;
		mesh.triangles = triangles;
		mesh.uv = uvs;
		meshFilter.mesh = mesh;
	}
	
	void FixedUpdate () {
		// uvs stays null until createMesh runs further down on the first call, so the first step
		// only builds.
		if(uvs != null) {
			for(int x=0; x<vertsX; x++) {
				phases[x] += speeds[x]*Time.deltaTime;
				for(int y=0; y<vertsY; y++) {
					// Only each cell's lower-left UV moves, so the right column and top row keep
					// their createMesh values. The y/2 and x/2 terms make the offset change along
					// each column.
					uvs[y*(vertsX+1)+x] = new Vector2((float)x/vertsX + Mathf.Cos(phases[x]+y/2f+x/2f)*xOffsets[x], (float)y/vertsY);
				}
			}
			mesh.uv = uvs;
				
		}
		// Integer half of the screen height makes one world unit equal one pixel, matching the
		// pixel-sized mesh.
		selfCamera.orthographicSize = Screen.height/2;
		if(texture == null || texture.width != Screen.width || texture.height != Screen.height) {
			if(texture != null) {
				// The old texture and material are freed before new ones replace them on a resize.
				texture.Release();
				Destroy(texture);
				Destroy(mat);
			}
			createMesh();
			texture = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.Default);
			// From here on the main camera renders into the texture instead of the screen.
			mainCamera.targetTexture = texture;
			mat = new Material(Shader.Find("Unlit/Texture"));
			mat.SetTexture("_MainTex", texture );
			renderer.material = mat;
		}
	
	}
}
