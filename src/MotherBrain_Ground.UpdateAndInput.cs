/*
 * Sets up and runs the player side of a ground level: scene links, HUD layout, equipment, skill
 * effects and entry into the level in Awake, then a per-frame loop that reads input, runs
 * automation, death handling and the many animation passes. Awake either creates the shared
 * Database and hands off to the "middleman" scene, or, when a database already exists, builds
 * everything and places the player at a door. Update calls PlayerInput, which turns touches or
 * editor mouse buttons into HUD presses, target picks and move orders. LateUpdate applies
 * time-scale changes and keeps the listed HUD animations at normal speed.
 */
using System;
using UnityScript.Lang;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

public partial class MotherBrain_Ground : MonoBehaviour
{
	/// <summary>
	/// A missing Database means the scene was opened directly; the fresh one is pointed at
	/// testEnvironment and "Exit_Main", the middleman scene is loaded, and databaseCreated skips
	/// the rest of the setup in this scene.
	/// </summary>
	public virtual void Awake()
	{
		if (GameObject.Find("***RandomDungeon"))
		{
			randomDungeon = (RandomDungeonDriver)GameObject.Find("***RandomDungeon").GetComponent(typeof(RandomDungeonDriver));
		}
		if (GameObject.Find("***ArenaManager"))
		{
			arenaManager = (ArenaManager)GameObject.Find("***ArenaManager").GetComponent(typeof(ArenaManager));
		}
		bool databaseCreated = false;
		if (GameObject.Find("**DATABASE"))
		{
			DB = (Database)GameObject.Find("**DATABASE").GetComponent(typeof(Database));
		}
		else
		{
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("DATABASE"));
			tempGO.transform.name = "**DATABASE";
			DB = (Database)tempGO.GetComponent(typeof(Database));
			DB.levelToLoad = testEnvironment;
			DB.doorToEnter = "Exit_Main";
			Application.LoadLevel("middleman");
			databaseCreated = true;
		}
		// Any difficulty above zero marks enemies for reset; zero or below clears the flag.
		if (DB.difficulty > 0)
		{
			DB.enemiesReset = true;
		}
		else
		{
			DB.enemiesReset = false;
		}
		if (!databaseCreated)
		{
			// Only widths of exactly 1024 or 2048 get the larger bubbles and a 6.5 orthographic
			// HUD size; every other width uses 1.0 and 5.0.
			if (Screen.width == 1024 || Screen.width == 2048)
			{
				baseBubbleSize = 1.5f;
				HUDCamera.orthographicSize = 6.5f;
			}
			else
			{
				baseBubbleSize = 1.0f;
				HUDCamera.orthographicSize = 5.0f;
			}
			// HUD pieces are pinned to viewport corners at depth 5, and the anchors keep those
			// on-screen spots for later use.
			HUDTop.position = HUDCamera.ViewportToWorldPoint(new Vector3(0, 1, 5));
			speechBalloonTop.position = HUDCamera.ViewportToWorldPoint(new Vector3(1, 1, 5));
			speechBalloonTopAnchor = speechBalloonTop.position;
			speechBalloonBottom.position = HUDCamera.ViewportToWorldPoint(new Vector3(0, 0, 5));
			speechBalloonBottomAnchor = speechBalloonBottom.position;
			healthBarAnchor = HUDTop.position.y;
			HUDTopRight.position = HUDCamera.ViewportToWorldPoint(new Vector3(1, 1, 5));
			HUDBottom.position = HUDCamera.ViewportToWorldPoint(new Vector3(0.5f, 0, 5));
			// Both speech balloons are moved 16 units off their anchors, the top one right and the
			// bottom one left, with both speech flags cleared.
			Vector3 position = speechBalloonTop.position;
			position.x = speechBalloonTopAnchor.x + 16;
			speechBalloonTop.position = position;
			Vector3 bottomPosition = speechBalloonBottom.position;
			bottomPosition.x = speechBalloonBottomAnchor.x - 16;
			speechBalloonBottom.position = bottomPosition;
			showTopSpeech = false;
			showBottomSpeech = false;
			actionBarAnchor = HUDBottom.position.y;
			if (Screen.width > 1024)
			{
				simpleTexture1 = (Texture2D)Resources.Load("DynamicTextures/reticle_basic_2x");
				simpleTexture2 = (Texture2D)Resources.Load("DynamicTextures/reticle_basic_red_2x");
			}
			else
			{
				simpleTexture1 = (Texture2D)Resources.Load("DynamicTextures/reticle_basic");
				simpleTexture2 = (Texture2D)Resources.Load("DynamicTextures/reticle_basic_red");
			}
			bottomSpeechPortraitRend.material.mainTexture = (Texture)Resources.Load(DB.heads[DB.playerHead].portrait);
			healthBarPortrait.material.mainTexture = (Texture)Resources.Load(DB.heads[DB.playerHead].portrait);
			DB.calculateDerivedStats();
			// The new array holds only nulls, so every slot gets its own AuraApplication, one per
			// database aura.
			auras = new AuraApplication[DB.auras.Length];
			for (int i = 0; i < auras.Length; i++)
			{
				if (RuntimeServices.EqualityOperator(auras[i], null))
				{
					auras[i] = new AuraApplication();
				}
			}
			// The default speed is stored after the database multiplier, so it already includes
			// DB.playerSpeed.
			playerAgent.speed *= DB.playerSpeed;
			defaultAgentSpeed = playerAgent.speed;
			loadEquipment();
			if (!DB.male)
			{
				// The overlay plays on layer 5 as an additive blend on top of the other player
				// animations.
				playerAnimation["female_overlay"].layer = 5;
				playerAnimation["female_overlay"].blendMode = AnimationBlendMode.Additive;
				playerAnimation.Play("female_overlay");
			}
			movementReticleStartState = movementReticleAnim["start"];
			attackReticleStartState = attackReticleAnim["start"];
			// Each HUD button state is bound to its own button transform, and buttons 2 to 7 get
			// layers 1 to 6 so they can play together.
			slowMoImmuneAnimations[0] = HUDAnimationNode["button1"];
			slowMoImmuneAnimations[0].AddMixingTransform(HUDButtons[0]);
			slowMoImmuneAnimations[1] = HUDAnimationNode["button2"];
			slowMoImmuneAnimations[1].AddMixingTransform(HUDButtons[1]);
			slowMoImmuneAnimations[1].layer = 1;
			slowMoImmuneAnimations[2] = HUDAnimationNode["button3"];
			slowMoImmuneAnimations[2].AddMixingTransform(HUDButtons[2]);
			slowMoImmuneAnimations[2].layer = 2;
			slowMoImmuneAnimations[3] = HUDAnimationNode["button4"];
			slowMoImmuneAnimations[3].AddMixingTransform(HUDButtons[3]);
			slowMoImmuneAnimations[3].layer = 3;
			slowMoImmuneAnimations[4] = HUDAnimationNode["button5"];
			slowMoImmuneAnimations[4].AddMixingTransform(HUDButtons[4]);
			slowMoImmuneAnimations[4].layer = 4;
			slowMoImmuneAnimations[5] = HUDAnimationNode["button6"];
			slowMoImmuneAnimations[5].AddMixingTransform(HUDButtons[5]);
			slowMoImmuneAnimations[5].layer = 5;
			slowMoImmuneAnimations[6] = HUDAnimationNode["button7"];
			slowMoImmuneAnimations[6].AddMixingTransform(HUDButtons[6]);
			slowMoImmuneAnimations[6].layer = 6;
			slowMoImmuneAnimations[7] = simpleReticleAnim["Take 001"];
			slowMoImmuneAnimations[8] = movementReticleAnim["start"];
			slowMoImmuneAnimations[9] = movementReticleAnim["loop"];
			slowMoImmuneAnimations[10] = attackReticleAnim["start"];
			slowMoImmuneAnimations[11] = attackReticleAnim["loop"];
			// Slots from 12 on hold three states per damage number; the camera states start at 36,
			// which equals 12 + 3 × 8 damage numbers.
			int animationIndex = 12;
			for (int i = 0; i < damageNumbers.Length; i++)
			{
				slowMoImmuneAnimations[animationIndex] = damageNumbers[i].myAnimator["showCrit"];
				animationIndex++;
				slowMoImmuneAnimations[animationIndex] = damageNumbers[i].myAnimator["nudge"];
				animationIndex++;
				slowMoImmuneAnimations[animationIndex] = damageNumbers[i].myAnimator["show"];
				animationIndex++;
			}
			slowMoImmuneAnimations[36] = cameraShaker["shake1"];
			slowMoImmuneAnimations[37] = cameraShaker["zoom1"];
			slowMoImmuneAnimations[38] = cameraShaker["unzoom1"];
			slowMoImmuneAnimations[39] = cameraShaker["risingZoom"];
			slowMoImmuneAnimations[40] = cameraShaker["monsterShake"];
			cameraShaker["monsterShake"].layer = -4;
			// Each bar's show and hide states share a layer equal to the bar's index and affect
			// only its animationRoot, so bars animate independently.
			for (int i = 0; i < healthBars.Length; i++)
			{
				healthBars[i].showState = healthBarAnimation[healthBars[i].showAnimation];
				healthBars[i].hideState = healthBarAnimation[healthBars[i].hideAnimation];
				healthBars[i].showState.AddMixingTransform(healthBars[i].animationRoot);
				healthBars[i].hideState.AddMixingTransform(healthBars[i].animationRoot);
				healthBars[i].showState.layer = i;
				healthBars[i].hideState.layer = i;
			}
			for (int i = 0; i < healthBarsGreen.Length; i++)
			{
				healthBarsGreen[i].showState = healthBarAnimationGreen[healthBarsGreen[i].showAnimation];
				healthBarsGreen[i].hideState = healthBarAnimationGreen[healthBarsGreen[i].hideAnimation];
				healthBarsGreen[i].showState.AddMixingTransform(healthBarsGreen[i].animationRoot);
				healthBarsGreen[i].hideState.AddMixingTransform(healthBarsGreen[i].animationRoot);
				healthBarsGreen[i].showState.layer = i;
				healthBarsGreen[i].hideState.layer = i;
			}
			ConstructActionBarTexture();
			actionBarState = ActionBarState.combat;
			ShowActionBar();
			// For each filled skill slot, every listed effect prefab is instantiated and
			// deactivated in advance, and a sound machine is made only if a sound prefab name is
			// given.
			for (int i = 0; i < DB.equippedSkills.Length; i++)
			{
				if (DB.equippedSkills[i] != SkillName.Empty)
				{
					playerPowerEffects[i].effects = new EffectScript[DB.skills[(int)DB.equippedSkills[i]].effectNames.Length];
					for (int j = 0; j < playerPowerEffects[i].effects.Length; j++)
					{
						tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.skills[(int)DB.equippedSkills[i]].effectNames[j]));
						playerPowerEffects[i].effects[j] = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
						playerPowerEffects[i].effects[j].deactivate();
					}
					if (DB.skills[(int)DB.equippedSkills[i]].soundPrefab != string.Empty)
					{
						tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.skills[(int)DB.equippedSkills[i]].soundPrefab));
						playerPowerSounds[i] = (SoundMachine)tempGO.GetComponent(typeof(SoundMachine));
					}
				}
			}
			// The passive's two step effects and its sounds are created only when it is equipped,
			// so these fields stay unset otherwise.
			if (passiveEquipped((int)PassiveName.SilentAssassin))
			{
				tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/Shadowstep"));
				silentAssassinEffect1 = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
				silentAssassinEffect1.deactivate();
				tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/Shadowstep2"));
				silentAssassinEffect2 = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
				silentAssassinEffect2.deactivate();
				tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SoundMachines/SilentAssassinSounds"));
				silentAssassinSounds = (SoundMachine)tempGO.GetComponent(typeof(SoundMachine));
			}
			scaleAttackAnimations();
			playerAnimation["palms"].speed = 20;
			StartCoroutine(checkCooldownReset(0f));
			// With a level to load, the coroutine places the player first and scans the scene
			// later; otherwise the scene is scanned right away, then pickups and doors are set up
			// before the player is placed.
			if (DB.levelToLoad != string.Empty)
			{
				StartCoroutine(loadEnvironment());
			}
			else
			{
				targetArray = (Target[])UnityEngine.Object.FindObjectsOfType(typeof(Target));
				pickupArray = (Pickup[])UnityEngine.Object.FindObjectsOfType(typeof(Pickup));
				exitArray = (ExitVolume[])UnityEngine.Object.FindObjectsOfType(typeof(ExitVolume));
				initializePickups();
				evaluateDoors();
				jumpToEntrance();
			}
		}
	}

	/// <summary>
	/// Puts the player at a door and starts a walk inward. Without a random dungeon the door is
	/// found by the name in DB.doorToEnter; with one, a random room's entrance is used and that
	/// room is marked used.
	/// </summary>
	public virtual void jumpToEntrance()
	{
		ExitVolume exitVolume = null;
		if (randomDungeon == null)
		{
			exitVolume = (ExitVolume)GameObject.Find(DB.doorToEnter).GetComponent(typeof(ExitVolume));
		}
		else if (randomDungeon != null)
		{
			int index = UnityEngine.Random.Range(0, randomDungeon.rooms.Length);
			exitVolume = randomDungeon.rooms[index].entrance;
			randomDungeon.rooms[index].usedAlready = true;
		}
		// The agent is off while the transform is moved so it does not pull the player back; for
		// example, exitPoint 2 and entrancePoint 3 place the player 2 units along the door's
		// forward, turned to face the other way, then send it to 3 units along the reverse
		// direction.
		playerAgent.enabled = false;
		playerTransform.position = exitVolume.myTransform.position + exitVolume.myTransform.forward * exitVolume.exitPoint;
		playerTransform.rotation = exitVolume.myTransform.rotation;
		playerTransform.Rotate(0, 180, 0);
		playerAgent.enabled = true;
		playerAgent.SetDestination(exitVolume.myTransform.position - exitVolume.myTransform.forward * exitVolume.entrancePoint);
	}

	/// <summary>
	/// Entry runs first, and the 0.25 s wait lets the scene settle before targets, pickups and
	/// exits are gathered and the optional event object is looked up.
	/// </summary>
	public virtual IEnumerator loadEnvironment()
	{
		if (DB.levelToLoad != string.Empty)
		{
			fade = false;
			environmentDoneLoading = true;
			jumpToEntrance();
			startMusic();
			yield return new WaitForSeconds(0.25f);
			targetArray = (Target[])UnityEngine.Object.FindObjectsOfType(typeof(Target));
			pickupArray = (Pickup[])UnityEngine.Object.FindObjectsOfType(typeof(Pickup));
			exitArray = (ExitVolume[])UnityEngine.Object.FindObjectsOfType(typeof(ExitVolume));
			if (GameObject.Find("**RASMUS"))
			{
				rasmusEvent = (RasmusEvent)GameObject.Find("**RASMUS").GetComponent(typeof(RasmusEvent));
			}
			initializePickups();
			evaluateDoors();
		}
	}

	/// <summary>
	/// A pickupData of -1 means no saved slot, so the pickup's own alreadyAcquired flag decides;
	/// otherwise the saved entry decides, and true means still available. Available pickups start
	/// both particle systems and are marked not acquired.
	/// </summary>
	public virtual void initializePickups()
	{
		bool available = true;
		for (int i = 0; i < pickupArray.Length; i++)
		{
			if ((pickupArray[i].pickupData != -1 && DB.pickupData.Data[pickupArray[i].pickupData] == available) || (pickupArray[i].pickupData == -1 && !pickupArray[i].alreadyAcquired))
			{
				pickupArray[i].myParticles[0].Play();
				pickupArray[i].myParticles[1].Play();
				pickupArray[i].alreadyAcquired = false;
			}
			else
			{
				pickupArray[i].alreadyAcquired = true;
			}
		}
	}

	/// <summary>
	/// Only locked doors with a key index of 0 or more are checked; an acquired key unlocks the
	/// door, sets keyAnnounce and disables its lockedWall if present.
	/// </summary>
	public virtual void evaluateDoors()
	{
		for (int i = 0; i < exitArray.Length; i++)
		{
			if (exitArray[i].locked && exitArray[i].myKey > -1)
			{
				if (DB.keyData.Data[exitArray[i].myKey].acquired)
				{
					exitArray[i].keyAnnounce = true;
					exitArray[i].locked = false;
					if (exitArray[i].lockedWall)
					{
						exitArray[i].lockedWall.enabled = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs the frame in a set order: queued events and timers first, then the animation passes,
	/// then input, automation or death handling, then sliding and the later visual passes.
	/// </summary>
	public virtual void Update()
	{
		activateNearbyFoes();
		if (queuedForceDialog != null)
		{
			forceDialog(queuedForceDialog);
		}
		// The exit countdown only runs once the environment is loaded; when it reaches zero the
		// exit volumes are enabled again.
		if (environmentDoneLoading && exitVolumeCountdown > 0)
		{
			exitVolumeCountdown -= Time.deltaTime;
			if (exitVolumeCountdown <= 0)
			{
				exitVolumesDisabled = false;
			}
		}
		// A one-shot flag turns the player's renderers back on, skipping destroyed ones.
		if (unhideNextFrame)
		{
			unhideNextFrame = false;
			for (int i = 0; i < playerRenderer.Length; i++)
			{
				if (playerRenderer[i])
				{
					playerRenderer[i].enabled = true;
				}
			}
		}
		// Aura slot 11 is ended by setting its duration to zero, and the request flag is cleared.
		if (cancelTwinDisciplines)
		{
			auras[11].auraDuration = 0;
			cancelTwinDisciplines = false;
		}
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			DebugTools();
		}
		if (auraOfDiseaseParticle.isPlaying)
		{
			AuraOfDisease();
		}
		Pickups();
		HUDAnimation();
		PrintDialogAnimation();
		CameraAnimation();
		AnimateDamageNumbers();
		AnimateHealthBars();
		// Direct input is read only when not on autopilot, not dead, not levelling up and with no
		// merchant open; the level-up screen takes over while levelingUp is set.
		if (!autoPilot && playerState != CharacterState.dead)
		{
			if (!levelingUp && !merchantActive)
			{
				PlayerInput();
			}
			else if (levelingUp)
			{
				LevelUpScreen();
			}
		}
		// While dead, an arena with deathScreenProgress at 0 starts its death sequence, and any
		// later progress keeps it running each frame; outside an arena the normal death screen
		// runs.
		if (playerState != CharacterState.dead)
		{
			PlayerAutomation();
		}
		else if (arenaManager && deathScreenProgress == 0)
		{
			ArenaDeathSequence();
		}
		else if (arenaManager == null)
		{
			DeathScreen();
		}
		if (arenaManager && deathScreenProgress > 0)
		{
			ArenaDeathSequence();
		}
		// During a transition sliding is cleared, a lost path is reissued when the player is still
		// 0.8 units or more from the destination, and only touch counts are updated.
		if (transitioning)
		{
			slideVector = new Vector3(0, 0, 0);
			if (!playerAgent.hasPath && !(Vector3.Distance(playerTransform.position, playerAgent.destination) < 0.8f))
			{
				playerAgent.SetDestination(playerAgent.destination);
			}
			SimpleInput();
		}
		// While slideImmunity is positive it counts down and the slide vector stays zero; sliding
		// resumes once it reaches zero.
		if (slideImmunity <= 0)
		{
			SlidingAnimation();
		}
		else
		{
			slideVector = new Vector3(0, 0, 0);
			slideImmunity -= Time.deltaTime;
		}
		if (myShadow && playerTransform && myShadow.position != playerTransform.position)
		{
			myShadow.position = playerTransform.position;
		}
		StartCoroutine(finalTransition());
		ReticleAnimation();
		AnimateShader();
		AuraDecay();
		FaderAnimation();
		EnvironmentDimmer();
		if (!disablePPE)
		{
			PersistentPowerEffects();
		}
	}

	public virtual void LateUpdate()
	{
		PlayerAnimationLate();
		// Time scale is applied only when it changes, and each listed animation gets speed 1 /
		// timeScale, so at 0.25 they play at speed 4 and look normal. The loop stops at the first
		// empty slot, so the array must be filled without gaps.
		if (newTimeScale != Time.timeScale)
		{
			Time.timeScale = newTimeScale;
			for (int i = 0; i < slowMoImmuneAnimations.Length; i++)
			{
				if (slowMoImmuneAnimations[i])
				{
					slowMoImmuneAnimations[i].speed = 1f / Time.timeScale;
				}
				else
				{
					i = slowMoImmuneAnimations.Length;
				}
			}
		}
		// When the countdown runs out, the level-up panel is moved to y 500.
		if (countdown > 0)
		{
			countdown -= Time.deltaTime;
			if (countdown <= 0)
			{
				Vector3 localPosition = levelUpUI.localPosition;
				localPosition.y = 500;
				levelUpUI.localPosition = localPosition;
			}
		}
	}

	/// <summary>
	/// Updates only the touch counts. In the macOS editor the left mouse button counts as one touch
	/// and the right as two, the right winning when both are held, and the mouse gives the
	/// position.
	/// </summary>
	public virtual void SimpleInput()
	{
		previousFrameTouchCount = TouchCount;
		TouchCount = 0;
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			if (Input.GetMouseButton(0))
			{
				TouchCount = 1;
			}
			if (Input.GetMouseButton(1))
			{
				TouchCount = 2;
			}
			TouchPosition = (Vector2)Input.mousePosition;
		}
		else
		{
			TouchCount = Input.touchCount;
		}
	}

	/// <summary>
	/// Turns touches into HUD presses, target selection and movement. Presses light buttons and
	/// reticles, and a release commits an ability, a target or a move; touchStartedOnGround stops a
	/// drag that began in the world from also pressing HUD buttons.
	/// </summary>
	public virtual void PlayerInput()
	{
		// This reads the count from the previous frame before it is replaced, so touchReleased is
		// true only on the first frame with no touches.
		bool wasTouching = TouchCount > 0;
		previousFrameTouchCount = TouchCount;
		TouchCount = 0;
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			if (Input.GetMouseButton(0))
			{
				TouchCount = 1;
			}
			if (Input.GetMouseButton(1))
			{
				TouchCount = 2;
			}
			TouchPosition = (Vector2)Input.mousePosition;
		}
		else
		{
			TouchCount = Input.touchCount;
		}
		bool touchReleased = false;
		if (wasTouching && TouchCount == 0)
		{
			touchReleased = true;
		}
		newTarget = null;
		// Three or more touches while idle or moving drop the target, unlock movement and set the
		// look mode from whether the reticle is showing.
		if ((TouchCount >= 3 && playerState == CharacterState.idle) || (TouchCount >= 3 && playerState == CharacterState.moving))
		{
			playerTarget = null;
			movementLocked = false;
			lookSpeed = 7f;
			if (simpleReticleRend.enabled)
			{
				lookAt = lookAtType.reticle;
			}
			else
			{
				lookAt = lookAtType.ahead;
			}
		}
		else
		{
			if (TouchCount > 0)
			{
				for (int i = 0; i < TouchCount; i++)
				{
					if (Application.platform != RuntimePlatform.OSXEditor)
					{
						TouchPosition = Input.GetTouch(i).position;
					}
					ray = HUDCamera.ScreenPointToRay(TouchPosition);
					bool hitHUD = false;
					// HUD hits are ignored once the current touch started in the world.
					if (!touchStartedOnGround && Physics.Raycast(ray, out hit, 200f, inputHUDMask))
					{
						hitHUD = true;
						tempTransform = hit.transform;
						if (tempTransform.name == "portrait")
						{
							if ((playerState == CharacterState.idle || playerState == CharacterState.moving) && menuOkay())
							{
								openInventory();
							}
						}
						else if (tempTransform.name == "LevelUpButton" && DB.pointsToSpend > 0)
						{
							if ((playerState == CharacterState.idle || playerState == CharacterState.moving) && menuOkay())
							{
								PlaySound(globalAudioClips[23], 0.8f, 1f);
								reticleFade = true;
								// Opening level-up copies the six stats into tempStats 0 to 5 and
								// the unspent points into 6, and stops the agent by sending it to
								// its own position.
								levelUpPointsSpent = 0;
								playerAgent.SetDestination(playerTransform.position);
								levelingUp = true;
								tempStats[0] = DB.STR;
								tempStats[1] = DB.DEX;
								tempStats[2] = DB.INT;
								tempStats[3] = DB.SKL;
								tempStats[4] = DB.END;
								tempStats[5] = DB.CHA;
								statInfo.text = "- Choose which stats to increase -";
								tempStats[6] = DB.pointsToSpend;
								updateLevelUpFields();
							}
						}
						else if (tempTransform.name == "EscapeButton" && escapeAvailable)
						{
							if ((playerState == CharacterState.idle || playerState == CharacterState.moving) && menuOkay())
							{
								PlaySound(globalAudioClips[23], 0.8f, 1f);
								reticleFade = true;
								playerAgent.SetDestination(playerTransform.position);
								DB.escapedBefore = true;
								StartCoroutine(escape());
							}
						}
						else
						{
							// Only the button matching the hit is handled, and setting j to 999
							// ends the loop there; a press only lights the glow, and the ability
							// is queued on release.
							for (int j = 0; j < DB.remainingCooldowns.Length; j++)
							{
								if (tempTransform != HUDButtons[j])
								{
									continue;
								}
								if ((DB.remainingCooldowns[j] <= 0f && redBorders[j].localPosition.y != 0) || (redBorders[j].localPosition.y != 0 && actionBarState == ActionBarState.friendly) || playerState == CharacterState.talking)
								{
									borderGlow[j].enabled = true;
									Color color = borderGlow[j].material.color;
									color.a = 1f;
									borderGlow[j].material.color = color;
								}
								j = 999;
							}
						}
					}
					if (hitHUD || playerState == CharacterState.talking)
					{
						continue;
					}
					ray = cameraLens.ScreenPointToRay(TouchPosition);
					bool hitTarget = false;
					// A target hit marks the touch as world-started, lights the target when it
					// changes or the touch is new, and shows the red reticle.
					if (Physics.Raycast(ray, out hit, 200f, inputTargetMask) && !lockTargetSwitching)
					{
						touchStartedOnGround = true;
						if (playerTarget == null)
						{
							lookAt = lookAtType.reticle;
						}
						hitTarget = true;
						simpleReticleTarget = hit.transform.position;
						newTarget = (Target)hit.transform.gameObject.GetComponent(typeof(Target));
						if (tempTarget != newTarget || !wasTouching)
						{
							tempTarget = (Target)hit.transform.gameObject.GetComponent(typeof(Target));
							tempTarget.lightUp();
							simpleReticleRend.material.mainTexture = simpleTexture2;
							simpleReticleRend2.material.mainTexture = simpleTexture2;
							if (!simpleReticleRend.enabled)
							{
								simpleReticleRend.enabled = true;
								simpleReticleRend2.enabled = true;
								simpleReticle.position = hit.transform.position;
								simpleReticleTarget = simpleReticle.position;
							}
						}
						if (DB.sustainedMovement)
						{
							arrowReticle.rotation = Quaternion.LookRotation(hit.point - playerTransform.position);
							arrowReticle.position = playerTransform.position;
							arrowReticleFade = false;
						}
					}
					if (!hitTarget && Physics.Raycast(ray, out hit, 200f, inputPlaneMask))
					{
						touchStartedOnGround = true;
						if (playerTarget == null)
						{
							lookAt = lookAtType.reticle;
						}
						tempTarget = null;
						// On the first frame of a new ground tap, sustained movement starts if no
						// more time than the threshold has passed since the previous tap began and
						// no teleport charges remain.
						if (!(doubleTapTimer > doubleTapThreshold) && teleportCharges <= 0 && previousFrameTouchCount == 0)
						{
							doubleTapTimer = 100;
							DB.sustainedMovement = true;
						}
						// While sustained, the agent follows the finger only when it is at least
						// 2.4 units away and movement is unlocked; closer than that, the direction
						// arrow fades.
						if (!(Vector3.Distance(playerTransform.position, hit.point) < 2.4f) && DB.sustainedMovement && !movementLocked)
						{
							movementCommandInProgress = true;
							if (playerAgent.enabled && !autoPilot)
							{
								playerAgent.SetDestination(hit.point);
							}
							reticleFade = true;
							if (!simpleReticleRend.enabled)
							{
								simpleReticleRend.enabled = true;
								simpleReticleRend2.enabled = true;
								simpleReticle.position = hit.point;
								simpleReticleTarget = simpleReticle.position;
							}
							else
							{
								simpleReticleTarget = hit.point;
							}
							if (simpleReticleRend.material.mainTexture != simpleTexture1)
							{
								simpleReticleRend.material.mainTexture = simpleTexture1;
								simpleReticleRend2.material.mainTexture = simpleTexture1;
							}
							arrowReticle.rotation = Quaternion.LookRotation(hit.point - playerTransform.position);
							arrowReticle.position = playerTransform.position;
							arrowReticleFade = false;
						}
						else if (DB.sustainedMovement)
						{
							arrowReticleFade = true;
						}
						else if (!DB.sustainedMovement)
						{
							if (!simpleReticleRend.enabled)
							{
								simpleReticleRend.enabled = true;
								simpleReticleRend2.enabled = true;
								simpleReticle.position = hit.point;
								simpleReticleTarget = simpleReticle.position;
							}
							else
							{
								simpleReticleTarget = hit.point;
							}
							if (simpleReticleRend.material.mainTexture != simpleTexture1)
							{
								simpleReticleRend.material.mainTexture = simpleTexture1;
								simpleReticleRend2.material.mainTexture = simpleTexture1;
							}
						}
					}
				}
				// The timer is zeroed on each touch's first frame, so it measures time since the
				// last touch began.
				if (previousFrameTouchCount == 0)
				{
					doubleTapTimer = 0;
				}
			}
			else if (TouchCount == 0 && touchReleased)
			{
				bool hitHUD = false;
				// On release the ray from the last touched frame is reused, since no touch is left
				// to aim a new one.
				if (!touchStartedOnGround && Physics.Raycast(ray, out hit, 200f, inputHUDMask))
				{
					hitHUD = true;
					tempTransform = hit.transform;
					for (int k = 0; k < DB.remainingCooldowns.Length; k++)
					{
						if (tempTransform != HUDButtons[k])
						{
							continue;
						}
						// A released button is queued when it is ready and not already queued, or
						// during talk, a non-hostile container target or a friendly action bar,
						// and its button animation plays.
						if ((DB.remainingCooldowns[k] <= 0f && (redBorders[k].localPosition.y != 0 && queuedAbility != k)) || playerState == CharacterState.talking || (playerTarget != null && playerTarget.container && !crazyMode) || (redBorders[k].localPosition.y != 0 && actionBarState == ActionBarState.friendly))
						{
							borderGlow[k].enabled = true;
							Color glowColor = borderGlow[k].material.color;
							glowColor.a = 1f;
							borderGlow[k].material.color = glowColor;
							HUDAnimationNode.Play(buttonAnimationNames[k]);
							queuedAbility = k;
						}
						k = 999;
					}
				}
				if (!hitHUD && !(playerState == CharacterState.talking))
				{
					// Ending sustained movement stops the agent, and setting the timer to 100
					// keeps the next tap from counting as a double tap.
					if (DB.sustainedMovement)
					{
						DB.sustainedMovement = false;
						doubleTapTimer = 100f;
						arrowReticleFade = true;
						if (playerAgent.enabled && !autoPilot)
						{
							playerAgent.SetDestination(playerTransform.position);
						}
					}
					simpleReticleRend.enabled = false;
					simpleReticleRend2.enabled = false;
					ray = cameraLens.ScreenPointToRay(TouchPosition);
					bool hitTarget = false;
					// A target is chosen on release only if one was lit during the press; picking
					// a different one clears crazyMode and unlocks movement.
					if (Physics.Raycast(ray, out hit, 200f, inputTargetMask) && tempTarget != null && !lockTargetSwitching)
					{
						if (tempTarget != playerTarget)
						{
							crazyMode = false;
						}
						hitTarget = true;
						PlaySound(globalAudioClips[13], 0.6f, 1f);
						bool hostileTarget = false;
						if (tempTarget.hostile || crazyMode)
						{
							hostileTarget = true;
						}
						// The combat stance and health bar are used only for hostile targets or in
						// crazyMode, and friendly targets get the faster look speed.
						if (playerState == CharacterState.idle && tempTarget != playerTarget && hostileTarget)
						{
							playerAnimation.Play(idle2CombatAnim);
						}
						if (tempTarget != playerTarget)
						{
							movementLocked = false;
						}
						if (tempTarget.hostile || crazyMode)
						{
							tempTarget.acquireHealthBar();
						}
						playerTarget = tempTarget;
						checkLOS();
						playerTarget.lightUp();
						lookAt = lookAtType.myTarget;
						if (!tempTarget.hostile && !crazyMode)
						{
							lookSpeed = 7f;
						}
						attackReticleAnim.Play("start");
						attackReticleRend.enabled = true;
					}
					// A ground release teleports under silentAssassin or while charges remain,
					// otherwise it paths the agent there, and the movement reticle replays its
					// start animation.
					if (!hitTarget && Physics.Raycast(ray, out hit, 200f, inputPlaneMask))
					{
						if (playerAgent.enabled && !movementLocked)
						{
							movementCommandInProgress = true;
							if (silentAssassin)
							{
								teleport(hit.point, true);
							}
							else if (teleportCharges > 0)
							{
								teleport(hit.point, false);
							}
							else
							{
								playerAgent.SetDestination(hit.point);
							}
						}
						reticleFade = false;
						movementReticle.position = hit.point;
						movementReticleAnim.Stop("start");
						movementReticleAnim.Play("start");
					}
				}
				touchStartedOnGround = false;
			}
		}
		// Dividing by the time scale keeps the double-tap timer in real time, so at scale 0.5 a
		// 0.008 s frame adds 0.016.
		doubleTapTimer += Time.deltaTime / Time.timeScale;
	}
}
