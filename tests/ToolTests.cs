using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Tilemaps, level layers, paths, tweens and the expansion-file download.
/// </summary>
public class ToolTests
{
	// A 4x4 texture of four 2x2 tiles, pixel (x, y) coloured (x/4, y/4); a 3x4 layer in chunks
	// chunkWidth wide and 2 high.
	static TilemapLayer Tilemap(out Tileset set, int chunkWidth = 2)
	{
		Play.NewRun();
		Tileset s = null;
		TilemapLayer layer = null;
		Engine.Build(() => {
			s = Scenes.Obj("Tileset", null, Vector3.zero, typeof(Tileset)).GetComponent<Tileset>();
			s.texture = new Texture2D(4, 4);
			for (int y = 0; y < 4; y++)
				for (int x = 0; x < 4; x++) s.texture.SetPixel(x, y, new Color(x / 4f, y / 4f, 0, 1));
			s.tileWidth = s.tileHeight = 2;
			s.preferredTileMargin = 1;
			Tilemap map = Scenes.Obj("Tilemap", null, Vector3.zero, typeof(Tilemap)).GetComponent<Tilemap>();
			map.tileset = s;
			map.chunkWidth = chunkWidth;
			map.chunkHeight = 2;
			layer = Scenes.Obj("Layer", map.transform, Vector3.zero, typeof(TilemapLayer)).GetComponent<TilemapLayer>();
			layer.tilemap = map;
			map.layers = new[] { layer };
			layer.SetMapSize(3, 4);
			Scenes.Obj("Chunk 7-0", layer.transform, Vector3.zero);
			Scenes.Obj("Rock", layer.transform, Vector3.zero);
		});
		set = s;
		set.ParseTexture();
		layer.SetTile(0, 0, 1);
		layer.SetTile(2, 3, 2, 5);
		layer.SetTile(1, 2, 4);
		layer.SetNoCollider(1, 2, true);
		layer.SetTile(3, 0, 3);
		layer.SetTile(-1, 0, 3);
		layer.SetNoCollider(0, 4, true);
		layer.tilemap.GenerateMesh();
		return layer;
	}

	// The texture pixel inside the quad's corner k (0 bottom left, 3 top right).
	static Color Under(Texture2D t, Mesh m, int k)
	{
		Vector2 uv = m.uv[k];
		int d = k == 3 ? 1 : 0;
		return t.GetPixel(Mathf.RoundToInt(uv.x * t.width) - d, Mathf.RoundToInt(uv.y * t.height) - d);
	}

