using UnityEngine;

/// <summary>
/// 텍스처 색에 다른 색을 섞는 셰이더(Bl/TextureColorBlender)의 머티리얼 도우미.
/// SetBlendingColor 의 알파는 섞는 정도(0 이면 원래 색, 1 이면 그 색), SetOpacity 는 전체 불투명도이다.
/// </summary>
public class BlShaderTextureColorBlender
{
	#region Members
	private const string MATERIAL_PATH = "Materials/BlShaderTextureColorBlender";
	private const string PROPERTY_BLENDING_COLOR = "_BlendingColor";
	private const string PROPERTY_OPACITY = "_Opacity";
	#endregion

	#region Functions
	public static void SetMaterial(Renderer renderer)
	{
		renderer.material = new Material(Resources.Load<Material>(MATERIAL_PATH));
		SetBlendingColor(renderer, 1f, 1f, 1f, 0f);
		SetOpacity(renderer.material, 1f);
	}

	public static void SetBlendingColor(Renderer renderer, Color color)
	{
		renderer.material.SetColor(PROPERTY_BLENDING_COLOR, color);
	}

	public static void SetBlendingColor(Renderer renderer, float r, float g, float b, float blendingFactor)
	{
		SetBlendingColor(renderer, new Color(r, g, b, blendingFactor));
	}

	public static void SetOpacity(Material material, float opacity)
	{
		material.SetFloat(PROPERTY_OPACITY, opacity);
	}
	#endregion
}
