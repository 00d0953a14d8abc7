/*
 * Queues requested messages and shows them through a small pool of controllers. SendEvent builds
 * the data through the factory and appends it both to a ready queue and to a bounded history
 * queue. OnUpdate passes one queued message per frame to ShowMessage while fewer than
 * maxShowObject panels are visible. Controller status callbacks then keep the visible list ordered
 * and stacked downward from a basis position, which the crystal UI state can shift.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A value type, so each queue and each controller holds its own copy.
/// </summary>
public struct DynamicMessageData {
	public DynamicMessageStatus status;
	public DynamicMessageType type;
	public string message;
	public float showingTime;

	public DynamicMessageData(
		DynamicMessageStatus _status, DynamicMessageType _type, 
		string _message, float _showingTime)
	{
		status = _status;
		type = _type;
		message = _message;
		showingTime = _showingTime;
	}
}

public class DynamicMessageManager : BlMonoBehaviourObject
{
	DynamicMessageFactory m_messageFactroy = new DynamicMessageFactory();

	Queue<DynamicMessageData> m_readyQueue = new Queue<DynamicMessageData>();

	Queue<DynamicMessageData> m_messageQueue = new Queue<DynamicMessageData>();

	public GameObject m_controllerPrefab;

	private List<DynamicMessageController> m_controllerPool;
	private List<DynamicMessageController> m_showList = new List<DynamicMessageController>();

	Vector3 m_messageBasisPosition = Vector3.zero;

	/// <summary>
	/// At most one panel counts as visible, the pool holds at most three controllers, and the
	/// history size is checked against 20.
	/// </summary>
	const int maxShowObject = 1, maxObjectCount = 3, maxMessageRecordCount = 20;


	protected override void OnAwake() {
		m_controllerPool = new List<DynamicMessageController>(maxObjectCount);
	}

	protected override void OnUpdate() {
		if (m_readyQueue.Count > 0 && m_showList.Count < maxShowObject) {
			ShowMessage(m_readyQueue.Dequeue());
		}
	}

	public void SendEvent(DynamicMessageType type, params object[] data) {
		DynamicMessageData messageData = m_messageFactroy.BuildMessageData(type, data);
		m_readyQueue.Enqueue(messageData);

		// The check runs before the enqueue, so the history settles at 21 entries: at 21, one
		// entry is dropped to leave 20, and the new one makes 21 again.
		if (m_messageQueue.Count > maxMessageRecordCount) {
			m_messageQueue.Dequeue();
		}
		m_messageQueue.Enqueue(messageData);
	}

	private void ShowMessage(DynamicMessageData messageData) {
		DynamicMessageController controller = GetController();
		// When every pooled controller is active and the pool is full, the message already
		// dequeued is not put back.
		if (controller == null) {
			return;
		}

		m_showList.Add(controller);
		// Adding the controller before Initialize makes its order equal the new list count, so the
		// newest panel has the highest order.
		controller.Initialize(messageData, m_showList.Count, OnControllerCallback);

		// Animated show starting at (0,50,0), with no open offset and a close offset of (0,50,0);
		// the alignment call that follows fills in the open target.
		controller.Show(true,
				new Vector3(0, 50, 0),		// fixed value
				new Vector3(0, 0, 0),		// start point
				new Vector3(0, 50, 0),	// close added value 
				new Vector3(),	// open goal point
				new Vector3());	// close started point
		AlignmentMessage(m_messageBasisPosition);
	}

	private void OnControllerCallback(DynamicMessageController sender, DynamicMessageStatus status, params object[] data) {
		switch (status) {
		case DynamicMessageStatus.Ready:
			break;
		case DynamicMessageStatus.Opening:
			break;
		case DynamicMessageStatus.Show:
			AlignmentMessage(m_messageBasisPosition);
			break;
		case DynamicMessageStatus.Closing:
			// Starting the close from the current position leaves only the close offset as
			// movement, and sibling index 0 draws the leaving panel behind the others.
			sender.closeAnimationPosition = sender.rectTransform.localPosition;
			sender.rectTransform.SetSiblingIndex(0);
			// Removing the panel at Closing frees the visible slot, so the next queued message can
			// open while this one is still fading out.
			if (m_showList.Contains(sender) == true) {
				RemoveShowMessage(sender);
				AlignmentMessage(m_messageBasisPosition);
			}
			break;
		case DynamicMessageStatus.Finish:
			// Clears per-show state so the pooled controller starts fresh next time.
			sender.Reset();
			break;
		}
	}

	private DynamicMessageController GetController() {
		DynamicMessageController messageController = null;
		int count = m_controllerPool.Count;
		for (int i = 0; i < count; ++i) {
			// The loop keeps overwriting its pick, so the last inactive controller in the pool is
			// chosen.
			if (m_controllerPool[i].gameObject.activeSelf == false) {
				messageController = m_controllerPool[i];
			}
		}

		// New controllers are parented here and left inactive; Show activates them.
		if (m_controllerPool.Count < maxObjectCount && messageController == null) {
			messageController = Instantiate(m_controllerPrefab).GetComponent<DynamicMessageController>();
			messageController.rectTransform.SetParent(transform);
			messageController.rectTransform.localScale = Vector3.one;
			messageController.gameObject.SetActive(false);
			m_controllerPool.Add(messageController);
		}

		return messageController;
	}

	/// <summary>
	/// Orders above the removed one drop by one, keeping them 1 to n: removing order 2 of 3 turns 3
	/// into 2.
	/// </summary>
	private void RemoveShowMessage(DynamicMessageController controller) {

		int removeOrder = controller.alignmentOrder;

		m_showList.Remove(controller);

		int count = m_showList.Count;
		for (int i = 0; i < count; ++i) {
			if (m_showList[i].alignmentOrder > removeOrder) {
				m_showList[i].alignmentOrder--;
			}
		}
	}

	private void AlignmentMessage(Vector3 _basisPosition) {
		// order 순으로 리스트 정렬
		m_showList.Sort(delegate (DynamicMessageController c1, DynamicMessageController c2) {
			// Descending order puts the newest panel first, at the basis position.
			return -c1.alignmentOrder.CompareTo(c2.alignmentOrder);
		});

		Vector3 resizeTableDt = Vector3.zero;

		int count = m_showList.Count;
		for (int i = 0; i < count; ++i) {
			// Opening panels get a new animation target, and showing panels move at once.
			if (m_showList[i].data.status == DynamicMessageStatus.Opening) {
				m_showList[i].openAnimationPosition = _basisPosition;
			}
			else if (m_showList[i].data.status == DynamicMessageStatus.Show) {
				m_showList[i].rectTransform.localPosition = _basisPosition;
			}

			// Each following panel sits its predecessor's height plus 10 lower: a basis y of 0 and
			// a 50-high panel put the next one at y -60.
			resizeTableDt.y = m_showList[i].rectTransform.sizeDelta.y + 10.0f;
			
			_basisPosition.y -= resizeTableDt.y;
		}
	}

	private void SetMessageBasisPosition(bool move) {
		if (move == true) {
			m_messageBasisPosition.y = -70;
		}
		else {
			m_messageBasisPosition = Vector3.zero;
		}
		AlignmentMessage(m_messageBasisPosition);
	}

	/// <summary>
	/// States other than FadeIn and Hide leave the basis unchanged.
	/// </summary>
	public void OnUICrystalStateChangeCallback(UI_CrystalController.OpacityState state) {
		switch (state) {
		case UI_CrystalController.OpacityState.FadeIn:
			SetMessageBasisPosition(true);
			break;
		case UI_CrystalController.OpacityState.Hide:
			SetMessageBasisPosition(false);
			break;
		}
	}
}
