using UnityEngine;

/// <summary>
/// 손가락 하나의 입력. 이번 프레임의 상태와 위치 기록을 가진다.
/// </summary>
public class BlInputUnit
{
	public enum State
	{
		None = 0,
		Pressed,	// 이번 프레임에 눌렸다
		Holding,	// 누른 채로 있다
		Released,	// 이번 프레임에 떼어졌다
	}

	/// <summary>
	/// 한 프레임의 입력 위치 (픽셀 = 스크린 좌표)
	/// </summary>
	public class Record
	{
		public Vector2 positionPixel;

		public Vector3 PositionWorldCoordinate()
		{
			return BlScreenCoordinate2D.ScreenToWorldCoordinatePosition(positionPixel);
		}
	}

	#region Members
	private readonly Record m_recordCurrent = new Record();
	#endregion

	#region Properties
	internal State state { get; private set; }
	#endregion

	#region Functions
	public Record RecordCurrent()
	{
		return m_recordCurrent;
	}

	internal void Set(Touch touch)
	{
		m_recordCurrent.positionPixel = touch.position;
		switch (touch.phase)
		{
		case TouchPhase.Began:
			state = State.Pressed;
			break;
		case TouchPhase.Ended:
		case TouchPhase.Canceled:
			state = State.Released;
			break;
		default:
			state = State.Holding;
			break;
		}
	}
	#endregion
}
