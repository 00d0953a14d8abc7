/*
 * Static sprite helpers: pixel size from bounds times pixelsPerUnit, bounds as BlRect2D, and a new
 * GameObject showing a sprite.
 */
using UnityEngine;

public class BlSpriteHelper
{
	//+ tools
	/// <summary>
	/// <para>スプライトのピクセルサイズを返す</para>
	/// </summary>
	static public Vector2 SpriteSizePixel( Sprite sprite )
	{
		Vector2 size = sprite.bounds.size;
		size *= sprite.pixelsPerUnit;
		
		return size;
	}

	// @brief スプライトの(x, y, width, height)をユニット単位で計算
	static public BlRect2D SpriteBounds( Sprite sprite )
	{
		return BlRect2D.Create( sprite.bounds );
	}


	public static GameObject GenerateGameObjectWithSpriteRenderer( Sprite sprite )
	{
		// The new object has Unity's default name and no parent.
		GameObject newObject = new GameObject();
		SpriteRenderer spriteRenderer = (SpriteRenderer)newObject.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprite;
		
		return newObject;
	}
}
