using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 글자마다 스프라이트 하나로 문자열(주로 숫자)을 그리는 패널. data 의 글자 하나하나가 panelTransform 아래의
/// SpriteRenderer 하나가 되며, 글자의 스프라이트는 m_characterList 에서 그 글자의 자리와 같은 자리의
/// m_spriteList 원소이다 (프리팹이 정한다). GetSpecialChar 가 주는 특수 글자는 m_specialSpriteList 의
/// SpeicalCharEnum 자리 스프라이트로 그린다. 스프라이트가 없는 글자는 폭 0 으로 자리만 차지한다.
/// 글자 사이에는 intervalBetweenSprites 만큼 (x 는 옆으로, y 는 글자마다 위로) 더 띄운다.
/// </summary>
public class BlUISpriteStringPanel : MonoBehaviour
{
	#region Types
	public enum AlignmentHorizontal
	{
		Left,
		Center,
		Right,
	}

	public enum SpeicalCharEnum
	{
		CriticalAttack,
		Lightening,
	}
	#endregion

	#region Members
	private const char SPECIAL_CHAR_BEGIN = '\uE000';	// 특수 글자는 사용자 영역 문자로 나타낸다

	[SerializeField]
	private string m_characterList = "0123456789.,+-%abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
	[SerializeField]
	private Sprite[] m_spriteList = new Sprite[0];
	[SerializeField]
	private Sprite[] m_specialSpriteList = new Sprite[0];
	[SerializeField]
	private Transform m_panelTransform;
	[SerializeField]
	private List<SpriteRenderer> m_rendererList = new List<SpriteRenderer>();	// 글자 자리 (재사용)

	private string m_data = "";
	private Color m_color = Color.white;
	private string m_spriteSortingLayer = "Default";
	private int m_spriteSortingOrder;
	private Vector2 m_intervalBetweenSprites;
	private AlignmentHorizontal m_alignmentHorizontal = AlignmentHorizontal.Center;
	#endregion

	#region Properties
	public Transform panelTransform
	{
		get { return m_panelTransform != null ? m_panelTransform : transform; }
	}

	public string data
	{
		get { return m_data; }
		set
		{
			m_data = value ?? "";
			Rebuild();
		}
	}

	public Color color
	{
		get { return m_color; }
		set
		{
			m_color = value;
			for (int i = 0; i < m_rendererList.Count; ++i)
			{
				m_rendererList[i].color = m_color;
			}
		}
	}

	public string spriteSortingLayer
	{
		get { return m_spriteSortingLayer; }
		set
		{
			m_spriteSortingLayer = value;
			for (int i = 0; i < m_rendererList.Count; ++i)
			{
				m_rendererList[i].sortingLayerName = m_spriteSortingLayer;
			}
		}
	}

	public int spriteSortingOrder
	{
		get { return m_spriteSortingOrder; }
		set
		{
			m_spriteSortingOrder = value;
			for (int i = 0; i < m_rendererList.Count; ++i)
			{
				m_rendererList[i].sortingOrder = m_spriteSortingOrder;
			}
		}
	}

	public Vector2 intervalBetweenSprites
	{
		get { return m_intervalBetweenSprites; }
		set
		{
			m_intervalBetweenSprites = value;
			Rebuild();
		}
	}

	public AlignmentHorizontal alignmentHorizontal
	{
		get { return m_alignmentHorizontal; }
		set
		{
			m_alignmentHorizontal = value;
			Rebuild();
		}
	}
	#endregion

	#region Functions
	public static char GetSpecialChar(SpeicalCharEnum specialChar)
	{
		return (char)(SPECIAL_CHAR_BEGIN + (int)specialChar);
	}

	/// <summary>
	/// 보이는 글자 중 가장 높은 스프라이트의 높이 (월드 단위, panelTransform 의 크기 반영, 소수점 아래 버림).
	/// </summary>
	public int Height()
	{
		float height = 0f;
		for (int i = 0; i < m_data.Length && i < m_rendererList.Count; ++i)
		{
			Sprite sprite = m_rendererList[i].sprite;
			if (sprite != null && sprite.bounds.size.y > height)
			{
				height = sprite.bounds.size.y;
			}
		}
		return (int)(height * Mathf.Abs(panelTransform.lossyScale.y));
	}

	private Sprite SpriteOf(char character)
	{
		int specialIndex = character - SPECIAL_CHAR_BEGIN;
		if (specialIndex >= 0 && specialIndex < m_specialSpriteList.Length)
		{
			return m_specialSpriteList[specialIndex];
		}

		int index = m_characterList.IndexOf(character);
		return index >= 0 && index < m_spriteList.Length ? m_spriteList[index] : null;
	}

	// 글자마다 스프라이트를 고르고 정렬에 맞춰 가로로 늘어놓는다. 남는 글자 자리는 끈다.
	private void Rebuild()
	{
		Transform panel = panelTransform;
		while (m_rendererList.Count < m_data.Length)
		{
			GameObject spriteObject = new GameObject("Sprite" + m_rendererList.Count);
			spriteObject.transform.SetParent(panel, false);
			m_rendererList.Add(spriteObject.AddComponent<SpriteRenderer>());
		}

		float totalWidth = 0f;
		for (int i = 0; i < m_data.Length; ++i)
		{
			Sprite sprite = SpriteOf(m_data[i]);
			totalWidth += (sprite != null ? sprite.bounds.size.x : 0f) + (i > 0 ? m_intervalBetweenSprites.x : 0f);
		}

		float x = 0f;
		if (m_alignmentHorizontal == AlignmentHorizontal.Center)
		{
			x = -totalWidth * 0.5f;
		}
		else if (m_alignmentHorizontal == AlignmentHorizontal.Right)
		{
			x = -totalWidth;
		}

		for (int i = 0; i < m_rendererList.Count; ++i)
		{
			SpriteRenderer spriteRenderer = m_rendererList[i];
			if (i >= m_data.Length)
			{
				spriteRenderer.gameObject.SetActive(false);
				continue;
			}

			Sprite sprite = SpriteOf(m_data[i]);
			float width = sprite != null ? sprite.bounds.size.x : 0f;

			spriteRenderer.gameObject.SetActive(true);
			spriteRenderer.sprite = sprite;
			spriteRenderer.color = m_color;
			spriteRenderer.sortingLayerName = m_spriteSortingLayer;
			spriteRenderer.sortingOrder = m_spriteSortingOrder;
			spriteRenderer.transform.localPosition = new Vector3(x + width * 0.5f, m_intervalBetweenSprites.y * i, 0f);

			x += width + m_intervalBetweenSprites.x;
		}
	}
	#endregion
}
