/*
 * Editor preview that loops a zombie prefab's walk or hit animation so its speeds can be tuned,
 * and that turns the tuned prefab into a ZombieControllerFactoryInfo. Update restarts the chosen
 * clip whenever the inspector choice changes, then keeps it running each frame.
 */
using UnityEngine;

public class ZombieControllerForFactory : MonoBehaviour
{
	public enum AnimationTest
	{
		Move,
		Hit,
		Max
	}

	public AnimationTest animationTestType;

	public float moveAnimationSpeed = 0.2f;

	public float hitAnimationSpeed = 0.5f;

	public float absoluteMoveSpeedForTest = 0.5f;

	/// <summary>
	/// Starts at Max so the first Update always starts a clip.
	/// </summary>
	[HideInInspector]
	private AnimationTest lastPlayedAnimation = AnimationTest.Max;

	private void Update()
	{
		if (lastPlayedAnimation != animationTestType)
		{
			GetComponent<Animator>().StopPlayback();
			switch (animationTestType)
			{
			case AnimationTest.Move:
			{
				// The walk preview scales the animation by the test move speed, just as the game
				// scales it by attribute.moveSpeed.
				float num = absoluteMoveSpeedForTest * moveAnimationSpeed;
				GetComponent<Animator>().Play("ZombieAnimation_MoveToHero");
				GetComponent<Animator>().speed = num * BlMonoBehaviourObjectManager.timeScale;
				base.transform.position = BlVector2Helper.Create(0f, 3f);
				break;
			}
			case AnimationTest.Hit:
			{
				float num = hitAnimationSpeed;
				GetComponent<Animator>().Play("ZombieAnimation_Attacked");
				GetComponent<Animator>().speed = num * BlMonoBehaviourObjectManager.timeScale;
				base.transform.position = BlVector2Helper.Create(0f, 0f);
				break;
			}
			}
			lastPlayedAnimation = animationTestType;
			return;
		}
		switch (animationTestType)
		{
		case AnimationTest.Move:
		{
			float num = moveAnimationSpeed * absoluteMoveSpeedForTest;
			GetComponent<Animator>().speed = num * BlMonoBehaviourObjectManager.timeScale;
			// Walks down at the test speed and wraps from below y −3 back to y 3.
			base.transform.position = base.transform.position.MoveY(-1f * BlMonoBehaviourObjectManager.deltaTime * absoluteMoveSpeedForTest);
			if (base.transform.position.y < -3f)
			{
				base.transform.position = BlVector2Helper.Create(0f, 3f);
			}
			break;
		}
		case AnimationTest.Hit:
			// Restarts the hit clip once playback time passes 1, so it repeats.
			if (GetComponent<Animator>().CurrentPlaybackTime() > 1f)
			{
				GetComponent<Animator>().Play("ZombieAnimation_Attacked", 0, 0f);
				break;
			}
			{
				float num = hitAnimationSpeed;
				GetComponent<Animator>().speed = num * BlMonoBehaviourObjectManager.timeScale;
				break;
			}
		}
	}

	/// <summary>
	/// Needs children named "Shadow", "HpBar" and "HpBar_Boss" plus a CircleCollider2D and an
	/// Animator on this object.
	/// </summary>
	public ZombieControllerFactoryInfo CreateFactoryInfo()
	{
		Transform transform = base.transform.Find("Shadow");
		Transform transform2 = base.transform.Find("HpBar");
		Transform transform3 = base.transform.Find("HpBar_Boss");
		CircleCollider2D component = GetComponent<CircleCollider2D>();
		return new ZombieControllerFactoryInfo(base.gameObject.GetComponent<Animator>().runtimeAnimatorController, moveAnimationSpeed, hitAnimationSpeed, transform.localPosition, transform.localScale, transform2.localPosition, transform2.localScale, transform3.localPosition, transform3.localScale, component.radius, component.offset);
	}
}
