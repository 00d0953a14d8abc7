/*
 * A pooled drone that flies onto the screen, drops a box when tapped or after a short stand-by,
 * and then grants a reward. OnStart must run first, since it builds the child sprites that Appear
 * and OnUpdate use. Appear stores the source, the present and its extra values, builds the flight
 * path and enters the first state through State_Set. OnUpdate is called each frame from outside;
 * it checks for taps and then moves a timer-driven state machine on. When the drone leaves,
 * Disappear sends it along an exit curve to OutOfScreen and then Finished, and ReturnMemory gives
 * the drone and its dust back to DroneManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DroneController : MonoBehaviour {
	
	/// <summary>
	/// Where the drone came from. Appear uses it to pick the flight path, OnUpdate uses it to
	/// decide whether taps are read, and the DropBox entry in State_Set uses it to choose which
	/// statistics and messages to send.
	/// </summary>
	public enum Source
	{
		Play = 0,
		Item,
		SNS,
		LikeReward,
		DeeplinkGift,
		Challenge,		
	}

	/// <summary>
	/// OnUpdate times every state with playTime, which State_Set resets to zero on each change. A
	/// state with no case in OnUpdate leaves the drone where it is.
	/// </summary>
	public enum State
	{
		None = 0,
		WaitingForAppearance,
		Appear_Linear,
		Appear_Circular,
		AppearWithBezierCurve,
		AppearWithLinearMove,
		Move_Circular,
		StandBy,
		DropBox,
		OpenBox,
		OutOfScreen,
		Finished,
	}

	public Present present;
	public Source source;
	/// <summary>
	/// Changed only through State_Set, except for the plain reset to None in OnStart, which skips
	/// State_Set's entry actions.
	/// </summary>
	public State state { get; private set; }
	/// <summary>
	/// OnStart creates these child transforms the first time only, so a pooled drone reuses them
	/// each time it starts again.
	/// </summary>
	protected new Transform bodyTransfrom;
	protected new Transform boxTransform;
	protected new Transform shadowTransform;
	protected new Transform boxLightTransform;
	/// <summary>
	/// Index 0 is the normal look. Index 1 is set once the box has been dropped, so each array
	/// needs at least two sprites.
	/// </summary>
	public Sprite[] spriteBody;
	public Sprite[] spriteBox;
	public Sprite spriteShadow;
	public Sprite spriteBoxLight;
    private SpriteRenderer rendererBody;
	private SpriteRenderer rendererBox;
	private SpriteRenderer rendererShadow;
	private SpriteRenderer rendererBoxLight;
	/// <summary>
	/// Time since Appear for Play and Challenge drones. State_Set does not reset it, so it spans
	/// every Bezier segment.
	/// </summary>
	private float playFlowTime;
	private float playTime;
	/// <summary>
	/// Durations in seconds for the box drop, box opening, each flight segment and the automatic
	/// stand-by.
	/// </summary>
	private float boxDropPlayTime = 0.5f;
	private float boxOpenPlayTime = 0.3f;
	private float appearPlayTime = 3f;
	private float standByTime = 1f;
	private BlBezierCurve bezierCurve;
	/// <summary>
	/// Four control points per segment. Segment i uses entries 4i to 4i+3, and the index starts at
	/// -1 so the first State_Set moves it to 0.
	/// </summary>
	private Vector2[] bezierCurvePositionArray;
	private int bezierCurveIndex;
	private int bezierCurveTotalCycleCount;
	private Vector3 appearPosition;
	private Vector3 targetPosition;
	private GameObject dustObject;
	/// <summary>
	/// For Item, SNS, LikeReward and DeeplinkGift this is the delay before the drone moves in. For
	/// Play it is the total wandering time, compared against playFlowTime.
	/// </summary>
	private float waitingForAppearanceTime;
	/// <summary>
	/// Entry 0 is read as a float amount and entry 1 as an int exponent. These casts unbox, so the
	/// values must be boxed exactly as float and int, or the casts throw InvalidCastException.
	/// </summary>
	private object[] presentAdditionalInfoArray;
	/// <summary>
	/// Set true by OnStart and false on entering DropBox, so each drone can be tapped for its
	/// present only once.
	/// </summary>
	private bool hasPresent;
	public ScenePlayManager scenePlayManager;
	private BlGameObjectPauseProcessor pauseProcessor;

	/// <summary>
	/// The reward in the box. Max has no case in SendPresent.
	/// </summary>
	public enum Present
	{
		Enzyme = 0,
		Gold,
		IncreaseHeroAttackDamageMultiplier,
		IncreaseHeroCriticalChance,
		IncreaseHeroPenetrationChance,
		GenerateEnzymesWhenTapping,
		EnzymeWithAd,
		GoldWithAd,
		CrystalWidthAd,
		Crystal,
		Max,
	}

    void Awake()
    {
        // Created once per game object, so the processor stays in place across pool reuse.
        pauseProcessor = new BlGameObjectPauseProcessor(gameObject);
    }

    public virtual void OnStart()
    {
        BlSingleton<BlInputManager>.Instance.WakeUp();
		{
            Animator animator = GetComponent< Animator > ();
            if( animator != null ) {
            	animator.enabled = true;
            }
		}
		
		if (bodyTransfrom == null) {
			// A new GameObject always carries a Transform. Parenting it to the drone makes it
			// follow the drone's movement.
			GameObject gameObject = new GameObject ();
			bodyTransfrom = gameObject.GetComponent<Transform> ();
			bodyTransfrom.SetParent (transform);
			bodyTransfrom.name = "Drone Body";
			rendererBody = bodyTransfrom.gameObject.AddComponent<SpriteRenderer> ();
			rendererBody.sortingLayerName = "Drone";
		}
		bodyTransfrom.localPosition = Vector2.zero;
		rendererBody.sprite = spriteBody [0];
		
		if (boxTransform == null) {
			GameObject gameObject = new GameObject ();
			boxTransform = gameObject.GetComponent<Transform> ();
			boxTransform.SetParent (transform);
			boxTransform.name = "Drone Box";
			rendererBox = boxTransform.gameObject.AddComponent<SpriteRenderer> ();
			rendererBox.sortingLayerName = "Drone";
		}
		rendererBox.sprite = spriteBox [0];
		boxTransform.localPosition = Vector2.zero;
		// The box starts fully opaque because OutOfScreen fades its alpha down.
		rendererBox.color = BlColorHelper.Create (1f, 1f, 1f, 1f);
		
		if (boxLightTransform == null) {
			GameObject gameObject = new GameObject ();
			boxLightTransform = gameObject.GetComponent<Transform> ();
			boxLightTransform.SetParent (transform);
			boxLightTransform.name = "Drone Box Light";
			rendererBoxLight = boxLightTransform.gameObject.AddComponent<SpriteRenderer> ();
			rendererBoxLight.sortingLayerName = "Drone";
		}
		boxLightTransform.localPosition = Vector2.zero;
		rendererBoxLight.sprite = spriteBoxLight;
		rendererBoxLight.transform.localPosition = BlVector2Helper.Create (0f, 0f);
		// The light starts invisible; OpenBox pulses its alpha.
		rendererBoxLight.color = BlColorHelper.Create (1f, 1f, 1f, 0);		
		
		if (shadowTransform == null) {
			GameObject gameObject = new GameObject ();
			shadowTransform = gameObject.GetComponent<Transform> ();
			shadowTransform.SetParent (transform);
			shadowTransform.name = "Drone Shadow";
			rendererShadow = shadowTransform.gameObject.AddComponent<SpriteRenderer> ();
			rendererShadow.sortingLayerName = "Drone";
			rendererShadow.sprite = spriteShadow;
			rendererShadow.transform.localPosition = rendererShadow.transform.localPosition.MoveY(-0.3f);
			rendererShadow.transform.localScale = BlVector3Helper.Create (0.8f, 0.8f, 1f);
		}
		shadowTransform.localPosition = Vector2.zero;
		rendererShadow.color = BlColorHelper.Create (1f, 1f, 1f, 1f);
		
		// Draw order from front to back: drone root 100, body 90, box light 85, box 80, shadow 70.
		// The root object must have its own SpriteRenderer.
		GetComponent<SpriteRenderer>().sortingOrder = 100;
		bodyTransfrom.GetComponent<SpriteRenderer>().sortingOrder = 90;
		boxLightTransform.GetComponent<SpriteRenderer>().sortingOrder = 85;
		boxTransform.GetComponent<SpriteRenderer>().sortingOrder = 80;
		shadowTransform.GetComponent<SpriteRenderer>().sortingOrder = 70;
		
		// Clearing hasPresent's guard here makes the drone tappable again. The scene manager is
		// fetched for the BattleInputValid check in OnUpdate.
		playTime = 0f;
		waitingForAppearanceTime = 0f;
		state = State.None;
		dustObject = null;
		hasPresent = true;
		this.scenePlayManager = TZSceneHelper.Scene();		
	}

	/// <summary>
	/// DropBox detaches the box and its light from the drone, so they are parented back here and
	/// return to the pool with it. Dust exists only if the box was dropped.
	/// </summary>
	public virtual void ReturnMemory()
	{
		boxTransform.SetParent (transform);
		boxLightTransform.SetParent (transform);
		if (dustObject != null) {
			DroneManager.Instance.DustReturn (dustObject);
		}
		DroneManager.Instance.DroneReturn (gameObject);
	}

	/// <summary>
	/// A 1.4 by 1.4 square built from the drone position minus 0.7. For example, a drone at (2, 3)
	/// covers x 1.3 to 2.7 and y 2.3 to 3.7.
	/// </summary>
	BlRect2D TouchRect()
	{
		float touchRadius = 0.7f;
		return BlRect2D.Create (transform.position.x - touchRadius, transform.position.y - touchRadius, touchRadius * 2f, touchRadius * 2f);		
	}

    /// <summary>
    /// Tap handling comes first and can switch to DropBox. The timers then advance and the current
    /// state's case runs in the same frame.
    /// </summary>
    public void OnUpdate()
    {
		// Only Play drones, and Challenge drones still holding their present, react to taps. Other
		// sources reach DropBox on their own through StandBy.
		if( source == Source.Play || (source == Source.Challenge && hasPresent) ) {
			if (BlSingleton<BlInputManager>.Instance.Valid () && scenePlayManager.BattleInputValid() ) {
	            List< BlInputUnit > inputUnitList = BlSingleton<BlInputManager>.Instance.ValidUnitList(BlInputUnit.State.Pressed);
				int unitCount = inputUnitList.Count;	
				for (int unitIndex = 0; unitIndex < unitCount; unitIndex++) 
				{
					if( TouchRect().Include( inputUnitList[unitIndex].RecordCurrent().PositionWorldCoordinate() ) ) 
					{
						// The check on DropBox stops a tap from restarting the drop, and
						// hasPresent blocks taps after the box is gone. The break lets a frame
						// count at most once, so the challenge counter rises once per drone.
						if (state != State.DropBox && hasPresent) {
							Debug.Log ("drone clicked!");
							State_Set (State.DropBox);
							if (source == Source.Challenge) {
								DroneManager.Instance.challengeCounter++;
								UnityEngine.Debug.Log ("click drone! " + DroneManager.Instance.challengeCounter);
							}
							break;
						}
					}
                }
			}
		}

		// playTime measures the current state and is reset by State_Set. playFlowTime is reset
		// only by Appear.
		playTime += Time.deltaTime;
		
		playFlowTime += Time.deltaTime;
		switch (state) 
		{			
			// After the delay, the drone moves in a straight line from appearPosition to
			// targetPosition.
			case State.WaitingForAppearance:
			{
				if( playTime >= waitingForAppearanceTime ) 
				{
					State_Set(State.AppearWithLinearMove);
				}
				break;
			}
			// A Play drone leaves once playFlowTime passes its waiting time. Otherwise each
			// segment lasts 3 s, and re-entering this state makes State_Set load the next segment.
			// Example: a Challenge drone with 6 segments wanders for 6 × 3 = 18 s before State_Set
			// calls Disappear.
			case State.AppearWithBezierCurve: 
			{
				if( source == Source.Play && playFlowTime >= waitingForAppearanceTime ) {
					DroneManager.Instance.ResetDroneAppearTime ();
					Disappear ();
				}
				else {
					if( playTime >= appearPlayTime ) {
						if( source == Source.Play || source == Source.Challenge ) {
							State_Set(State.AppearWithBezierCurve);
						}
						else {
							State_Set(State.StandBy);
						}
					}
					else {
						// Samples the current segment at the elapsed time over its 3 s span.
						transform.position = bezierCurve.Position(appearPlayTime, playTime);
					}
				}
				break;
			}
			// A linear blend by playTime / 3. At 1.5 s the drone is halfway between appearPosition
			// and targetPosition, and at the end it snaps exactly onto the target.
			case State.AppearWithLinearMove: 
			{
				if( playTime >= appearPlayTime ) {
					transform.position = targetPosition;
					if( source == Source.Play ) {
						State_Set(State.Move_Circular);
					}
					else {
						State_Set(State.StandBy);
					}
				}
				else {
					transform.position = appearPosition + (targetPosition - appearPosition) * (playTime / appearPlayTime);
				}
				break;
			}
			// The box alpha is 1 − 2·(t/3), so the box is fully faded at 1.5 s, halfway along the
			// exit curve. At the end the drone snaps to the exit point and becomes Finished.
			case State.OutOfScreen:
			{
				if( playTime >= appearPlayTime ) {
					transform.position = targetPosition;
					State_Set(State.Finished);
				}
				else {
					transform.position = bezierCurve.Position(appearPlayTime, playTime);
					rendererBox.color = BlColorHelper.Create (1f, 1f, 1f, 1f - (playTime / appearPlayTime) * 2f);
				}
				break;
			}
			// For 0.5 s the box slides down to local y −0.8 and shrinks to 70%. At 0.25 s it sits
			// at y −0.4 with scale 0.85.
			case State.DropBox: 
			{
				if( playTime >= boxDropPlayTime ) {
					// Detaching the box and its light keeps them in place in the world while the
					// drone flies off. The dust from DroneManager is attached to the box.
					boxTransform.SetParent(null);
					boxLightTransform.SetParent(null);
					rendererBox.sprite = spriteBox[1];
					dustObject = DroneManager.Instance.DustRequest();
					dustObject.transform.SetParent(boxTransform);
					dustObject.transform.localPosition = Vector3.zero;
					State_Set( State.OpenBox );
				}
				else {
					boxTransform.localPosition = BlVector3Helper.Create(0, (playTime / boxDropPlayTime) * -0.8f, 0);
					boxTransform.localScale = BlVector3Helper.Create(1f - (playTime / boxDropPlayTime) * 0.3f, 1f - (playTime / boxDropPlayTime) * 0.3f, 1f);
				}
				break;
			}
			// The light alpha is sin(t/0.3 × 180°): 0 at the start, 1 at 0.15 s, and back to 0 at
			// 0.3 s. The shadow alpha is computed over 0.5 s, so it rises from 0.3 to 0.6 by the
			// end.
			case State.OpenBox:
			{
				if( playTime >= boxOpenPlayTime ) {
					rendererBox.sprite = spriteBox[1];
					rendererBoxLight.color = BlColorHelper.Create (1, 1, 1, 0);
					// Disappear only sets up the exit curve and switches to OutOfScreen, so this
					// branch does not run again next frame. SendPresent still spawns at the
					// drone's current position.
					Disappear();
					SendPresent();
					DroneManager.Instance.ResetDroneAppearTime();
				}
				else {
					rendererBoxLight.color = BlColorHelper.Create (1, 1, 1, BlMath.SinWithDegree (playTime / boxOpenPlayTime * 180f) );
					rendererShadow.GetComponent<SpriteRenderer>().color = BlColorHelper.Create (1, 1, 1, (playTime / boxDropPlayTime) * 0.5f + 0.3f);
				}
				break;
			}
			// Sources that ignore taps drop their box on their own after 1 s.
			case State.StandBy: {
				if( playTime >= standByTime ) {
					State_Set(State.DropBox);
				}
				break;
			}
		}
    }

    public void OnUpdatePause()
    {
        // Both pause calls pass straight to the processor built in Awake.
        pauseProcessor.OnUpdatePause();
    }

    public void OnUpdateResume()
    {
        pauseProcessor.OnUpdateResume();
    }

	/// <summary>
	/// Grants the present at the drone's position. Enzyme and Gold pop three times with a third of
	/// the amount each and the same exponent. For example, an amount of 9.0 gives three pops of
	/// 3.0.
	/// </summary>
	private void SendPresent() 
	{
		switch (present) {
		case Present.Enzyme: 
		{
			int count = 3;
			for( int index=0; index<count; index++ ) {
				TZSceneHelper.Scene().coinManager.Enzyme_GenerateWithPopping(transform.position, (float)presentAdditionalInfoArray[0] / count , (int)presentAdditionalInfoArray[1], true );
			}
			break;
		}
		case Present.Gold: 
		{
			int count = 3;
			for( int index=0; index<count; index++ ) {
				TZSceneHelper.Scene().coinManager.Gold_GenerateWithPopping(transform.position, (float)presentAdditionalInfoArray[0] / count, (int)presentAdditionalInfoArray[1], true );
			}
			break;
		}
		case Present.IncreaseHeroAttackDamageMultiplier:
			
			{
				if ( !BlSingleton<GameSaveDataManager >.Instance.gnb_heroes.gnb_heroes_opened[2] ) {
					HeroDataTableSkillRecord heroSkillRecord = BlSingleton<HeroDataTableSkill>.Instance.Get( HeroScriptData.Identifier.Amy, 1);
					float duration = (float)BlSingleton<SystemDataTable>.Instance.Get (SystemDataTableRecord.Type.PlayDroneRewardDecreaseHeroAttackInterval).value;
					BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add( HeroSkill.Type.IncreaseHeroAttackDamageMultiplier, duration, heroSkillRecord.value );
					TZSceneHelper.Scene().skillIconManager.Add( HeroSkill.Type.IncreaseHeroAttackDamageMultiplier, 1 , duration, false);
				}
				else {
					if (TZSceneHelper.Scene().HeroManager_Get ().Hero (HeroScriptData.Identifier.Amy).skill.state == HeroSkill.State.UsingSkill) {
						// Changing present here is permanent for this drone, so the Enzyme case
						// runs on the recursive call.
						this.present = Present.Enzyme;
						this.SendPresent();
					} else {
						BlSingleton<GameSaveDataManager>.Instance.hero.Data(HeroScriptData.Identifier.Amy).BackupSkillCoolTime();
						TZSceneHelper.Scene().HeroManager_Get ().Hero (HeroScriptData.Identifier.Amy).skill.Use ();
					}
				}
			}
			break;
		case Present.IncreaseHeroCriticalChance:
			{
				if ( !BlSingleton<GameSaveDataManager >.Instance.gnb_heroes.gnb_heroes_opened[3] ) {
					HeroDataTableSkillRecord heroSkillRecord = BlSingleton<HeroDataTableSkill>.Instance.Get( HeroScriptData.Identifier.Kurt, 1);
					float duration = (float)BlSingleton<SystemDataTable>.Instance.Get (SystemDataTableRecord.Type.PlayDroneRewardIncreaseHeroCriticalChance).value;
					BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add( HeroSkill.Type.IncreaseHeroCriticalChance, duration , heroSkillRecord.value );
					TZSceneHelper.Scene().skillIconManager.Add( HeroSkill.Type.IncreaseHeroCriticalChance, 2 , duration, false );
				}
				else {
					if (TZSceneHelper.Scene().HeroManager_Get ().Hero (HeroScriptData.Identifier.Kurt).skill.state == HeroSkill.State.UsingSkill) {
						this.present = Present.Enzyme;
						this.SendPresent();
					} else {
						BlSingleton<GameSaveDataManager>.Instance.hero.Data(HeroScriptData.Identifier.Kurt).BackupSkillCoolTime();
						TZSceneHelper.Scene().HeroManager_Get ().Hero (HeroScriptData.Identifier.Kurt).skill.Use ();
					}
				}
			}
			break;
		case Present.IncreaseHeroPenetrationChance:
			{
				if ( !BlSingleton<GameSaveDataManager >.Instance.gnb_heroes.gnb_heroes_opened[4] ) {
					HeroDataTableSkillRecord heroSkillRecord = BlSingleton<HeroDataTableSkill>.Instance.Get( HeroScriptData.Identifier.Ed, 1);
					float duration = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardIncreaseHeroPenetrationChance).value;
					BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add( HeroSkill.Type.IncreaseHeroPenetrationChance, duration, heroSkillRecord.value );
					TZSceneHelper.Scene().skillIconManager.Add( HeroSkill.Type.IncreaseHeroPenetrationChance, 3 , duration, false );
				}
				else {
					if (TZSceneHelper.Scene().HeroManager_Get ().Hero (HeroScriptData.Identifier.Ed).skill.state == HeroSkill.State.UsingSkill) {
						this.present = Present.Enzyme;
						this.SendPresent();
					} else {
					BlSingleton<GameSaveDataManager>.Instance.hero.Data(HeroScriptData.Identifier.Ed).BackupSkillCoolTime();
						TZSceneHelper.Scene().HeroManager_Get ().Hero (HeroScriptData.Identifier.Ed).skill.Use ();
					}
				}
			}
			break;
		case Present.GenerateEnzymesWhenTapping:
			{
				if ( !BlSingleton<GameSaveDataManager >.Instance.gnb_heroes.gnb_heroes_opened[5] ) {
					HeroDataTableSkillRecord heroSkillRecord = BlSingleton<HeroDataTableSkill>.Instance.Get( HeroScriptData.Identifier.Larry, 1);
					// The tap reward scales the wave's minimum enzyme value by the skill value
					// plus one. For example, 10 with a skill value of 0.5 gives 15.
					float value = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardEnzymeValue * (heroSkillRecord.value + 1);
					int exponent = TZSceneHelper.Scene().ZombieManager_Get().waveManager.minimumRewardExponent;
					float duration = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneRewardGenerateEnzymesWhenTapping).value;
					BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add( HeroSkill.Type.GenerateEnzymesWhenTapping, duration, value, exponent );
					TZSceneHelper.Scene().skillIconManager.Add( HeroSkill.Type.GenerateEnzymesWhenTapping, 4 , duration, false );
				}
				else {
					if (TZSceneHelper.Scene().HeroManager_Get ().Hero (HeroScriptData.Identifier.Larry).skill.state == HeroSkill.State.UsingSkill) {
						this.present = Present.Enzyme;
						this.SendPresent();
					} else {
						BlSingleton<GameSaveDataManager>.Instance.hero.Data(HeroScriptData.Identifier.Larry).BackupSkillCoolTime();
						TZSceneHelper.Scene().HeroManager_Get ().Hero (HeroScriptData.Identifier.Larry).skill.Use ();
					}
				}
			}
			break;
		// The ad variants spawn nothing. They open a reward popup with the full amount resolved
		// from the amount and exponent by ExpMarkDataTable.
		case Present.EnzymeWithAd:
			UIPopupManager.CreateRewardPopup(DroneAdRewardType.Enzyme, 
				BlSingleton<ExpMarkDataTable>.Instance.GetValue((float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]));
			break;
		case Present.GoldWithAd:
			UIPopupManager.CreateRewardPopup(DroneAdRewardType.Gold, 
				BlSingleton<ExpMarkDataTable>.Instance.GetValue((float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]));
			break;
		case Present.CrystalWidthAd:
			UIPopupManager.CreateRewardPopup(DroneAdRewardType.Crystal,
				BlSingleton<ExpMarkDataTable>.Instance.GetValue((float)presentAdditionalInfoArray[0], (int)presentAdditionalInfoArray[1]));
			break;
		// The crystal amount is truncated to an int and split into 5 pops, with the remainder
		// added to the last one. For example, 23 gives remainder 3 and 20 / 5 = 4, so four pops of
		// 4 and one of 7.
		case Present.Crystal: 
			{
				int count = 5;
				int value = (int)(float)presentAdditionalInfoArray [0];
				int generateValue = 0;
				int remainerValue = 0;
				remainerValue = value % count;
				value -= remainerValue;
				generateValue = value / count;

				for (int index = 0; index < count; index++) {
					if (index != count - 1) {
						TZSceneHelper.Scene ().coinManager.Crystal_GenerateWithPopping (transform.position, generateValue, 0, true);
					} else {
						TZSceneHelper.Scene ().coinManager.Crystal_GenerateWithPopping (transform.position, generateValue + remainerValue, 0, true);
					}
				}

				TZSceneHelper.Scene().coinManager.uiCrystalController.FadeIn();
			}
			break;
		}
	}

	/// <summary>
	/// Resets playTime before running the entry actions of the new state. Setting
	/// AppearWithBezierCurve again is how the next curve segment is loaded.
	/// </summary>
	private void State_Set(State newState) 
	{
		state = newState;
		playTime = 0f;
		
		switch (state) 
		{
			case State.AppearWithBezierCurve:
			{
				bezierCurveIndex++;
				// Disappear calls State_Set(OutOfScreen) from inside this call. The nested state
				// wins because it is assigned after this one.
				if( bezierCurveIndex >= bezierCurveTotalCycleCount ) {
					Disappear();
				}
				else {
					// The array holds 40 points for 10 segments. A Challenge drone stops after 6,
					// so it reads only the first 24.
					bezierCurve = new BlBezierCurve(bezierCurvePositionArray[bezierCurveIndex * 4]
						, bezierCurvePositionArray[bezierCurveIndex * 4 + 1]
						, bezierCurvePositionArray[bezierCurveIndex * 4 + 2]
						, bezierCurvePositionArray[bezierCurveIndex * 4 + 3]);
				}
				break;
			}
			case State.DropBox:
			{
				// Entry into DropBox records statistics and sends messages for the reward. These
				// depend on the pair of present and source; a pair with no branch sends nothing.
				// The body then switches to its second sprite, and hasPresent ends tapping.
				if (source == Source.Play) 
					BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetNPCClickedCount (1);
				
				switch(present) {
					case Present.Enzyme: 
						if (source == Source.Play) {
							BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetDroppedNPCEnzyme (BlSingleton<ExpMarkDataTable>.Instance.GetValue ((float)presentAdditionalInfoArray [0], (int)presentAdditionalInfoArray [1]));
							TZSceneHelper.Scene ().dynamicMessageManager.SendEvent (DynamicMessageType.Drone_Enzyme, (double)(float)presentAdditionalInfoArray [0], (int)presentAdditionalInfoArray [1]);
						} else if (source == Source.Item) {
							BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetAcquiredItemEnzyme (BlSingleton<ExpMarkDataTable>.Instance.GetValue ((float)presentAdditionalInfoArray [0], (int)presentAdditionalInfoArray [1]));
						} else if (source == Source.SNS) {
							TZSceneHelper.Scene ().dynamicMessageManager.SendEvent (DynamicMessageType.Gift_Enzyme, (double)(float)presentAdditionalInfoArray [0], (int)presentAdditionalInfoArray [1]);
						} else if (source == Source.DeeplinkGift) {
							TZSceneHelper.Scene ().dynamicMessageManager.SendEvent (DynamicMessageType.Deeplink_Enzyme, (double)(float)presentAdditionalInfoArray [0], (int)presentAdditionalInfoArray [1]);
						}
						break;
					case Present.Gold: {
						if (source == Source.Play) {
							double gainedDroneGold = BlSingleton<ExpMarkDataTable>.Instance.GetValue ((float)presentAdditionalInfoArray [0], (int)presentAdditionalInfoArray [1]);
							BlSingleton<StatisticsDataManager>.Instance.factoryStatistics.SetGainedGold (gainedDroneGold);
							BlSingleton<StatisticsDataManager>.Instance.npcInfoStatistics.SetDroppedNPCGold (gainedDroneGold);
							TZSceneHelper.Scene ().dynamicMessageManager.SendEvent (DynamicMessageType.Drone_Gold, (double)(float)presentAdditionalInfoArray [0], (int)presentAdditionalInfoArray [1]);
						} else if (source == Source.Item) {
							BlSingleton<StatisticsDataManager>.Instance.analyticsData.SetAcquiredItemGold (BlSingleton<ExpMarkDataTable>.Instance.GetValue ((float)presentAdditionalInfoArray [0], (int)presentAdditionalInfoArray [1]));
						} else if (source == Source.SNS) {
							TZSceneHelper.Scene ().dynamicMessageManager.SendEvent (DynamicMessageType.Gift_Gold, (double)(float)presentAdditionalInfoArray [0], (int)presentAdditionalInfoArray [1]);
						} else if (source == Source.DeeplinkGift) {
							TZSceneHelper.Scene ().dynamicMessageManager.SendEvent (DynamicMessageType.Deeplink_Gold, (double)(float)presentAdditionalInfoArray [0], (int)presentAdditionalInfoArray [1]);
						}
						break;
					}
					case Present.Crystal:
						if (source == Source.SNS) {
							TZSceneHelper.Scene ().dynamicMessageManager.SendEvent (DynamicMessageType.Gift_Crystal, (int)(float)presentAdditionalInfoArray [0]);
						} else if (source == Source.LikeReward) {
							TZSceneHelper.Scene ().dynamicMessageManager.SendEvent (DynamicMessageType.LikeReward, (int)(float)presentAdditionalInfoArray [0]);
						} else if (source == Source.DeeplinkGift) {
							TZSceneHelper.Scene ().dynamicMessageManager.SendEvent (DynamicMessageType.Deeplink_Crystal, (int)(float)presentAdditionalInfoArray [0]);
						}
						break;
					case Present.IncreaseHeroAttackDamageMultiplier:
					case Present.IncreaseHeroCriticalChance:
					case Present.IncreaseHeroPenetrationChance:
					case Present.GenerateEnzymesWhenTapping:
						TZSceneHelper.Scene ().dynamicMessageManager.SendEvent (DynamicMessageType.Drone_Buff, (int)present);
						break;
				}
				rendererBody.sprite = spriteBody [1];
				hasPresent = false;
				break;
			}
			case State.StandBy:
			{
				break;
			}
			case State.OutOfScreen:
			{
				break;
			}
			case State.Finished:
			{
				break;
			}
		}
	}
	
	public void Activate(Source source, Vector3 appearPosition, Vector3 targetPosition)
	{
		this.source = source;
		this.targetPosition = targetPosition;
	}

	/// <summary>
	/// Must follow OnStart, because it uses boxTransform, which OnStart creates. The extra values
	/// must match what SendPresent and State_Set will read for this present.
	/// </summary>
	public void Appear(Source source, Vector3 appearPosition, Vector3 targetPosition, float waitingTime, Present present, params object[] presentAdditionalInfo)
	{
		this.source = source;
		this.present = present;
		this.presentAdditionalInfoArray = presentAdditionalInfo;
		this.appearPosition = appearPosition;
		this.targetPosition = targetPosition;
		boxTransform.localScale = Vector3.one;
		
		switch (source) {
			case Source.Play:
			case Source.Challenge:
			{
				// Control points are random within a box. X runs from 80% of the left edge to 80%
				// of the right edge, and Y from 20% of the bottom to 60% of the top. For example,
				// a screen of x −3..3 and y −5..5 gives x −2.4..2.4 and y −1..3.
				BlRect2D screenRect = BlScreenCoordinate2D.RectWorldCoordinate();
				float offsetRateX = 0.8f;
				float offsetRateY = 0.2f;
				float minX = screenRect.Left() * offsetRateX;
				float maxX = screenRect.Right() * offsetRateX;
				float topYRate = 0.6f;
				float minY = screenRect.Bottom() * offsetRateY;
				float maxY = screenRect.Top() * topYRate;
				int fixedCycleCount = 10;
				Vector2 firstPoint = appearPosition.ToVector2(); 
				bezierCurvePositionArray = new Vector2[fixedCycleCount * 4];
				bezierCurveIndex = -1;
				if( source == Source.Challenge ) {
					bezierCurveTotalCycleCount = 6;
				}
				else {
					bezierCurveTotalCycleCount = fixedCycleCount;
				}
				Vector2 second;
				Vector2 third;
				Vector2 fourth;
				for( int index=0;index<fixedCycleCount;index++ ) {
					second = BlVector2Helper.Create(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));
					third = BlVector2Helper.Create(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));
					fourth = BlVector2Helper.Create(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));					
					bezierCurvePositionArray.SetData(index * 4, firstPoint, second, third, fourth);
					// Each segment starts where the previous one ended, so the wandering path has
					// no jumps.
					firstPoint = fourth;
				}
				playFlowTime = 0;
				waitingForAppearanceTime = waitingTime;
				// playFlowTime starts at zero here, and State_Set moves the segment index from −1
				// to 0 and builds the first curve.
				State_Set (State.AppearWithBezierCurve);
				break;
			}
			case Source.Item:
			case Source.SNS:
			case Source.LikeReward:
			case Source.DeeplinkGift:
			{
				Vector3 second = appearPosition;
				Vector3 third = appearPosition;				
				second = BlVector2Helper.Create(
					UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Left(), BlDeviceInfo.ScreenRectWorldCoordinate().Right()),
					UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Bottom(), BlDeviceInfo.ScreenRectWorldCoordinate().Top()));				
				third = BlVector2Helper.Create(
					UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Left(), BlDeviceInfo.ScreenRectWorldCoordinate().Right()),
					UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Bottom(), BlDeviceInfo.ScreenRectWorldCoordinate().Top()));

				bezierCurve = new BlBezierCurve(appearPosition, second, third, targetPosition);
				
				// The drone waits at appearPosition for waitingTime seconds. WaitingForAppearance
				// then starts the straight move to the target.
				State_Set (State.WaitingForAppearance);
				transform.position = appearPosition;
				waitingForAppearanceTime = waitingTime;
				break;
			}
		}
	}
	
	/// <summary>
	/// Builds an exit curve from the current position through two random on-screen points to the
	/// fixed world point (5, 7). targetPosition is set to that point so OutOfScreen can snap to it
	/// at the end.
	/// </summary>
	public void Disappear()
	{
		Vector3 middle;
		Vector3 second;
		Vector3 third;		
		Vector3 fourth;		
		fourth = BlVector2Helper.Create(5f, 7f);
		middle = transform.position;
		second = transform.position;
		third = fourth;
		targetPosition = fourth;
		middle = BlVector2Helper.Create(
			UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Left(), BlDeviceInfo.ScreenRectWorldCoordinate().Right()),
			UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Bottom(), BlDeviceInfo.ScreenRectWorldCoordinate().Top()));				
		second = BlVector2Helper.Create(
			UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Left(), BlDeviceInfo.ScreenRectWorldCoordinate().Right()),
			UnityEngine.Random.Range(BlDeviceInfo.ScreenRectWorldCoordinate().Bottom(), BlDeviceInfo.ScreenRectWorldCoordinate().Top()));
		
		bezierCurve = new BlBezierCurve(transform.position, middle, second, third);
		State_Set(State.OutOfScreen);
	}
	
	/// <summary>
	/// Lists the int values of every present except Crystal and Max, that is 0 through 8.
	/// </summary>
	public static List<int> PresentList()
	{
        int[] keyArray = { DroneController.Present.Enzyme.ToInt(), DroneController.Present.Gold.ToInt(), DroneController.Present.IncreaseHeroAttackDamageMultiplier.ToInt(), DroneController.Present.IncreaseHeroCriticalChance.ToInt(), DroneController.Present.IncreaseHeroPenetrationChance.ToInt(), DroneController.Present.GenerateEnzymesWhenTapping.ToInt(), DroneController.Present.EnzymeWithAd.ToInt(), DroneController.Present.GoldWithAd.ToInt(), DroneController.Present.CrystalWidthAd.ToInt() };
		return keyArray.ToList();
	}

	/// <summary>
	/// Only the three ad-based presents, with values 6, 7 and 8.
	/// </summary>
	public static List<int> PresentListWithAd()
	{
        int[] keyArray = { DroneController.Present.EnzymeWithAd.ToInt(), DroneController.Present.GoldWithAd.ToInt(), DroneController.Present.CrystalWidthAd.ToInt() };
		return keyArray.ToList ();
	}	
}