	[Fact]
	public void TilemapLayerMeshesEachChunkAndKeepsOneChildPerChunk()
	{
		Tileset set;
		TilemapLayer layer = Tilemap(out set);
		Engine.EditStep();

		Assert.Equal(4, layer.transform.childCount);
		foreach (string name in new[] { "Chunk 0-0", "Chunk 1-0", "Chunk 0-1", "Chunk 1-1" })
			Assert.NotNull(layer.transform.Find(name));
		// Chunk row 1 holds map rows 1 and 0: tile 1 at (0, 0) is a quad from (0, 0) to (1, 1)
		// showing the texture's top left tile upright.
		ChunkComponent bottom = layer.transform.Find("Chunk 0-1").GetComponent<ChunkComponent>();
		Mesh mesh = bottom.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) }, mesh.vertices);
		Assert.Equal(set.texture.GetPixel(0, 2), Under(set.texture, mesh, 0));
		Assert.Equal(set.texture.GetPixel(1, 3), Under(set.texture, mesh, 3));
		Assert.Same(set.calcedTexture, bottom.renderer.sharedMaterial.GetTexture("_MainTex"));
		// Tile 2 at (2, 3) with its meta; nothing was stored outside the map.
		Assert.Equal(new[] { 2, 0, 0, 0 }, layer.GetChunkTiles(1, 0));
		Assert.Equal(5, layer.GetMeta(2, 3));
		Assert.Equal(new[] { 0, 0, 0, 0 }, layer.GetChunkTiles(1, 1));
		Assert.Equal(0, layer.GetTile(3, 0));
		Assert.False(layer.GetNoCollider(0, 4));

		// Collider boxes: the tile at (0, 0) is solid; the chunk holding only a no-collider tile has none.
		RaycastHit hit;
		Assert.True(Physics.Raycast(new Vector3(0.5f, 5, 0), new Vector3(0, -1, 0), out hit));
		Assert.Equal(1, hit.point.y, 3);
		Assert.Equal(bottom.transform, hit.transform);
		Assert.Equal(1, layer.GetChunk(0, 0).mesh.vertices.Length / 4);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AGapInAChunksGroundRowLetsRaysAndBodiesThrough()
	{
		Tileset set;
		TilemapLayer layer = Tilemap(out set, 3);
		layer.SetTile(2, 0, 1);
		layer.tilemap.GenerateMesh();
		Engine.EditStep();
		RaycastHit hit;
		Assert.False(Physics.Raycast(new Vector3(1.5f, 5, 0), new Vector3(0, -1, 0), out hit));
		GameObject crate = null;
		Engine.Build(() => crate = Scenes.Obj("Crate", null, new Vector3(1.5f, 3, 0), typeof(Rigidbody), typeof(BoxCollider)));
		crate.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
		Engine.StepSeconds(1);
		Assert.True(crate.transform.position.y < 0);
	}

	[Fact]
	public void FixFilteringPadsTheTilesAndDeactivateUndoesIt()
	{
		Tileset set;
		TilemapLayer layer = Tilemap(out set);
		Texture2D source = set.texture;

		set.FixFiltering();
		Texture2D padded = set.calcedTexture;
		Assert.Equal(8, padded.width);
		Assert.Equal(8, padded.height);
		// The top right tile (pixels 2-3, 2-3) sits at 5-6, 5-6; its edges are copied outward.
		Assert.Equal(source.GetPixel(2, 2), padded.GetPixel(5, 5));
		Assert.Equal(source.GetPixel(2, 2), padded.GetPixel(4, 4));
		Assert.Equal(source.GetPixel(3, 3), padded.GetPixel(7, 7));
		Assert.Equal(source.GetPixel(2, 3), padded.GetPixel(4, 6));
		Assert.Equal(source.GetPixel(3, 2), padded.GetPixel(6, 4));
		// The meshes were rebuilt with UVs inside the padding, still on the tile's own pixels.
		Mesh mesh = layer.GetChunk(0, 1).mesh;
		Assert.Equal(new Vector2(1 / 8f, 5 / 8f), mesh.uv[0]);
		Assert.Equal(source.GetPixel(0, 2), Under(padded, mesh, 0));
		Assert.Equal(source.GetPixel(1, 3), Under(padded, mesh, 3));

		set.DeactivateFixFiltering();
		Assert.Same(source, set.calcedTexture);
		Assert.Equal(0, set.tileMargin);
		Assert.Equal(new Vector2(0, 0.5f), layer.GetChunk(0, 1).mesh.uv[0]);
	}

	[Fact]
	public void LevelPlacesAndAdoptsLayersAndGroupsTagTheirChildren()
	{
		Play.Start(1);
		Level level = GameObject.Find("Level").GetComponent<Level>();
		level.depth = 20;
		level.scale = 2;
		LevelLayer far = null, gone = null;
		GameObject added = null, group = null, bush = null, rock = null, ground = null;
		Engine.Build(() => {
			far = Scenes.Obj("Far", level.transform, Vector3.zero, typeof(LevelLayer)).GetComponent<LevelLayer>();
			far.x = 3;
			far.y = 4;
			far.z = 50;
			far.scale = 150;
			gone = Scenes.Obj("Gone", level.transform, Vector3.zero, typeof(LevelLayer)).GetComponent<LevelLayer>();
			level.layers = new List<LevelLayer> { far, gone };
			added = Scenes.Obj("Added", level.transform, new Vector3(7, 7, 7));
			group = Scenes.Obj("Group", far.transform, new Vector3(5, 5, 5), typeof(LevelLayerGroup));
			bush = Scenes.Obj("Bush", group.transform, Vector3.zero);
			Sprite sprite = Scenes.Obj("Sprite", bush.transform, Vector3.zero, typeof(Sprite)).GetComponent<Sprite>();
			sprite.spriteSheet = Scenes.Obj("Sheet", null, Vector3.zero, typeof(SpriteSheet)).GetComponent<SpriteSheet>();
			sprite.spriteSheet.texture = new Texture2D(64, 64);
			sprite.spriteSheet.columns = 2;
			sprite.width = 3;
			rock = Scenes.Obj("Rock", group.transform, Vector3.zero);
			ground = Scenes.Obj("Ground", group.transform, Vector3.zero, typeof(Tilemap));
		});
		UnityEngine.Object.DestroyImmediate(gone.gameObject);

		Engine.EditStep();
		Assert.Equal(new Vector3(3, 4, 10), far.transform.localPosition);
		Assert.Equal(new Vector3(3, 3, 1), far.transform.localScale);
		Assert.Equal(new List<LevelLayer> { far, added.GetComponent<LevelLayer>() }, level.layers);
		Assert.Equal(Vector3.zero, group.transform.localPosition);
		Assert.NotNull(bush.GetComponent<LevelLayerObject>());
		Assert.Null(ground.GetComponent<LevelLayerObject>());
		// A 64x64 sheet of 2x1 tiles: a sprite 3 wide is 6 high; no sprite reads 0.
		Assert.Equal(3, bush.GetComponent<LevelLayerObject>().width);
		Assert.Equal(6, bush.GetComponent<LevelLayerObject>().height);
		Assert.Equal(0, rock.GetComponent<LevelLayerObject>().width);

		// The adopted layer is placed at the next step; 2 x 40% is floored at 1.
		added.GetComponent<LevelLayer>().scale = 40;
		Engine.EditStep();
		Assert.Equal(Vector3.zero, added.transform.localPosition);
		Assert.Equal(new Vector3(1, 1, 1), added.transform.localScale);
		Assert.Empty(Engine.errors);
	}

	static Line NewPath(params Vector3[] points)
	{
		Play.NewRun();
		Line line = null;
		Engine.Build(() => line = Scenes.Obj("Line", null, new Vector3(10, 0, 0), typeof(Line)).GetComponent<Line>());
		foreach (Vector3 p in points) line.addPoint(p, true);
		return line;
	}

	[Fact]
	public void StraightPathIsSampledAndLookedUp()
	{
		Line line = NewPath(Vector3.zero, new Vector3(2, 0, 0), new Vector3(2, 2, 0));
		LineEvent jump = ScriptableObject.CreateInstance<LineEvent>();
		jump.name = "jump";
		line.addEvent(jump);
		line.parsePoints();

		// A sample every 0.5 units in world space, each segment ending on its point.
		Assert.Equal(10, line.lineVectors.Length);
		Assert.Equal(new Vector3(11.5f, 0, 0), line.lineVectors[3]);
		Assert.Equal(new Vector3(12, 0.5f, 0), line.lineVectors[6]);
		Assert.Equal(new[] { 0, 5, 10 }, line.indices);
		Assert.Equal(4, line.Length);
		Assert.Equal(new Vector3(12, 1, 0), line.getPointAt(1.4f));
		Assert.Equal(7, line.getIndexOfPhase(1.4f));
		Assert.Equal(2.8f, line.getDistanceOfPhase(1.4f), 4);
		Assert.Equal(1.4f, line.getPhaseOf(new Vector3(12, 1, 0)), 4);
		Assert.Equal(new Vector3(11, 0, 0), line.getPointAtDistance(1));
		Assert.Same(jump, line.GetEvent("jump"));
		Assert.Null(line.GetEvent("land"));

		// At the last point (phase 2) and past the length: the end; before the start: the start.
		Assert.Equal(new Vector3(12, 2, 0), line.getPointAt(2));
		Assert.Equal(9, line.getIndexOfPhase(2));
		Assert.Equal(4, line.getDistanceOfPhase(2));
		Assert.Equal(new Vector3(12, 2, 0), line.getPointAtDistance(9));
		Assert.Equal(new Vector3(10, 0, 0), line.getPointAt(-1));
		Assert.Equal(0, line.getDistanceOfPhase(-1));
	}

	[Fact]
	public void CurvedPathsRunThroughTheirHandles()
	{
		Line line = NewPath(Vector3.zero, new Vector3(4, 0, 0));
		line.linePoints[0].bezierB = new Vector3(1, 2, 0);
		line.linePoints[1].bezierA = new Vector3(-1, 2, 0);

		// Catmull-Rom: through the point, both handles and the next point.
		line.parsePoints();
		List<Vector3> samples = new List<Vector3>(line.lineVectors);
		foreach (Vector3 p in new[] { new Vector3(10, 0, 0), new Vector3(11, 2, 0), new Vector3(13, 2, 0), new Vector3(14, 0, 0) })
			Assert.Contains(p, samples);
		Assert.Equal(new Vector3(14, 0, 0), line.getPointAt(1));

		// Bezier: the cubic from point to point with the handles as controls, evenly in t.
		line.type = 0;
		line.parsePoints();
		Vector3[] v = line.lineVectors;
		for (int j = 0; j < v.Length; j++) {
			float t = (float)j / (v.Length - 1), u = 1 - t;
			Vector3 b = new Vector3(10, 0, 0) * (u * u * u) + new Vector3(11, 2, 0) * (3 * u * u * t) + new Vector3(13, 2, 0) * (3 * u * t * t) + new Vector3(14, 0, 0) * (t * t * t);
			Assert.True(Vector3.Distance(b, v[j]) < 1e-3f, j + ": " + v[j] + " is not " + b);
		}

		// A Catmull-Rom segment too short for one step still gives real samples.
		line.type = 1;
		line.linePoints[1].position = new Vector3(0.1f, 0, 0);
		line.linePoints[0].bezierB = new Vector3(0.02f, 0.02f, 0);
		line.linePoints[1].bezierA = new Vector3(-0.02f, 0.02f, 0);
		line.parsePoints();
		Assert.DoesNotContain(line.lineVectors, s => float.IsNaN(s.x));
		Assert.Equal(new Vector3(10.1f, 0, 0), line.getPointAt(1));
	}

	[Fact]
	public void InterpolatorTweensOnceAndLoops()
	{
		Play.NewRun();
		Interpolator tween = new Interpolator();
		// 5 to -3 in 70 ms: 0.02 s frames step the phase by 2/7 and end on -3, never past it.
		tween.setTo(5, -3, 70);
		float[] once = { 5 - 16 / 7f, 5 - 32 / 7f, 5 - 48 / 7f, -3, -3 };
		for (int i = 0; i < once.Length; i++) {
			Engine.Step();
			tween.Update();
			Assert.Equal(once[i], tween.getValue(), 3);
			Assert.Equal(i >= 3, tween.endReached);
			Assert.Equal(i >= 3, tween.stopped);
		}

		// From the current value: -3 to 7 in 40 ms.
		tween.setTo(7, 40);
		Engine.Step();
		tween.Update();
		Assert.Equal(2, tween.getValue(), 3);

		// A loop wraps back toward its start and stays within 2..4.
		tween.setLoopTo(2, 4, 70);
		float[] loop = { 2 + 4 / 7f, 2 + 8 / 7f, 2 + 12 / 7f, 2 + 2 / 7f, 2 + 6 / 7f };
		for (int i = 0; i < loop.Length; i++) {
			Engine.Step();
			tween.Update();
			Assert.Equal(loop[i], tween.getValue(), 3);
			Assert.Equal(i == 3, tween.endReached);
		}
		Assert.False(tween.stopped);

		// A time of 0 holds the value.
		tween.setTo(0, 5, 0);
		Engine.Step();
		tween.Update();
		Assert.Equal(2 + 6 / 7f, tween.getValue(), 3);
	}

	[Fact]
	public void ExpansionFileIsAwaitedRequestedThenReadAndLevelOneLoads()
	{
		string folder = Path.Combine(Path.GetTempPath(), "obb-" + Guid.NewGuid());
		Play.NewRun();
		Engine.Reset();
		GooglePlayDownloader.fetchRequested = false;
		GooglePlayDownloader.expansionFolder = folder;
		Engine.AddScene("Download", () => Scenes.Obj("Download", null, Vector3.zero, typeof(DownloadObbExample)));
		Engine.AddScene("Level", () => Scenes.Obj("Level", null, Vector3.zero));
		Engine.LoadLevel(0);

		// No storage yet: it waits, asking for nothing.
		Engine.Step(3);
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(GooglePlayDownloader.fetchRequested);

		// Storage without the file: the download is requested.
		Directory.CreateDirectory(folder);
		Engine.Step(3);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(GooglePlayDownloader.fetchRequested);

		// The main expansion file arrives: it is read and level 1 is loaded.
		File.WriteAllText(Path.Combine(folder, "main.3.com.example.game.obb"), "data");
		Engine.Step(1);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("Level"));
		Assert.Empty(Engine.errors);
		Directory.Delete(folder, true);
	}
}
