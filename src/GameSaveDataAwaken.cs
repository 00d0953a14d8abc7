using UnityEngine;

public class GameSaveDataAwaken : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	/// <summary>
	/// The version is written first so ReadFrom can pick the layout.
	/// </summary>
	private int version = latestVersion;

	// 인트로 씬을 본 적이 있는지 (없으면 로딩 후 SceneAwaken 으로 간다)
	public bool introSceneWatch = false;


	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		introSceneWatch = false;
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		destination.Write( introSceneWatch );
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		// Initialize first so any field the read version lacks keeps its default.
		Initialize();

		version = source.ReadInt();
		switch( version )
		{
		case 1:
			introSceneWatch = source.ReadBool();
			break;
		}
		// A newer version reads nothing past the version number and reports failure.
		if (version > latestVersion)
		{
			readSuccess = false;
		}
		// Reset so the next WriteTo uses the current layout.
		version = latestVersion;

		return readSuccess;
	}//void ReadFrom

	public void OnSuspend()
	{
	}

	public void OnResume()
	{
	}
	#endregion
}
