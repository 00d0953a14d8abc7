/*
 * Keeps a pool of skill icon objects under the scene's Canvas and stacks the visible ones near the
 * right edge of the screen. Add takes an inactive pooled icon, or instantiates a new one, pushes
 * every shown icon down one slot and places the new icon in the top slot. OnUpdate removes icons
 * whose state has reached None, hides them for reuse and moves the icons below them up one slot.
 * currentDisplayingIconList holds the shown icons in the order they were added, and lookups by
 * skill type return the first match.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillIconManager : BlMonoBehaviourObject
{
	public GameObject iconPrefab;
	public Sprite[] iconSpriteArray;
	private List<SkillIconController> skillIconList;
	private List<SkillIconController> currentDisplayingIconList;
	private GameObject canvas;

	protected override void OnStart ()
	{
		// Ten hidden icons are made up front; Add grows the pool beyond this when all of them are
		// in use.
		int initialCount = 10;
		// The scene needs an object named Canvas here and one named UI_Coin for AddEmptySlot.
		canvas = GameObject.Find ("Canvas");
		skillIconList = new List<SkillIconController> ();
		currentDisplayingIconList = new List<SkillIconController> ();
		for (int i = 0; i < initialCount; i++) {
			AddEmptySlot ();
		}
	}

	protected override void OnUpdate ()
	{
		for (int i = 0; i < currentDisplayingIconList.Count; i++) {
			SkillIconController controller = currentDisplayingIconList [i];
			if (controller.state == SkillIconController.State.None) {
				// Runs before the removal, while the finished icon still supplies the y position
				// that the other icons are compared against.
				PushToTopIconsBelow (controller);
				controller.gameObject.SetActive (false);
				currentDisplayingIconList.RemoveAt (i);

				// Steps back so the element that shifted into index i is not skipped.
				i--;
			}
		}
	}

	private SkillIconController AddEmptySlot ()
	{
		GameObject gameObject = GameObject.Instantiate (iconPrefab) as GameObject;

		Vector2 referenceResolution = BlVector2Helper.Create (640, 960);
		Vector2 prefabSize = BlVector2Helper.Create (54, 54);

		SkillIconController controller = gameObject.GetComponent<SkillIconController> ();
		controller.image.sprite = iconSpriteArray [0];
		gameObject.transform.SetParent (canvas.transform);
		// Places the icon one index before UI_Coin's sibling index, so it is drawn earlier and
		// appears behind that object.
		gameObject.transform.SetSiblingIndex (GameObject.Find ("UI_Coin").transform.GetSiblingIndex () - 1);

		foreach (RectTransform rectTransform in gameObject.GetComponentsInChildren<RectTransform>()) {
			// Scales the 54×54 design size by Screen.height / 960 for every RectTransform in the
			// prefab, including the root. A 1920-pixel-tall screen gives 108×108.
			rectTransform.sizeDelta = BlVector2Helper.Create (Screen.height / referenceResolution.y * prefabSize.x, Screen.height / referenceResolution.y * prefabSize.y);
		}

		gameObject.SetActive (false);

		skillIconList.Add (controller);

		return controller;
	}

	private void PushToTopIconsBelow (SkillIconController controller)
	{
		for (int i = currentDisplayingIconList.Count, j = 0; j < i; j++) {
			// Compares screen y, so only icons lower on screen than the finished one move up a
			// slot.
			if (currentDisplayingIconList [j].transform.position.y < controller.transform.position.y) {
				currentDisplayingIconList [j].PushToTop ();
			}
		}
	}

	public bool Exists (HeroSkill.Type type)
	{
		if (Get (type) != null) {
			return true;
		}
		return false;
	}

	public void Disappear (HeroSkill.Type type)
	{
		SkillIconController skillIconController = Get (type);
		if (skillIconController != null) {
			skillIconController.State_Set (SkillIconController.State.Disappear);
		}
	}

	private SkillIconController Get (HeroSkill.Type type)
	{
		for (int i = currentDisplayingIconList.Count, j = 0; j < i; j++) {
			// Duplicate types are not prevented by Add, so the earliest-added icon of a type wins.
			if (currentDisplayingIconList [j].type == type) {
				return currentDisplayingIconList [j];
			}
		}
		return null;
	}

	public void SetRemainingTime (HeroSkill.Type type, float remainingTime)
	{
		SkillIconController controller = Get (type);

		if (controller != null) {
			// Sets progress from the remaining time and caps it at totalPlayTime. With total 10
			// and remaining 4, progress becomes 6; a negative remaining time is capped at 10.
			controller.currentPlayTime = controller.totalPlayTime - remainingTime;
			if (controller.currentPlayTime >= controller.totalPlayTime) {
				controller.currentPlayTime = controller.totalPlayTime;
			}
		}
	}

	private SkillIconController GetEmptySlot ()
	{
		for (int i = skillIconList.Count, j = 0; j < i; j++) {
			// An inactive icon counts as free, which relies on OnUpdate deactivating finished
			// icons.
			if (skillIconList [j].gameObject.activeInHierarchy == false) {
				return skillIconList [j];
			}
		}
		return null;
	}

	private void InitializeNewIcon (SkillIconController skillIconController, HeroSkill.Type type, int indexIcon, float playTime, bool infinity)
	{
		Vector2 referenceResolution = BlVector2Helper.Create (640, 960);
		skillIconController.type = type;
		// The target sits 0.7 icon widths in from the right edge, at 800/960 of the screen height.
		// The icon starts 1.4 widths to the right of that, and Activate records this start as
		// beginPosition. On a 1080-wide screen with a 108 icon, target x is 1004.4 and start x is
		// 1155.6.
		skillIconController.targetPosition = BlVector2Helper.Create (Screen.width - (skillIconController.rectTransform.sizeDelta.x * 0.7f), Screen.height / referenceResolution.y * 800);
		skillIconController.rectTransform.position = (Vector3)skillIconController.targetPosition.MoveX (skillIconController.rectTransform.sizeDelta.x * 0.7f * 2);

		if (!infinity) {
			skillIconController.Activate (iconSpriteArray [indexIcon], playTime);
		} else {
			skillIconController.ActivateInfinityIcon (iconSpriteArray [indexIcon]);
		}
		skillIconController.HideEffect ();
	}

	public void Add (HeroSkill.Type type, int indexIcon, float playTime, bool infinity)
	{
		SkillIconController skillIconController = GetEmptySlot ();
		if (skillIconController == null) {
			skillIconController = AddEmptySlot ();
		}

		// Every shown icon moves down one slot first, so the newest icon takes the top slot.
		for (int i = currentDisplayingIconList.Count, j = 0; j < i; j++) {
			currentDisplayingIconList [j].PushToBottom ();
		}

		skillIconController.gameObject.SetActive (true);
		InitializeNewIcon (skillIconController, type, indexIcon, playTime, infinity);

		currentDisplayingIconList.Add (skillIconController);
	}
}
