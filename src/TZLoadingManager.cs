/*
 * Runs every registered ILoadingComponent through Initialize and four loading steps. For each
 * step, the caller invokes ProcessStepN, which starts that step on all components in list order.
 * The caller then runs WaitProcessStepN as a coroutine, which polls IsFinishedStepN on every
 * component and yields a frame until all of them report true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TZLoadingManager {

	private List<ILoadingComponent> m_componentList = new List<ILoadingComponent>();


	public TZLoadingManager() { }

	public void Initialize() {
		int count = m_componentList.Count;
		for (int i = 0; i < count; ++i) {
			m_componentList[i].Initialize();
		}
	}

	public void ProcessStep1() {
		int count = m_componentList.Count;
		for (int i = 0; i < count; ++i) {
			m_componentList[i].ProcessStep1();
		}
	}

	public IEnumerator WaitProcessStep1() {
		bool res = false;

		// Every component is polled on each pass, with no early exit; with an empty list, the
		// coroutine ends without yielding.
		while (res == false) {
			res = true;

			int count = m_componentList.Count;
			for (int i = 0; i < count; ++i) {
				if (m_componentList[i].IsFinishedStep1() == false) {
					res = false;
				}
			}

			if (res) {
				break;
			}
			else {
				yield return null;
			}
		}
	}

	/// <summary>
	/// The order of steps is up to the caller: this class does not check that the previous step's
	/// wait has completed.
	/// </summary>
	public void ProcessStep2() {
		int count = m_componentList.Count;
		for (int i = 0; i < count; ++i) {
			m_componentList[i].ProcessStep2();
		}
	}

	public IEnumerator WaitProcessStep2() {
		bool res = false;

		while (res == false) {
			res = true;

			int count = m_componentList.Count;
			for (int i = 0; i < count; ++i) {
				if (m_componentList[i].IsFinishedStep2() == false) {
					res = false;
				}
			}

			if (res) {
				break;
			}
			else {
				yield return null;
			}
		}
	}

	public void ProcessStep3() {
		int count = m_componentList.Count;
		for (int i = 0; i < count; ++i) {
			m_componentList[i].ProcessStep3();
		}
	}

	public IEnumerator WaitProcessStep3() {
		bool res = false;

		while (res == false) {
			res = true;

			int count = m_componentList.Count;
			for (int i = 0; i < count; ++i) {
				if (m_componentList[i].IsFinishedStep3() == false) {
					res = false;
				}
			}

			if (res) {
				break;
			}
			else {
				yield return null;
			}
		}
	}

	public void ProcessStep4() {
		int count = m_componentList.Count;
		for (int i = 0; i < count; ++i) {
			m_componentList[i].ProcessStep4();
		}
	}

	public IEnumerator WaitProcessStep4() {
		bool res = false;

		while (res == false) {
			res = true;

			int count = m_componentList.Count;
			for (int i = 0; i < count; ++i) {
				if (m_componentList[i].IsFinishedStep4() == false) {
					res = false;
				}
			}

			if (res) {
				break;
			}
			else {
				yield return null;
			}
		}
	}
}
