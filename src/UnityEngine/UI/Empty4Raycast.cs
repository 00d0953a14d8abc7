/*
 * Invisible UI graphics that build no mesh yet stay raycast targets, so an empty screen area can
 * catch pointer input. Empty4RaycastWithClick adds a UnityEvent fired on left clicks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Empty4RaycastOnly", 55)]
	[DisallowMultipleComponent]
	public class Empty4RaycastOnly : MaskableGraphic
	{
		protected Empty4RaycastOnly()
		{
			// Makes Unity call the VertexHelper overload of OnPopulateMesh below.
			useLegacyMeshGeneration = false;
		}

		/// <summary>
		/// With no vertices nothing is drawn, while the rect still takes part in raycasts.
		/// </summary>
		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			// 不顯示內容
			toFill.Clear();
		}
	}

	/// <summary>
	/// Placeholder Graphic for Raycast (同時觸發OnClick)
	/// </summary>
	[AddComponentMenu("UI/Empty4RaycastWithClick", 56)]
	[DisallowMultipleComponent]
	public class Empty4RaycastWithClick : Empty4RaycastOnly, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IEventSystemHandler
	{
		// Event delegates triggered on click.
		[FormerlySerializedAs("onClick")]
		[SerializeField]
		private UnityEvent m_OnClick = new UnityEvent();

		public UnityEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}
		
		/// <summary>
		/// Right and middle clicks, and an inactive or disabled component, do nothing.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;

			if (!IsActive())
				return;

			m_OnClick.Invoke();
		}

        public virtual void OnPointerUp(PointerEventData eventData){}
        public virtual void OnPointerDown(PointerEventData eventData){}
        public virtual void OnPointerEnter(PointerEventData eventData){}
        public virtual void OnPointerExit(PointerEventData eventData){}
	}
}
