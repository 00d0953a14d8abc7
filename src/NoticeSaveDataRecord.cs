/*
 * Saves and loads one seen notice's name and end date behind a version number.
 */
using System;

/// <summary>
/// 본 공지 하나. 공지가 끝난 날(endDate, UTC)에서 하루가 지나면 목록에서 지운다.
/// </summary>
public class NoticeSaveDataRecord : BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	private int version = latestVersion;

	public string noticeName;
	public DateTime endDate;

	public void Initialize()
	{
		version = latestVersion;

		noticeName = string.Empty;
		endDate = DateTime.UtcNow;
	}

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		destination.Write( noticeName );
		destination.Write( endDate.ToBinary() );
	}

	public bool ReadFrom(BlMemoryStream source)
	{
		// Defaults are set first, so a version with no matching case keeps them.
		Initialize();

		version = source.ReadInt();
		switch( version )
		{
		case 1:
			noticeName = source.ReadString();
			endDate = DateTime.FromBinary( source.ReadLong() );
			break;
		}
		// Returns false only for a version newer than 1. The version is then set to 1 so the next
		// WriteTo uses the current layout.
		bool readSuccess = version <= latestVersion;
		version = latestVersion;
		return readSuccess;
	}
}
