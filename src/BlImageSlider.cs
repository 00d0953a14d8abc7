using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 이미지로 된 진행 막대. Value(0~1)는 채움 이미지의 fillAmount 가 되고, Text 는 막대 위 글자가 된다.
/// 채움 이미지와 글자는 인스펙터에서 정하며, 비어 있으면 자식 중 마지막 Image(배경 위에 그려지는 것)와
/// 첫 Text 를 쓴다.
/// </summary>
public class BlImageSlider : MonoBehaviour
{
	#region Members
	[SerializeField]
	private Image m_fillImage;
	[SerializeField]
	private Text m_text;

	private float m_value;
	private string m_string = "";
	#endregion

	#region Properties
	public float Value
	{
		get { return m_value; }
		set
		{
			m_value = float.IsNaN(value) ? 0f : Mathf.Clamp01(value);
			FindParts();
			if (m_fillImage != null)
			{
				m_fillImage.fillAmount = m_value;
			}
		}
	}

	public string Text
	{
		get { return m_string; }
		set
		{
			m_string = value ?? "";
			FindParts();
			if (m_text != null)
			{
				m_text.text = m_string;
			}
		}
	}
	#endregion

	#region Functions
	private void FindParts()
	{
		if (m_fillImage == null)
		{
			Image[] images = GetComponentsInChildren<Image>(true);
			m_fillImage = images.Length > 0 ? images[images.Length - 1] : null;
		}
		if (m_text == null)
		{
			m_text = GetComponentInChildren<Text>(true);
		}
	}
	#endregion
}
