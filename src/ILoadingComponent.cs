// 로딩 컴포넌트
public interface ILoadingComponent
{
	void Initialize();

	/// <summary>
	/// Four numbered steps, each a Process call paired with an IsFinished query.
	/// </summary>
	void ProcessStep1();
	bool IsFinishedStep1();

	void ProcessStep2();
	bool IsFinishedStep2();

	void ProcessStep3();
	bool IsFinishedStep3();

	void ProcessStep4();
	bool IsFinishedStep4();
}
