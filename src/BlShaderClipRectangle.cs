using UnityEngine;

/// <summary>
/// 스프라이트의 일부 사각형만 그리는 셰이더(Bl/ClipRectangle)의 머티리얼 도우미.
/// SetMaterial 로 렌더러에 자기 머티리얼을 하나 주고, 그 머티리얼에 보일 사각형(텍스처 비율 0~1: x, y, 폭, 높이)과
/// 알파를 정한다.
/// </summary>
public class BlShaderClipRectangle
{
	#region Members
	private const string MATERIAL_PATH = "Materials/BlShaderClipRectangle";
	private const string PROPERTY_CLIP_RECTANGLE = "_ClipRect";
	private const string PROPERTY_ALPHA = "_Alpha";
	#endregion

	#region Functions
	public static void SetMaterial(SpriteRenderer spriteRenderer)
	{
		spriteRenderer.material = new Material(Resources.Load<Material>(MATERIAL_PATH));
		SetClipRectangle(spriteRenderer, 0f, 0f, 1f, 1f);
		SetAlpha(spriteRenderer, 1f);
	}

	public static void SetClipRectangle(SpriteRenderer spriteRenderer, float x, float y, float width, float height)
	{
		spriteRenderer.material.SetVector(PROPERTY_CLIP_RECTANGLE, new Vector4(x, y, width, height));
	}

	public static void SetAlpha(SpriteRenderer spriteRenderer, float alpha)
	{
		spriteRenderer.material.SetFloat(PROPERTY_ALPHA, alpha);
	}
	#endregion
}
