/*
 * Extension methods giving a sprite's size from its bounds, either in world units or, multiplied
 * by pixelsPerUnit, in pixels; one overload also applies a transform's lossyScale.
 */
using UnityEngine;

public static class BlSpriteExtension
{
	public static Vector2 SizePixel( this Sprite thisSprite )
	{
		return BlVector2Helper.Create( thisSprite.SizeWidthPixel(), thisSprite.SizeHeightPixel() );
	}

	public static float SizeWidthPixel( this Sprite thisSprite )
	{
		float width = thisSprite.bounds.size.x;
		// For example, bounds 2.56 units wide at 100 pixelsPerUnit give 256 pixels.
		width *= thisSprite.pixelsPerUnit;

		return width;
	}

	public static float SizeHeightPixel( this Sprite thisSprite )
	{
		float height = thisSprite.bounds.size.y;
		height *= thisSprite.pixelsPerUnit;

		return height;
	}

	public static Vector2 Size( this Sprite thisSprite )
	{
		return BlVector2Helper.Create( thisSprite.SizeWidth(), thisSprite.SizeHeight() );
	}

	public static float SizeWidth( this Sprite thisSprite )
	{
		float width = thisSprite.bounds.size.x;

		return width;
	}

	public static float SizeHeight( this Sprite thisSprite )
	{
		float height = thisSprite.bounds.size.y;
		
		return height;
	}

	public static Vector2 Size( this Sprite thisSprite, Transform transform )
	{
		Vector2 size = thisSprite.Size();

		// For example, a 2×1 unit sprite with lossyScale (0.5, 3) gives (1, 3).
		return BlVector2Helper.Create( size.x * transform.lossyScale.x, size.y * transform.lossyScale.y );
	}
}
