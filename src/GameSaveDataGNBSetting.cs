/*
 * Saves the sound, music and push settings and the chosen language. Initialize starts from the
 * device language. SetLanguage falls back to StringDataTable's English name when a language isn't
 * available, then stores the result in PlayerPrefs under "language". ReadFrom picks a reader by
 * stored version: version 1 has only the two sound flags, version 2 adds the language and applies
 * the flags to BlSoundManager, and version 3 adds pushState.
 */
using UnityEngine;



using CodeStage.AntiCheat.ObscuredTypes;


public class GameSaveDataGNBSetting : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 3;
	private int version = latestVersion;

	public bool		soundPlay;
	public bool		musicPlay;
	public bool pushState;

	public string language { get; private set; }

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		soundPlay		= true;
		musicPlay		= true;

		language = BlDeviceInfo.GetSystemLanguage();
		SetLanguage(language);


		pushState = false;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		destination.Write( soundPlay );
		destination.Write(musicPlay);
		// The order matches Version3Read: sound, music, language, push.
		destination.Write(language);
		destination.Write(pushState);
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;
	
		Initialize();
	
		version = source.ReadInt();
		if (version > latestVersion)
		{
			readSuccess = false;
		}
		
		// Because Initialize runs first, a version 1 save keeps the device language and pushState
		// false, and its flags are not passed to BlSoundManager here.
		switch (version)	// 3
		{
			case 1:
				Version1Read(source);
				break;
			case 2:
				Version2Read(source);
				break;
			case 3:
				Version3Read(source);
				break;
		}

		version = latestVersion;
		return readSuccess;
	}//void ReadFrom

	private void Version1Read(BlMemoryStream source)
	{
		soundPlay = source.ReadBool();
		musicPlay = source.ReadBool();
	}

	private void Version2Read(BlMemoryStream source)
	{
		soundPlay = source.ReadBool();
		BlSoundManager.Instance.IsEnableEffectPlay = soundPlay;
		musicPlay = source.ReadBool();
		BlSoundManager.Instance.IsEnableBGMPlay = musicPlay;

		language = source.ReadString();
		SetLanguage(language);
	}

	private void Version3Read(BlMemoryStream source)
	{
		Version2Read(source);
		pushState = source.ReadBool();
	}
	#endregion

	public void OnSuspend()
	{
	}
	public void OnResume()
	{
	}


	/// <summary>
	/// Sets the language.
	/// </summary>
	/// <param name="languageName">Language name.</param>
	public void SetLanguage(string languageName)
	{
		if (!BlSingleton<StringDataTable>.Instance.CheckAvailableLanguage(languageName))
		{
			languageName = BlSingleton<StringDataTable>.Instance.GetLanguageName(StringDataTable.LanguageType.English);
		}
		language = languageName;
		PlayerPrefs.SetString("language", languageName);
	}
}
