using UnityEngine;
using System.Collections.Generic;

/**
 * Represents a tile with which tilemaps are generated. Not a Beh.
 */
[System.Serializable]
public class Tile {
	public Tileset tileset;  // The tileset represented by this tile
	public int x;  // Tile x-coordinate in the tileset
	public int y;  // Tile y-coordinate in the tileset
	public List<Vector2> colliderPoints = new List<Vector2> ();  // List of points describing collider
	public List<int> colliderNormals = new List<int> ();  // List of collider normals

	/**
	 * Constructor.
	 */
	public Tile(Tileset tileset, int x, int y) {
		this.tileset = tileset;
		this.x = x;
		this.y = y;
	}

	/**
	 * Gets the top left of this tile's UVs.
	 */
	public float getX1() {
		// Each sheet cell spans the tile plus a margin on both sides, and the tile starts one
		// margin in. With width 16 and margin 1, x = 2 gives 2 * 18 + 1 = 37.
		return x * (tileset.calcedTileWidth + tileset.tileMargin * 2) + tileset.tileMargin;
	}

	/**
	 * Gets the width of this tile.
	 */
	public float getWidth() {
		return getX2 () - getX1 ();
	}

	/**
	 * Gets the height of this tile.
	 */
	public float getHeight() {
		// Y1 is Y2 plus the tile height, so this is positive and equals calcedTileHeight.
		return getY1() - getY2();
	}

	/**
	 * Gets the right of this tile's UVs.
	 */
	public float getX2() {
		return getX1 () + tileset.calcedTileWidth;
	}

	/**
	 * Gets the bottom of this tile's UVs (Unity's conception).
	 */
	public float getY2() {
		return y * (tileset.calcedTileHeight + tileset.tileMargin* 2) + tileset.tileMargin;
	}

	/**
	 * Gets the top of this tile's UVs (Unity's conception).
	 */
	public float getY1() {
		return getY2 () + tileset.calcedTileHeight;
	}

	/**
	 * Gets one of the tile's UVs- top left.
	 */
	public Vector2 getUV11() {
		// V is 1 minus the pixel fraction because pixel rows count down from the texture's top
		// edge. calcedTexture must be set before any UV is read.
		return new Vector2 (getX1 () / tileset.calcedTexture.width, 1f - getY1 () / tileset.calcedTexture.height);
	}

	/**
	 * Gets one of the tile's UVs- top right.
	 */
	public Vector2 getUV21() {
		return new Vector2 (getX2 () / tileset.calcedTexture.width, 1f - getY1 () / tileset.calcedTexture.height);
	}

	/**
	 * Gets one of the tile's UVs- bottom left.
	 */
	public Vector2 getUV12() {
		return new Vector2 (getX1 () / tileset.calcedTexture.width, 1f - getY2 () / tileset.calcedTexture.height);
	}

	/**
	 * Gets one of the tile's UVs- bottom right.
	 */
	public Vector2 getUV22() {
		return new Vector2 (getX2 () / tileset.calcedTexture.width, 1f - getY2 () / tileset.calcedTexture.height);
	}
}
