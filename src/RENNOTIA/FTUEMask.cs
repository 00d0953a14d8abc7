/*
 * Dims the screen with four coloured panels that leave a rectangular hole over a target, and
 * passes pointer events inside that hole on to what lies under the mask. Awake registers the first
 * instance as the shared one, builds the panels and hides them. SetCurrentMask then measures the
 * target in screen pixels, stores that rectangle for hit tests and lays the panels around it. The
 * pointer handlers test each event against the stored rectangle: inside, they either send it to a
 * fixed target or raycast for objects beneath; outside, a click runs the outside callback.
 */
namespace RENNOTIA
{

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// darkens the screen around a target rect and passes pointer events inside it through
[RequireComponent( typeof(RectTransform) )]
public class FTUEMask : MonoBehaviour
	, IPointerClickHandler
	, IPointerUpHandler
	, IPointerDownHandler
{

	// singleton
	private static FTUEMask mInstance;
	/// <summary>
	/// Holds the first instance that ran Awake; it is null before that.
	/// </summary>
	public static FTUEMask Instance
	{
		get
		{
			return mInstance;
		}
	}
	// End singleton

	//******Instance Code******
	private RectTransform rectTransform;
	/// <summary>
	/// Null for overlay canvases, because RectTransformUtility expects a null camera in that mode.
	/// </summary>
	private Camera canvasCamera;
	
	/// <summary>
	/// This is read once in Awake, so changing it later does not recolour the panels.
	/// </summary>
	public Color ImageColor;

	/// <summary>
	/// These are the four panels that surround the hole.
	/// </summary>
	private RectTransform left;
	private RectTransform right;
	private RectTransform up;
	private RectTransform down;
	
	private UnityEngine.UI.Empty4RaycastOnly empty4Raycast;
	
	/// <summary>
	/// This list is filled in Awake; the panels are later reached through their transforms.
	/// </summary>
	private System.Collections.Generic.List<Image> MaskImages = new System.Collections.Generic.List<Image>();
	/// <summary>
	/// A raycast buffer reused by every pointer handler and cleared before each use.
	/// </summary>
	private System.Collections.Generic.List<RaycastResult> results = new System.Collections.Generic.List<RaycastResult>();
	
	private Vector3[] fourCorners = new Vector3[4];
	/// <summary>
	/// Screen-pixel rectangle of the hole, matched against PointerEventData.position.
	/// </summary>
	private Rect clickRange;
	//******Instance Code******

	private GameObject clickGameObject;

	private System.Action outSideCallback; // a callback to be call when player click outside of the mask


	//******Instance Code******
	bool canClickThrough = true;
	/// <summary>
	/// Only SetCurrentMask reads this, so it takes effect at the next call.
	/// </summary>
	bool IsMaskVisible = true;
	//******Instance Code******

	
	// Mutator
	//******Instance Code******
	void Awake()
	{

		// singleton
		if (mInstance == null) 
		{
			mInstance = this;
		} 
		else if (mInstance != this) 
		{
			// This removes only this component and leaves its GameObject in place.
			DestroyImmediate(this);
			return;
		}
		rectTransform = GetComponent<RectTransform>();
		Canvas canvas = GetComponentInParent<Canvas>();
		canvasCamera = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
		Color tmpColor = ImageColor;
		{
			var g = new GameObject("left");
			left = g.AddComponent<RectTransform>();
			left.SetParent(transform,false);
			var image = g.AddComponent<Image>();
			image.color = tmpColor;
			MaskImages.Add(image);
		}
		{
			var g = new GameObject("right");
			right = g.AddComponent<RectTransform>();
			right.SetParent(transform,false);
			var image = g.AddComponent<Image>();
			image.color = tmpColor;
			MaskImages.Add(image);
		}
		{
			var g = new GameObject("up");
			up = g.AddComponent<RectTransform>();
			up.SetParent(transform,false);
			var image = g.AddComponent<Image>();
			image.color = tmpColor;
			MaskImages.Add(image);
		}
		{
			var g = new GameObject("down");
			down = g.AddComponent<RectTransform>();
			down.SetParent(transform,false);
			var image = g.AddComponent<Image>();
			image.color = tmpColor;
			MaskImages.Add(image);
		}
		// DisableMask uses the panels and this component, so both must exist before it is called.
		empty4Raycast = gameObject.AddComponent<UnityEngine.UI.Empty4RaycastOnly>();
		DisableMask();
	}
	//******Instance Code******
	// End Mutators


	// Accessor
	// Event
	//******Instance Code******
	public void OnPointerClick(PointerEventData eventData)
	{
		// With click-through off, every click counts as outside, even one inside the hole.
		if(!canClickThrough)
		{
			if(outSideCallback != null)
			{
				outSideCallback();
			}
			return;
		}
		if(clickRange.Contains(eventData.position))
		{
			if(clickGameObject == null)
			{
				results.Clear();
				EventSystem.current.RaycastAll(eventData,results);
				// The loop skips the first hit. It stops at this mask's own entry or at the first
				// object that has a click handler, which is when Execute returns true.
				for(int i = 1; i < results.Count; i++)
				{
					if(gameObject.Equals(results[i].gameObject))
					{
						break;
					}
					if(ExecuteEvents.Execute<IPointerClickHandler>(results[i].gameObject,eventData,ExecuteEvents.pointerClickHandler))
					{
						break;
					}
				}

			}
			else
			{
				// A fixed target gets the click whatever lies under the pointer.
				ExecuteEvents.Execute<IPointerClickHandler>(clickGameObject,eventData,ExecuteEvents.pointerClickHandler);
			}
		}
		else
		{
			if(outSideCallback != null)
			{
				outSideCallback();
			}

		}
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		// With click-through off, a release is dropped and the outside callback does not run.
		if(!canClickThrough)
		{
			return;
		}
		if(clickRange.Contains(eventData.position))
		{
			if(clickGameObject == null)
			{
				results.Clear();
				EventSystem.current.RaycastAll(eventData,results);
				for(int i = 1; i < results.Count; i++)
				{
					if(gameObject.Equals(results[i].gameObject))
					{
						break;
					}
					if(ExecuteEvents.Execute<IPointerUpHandler>(results[i].gameObject,eventData,ExecuteEvents.pointerUpHandler))
					{
						break;
					}
				}
				
			}
			else
			{
				ExecuteEvents.Execute<IPointerUpHandler>(clickGameObject,eventData,ExecuteEvents.pointerUpHandler);
			}
		}
	}
	public void OnPointerDown(PointerEventData eventData)
	{
		// Only the rectangle is checked here, not canClickThrough, so presses in the hole are
		// forwarded in both modes.
		if(!clickRange.Contains(eventData.position))
		{
			return;
		}
		if(clickGameObject == null)
		{
			results.Clear();
			EventSystem.current.RaycastAll(eventData,results);
			for(int i = 1; i < results.Count; i++)
			{
				if(gameObject.Equals(results[i].gameObject))
				{
					break;
				}
				if(ExecuteEvents.Execute<IPointerDownHandler>(results[i].gameObject,eventData,ExecuteEvents.pointerDownHandler))
				{
					break;
				}
			}
			
		}
		else
		{
			ExecuteEvents.Execute<IPointerDownHandler>(clickGameObject,eventData,ExecuteEvents.pointerDownHandler);
		}
	}
	//******Instance Code******
	// End Events

	public void SetOutSideCallback(System.Action act=null){
		outSideCallback = act;
	}

	// Functional
	//******Instance Code******


	public void SetCurrentMask(RectTransform hintRectTransform = null,RectTransform targetRectTransform = null,bool clickThrough = true, GameObject clickTarget = null) 
	{
		// These are stored before the canvas check, so they stay set even if the method returns
		// early and keeps the old hole.
		clickGameObject = clickTarget;
		canClickThrough = clickThrough;
		
		Vector2 targetEnd;
		Vector2 targetStart;
		if(targetRectTransform != null)
		{
			Canvas targetCanvas = targetRectTransform.GetComponentInParent<Canvas>();
			if(targetCanvas == null)
			{
				Debug.LogWarning("[FTUEManager] null canvas found for target");
				return;
			}
			targetRectTransform.GetWorldCorners(fourCorners);
			// Corner 0 is bottom-left and corner 2 is top-right.
			targetStart = fourCorners[0];
			targetEnd = fourCorners[2];

			if(targetCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
			{
				targetStart = RectTransformUtility.WorldToScreenPoint(null,targetStart);
				targetEnd = RectTransformUtility.WorldToScreenPoint(null,targetEnd);
			}
			else if(targetCanvas.renderMode == RenderMode.ScreenSpaceCamera)
			{
				targetStart = RectTransformUtility.WorldToScreenPoint(targetCanvas.worldCamera,targetStart);
				targetEnd = RectTransformUtility.WorldToScreenPoint(targetCanvas.worldCamera,targetEnd);
			}
			else
			{
				// World-space canvases fall back to Camera.main when they have no camera of their
				// own.
				var tempCam = targetCanvas.worldCamera;
				if(tempCam == null)
				{
					tempCam = Camera.main;
				}
				targetStart = tempCam.WorldToScreenPoint(fourCorners[0]);
				targetEnd = tempCam.WorldToScreenPoint(fourCorners[2]);
			}
		}
		else
		{
			// With no target, the rectangle has zero size at the screen origin, so Rect.Contains
			// never matches and every click runs the outside callback.
			targetStart = Vector2.zero;
			targetEnd = targetStart;
		}
		clickRange = new Rect(targetStart,targetEnd - targetStart);

		Vector2 localTargetStart;
		// For example, take a 1920x1080 overlay with the mask filling the screen and a centred
		// pivot, and a target from (800,400) to (1000,500). The local start is then (-160,-140),
		// the end is (40,-40), and the screen corners are (-960,-540) and (960,540).
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform,targetStart,canvasCamera,out localTargetStart);
		Vector2 localTargetEnd;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform,targetEnd,canvasCamera,out localTargetEnd);
		
		Vector2 result;
		// The screen's bottom-left corner in mask-local space; it is the outer edge for the left,
		// right and down panels.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform,Vector2.zero,canvasCamera,out result);


		Vector2 localScreenEnd;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform,new Vector2(Screen.width,Screen.height),canvasCamera,out localScreenEnd);

