using UnityEngine;
using System;

[System.Serializable]
public class KG_AnimatedTextureExt : MonoBehaviour
{
public int colCount = 4;
public int rowCount = 4;
public int rowNumber = 0;
public int colNumber = 0;
public int totalCells = 4;
public int fps = 10;
public Vector2 offset;

public void Update ()
{
	SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
}

public void SetSpriteAnimation ( int colCount,
	int rowCount,
	int rowNumber, 
	int colNumber,
	int totalCells,
	int fps ){
	
	// Calculate index
	int index  = (int)(Time.time * fps);
	// Repeat when exhausting all cells
	index = index % totalCells;
	
	// Size of every cell
	float sizeX = 1.0f / colCount;
	float sizeY = 1.0f / rowCount;
	Vector2 tsize = new Vector2 (sizeX,sizeY);
	
  //  Split into horizontal and vertical index
	int uIndex = index % colCount;
	// With 4 columns, index 3 gives column 3 of row 0 and index 5 gives column 1 of row 1.
	int vIndex = index / colCount;
	
	// Build offset
	// v coordinate is the bottom of the image in opengl so we need to invert.
	offset = new Vector2((uIndex+colNumber) * tsize.x, 1.0f - tsize.y - (vIndex+rowNumber) * tsize.y);
	
	// Touching renderer.material gives this renderer its own material instance, so other objects
	// sharing it are unaffected.
	renderer.material.SetTextureOffset ("_MainTex", offset);
	renderer.material.SetTextureScale  ("_MainTex", tsize);
}

}
