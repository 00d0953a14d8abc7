using System.IO;

using UnityEngine;

using BlFileStream = System.IO.FileStream;

// 파일 입출력. 경로는 호출하는 쪽이 PersistentDataPath() 로 만든 전체 경로를 받는다.
public static class BlFileManager
{
	#region Functions
	public static string PersistentDataPath()
	{
		return Application.persistentDataPath;
	}

	public static bool Exists(string path)
	{
		return File.Exists(path);
	}

	public static void Remove(string path)
	{
		File.Delete(path);
	}

	// 스트림의 위치와 상관없이 전체 내용을 쓴다.
	public static void Write(string path, BlMemoryStream memoryStream)
	{
		File.WriteAllBytes(path, memoryStream.ToArray());
	}

	// 파일 전체를 읽어 위치 0 의 스트림으로 돌려준다.
	public static BlMemoryStream LoadAsMemoryStream(string path)
	{
		BlMemoryStream memoryStream = new BlMemoryStream();
		memoryStream.Write(File.ReadAllBytes(path));
		memoryStream.Position = 0;
		return memoryStream;
	}

	// 읽기와 쓰기 모두에 쓰이므로 없으면 만든다.
	public static BlFileStream FileStream_Open(string path)
	{
		return new BlFileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
	}
	#endregion
}
