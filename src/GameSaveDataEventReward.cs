/*
 * Saves deep link payloads that are still waiting to be handled, along with the event codes that
 * have already been rewarded.
 */
using System.Collections.Generic;

public class GameSaveDataEventReward : GameSaveDataManagerInterface, BlMemoryStreamHandler
{
	private const int latestVersion = 1;
	private int version = latestVersion;

	// 딥링크(쿠폰)로 들어온 아직 처리하지 않은 데이터
	public Queue<string> deepLinkData = new Queue<string>();
	// 이미 보상을 받은 이벤트 코드
	private List<string> m_usedEventCodeList = new List<string>();

	/// <summary>
	/// CheckEventCode is a linear Contains over this list.
	/// </summary>
	public void Add(string eventCode)				{ m_usedEventCodeList.AddIfDoesNotContain( eventCode ); }
	// 이미 받은 이벤트 코드면 true
	public bool CheckEventCode(string eventCode)	{ return m_usedEventCodeList.Contains( eventCode ); }

	#region GameSaveDataManagerInterface
	public void Initialize()
	{
		version = latestVersion;

		deepLinkData = new Queue<string>();
		m_usedEventCodeList = new List<string>();
	}//public void Initialize()

	public void WriteTo(BlMemoryStream destination)
	{
		destination.Write( version );

		// The queue is copied into a list in dequeue order, so the stream holds it front first.
		destination.Write( new List<string>( deepLinkData ) );
		destination.Write( m_usedEventCodeList );
	}//public void WriteTo

	public bool ReadFrom(BlMemoryStream source)
	{
		bool readSuccess = true;

		Initialize();

		version = source.ReadInt();
		switch( version )
		{
		case 1:
			// The list is rebuilt into a queue in the same order, so the pending payloads keep
			// their original front.
			deepLinkData = new Queue<string>( source.ReadStringList() );
			m_usedEventCodeList = source.ReadStringList();
			break;
		}
		if (version > latestVersion)
		{
			readSuccess = false;
		}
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
