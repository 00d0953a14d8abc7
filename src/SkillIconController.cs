/*
 * Drives one skill icon on the UI. It slides toward a target position at a fixed speed, plays a
 * short fade pulse on its Effect child once it arrives, fills its Mask child as the skill's time
 * runs out, and then slides back to its starting x before going idle. OnUpdate checks
 * HeroSkillEffectBoard every frame and drops the icon to None once the skill is gone, so the
 * board's entries decide how long it lives. A manager sets type and position and then calls
 * Activate or ActivateInfinityIcon; Activate must come after the icon is placed, because it
 * records the current position as beginPosition.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillIconController : BlMonoBehaviourObject
{
	/// <summary>
	/// None marks a finished icon; the manager polls for it to hide and reuse the object.
	/// </summary>
	public enum State
	{
		None,
		Show,
		Disappear

	}

	public GameObject skillIcon;
	public HeroSkill.Type type;

	public State state;
	public float totalPlayTime;
	public float currentPlayTime;
	/// <summary>
	/// Length in seconds of the fade pulse that UpdateEffect plays.
	/// </summary>
	private float effectTotalPlayTime = 0.5f;

	/// <summary>
	/// Captured by Activate; Disappear slides the icon back to this x and ends there.
	/// </summary>
	public Vector2 beginPosition;
	public Vector2 targetPosition;

	public float currentEffectPlayedTime;
	private bool effectFinished;
	private bool infinity;

	public Image image { get; private set; }
	public RectTransform rectTransform { get; private set; }
	private Image imageEffect;
	private Image imageMask;

	protected override void OnAwake ()
	{
		image = GetComponent<Image> ();
		// The prefab must have children named Effect and Mask for these lookups to succeed.
		imageEffect = gameObject.transform.Find ("Effect").gameObject.GetComponent<Image> ();
		imageMask = gameObject.transform.Find ("Mask").GetComponent<Image> ();
		rectTransform = GetComponent<RectTransform> ();
	}

	private void UpdatePosition ()
	{
		// Each axis moves on its own at 300 units per second and snaps to the target when it
		// overshoots, so the path runs diagonally until one axis lines up. With y at 100, a target
		// of 102 and a 0.016 s frame, y steps by 4.8 to 104.8 and is then set back to 102.
		float moveSpeed = 300f;
		if (targetPosition.y > transform.position.y) {
			transform.position = transform.position.MoveY (moveSpeed * BlMonoBehaviourObjectManager.deltaTime);
			if (transform.position.y > targetPosition.y) {
				transform.position = BlVector2Helper.Create (transform.position.x, targetPosition.y);
			}
		} else if (targetPosition.y < transform.position.y) {
			transform.position = transform.position.MoveY (-moveSpeed * BlMonoBehaviourObjectManager.deltaTime);
			if (transform.position.y < targetPosition.y) {
				transform.position = BlVector2Helper.Create (transform.position.x, targetPosition.y);
			}
		}

		if (targetPosition.x > transform.position.x) {
			transform.position = transform.position.MoveX (moveSpeed * BlMonoBehaviourObjectManager.deltaTime);
			if (transform.position.x > targetPosition.x) {
				transform.position = BlVector2Helper.Create (targetPosition.x, transform.position.y);
			}
		} else if (targetPosition.x < transform.position.x) {
			transform.position = transform.position.MoveX (-moveSpeed * BlMonoBehaviourObjectManager.deltaTime);
			if (transform.position.x < targetPosition.x) {
				transform.position = BlVector2Helper.Create (targetPosition.x, transform.position.y);
			}
		}
	}

	private bool ArrivedAtTargetPosition ()
	{
		// Returns true while the icon is still away from its target; equality is reached because
		// UpdatePosition snaps exactly onto the target.
		if (targetPosition != transform.position.ToVector2 ()) {
			return true;
		} else {
			return false;
		}
	}

	protected override void OnUpdate ()
	{
		// Once the board no longer holds this skill type, the icon ends at once, without the
		// slide-out.
		if (BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists (type) == false) {
			State_Set (State.None);
			return;
		}

		currentPlayTime += BlMonoBehaviourObjectManager.deltaTime;


		// The pulse only advances on frames where the icon sits on its target, so pushing the icon
		// to a new slot pauses the pulse until it arrives.
		if (ArrivedAtTargetPosition ()) {
			UpdatePosition ();
		} else {
			UpdateEffect ();
		}

		switch (state) {
		case State.Show:
			// Infinite icons skip the timer and keep the mask at 0. They leave only through the
			// board check or an explicit Disappear.
			if (!infinity) {
				float remainingTime = BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.RemainingTime (type);
				// Pulls local progress forward when the board has less time left. With total 10,
				// current 3 and remaining 5, 5 < 7, so current becomes 5 and the mask fills to
				// 0.5. Progress is never moved backward here.
				if (remainingTime < totalPlayTime - currentPlayTime) {
					currentPlayTime = totalPlayTime - remainingTime;
				}
				
				float rate = currentPlayTime / totalPlayTime;
				
				if (rate >= 1f) {
					rate = 1f;
					// Full fill starts the slide-out, and State_Set resets currentPlayTime to 0.
					State_Set (State.Disappear);
				}
				
				imageMask.fillAmount = rate;
			}
			break;
		case State.Disappear:
			// targetPosition was set to this x in State_Set, so UpdatePosition carries the icon
			// there before this check ends it.
			if (transform.position.x >= beginPosition.x) {
				State_Set (State.None);
			}
			break;
		}
	}

	public void Activate (Sprite sprite, float totalPlayTime)
	{
		infinity = false;
		image.sprite = sprite;
		this.totalPlayTime = totalPlayTime;
		State_Set (State.Show);
		// Read after State_Set, so callers must set the start position before calling Activate.
		beginPosition = transform.position.ToVector2 ();
	}

	public void ActivateInfinityIcon (Sprite sprite)
	{
		// -1 is passed as the total time; it goes unused because infinity skips the Show branch.
		Activate (sprite, -1);
		infinity = true;
		imageMask.fillAmount = 0;
	}

	public void State_Set (State newState)
	{
		switch (state) {
		case State.Show:
			break;
		case State.Disappear:
			break;
		}

		// Every transition resets currentPlayTime, even a repeated transition to the same state.
		state = newState;
		currentPlayTime = 0;

		switch (state) {
		case State.Show:
			imageMask.fillAmount = 0;
			effectFinished = false;
			currentEffectPlayedTime = 0;
			ShowEffect ();
			break;
		case State.Disappear:
			// Keeps the current y and heads back to the starting x.
			targetPosition = BlVector2Helper.Create (beginPosition.x, transform.position.y);
			break;
		}
	}

	public void PushToTop ()
	{
		// Shifts the target by 1.2 icon heights, leaving a 0.2-height gap between stacked icons;
		// UpdatePosition then moves the icon there.
		targetPosition = targetPosition.MoveY (rectTransform.sizeDelta.y * 1.2f);
	}

	public void PushToBottom ()
	{
		targetPosition = targetPosition.MoveY (-rectTransform.sizeDelta.y * 1.2f);
	}

	public void EffectOpacity (float opacity)
	{
		imageEffect.color = BlColorHelper.Create (imageEffect.color, opacity);
	}

	private void UpdateEffect ()
	{
		if (!effectFinished) {
			currentEffectPlayedTime += BlMonoBehaviourObjectManager.deltaTime;
			if (currentEffectPlayedTime >= effectTotalPlayTime) {
				effectFinished = true;
				HideEffect ();
			} else {
				// Alpha follows sin over 0 to 180 degrees: 0 at the start, 1 at 0.25 s and back to
				// 0 at 0.5 s.
				EffectOpacity (BlMath.SinWithDegree ((currentEffectPlayedTime / effectTotalPlayTime) * 180));
			}
		}
	}

	private void ShowEffect ()
	{
		currentEffectPlayedTime = 0;
		EffectOpacity (0);
	}

	public void HideEffect ()
	{
		EffectOpacity (0);
	}
}
