using UnityEngine;
using System.Collections.Generic;

/*
 * Maintains a collection of tiles from a single texture
 */
public class Tileset : MonoBehaviour {
	public Texture2D texture;			// the original tiles
	public int tileWidth;
	public int tileHeight;

	// Lines to draw to debug tile margin
	public List<int> hLines = new List<int>();	// horizontal
	public List<int> vLines = new List<int>();	// vertical

	// The tile texture might have been manipulated (the filtering will be different than between the collider and the sprite, there could be a line of pixels between a platform and its collider like in Liero) to fix this, we may change the tile size and number, and we have to recalculate the UV, for simplicity we will do this at the same time we set the collider shapes so its impact on performance isn't great (and doesn't change when running the game)
	public int calcedTileWidth;
	public int calcedTileHeight;
	public Texture2D calcedTexture;		// Edited texture
	public List<Tile> tiles;
	public List<MultiTile> multiTiles;	// Auto correct multi-tiles

	public int preferredTileMargin = 5;
	public int tileMargin = 0;
	public int currentMeta = 1;			// Brush size

	public Texture2D originalTexture;

	// Cached material for tiles
	public Material _material;

	public Material material {
		get {
			if (_material == null) {
				_material = new Material(Shader.Find("Unlit/Transparent"));
			}
			// Reassigns the texture whenever calcedTexture changes, e.g. after FixFiltering or
			// DeactivateFixFiltering.
			if (_material.GetTexture("_MainTex") != calcedTexture) {
				_material.SetTexture("_MainTex", calcedTexture);
			}
			return _material;
		}
	}

	
	public void ImportTexture () {
		// Padding is only rebuilt when a margin was already active.
		if (tileMargin > 0) {
			FixFiltering();
		}
	}

	/*
	 * Calculate texture alterations and related tile info
	 */
	public void ParseTexture () {
		tiles = new List<Tile>();
		multiTiles = new List<MultiTile>();
		calcedTileWidth = tileWidth;
		calcedTileHeight = tileHeight;
		calcedTexture = texture;
		originalTexture = texture;

		// Create tiles from texture
		for (int y = 0; y < Mathf.Floor(texture.height / calcedTileHeight); y++) {
			for (int x = 0; x < Mathf.Floor(texture.width / calcedTileWidth); x++) {
				tiles.Add(new Tile(this, x, y));
			}
		}

		// Recalculate texture coords
		updateTilemaps();
	}
	public void ParseTextureKeepTiles () {
		calcedTileWidth = tileWidth;
		calcedTileHeight = tileHeight;
		calcedTexture = texture;
		originalTexture = texture;
		// Keeps the existing tile list but drops any padding, so UVs are recomputed for the
		// unpadded texture.
		tileMargin = 0;

		// Recalculate texture coords
		updateTilemaps();
	}

	public void FixFiltering () {
		// Keeps the unpadded source so padding can be removed again and is never applied on top of
		// an already padded texture.
		if (originalTexture == null) {
			originalTexture = calcedTexture;
		}

		tileMargin = preferredTileMargin;

		int tiledWidth = Mathf.FloorToInt((float)originalTexture.width / calcedTileWidth);
		int tiledHeight = Mathf.FloorToInt((float)originalTexture.height / calcedTileHeight);
		// Each tile gains a margin on both sides, e.g. 16-pixel tiles with a margin of 5 become
		// 26-pixel cells.
		int newWidth = tiledWidth * (calcedTileWidth + preferredTileMargin * 2);
		int newHeight = tiledHeight * (calcedTileHeight + preferredTileMargin * 2);

		Texture2D newTexture = new Texture2D(newWidth, newHeight);
		for (int y = 0; y < tiledHeight; y++) {
			for (int x = 0; x < tiledWidth; x++) {
				int left = tileMargin + x * (calcedTileWidth + tileMargin * 2);
				int right = left + calcedTileWidth;
				int top = tileMargin + y * (calcedTileHeight + tileMargin * 2);
				int bottom = top + calcedTileHeight;
				// Edge rows, columns and corners are copied outward into the margin so bilinear
				// filtering samples the tile's own edge colours instead of a neighbour's.
				Color[] leftColumnPixels = originalTexture.GetPixels(x * calcedTileWidth, (y * calcedTileHeight), 1, calcedTileHeight);
				Color[] rightColumnPixels = originalTexture.GetPixels(x * calcedTileWidth + calcedTileWidth - 1, (y * calcedTileHeight), 1, calcedTileHeight);
				Color[] topRowPixels = originalTexture.GetPixels(x * calcedTileWidth, (y * calcedTileHeight), calcedTileWidth, 1);
				Color[] bottomRowPixels = originalTexture.GetPixels(x * calcedTileWidth, (y * calcedTileHeight) + calcedTileHeight - 1, calcedTileWidth, 1);
				Color[] centerPixels = originalTexture.GetPixels(x * calcedTileWidth, (y * calcedTileHeight), calcedTileWidth, calcedTileHeight);
				Color topLeft = originalTexture.GetPixel(x * calcedTileWidth, (y * calcedTileHeight));
				Color topRight = originalTexture.GetPixel((x * calcedTileWidth) + calcedTileWidth - 1, (y * calcedTileHeight));
				Color bottomLeft = originalTexture.GetPixel(x * calcedTileWidth, (y * calcedTileHeight) + calcedTileHeight - 1);
				Color bottomRight = originalTexture.GetPixel((x * calcedTileWidth) + calcedTileWidth - 1, (y * calcedTileHeight) + calcedTileHeight - 1);
				for (int yy = 0; yy < tileMargin; yy++) {
					for (int xx = 0; xx < tileMargin; xx++) {
						newTexture.SetPixel(left - 1 - xx, top - ( 1 + yy), topLeft);
						newTexture.SetPixel(right + xx, top - ( 1 + yy), topRight);
						newTexture.SetPixel(left - 1 - xx, bottom + yy, bottomLeft);
						newTexture.SetPixel(right + xx, bottom + yy, bottomRight);
					}
					newTexture.SetPixels(left - ( 1 + yy), top, 1, calcedTileHeight,  leftColumnPixels);
					newTexture.SetPixels(right + yy, top, 1, calcedTileHeight,  rightColumnPixels);
					newTexture.SetPixels(left, top - ( 1 + yy), calcedTileWidth, 1, topRowPixels);
					newTexture.SetPixels(left, bottom + yy, calcedTileWidth, 1, bottomRowPixels);
				}
				newTexture.SetPixels(left, top, calcedTileWidth, calcedTileHeight, centerPixels);
			}
		}
		// SetPixel changes are not uploaded to the GPU until Apply is called.
		newTexture.Apply();

		calcedTexture = newTexture;

		updateTilemaps();
	}

	protected void updateTilemaps () {
		// Every Tilemap using this tileset is rebuilt so its UVs match the new texture layout.
		foreach (Tilemap tilemap in GameObject.FindObjectsOfType(typeof(Tilemap))) {
			if (tilemap.tileset == this) {
				tilemap.GenerateMesh();
			}
		}
	}

	public void DeactivateFixFiltering () {
		calcedTexture = originalTexture;
		tileMargin = 0;
		updateTilemaps();
	}

	public void RemoveTexture () {
		// Clears the tile list too, so ParseTexture must run again before tiles are used.
		calcedTexture = null;
		calcedTileWidth = 0;
		calcedTileHeight = 0;
		tiles = null;
	}
}
