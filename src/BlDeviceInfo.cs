using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 기기 정보: 기기 ID, 시스템 언어, 화면 영역 (스크린 좌표는 픽셀, 월드 좌표는 메인 카메라 기준).
/// 시스템 언어는 Unity 의 SystemLanguage 이름 ("English", "Korean", "ChineseSimplified" ...) 으로 돌려준다.
/// </summary>
public class BlDeviceInfo
{
	#region Members
	private const string DeviceIDKey = "BlDeviceInfo.DeviceID";

	private static bool m_initialized = false;
	private static string m_deviceID = null;
	private static string m_systemLanguage = null;
	#endregion

	#region Functions
	public static void Initialize()
	{
		// 기기 ID 는 처음 한 번 만들어 저장해 두고 계속 같은 값을 쓴다.
		m_deviceID = PlayerPrefs.GetString(DeviceIDKey);
		if (string.IsNullOrEmpty(m_deviceID))
		{
			m_deviceID = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(DeviceIDKey, m_deviceID);
			PlayerPrefs.Save();
		}
		m_systemLanguage = SystemLanguageName(CultureInfo.CurrentUICulture);
		m_initialized = true;
	}

	public static string GetDeviceID()
	{
		if (!m_initialized) Initialize();
		return m_deviceID;
	}

	public static string GetSystemLanguage()
	{
		if (!m_initialized) Initialize();
		return m_systemLanguage;
	}

	public static BlRect2D ScreenRectScreenCoordinate()
	{
		return BlRect2D.Create(0f, 0f, Screen.width, Screen.height);
	}

	public static BlRect2D ScreenRectWorldCoordinate()
	{
		return BlScreenCoordinate2D.RectWorldCoordinate();
	}

	private static string SystemLanguageName(CultureInfo culture)
	{
		if (culture.Name.Length == 0) return "Unknown";
		if (culture.TwoLetterISOLanguageName == "zh")
		{
			string name = culture.Name;
			if (name.Contains("Hant") || name.EndsWith("TW") || name.EndsWith("HK") || name.EndsWith("MO")) return "ChineseTraditional";
			return "ChineseSimplified";
		}
		CultureInfo neutral = culture.IsNeutralCulture ? culture : culture.Parent;
		return neutral.EnglishName.Replace(" ", "");
	}
	#endregion
}
