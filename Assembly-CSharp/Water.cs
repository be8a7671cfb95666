/*
 * Simulates a rippling surface as a row of quads in a mesh. GenerateNewMesh builds the quads and
 * resets every wave point to zero. FixedUpdate, which Update also calls outside play mode,
 * rebuilds the mesh whenever the settings change. It then steps a spring model over the interior
 * points, moves the top vertices, and drives the two end points with a sine and a cosine.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Water : MonoBehaviour {

	public int xPoints = 20;
	public float width = 10.0f;
	public float height = 10.0f;
	public float maxWaveHeight = 1.0f;
	public float minWaveHeight = 0.2f;

	public float damping = 0.98f;
	public float relaxing = 0.95f;
	public float uvPer = 0.2f;
	public float springBaseline = 0.005f;

	public float spring = 0.005f;
	
	// temp stuff
	protected float currentUVPer = 0.0f;
	protected int currentXPoints = 0;
	protected float currentWidth = 0.0f;
	protected float currentHeight = 0.0f;
	protected Vector3[] vectors;
	protected float phase = 0.0f;

	protected class WavePoint {
		public float y;
		public float velocity;
	}

	protected WavePoint[] wavePoints;
	protected Mesh mesh;
	
	private void GenerateNewMesh () {
		if( mesh != null ) {
			mesh.Clear();
		} else {
			mesh = new Mesh();
		}
		
		wavePoints = new WavePoint[xPoints];
		vectors = new Vector3[xPoints*4];
		int[] indices = new int[xPoints*2*3];
		Vector2[] meshUVs = new Vector2[xPoints*4];
		for(int i=0; i<xPoints; i++){
			wavePoints[i] = new WavePoint();
		}
		for(int i=0;i<xPoints-1;i++){
			// With the defaults of 20 points over a width of 10, each quad is 0.5 wide. Top
			// vertices sit at height plus the point's y, and bottom vertices sit at zero.
			vectors[i*4] = new Vector3(width*(i/(float)xPoints), height + wavePoints[i].y, 0.0f );
			vectors[i*4+1] = new Vector3(width*((i+1)/(float)xPoints), height + wavePoints[i+1].y, 0.0f );
			vectors[i*4+2] = new Vector3(width*(i/(float)xPoints), 0.0f, 0.0f );
			vectors[i*4+3] = new Vector3(width*((i+1)/(float)xPoints), 0.0f, 0.0f );
			// u advances uvPer for each quad, so with 0.2 the texture repeats every five quads. v
			// runs from 0 at the top to 1 at the bottom.
			meshUVs[i*4] = new Vector2( i*uvPer, 0.0f );
			meshUVs[i*4+1] = new Vector2( (i+1)*uvPer, 0.0f );
			meshUVs[i*4+2] = new Vector2( i*uvPer, 1.0f );
			meshUVs[i*4+3] = new Vector2( (i+1)*uvPer, 1.0f );
			// Each quad is two triangles: top-left, top-right, bottom-left; then bottom-right,
			// bottom-left, top-right.
			indices[i*6] = i*4;
			indices[i*6+1] = i*4+1;
			indices[i*6+2] = i*4+2;
			indices[i*6+3] = i*4+3;
			indices[i*6+4] = i*4+2;
			indices[i*6+5] = i*4+1;
		}
		
		mesh.vertices = vectors;
		mesh.uv = meshUVs;
		mesh.triangles = indices;
		GetComponent<MeshFilter>().mesh = mesh;
		
	}

	void Update () {
		if (!Application.isPlaying) {
			// FixedUpdate is not called outside play mode, so Update drives the simulation in the
			// editor.
			FixedUpdate();
		}
	}
	
	void FixedUpdate () {
		
		// for motion
		phase += Time.deltaTime * 1.5f;

		// A rebuild zeroes all wave heights and velocities.
		if (wavePoints == null || wavePoints.Length != xPoints || xPoints != currentXPoints || width != currentWidth || height != currentHeight || currentUVPer != uvPer) {
			GenerateNewMesh();
			currentXPoints = xPoints;
			currentWidth = width;
			currentHeight = height;
			currentUVPer = uvPer;
		}

		float leftDelta, rightDelta;
		
		// Each point is pulled toward its neighbours and toward zero. For example, with neighbours
		// at 1 and 0, itself at 0 and spring 0.005, delta is 0.005.
		for (int i = 1; i < wavePoints.Length-1; i++) {
			leftDelta = spring * (wavePoints[i-1].y - wavePoints[i].y);
			rightDelta = spring * (wavePoints[i+1].y - wavePoints[i].y);
			float delta = leftDelta + rightDelta + springBaseline * (0 - wavePoints[i].y);
			wavePoints[i].velocity += delta * damping;
		}

		// Heights change only after all velocities are computed, so every velocity uses the
		// previous step's heights.
		for (int i = 1; i < wavePoints.Length-1; i++) {
			wavePoints[i].y += wavePoints[i].velocity;
			wavePoints[i].y *= relaxing;
		}
		
		for( int i=0;i<wavePoints.Length-1;i++){
			vectors[i*4] = new Vector3(width*(i/(float)xPoints), height + wavePoints[i].y );
			vectors[i*4+1] = new Vector3(width*((i+1)/(float)xPoints), height + wavePoints[i+1].y );
		}

		// The ends are set after the vertices are written, so they appear on the next step. The
		// cosine keeps the right end a quarter cycle from the left.
		wavePoints[0].y = Mathf.Sin(phase) * 2;
		wavePoints[xPoints-1].y = Mathf.Cos(phase) * 2;
		
		mesh.vertices = vectors;
		GetComponent<MeshFilter>().mesh = mesh;
		
	}
}
