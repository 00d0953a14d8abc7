// EffectCapsuleActionTriggerEvent 가 받는 쪽에 보내는 이벤트
public class EffectCapsuleEventData
{
	/// <summary>
	/// Receivers get the sending capsule plus the event number and data array.
	/// </summary>
	public delegate void EventHandler(EffectCapsule sender, int eventIdentifier, object[] dataArray);

	public int eventIdentifier;
	/// <summary>
	/// Stored as given; the array is not copied.
	/// </summary>
	public object[] dataArray;

	public EffectCapsuleEventData(int eventIdentifier, object[] dataArray)
	{
		this.eventIdentifier = eventIdentifier;
		this.dataArray = dataArray;
	}
}