		//左侧的面板
		if(localTargetStart.x > result.x && localScreenEnd.y > result.y)
		{
			// The left panel runs the full height, from the screen's left edge to the target's
			// left edge. In the example it is 800x1080, centred at (-560,0).
			left.gameObject.SetActive(IsMaskVisible);
			left.sizeDelta = new Vector2(localTargetStart.x - result.x,localScreenEnd.y - result.y);
			left.anchoredPosition = new Vector2((localTargetStart.x+result.x) /2  ,
			                                    (localScreenEnd.y + result.y) /2);
		}
		else
		{
			left.gameObject.SetActive(false);
		}



		//右侧的面板
		if(localScreenEnd.x > localTargetEnd.x && localScreenEnd.y > result.y)
		{
			// In the example the right panel is 920x1080, centred at (500,0).
			right.gameObject.SetActive(IsMaskVisible);
			right.sizeDelta = new Vector2(localScreenEnd.x - localTargetEnd.x,localScreenEnd.y - result.y);
			right.anchoredPosition = new Vector2((localScreenEnd.x + localTargetEnd.x)/2,
			                                     (localScreenEnd.y + result.y)/2);
		}
		else
		{
			right.gameObject.SetActive(false);
		}
		 
		//上方的面板
		if(localTargetEnd.x > localTargetStart.x && localScreenEnd.y > localTargetEnd.y)
		{
			// The up and down panels span only the target's width, so they do not overlap the
			// full-height side panels. In the example the up panel is 200x580 at (-60,250).
			up.gameObject.SetActive(IsMaskVisible);
			up.sizeDelta = new Vector2(localTargetEnd.x - localTargetStart.x , localScreenEnd.y - localTargetEnd.y);
			up.anchoredPosition = new Vector2((localTargetEnd.x + localTargetStart.x)/2,
			                                  (localScreenEnd.y + localTargetEnd.y)/2);
		}
		else
		{
			up.gameObject.SetActive(false);
		}
		 
		//下方的面板
		if(localTargetEnd.x > localTargetStart.x && localTargetStart.y > result.y)
		{
			// In the example the down panel is 200x400 at (-60,-340).
			down.gameObject.SetActive(IsMaskVisible);
			down.sizeDelta = new Vector2(localTargetEnd.x - localTargetStart.x , localTargetStart.y - result.y);
			down.anchoredPosition = new Vector2((localTargetEnd.x + localTargetStart.x)/2,
			                                    (localTargetStart.y + result.y)/2);
		}
		else
		{
			down.gameObject.SetActive(false);
		}


		//显示手指图标
		if(hintRectTransform != null)
		{
			// The hint is moved under the mask and set to the hole's size and centre.
			hintRectTransform.transform.SetParent(transform,false);
			hintRectTransform.sizeDelta = localTargetEnd - localTargetStart;
			hintRectTransform.anchoredPosition = new Vector2((localTargetEnd.x + localTargetStart.x)/2, 
			                                                 (localTargetEnd.y + localTargetStart.y)/2);
		}

		// Switched on here and off in DisableMask.
		empty4Raycast.enabled = true;
	}
	
	public void DisableMask()
	{
		// This does not reset canClickThrough, the outside callback or the stored rectangle.
		clickGameObject = null;
		left.gameObject.SetActive(false);
		right.gameObject.SetActive(false);
		up.gameObject.SetActive(false);
		down.gameObject.SetActive(false);
		empty4Raycast.enabled = false;
	}
	
	public void SetMaskVisible(bool isVisible)
	{
		IsMaskVisible = isVisible;
	}

	//******Instance Code******
	// End Functional



}

}
