/*
 * Polls a list of designer-configured world events each frame once a startup delay has run out,
 * and fires the ones whose conditions all hold. Each condition is checked against the shared
 * Database, the MotherBrain_Ground controller or objects and targets set on the condition. For
 * each result of a firing event, a separate coroutine is started; it waits for that result's delay
 * and then applies one effect to the game state, the scene or the music. The startup flag is true
 * only for the first evaluating pass, which is the only chance onlyFireOnStart events get.
 * OnTriggerEnter gives a second way to fire event 0, and summoned pets are finished by
 * completePetSummon.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class WorldEventManager : MonoBehaviour
{
	/// <summary>
	/// When assigned, this renderer is hidden in Start and not touched again.
	/// </summary>
	public Renderer myCube;

	/// <summary>
	/// Seconds counted down by Update before any event is evaluated; once it reaches zero or below
	/// it stays there, so evaluation then runs every frame.
	/// </summary>
	public float startupDelay;

	/// <summary>
	/// Pending result coroutines and OnTriggerEnter refer to events by index, so an event's
	/// position in this array is its identity.
	/// </summary>
	public WorldEvent[] events;

	/// <summary>
	/// Found by scene object name in Start; Update and executeResult read player, pet, target and
	/// music state from it.
	/// </summary>
	private MotherBrain_Ground motherBrain;

	/// <summary>
	/// Found by scene object name in Start; holds the quest, key, NPC, merchant, item and level
	/// data that conditions read and results write.
	/// </summary>
	private Database DB;

	/// <summary>
	/// True from construction until the end of the first Update that evaluates events.
	/// </summary>
	private bool startup;

	public WorldEventManager()
	{
		this.startup = true;
	}

	/// <summary>
	/// Unity runs Start before the first Update, so motherBrain and DB are set before any event is
	/// checked. If either named object is missing, Find returns null and the GetComponent call
	/// throws.
	/// </summary>
	public virtual void Start()
	{
		if (this.myCube)
		{
			this.myCube.enabled = false;
		}
		this.motherBrain = (MotherBrain_Ground)GameObject.Find("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Ground));
		this.DB = (Database)GameObject.Find("**DATABASE").GetComponent(typeof(Database));
	}

	/// <summary>
	/// Walks every event in array order, applies the fired, canRefire and onlyFireOnStart filters,
	/// then evaluates all of the event's conditions in one chained if/else on conditionType. A
	/// condition type that matches no branch leaves conditionsMet unchanged.
	/// </summary>
	public virtual void Update()
	{
		// Evaluation and countdown never happen in the same frame. For example, with startupDelay
		// 2 at 60 frames per second, about 120 frames only count down before the first evaluating
		// frame.
		if (this.startupDelay <= 0)
		{
			int eventIndex = 0;
			int eventCount = (this.events).Length;
			while (eventIndex < eventCount)
			{
				// A fired event is skipped for good unless canRefire is set. A canRefire event
				// fires again on every frame its conditions hold, starting a new set of result
				// coroutines each time.
				if (!this.events[eventIndex].fired || this.events[eventIndex].canRefire)
				{
					// Because startup is cleared after the first pass, an onlyFireOnStart event
					// whose conditions fail on that pass never fires from here.
					if (!this.events[eventIndex].onlyFireOnStart || (this.events[eventIndex].onlyFireOnStart && this.startup))
					{
						// conditionsMet begins true, and any failing condition clears it. All conditions
						// of an event must therefore hold together (logical AND).
						bool conditionsMet = true;
						int conditionIndex = 0;
						int conditionCount = (this.events[eventIndex].conditions).Length;
						while (conditionIndex < conditionCount)
						{
							// Holds only when the target exists and health divided by maxHealth
							// does not exceed the argument parsed as a float.
							if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.targetHealth)
							{
								if ((this.events[eventIndex].conditions[conditionIndex].myTarget && this.events[eventIndex].conditions[conditionIndex].myTarget.health / this.events[eventIndex].conditions[conditionIndex].myTarget.maxHealth > UnityBuiltins.parseFloat(this.events[eventIndex].conditions[conditionIndex].argument)) || this.events[eventIndex].conditions[conditionIndex].myTarget == null)
								{
									conditionsMet = false;
								}
							}
							else
							{
								// Quest conditions parse the argument as an index into
								// DB.quests.quests and require an exact status match.
								if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.questUnavailable)
								{
									if (this.DB.quests.quests[UnityBuiltins.parseInt(this.events[eventIndex].conditions[conditionIndex].argument)].status != QuestStatus.unavailable)
									{
										conditionsMet = false;
									}
								}
								else
								{
									if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.questAvailable)
									{
										if (this.DB.quests.quests[UnityBuiltins.parseInt(this.events[eventIndex].conditions[conditionIndex].argument)].status != QuestStatus.available)
										{
											conditionsMet = false;
										}
									}
									else
									{
										if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.questActive)
										{
											if (this.DB.quests.quests[UnityBuiltins.parseInt(this.events[eventIndex].conditions[conditionIndex].argument)].status != QuestStatus.active)
											{
												conditionsMet = false;
											}
										}
										else
										{
											if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.questComplete)
											{
												if (this.DB.quests.quests[UnityBuiltins.parseInt(this.events[eventIndex].conditions[conditionIndex].argument)].status != QuestStatus.complete)
												{
													conditionsMet = false;
												}
											}
											else
											{
												// Holds only when the target exists and has been
												// opened.
												if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.containerOpened)
												{
													if ((this.events[eventIndex].conditions[conditionIndex].myTarget && !this.events[eventIndex].conditions[conditionIndex].myTarget.opened) || !this.events[eventIndex].conditions[conditionIndex].myTarget)
													{
														conditionsMet = false;
													}
												}
												else
												{
													// Holds when DB.LVL is at least the argument. With
													// argument "5", level 5 passes and level 4 fails.
													if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.playerLevel)
													{
														int requiredLevel = UnityBuiltins.parseInt(this.events[eventIndex].conditions[conditionIndex].argument);
														if (this.DB.LVL < requiredLevel)
														{
															conditionsMet = false;
														}
													}
													else
													{
														// Clears only when a target exists and its state is
														// neither aggro nor ambush. A missing target leaves
														// the condition met.
														if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.enemyAggro)
														{
															if ((this.events[eventIndex].conditions[conditionIndex].myTarget && this.events[eventIndex].conditions[conditionIndex].myTarget.myState != TargetState.aggro) && (this.events[eventIndex].conditions[conditionIndex].myTarget && this.events[eventIndex].conditions[conditionIndex].myTarget.myState != TargetState.ambush))
															{
																conditionsMet = false;
															}
														}
														else
														{
															// Checks each entry of motherBrain.targetArray that
															// exists, has a transform, passes validTarget and is
															// closer than 80 units to the player. Any such entry
															// fails the condition if it is targeting the player,
															// or if its own target is charmed, in ally mode or
															// one of the player's pets.
															if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.notInCombat)
															{
																int targetIndex = 0;
																int targetCount = (this.motherBrain.targetArray).Length;
																while (targetIndex < targetCount)
																{
																	if ((this.motherBrain.targetArray[targetIndex] && this.motherBrain.targetArray[targetIndex].myTransform && this.motherBrain.validTarget(this.motherBrain.targetArray[targetIndex])) && !(Vector3.Distance(this.motherBrain.targetArray[targetIndex].myTransform.position, this.motherBrain.playerTransform.position) >= 80))
																	{
																		if (this.motherBrain.targetArray[targetIndex].myTargetTransform == this.motherBrain.playerTransform)
																		{
																			conditionsMet = false;
																		}
																		if (this.motherBrain.targetArray[targetIndex].myTarget && this.motherBrain.targetArray[targetIndex].myTarget.charmed)
																		{
																			conditionsMet = false;
																		}
																		if (this.motherBrain.targetArray[targetIndex].myTarget && this.motherBrain.targetArray[targetIndex].myTarget.allyMode)
																		{
																			conditionsMet = false;
																		}
																		int petIndex = 0;
																		int petCount = (this.motherBrain.myPet).Length;
																		while (petIndex < petCount)
																		{
																			if (this.motherBrain.myPet[petIndex] && this.motherBrain.targetArray[targetIndex].myTarget == this.motherBrain.myPet[petIndex])
																			{
																				conditionsMet = false;
																			}
																			petIndex++;
																		}
																	}
																	targetIndex++;
																}
															}
															else
															{
																// Holds when DB.LVL is strictly below the argument.
																// With argument "10", level 9 passes and level 10
																// fails.
																if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.playerLevelLessThan)
																{
																	int levelLimit = UnityBuiltins.parseInt(this.events[eventIndex].conditions[conditionIndex].argument);
																	if (this.DB.LVL >= levelLimit)
																	{
																		conditionsMet = false;
																	}
																}
																else
																{
																	// Holds only when the target exists and is in ally
																	// mode.
																	if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.isAlly)
																	{
																		if ((this.events[eventIndex].conditions[conditionIndex].myTarget && !this.events[eventIndex].conditions[conditionIndex].myTarget.allyMode) || this.events[eventIndex].conditions[conditionIndex].myTarget == null)
																		{
																			conditionsMet = false;
																		}
																	}
																	else
																	{
																		// Holds only when the target exists and its
																		// currentExchange equals the argument parsed as an
																		// integer. The changeDialog and setPetExchange
																		// results write this same field.
																		if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.targetExchange)
																		{
																			if (this.events[eventIndex].conditions[conditionIndex].myTarget == null || (this.events[eventIndex].conditions[conditionIndex].myTarget && this.events[eventIndex].conditions[conditionIndex].myTarget.currentExchange != UnityBuiltins.parseInt(this.events[eventIndex].conditions[conditionIndex].argument)))
																			{
																				conditionsMet = false;
																			}
																		}
																		else
																		{
																			// The argument is an index into DB.keyData.Data.
																			// haveKey needs acquired to be true, and noKey needs
																			// it to be false.
																			if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.haveKey)
																			{
																				int keyIndex = UnityBuiltins.parseInt(this.events[eventIndex].conditions[conditionIndex].argument);
																				if (!this.DB.keyData.Data[keyIndex].acquired)
																				{
																					conditionsMet = false;
																				}
																			}
																			else
																			{
																				if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.noKey)
																				{
																					int keyIndex = UnityBuiltins.parseInt(this.events[eventIndex].conditions[conditionIndex].argument);
																					if (this.DB.keyData.Data[keyIndex].acquired == true)
																					{
																						conditionsMet = false;
																					}
																				}
																				else
																				{
																					// A nonzero alive value counts as alive. NPCalive
																					// needs it to be nonzero, NPCdead needs zero, and
																					// the killNPCData result sets it to zero.
																					if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.NPCalive)
																					{
																						int npcIndex = UnityBuiltins.parseInt(this.events[eventIndex].conditions[conditionIndex].argument);
																						if (this.DB.NPCData.Data[npcIndex].alive != 0)
																						{
																						}
																						else
																						{
																							conditionsMet = false;
																						}
																					}
																					else
																					{
																						if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.NPCdead)
																						{
																							int npcIndex = UnityBuiltins.parseInt(this.events[eventIndex].conditions[conditionIndex].argument);
																							if (this.DB.NPCData.Data[npcIndex].alive != 0)
																							{
																								conditionsMet = false;
																							}
																						}
																						else
																						{
																							// Fails if the object, the target or the target's
																							// transform is missing. Otherwise the object must be
																							// within 1 unit of the target.
																							if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.targetCloseToObject)
																							{
																								if ((this.events[eventIndex].conditions[conditionIndex].@object == null || this.events[eventIndex].conditions[conditionIndex].myTarget == null) || this.events[eventIndex].conditions[conditionIndex].myTarget.myTransform == null)
																								{
																									conditionsMet = false;
																								}
																								else
																								{
																									if (this.events[eventIndex].conditions[conditionIndex].myTarget && this.events[eventIndex].conditions[conditionIndex].myTarget.myTransform && this.events[eventIndex].conditions[conditionIndex].@object && !(Vector3.Distance(this.events[eventIndex].conditions[conditionIndex].@object.transform.position, this.events[eventIndex].conditions[conditionIndex].myTarget.myTransform.position) <= 1))
																									{
																										conditionsMet = false;
																									}
																								}
																							}
																							else
																							{
																								// Fails without an object. Otherwise the object must
																								// be within 4 units of the player's position.
																								if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.crystalCloseToPlayer)
																								{
																									if (this.events[eventIndex].conditions[conditionIndex].@object == null)
																									{
																										conditionsMet = false;
																									}
																									else
																									{
																										Transform crystalTransform = this.events[eventIndex].conditions[conditionIndex].@object.transform;
																										if (!(Vector3.Distance(crystalTransform.position, this.motherBrain.playerTransform.position) <= 4))
																										{
																											conditionsMet = false;
																										}
																									}
																								}
																								else
																								{
																									// This type always fails, so an event that contains
																									// it never fires from Update. OnTriggerEnter fires
																									// event 0 without checking conditions, so such an
																									// event can still fire there.
																									if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.triggerEntered)
																									{
																										conditionsMet = false;
																									}
																									else
																									{
																										// Fails while motherBrain reports that the player is
																										// in the special state.
																										if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.notMidSpecial)
																										{
																											if (this.motherBrain.playerState == CharacterState.special)
																											{
																												conditionsMet = false;
																											}
																										}
																										else
																										{
																											// A target that exists must have corpseConsumed set.
																											// The second clause is a Boo runtime equality test
																											// of the target against false.
																											if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.corpseConsumed)
																											{
																												if ((this.events[eventIndex].conditions[conditionIndex].myTarget && !this.events[eventIndex].conditions[conditionIndex].myTarget.corpseConsumed) || RuntimeServices.EqualityOperator(this.events[eventIndex].conditions[conditionIndex].myTarget, false))
																												{
																													conditionsMet = false;
																												}
																											}
																											else
																											{
																												// The object test is part of the branch selection. A
																												// switchFlipped condition with no object falls
																												// through the remaining branches without clearing
																												// conditionsMet.
																												if (this.events[eventIndex].conditions[conditionIndex].@object && this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.switchFlipped)
																												{
																													// The Switch component on the object must report
																													// switched.
																													Switch @switch = (Switch)this.events[eventIndex].conditions[conditionIndex].@object.GetComponent(typeof(Switch));
																													if (!@switch.switched)
																													{
																														conditionsMet = false;
																													}
																												}
																												else
																												{
																													// Unarmed means either no primary weapon and no
																													// offhand, or a primary item of type fist. Argument
																													// "yes" needs unarmed and "no" needs armed; any
																													// other argument leaves the condition met. For
																													// example, primaryWeapon -1 with offhand 3 counts as
																													// armed, so "yes" fails.
																													if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.haveUnarmedWeapon)
																													{
																														if (this.events[eventIndex].conditions[conditionIndex].argument == "yes")
																														{
																															if ((this.DB.primaryWeapon == -1 && this.DB.offhand == -1) || (this.DB.primaryWeapon != -1 && this.DB.items[this.DB.primaryWeapon].itemType == ItemType.fist))
																															{
																															}
																															else
																															{
																																conditionsMet = false;
																															}
																														}
																														else
																														{
																															if (this.events[eventIndex].conditions[conditionIndex].argument == "no")
																															{
																																if ((this.DB.primaryWeapon == -1 && this.DB.offhand == -1) || (this.DB.primaryWeapon != -1 && this.DB.items[this.DB.primaryWeapon].itemType == ItemType.fist))
																																{
																																	conditionsMet = false;
																																}
																															}
																														}
																													}
																													else
																													{
																														// The WaveManager on the object must report
																														// complete. The activateWaves result is what enables
																														// such a manager.
																														if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.wavesComplete)
																														{
																															WaveManager waveManager = (WaveManager)this.events[eventIndex].conditions[conditionIndex].@object.GetComponent(typeof(WaveManager));
																															if (!waveManager.complete)
																															{
																																conditionsMet = false;
																															}
																														}
																														else
																														{
																															// "chaostower" needs
																															// motherBrain.randomDungeon.cleared. Any other
																															// argument is met when autoPilot is on with
																															// levelToLoad equal to "map", or when DB.health is
																															// zero or below, because the && clause groups before
																															// the ||.
																															if (this.events[eventIndex].conditions[conditionIndex].conditionType == WorldEventConditionType.leavingZone)
																															{
																																if (this.events[eventIndex].conditions[conditionIndex].argument == "chaostower")
																																{
																																	if (this.motherBrain.randomDungeon.cleared)
																																	{
																																	}
																																	else
																																	{
																																		conditionsMet = false;
																																	}
																																}
																																else
																																{
																																	if (this.motherBrain.autoPilot && this.motherBrain.levelToLoad == "map" || this.DB.health <= 0)
																																	{
																																	}
																																	else
																																	{
																																		conditionsMet = false;
																																	}
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
							conditionIndex++;
						}
						// With no conditions, the loop never runs and conditionsMet stays true, so
						// an event with no conditions passes here every time.
						if (conditionsMet || (this.events[eventIndex].conditions).Length == 0)
						{
							int resultIndex = 0;
							int resultCount = (this.events[eventIndex].results).Length;
							while (resultIndex < resultCount)
							{
								// Each result runs in its own coroutine with its own delay, so
								// results overlap rather than run in sequence. fired is set only
								// inside this loop, so an event with an empty results array is
								// never marked fired.
								this.StartCoroutine_Auto(this.executeResult(eventIndex, resultIndex));
								this.events[eventIndex].fired = true;
								resultIndex++;
							}
						}
					}
				}
				eventIndex++;
			}
			// Cleared only after the whole array has been visited, so every onlyFireOnStart event
			// gets the same first pass.
			this.startup = false;
			return;
		}
		this.startupDelay -= Time.deltaTime;
	}

	/// <summary>
	/// Needs a trigger collider on this GameObject, and the entering object's transform must be
	/// named exactly "Player". Fires event 0's results whatever its conditions, canRefire,
	/// onlyFireOnStart or the startup delay say, and does nothing once event 0 is fired. An empty
	/// events array makes events[0] throw.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.transform.name == "Player" && !this.events[0].fired)
		{
			int resultIndex = 0;
			int resultCount = (this.events[0].results).Length;
			while (resultIndex < resultCount)
			{
				this.StartCoroutine_Auto(this.executeResult(0, resultIndex));
				resultIndex++;
			}
			// Unlike in Update, fired is set after the loop, so event 0 is marked even if it has
			// no results.
			this.events[0].fired = true;
		}
	}

	public virtual IEnumerator executeResult(int e, int i)
	{
		yield return new WaitForSeconds(this.events[e].results[i].resultDelay);
		var result = this.events[e].results[i];
		// Only pet slot 0 is affected, and only when it is occupied.
		if (result.resultType == WorldEventResultType.setPetExchange && this.motherBrain.myPet[0])
		{
			int exchange = UnityBuiltins.parseInt(result.argument);
			this.motherBrain.myPet[0].currentExchange = exchange;
		}
		else if (result.resultType == WorldEventResultType.forceDialog)
		{
			// The "pet" argument and a living myTarget are checked independently, so one result
			// can force dialog with both.
			if (result.argument == "pet" && this.motherBrain.myPet[0] && !(this.motherBrain.myPet[0].health <= 0))
			{
				this.motherBrain.forceDialog(this.motherBrain.myPet[0]);
			}
			if (result.myTarget && !(result.myTarget.health <= 0))
			{
				this.motherBrain.forceDialog(result.myTarget);
			}
		}
		else if (result.resultType == WorldEventResultType.endCombatWithTarget)
		{
			// The motherBrain side always ends combat, even when no target is set.
			this.motherBrain.goFriendly();
			if (result.myTarget)
			{
				result.myTarget.goFriendly();
			}
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.sleepTarget)
		{
			result.myTarget.sleep(1000f);
		}
		else if (result.resultType == WorldEventResultType.killNPCData)
		{
			// Clearing alive makes NPCdead conditions on this index hold and NPCalive conditions
			// fail.
			int npcIndex = UnityBuiltins.parseInt(result.argument);
			this.DB.NPCData.Data[npcIndex].alive = 0;
		}
		else if (result.@object && result.resultType == WorldEventResultType.closeGate)
		{
			Gate gate = (Gate)result.@object.GetComponent(typeof(Gate));
			gate.close();
		}
		else if (result.@object && result.resultType == WorldEventResultType.openGate)
		{
			Gate gate = (Gate)result.@object.GetComponent(typeof(Gate));
			gate.open();
		}
		else if (result.resultType == WorldEventResultType.questUnavailable)
		{
			// These four branches write the same statuses that the quest conditions in Update
			// compare against, using the argument as the quest index.
			this.DB.quests.quests[UnityBuiltins.parseInt(result.argument)].status = QuestStatus.unavailable;
		}
		else if (result.resultType == WorldEventResultType.questAvailable)
		{
			this.DB.quests.quests[UnityBuiltins.parseInt(result.argument)].status = QuestStatus.available;
		}
		else if (result.resultType == WorldEventResultType.questActive)
		{
			this.DB.quests.quests[UnityBuiltins.parseInt(result.argument)].status = QuestStatus.active;
		}
		else if (result.resultType == WorldEventResultType.questComplete)
		{
			this.DB.quests.quests[UnityBuiltins.parseInt(result.argument)].status = QuestStatus.complete;
		}
		else if (result.resultType == WorldEventResultType.textMessage)
		{
			this.motherBrain.displayMessage(0, DisplayType.String, false, result.argument);
		}
		else if (result.resultType == WorldEventResultType.happySound)
		{
			this.motherBrain.PlaySound(this.motherBrain.globalAudioClips[24], 1f, 1f);
		}
		else if (result.@object && result.resultType == WorldEventResultType.playSound)
		{
			SoundMachine soundMachine = (SoundMachine)result.@object.GetComponent(typeof(SoundMachine));
			// The argument is parsed as the sound index passed to the SoundMachine on the object.
			int soundIndex = UnityBuiltins.parseInt(result.argument);
			soundMachine.playSound(soundIndex);
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.aggro)
		{
			// "nodelay" aggroes at once; anything else uses a random delay of 0.1 to 0.6 seconds.
			// The aggro coroutine is started on this manager, so Unity stops it if this manager is
			// destroyed or deactivated.
			if (result.argument == "nodelay")
			{
				this.StartCoroutine_Auto(result.myTarget.aggro(0f));
			}
			else
			{
				this.StartCoroutine_Auto(result.myTarget.aggro(UnityEngine.Random.Range(0.1f, 0.6f)));
			}
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.changeDialog)
		{
			result.myTarget.currentExchange = UnityBuiltins.parseInt(result.argument);
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.goHostile)
		{
			// Dead targets are left alone. A living target leaves ally mode, becomes hostile and
			// drops its current target and target transform.
			if (!(result.myTarget.health <= 0))
			{
				result.myTarget.allyMode = false;
				result.myTarget.hostile = true;
				result.myTarget.myTarget = null;
				result.myTarget.myTargetTransform = null;
			}
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.goFriendly)
		{
			result.myTarget.hostile = false;
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.moveToPlayer)
		{
			// Places the target directly at the player's position, with no path or movement.
			result.myTarget.myTransform.position = this.motherBrain.playerTransform.position;
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.calmAlly)
		{
			// Drops the target's focus, puts it in the talking state and stores its current
			// rotation as dialogRotation.
			result.myTarget.myTarget = null;
			result.myTarget.myTargetTransform = null;
			result.myTarget.myState = TargetState.talking;
			result.myTarget.dialogRotation = result.myTarget.myTransform.rotation;
		}
		else if (result.resultType == WorldEventResultType.escapeAvailable)
		{
			this.motherBrain.escapeAvailable = true;
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.dropCooldowns)
		{
			// Every special gets a fresh random cooldown between 0.2 and 2.
			for (int special = 0; special < (result.myTarget.mySpecials).Length; special++)
			{
				result.myTarget.mySpecials[special].cooldown = UnityEngine.Random.Range(0.2f, 2f);
			}
		}
		else if (result.@object && result.myTarget && result.resultType == WorldEventResultType.cinematicWalk)
		{
			// Both the object and the target are required even for "player". That case sends the
			// player's nav agent to the object; otherwise the object becomes the target's
			// cinematic walking target.
			if (result.argument == "player")
			{
				this.motherBrain.playerAgent.SetDestination(result.@object.transform.position);
			}
			else
			{
				result.myTarget.cinematicWalkingTarget = result.@object.transform;
			}
		}
		else if (result.resultType == WorldEventResultType.discardKey)
		{
			int keyIndex = UnityBuiltins.parseInt(result.argument);
			this.DB.keyData.Data[keyIndex].acquired = false;
		}
		else if (result.resultType == WorldEventResultType.resetMerchantInventory)
		{
			int merchantIndex = UnityBuiltins.parseInt(result.argument);
			// The argument selects the merchant whose timer is set to zero.
			this.DB.merchants.merchants[merchantIndex].timer = 0;
		}
		else if (result.resultType == WorldEventResultType.fadeMusic)
		{
			this.motherBrain.musicFade = true;
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.destroy)
		{
			// This branch takes destroy results that have a target. Only destroy results with no
			// target but with an object reach the later branch that destroys the object itself.
			this.StartCoroutine_Auto(result.myTarget.despawn());
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.randomDestroy)
		{
			// The argument is a percentage chance. With "25", Random.Range(0, 100) falls below 25
			// about one time in four and the target despawns.
			float chance = UnityBuiltins.parseFloat(result.argument);
			if (UnityEngine.Random.Range(0f, 100f) < chance)
			{
				this.StartCoroutine_Auto(result.myTarget.despawn());
			}
		}
		else if (!result.myTarget && result.@object && result.resultType == WorldEventResultType.destroy)
		{
			UnityEngine.Object.Destroy(result.@object);
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.playAnimation)
		{
			// playAnimation switches clips at once with Play, while forceAnimation below blends
			// over 0.1 seconds with CrossFade. Both put the target in the animation state.
			result.myTarget.myState = TargetState.animation;
			string animationName = result.argument;
			result.myTarget.myAnimation.Play(animationName);
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.disableAllyMode)
		{
			result.myTarget.allyMode = false;
		}
		else if (result.resultType == WorldEventResultType.autoPilot)
		{
			// Turns on autoPilot, which the leavingZone condition reads, and turns off sustained
			// movement and the reticles. autoPilotOff clears only the flag and does not restore
			// the reticles.
			this.motherBrain.playerAgent.enabled = false;
			this.motherBrain.playerAgent.enabled = true;
			this.motherBrain.autoPilot = true;
			this.motherBrain.arrowReticleFade = true;
			this.motherBrain.DB.sustainedMovement = false;
			this.motherBrain.simpleReticleRend.enabled = false;
			this.motherBrain.simpleReticleRend2.enabled = false;
			this.motherBrain.reticleFade = true;
		}
		else if (result.resultType == WorldEventResultType.autoPilotOff)
		{
			this.motherBrain.autoPilot = false;
		}
		else if (result.resultType == WorldEventResultType.preloadMusic)
		{
			AudioClip preloadedClip = (AudioClip)Resources.Load("Music/" + result.argument);
		}
		else if (result.@object && result.resultType == WorldEventResultType.focusCamera)
		{
			// The object's transform becomes the cinematic camera target. allowHeight is set only
			// when the argument is "allowHeight", and only clearCameraFocus resets it.
			this.motherBrain.cinematicCamera = result.@object.transform;
			if (result.argument == "allowHeight")
			{
				this.motherBrain.allowHeight = true;
			}
		}
		else if (result.resultType == WorldEventResultType.clearCameraFocus)
		{
			this.motherBrain.cinematicCamera = null;
			this.motherBrain.allowHeight = false;
		}
		else if (result.resultType == WorldEventResultType.startBossMusic)
		{
			// "final" selects the final boss track; any other argument selects the regular boss
			// track.
			if (result.argument == "final")
			{
				this.motherBrain.DB.musicManager.activeTrack = MusicName.finalboss;
				this.motherBrain.startMusic();
			}
			else
			{
				this.motherBrain.DB.musicManager.activeTrack = MusicName.boss;
				this.motherBrain.startMusic();
			}
		}
		else if (result.resultType == WorldEventResultType.victoryMusic)
		{
			this.motherBrain.DB.musicManager.activeTrack = MusicName.victory;
			this.motherBrain.startMusic();
			// Set after startMusic, so the victory track plays once instead of looping.
			this.motherBrain.musicTrack.loop = false;
		}
		else if (result.resultType == WorldEventResultType.addForcedEncounter)
		{
			// Writes the encounter into the first slot holding -1 and leaves other slots alone;
			// with no free slot nothing is added. Setting slot to 99 ends the loop only while
			// forceEncounter has at most 100 entries.
			int encounter = UnityBuiltins.parseInt(result.argument);
			for (int slot = 0; slot < (this.DB.forceEncounter).Length; slot++)
			{
				if (this.DB.forceEncounter[slot] == -1)
				{
					this.DB.forceEncounter[slot] = encounter;
					slot = 99;
				}
			}
		}
		else if (result.resultType == WorldEventResultType.spawnPet)
		{
			// Takes the first pet slot that is empty or holds a pet at zero health or below;
			// setting p to Length ends the search. With no such slot nothing is spawned.
			int petSlot = -1;
			for (int p = 0; p < (this.motherBrain.myPet).Length; p++)
			{
				if (this.motherBrain.myPet[p] == null || (this.motherBrain.myPet[p] && !(this.motherBrain.myPet[p].health > 0)))
				{
					petSlot = p;
					p = (this.motherBrain.myPet).Length;
				}
			}
			if (petSlot != -1)
			{
				// A dead pet still in the slot has its shadow and object destroyed before the slot
				// is reused.
				if (this.motherBrain.myPet[petSlot])
				{
					UnityEngine.Object.Destroy(this.motherBrain.myPet[petSlot].myShadow.gameObject);
					UnityEngine.Object.Destroy(this.motherBrain.myPet[petSlot].gameObject);
				}
				Transform player = this.motherBrain.playerTransform;
				Vector3 spawnPosition = Vector3.zero;
				// Each of slots 0 to 4 has a fixed offset from the player. For example, slot 0 is
				// 2.1 units behind and 3.2 units left. A higher slot keeps Vector3.zero and spawns
				// at the world origin.
				if (petSlot == 0)
				{
					spawnPosition = player.position - player.forward * 2.1f - player.right * 3.2f;
				}
				else if (petSlot == 1)
				{
					spawnPosition = player.position - player.forward * 2.1f + player.right * 3.2f;
				}
				else if (petSlot == 2)
				{
					spawnPosition = player.position - player.forward * 5.1f;
				}
				else if (petSlot == 3)
				{
					spawnPosition = player.position + player.forward * 2.1f - player.right * 3.2f;
				}
				else if (petSlot == 4)
				{
					spawnPosition = player.position + player.forward * 2.1f + player.right * 3.2f;
				}
				// The argument is a Resources path to the pet prefab, which must carry a Target
				// component.
				GameObject petObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(result.argument), spawnPosition, player.rotation);
				Target pet = (Target)petObject.GetComponent(typeof(Target));
				this.motherBrain.myPet[petSlot] = pet;
				// Each passive multiplies the base stat by its value at the current rank. health
				// is set to maxHealth afterwards, so the ArmyOfDoom boost also fills the new pet's
				// health.
				if (this.motherBrain.passiveEquipped((int)PassiveName.Leader))
				{
					pet.power = (int)(pet.power * this.DB.passives[(int)PassiveName.Leader].power[this.DB.passives[(int)PassiveName.Leader].currentRank]);
				}
				if (this.motherBrain.passiveEquipped((int)PassiveName.ArmyOfDoom))
				{
					pet.maxHealth = (int)(pet.maxHealth * this.DB.passives[(int)PassiveName.ArmyOfDoom].power[this.DB.passives[(int)PassiveName.ArmyOfDoom].currentRank]);
				}
				pet.health = pet.maxHealth;
				pet.setMyColor(1.8f, new Color(-0.35f, -0.35f, -0.35f));
				// The rest of the setup happens one short wait later in completePetSummon.
				this.StartCoroutine_Auto(this.completePetSummon(pet));
			}
		}
		else if (result.resultType == WorldEventResultType.removeForcedEncounter)
		{
			// Clears every slot holding this encounter, not just the first.
			int encounter = UnityBuiltins.parseInt(result.argument);
			for (int slot = 0; slot < (this.DB.forceEncounter).Length; slot++)
			{
				if (this.DB.forceEncounter[slot] == encounter)
				{
					this.DB.forceEncounter[slot] = -1;
				}
			}
		}
		else if (result.resultType == WorldEventResultType.getKey)
		{
			// Marks the key as acquired, shows the key message and sound, and asks motherBrain to
			// re-evaluate doors so they respond to the new key.
			int keyIndex = UnityBuiltins.parseInt(result.argument);
			this.DB.keyData.Data[keyIndex].acquired = true;
			this.motherBrain.displayMessage(keyIndex, DisplayType.Key, false, string.Empty);
			this.motherBrain.PlaySound(this.motherBrain.globalAudioClips[22], 1f, 1f);
			this.motherBrain.evaluateDoors();
		}
		else if (result.resultType == WorldEventResultType.cameraShake)
		{
			// Stopping first makes Play start the shake from its beginning even if it is already
			// running.
			this.motherBrain.cameraShaker.Stop("shake1");
			this.motherBrain.cameraShaker.Play("shake1");
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.spawnNPC)
		{
			result.myTarget.appear();
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.turnIntoPet)
		{
			// Toggles pet status. A non-pet takes the first slot that is null; if none is null it
			// stays a non-pet, and unlike spawnPet a dead pet's slot is not reused. A current pet
			// is removed from its slot. Either way its target is cleared.
			if (!result.myTarget.pet)
			{
				for (int p = 0; p < (this.motherBrain.myPet).Length; p++)
				{
					if (this.motherBrain.myPet[p] == null)
					{
						this.motherBrain.myPet[p] = result.myTarget;
						result.myTarget.myTarget = null;
						result.myTarget.myTargetTransform = null;
						result.myTarget.pet = true;
						result.myTarget.storyPet = true;
						p = (this.motherBrain.myPet).Length;
					}
				}
			}
			else
			{
				for (int p = 0; p < (this.motherBrain.myPet).Length; p++)
				{
					if (this.motherBrain.myPet[p] == result.myTarget)
					{
						this.motherBrain.myPet[p] = null;
						result.myTarget.myTarget = null;
						result.myTarget.myTargetTransform = null;
						result.myTarget.pet = false;
						result.myTarget.storyPet = false;
						p = (this.motherBrain.myPet).Length;
					}
				}
			}
		}
		else if (result.@object && result.resultType == WorldEventResultType.unlockDoor)
		{
			// Unlocks the ExitVolume on the object and hides its locked wall.
			ExitVolume exitVolume = (ExitVolume)result.@object.GetComponent(typeof(ExitVolume));
			exitVolume.locked = false;
			exitVolume.lockedWall.enabled = false;
		}
		else if (result.@object && result.resultType == WorldEventResultType.startArena)
		{
			// Resets the wave counter, the kill count and motherBrain's deathScreenProgress, and
			// generates the first wave before the arena component is enabled.
			ArenaManager arena = (ArenaManager)result.@object.GetComponent(typeof(ArenaManager));
			arena.currentWave = 1;
			this.motherBrain.deathScreenProgress = 0;
			arena.totalKills = 0;
			arena.generateWave();
			arena.enabled = true;
		}
		else if (result.@object && result.resultType == WorldEventResultType.despawnArenaMaster)
		{
			ArenaManager arena = (ArenaManager)result.@object.GetComponent(typeof(ArenaManager));
			arena.despawnTheGuy();
		}
		else if (result.resultType == WorldEventResultType.resetFiredState)
		{
			// Re-arms the event this result belongs to. Update sets fired when it starts the
			// results, so a delayed resetFiredState lets the event fire again later.
			this.events[e].fired = false;
		}
		else if (result.@object && result.resultType == WorldEventResultType.activateWaves)
		{
			WaveManager waves = (WaveManager)result.@object.GetComponent(typeof(WaveManager));
			waves.enabled = true;
		}
		else if (result.@object && result.resultType == WorldEventResultType.playEffect)
		{
			EffectScript effect = (EffectScript)result.@object.GetComponent(typeof(EffectScript));
			// "onPlayer" plays the effect at the player's position. Anything else plays it where
			// the effect already is, and "180" then turns its local Y angle to 180 degrees.
			if (result.argument == "onPlayer")
			{
				effect.activate(this.motherBrain.playerTransform.position, Quaternion.identity, null, false, string.Empty);
			}
			else
			{
				effect.activate(effect.myTransform.position, Quaternion.identity, null, false, string.Empty);
				if (result.argument == "180")
				{
					Vector3 angles = effect.myTransform.localEulerAngles;
					angles.y = 180;
					effect.myTransform.localEulerAngles = angles;
				}
			}
		}
		else if (result.@object && result.resultType == WorldEventResultType.stopEffect)
		{
			EffectScript effect = (EffectScript)result.@object.GetComponent(typeof(EffectScript));
			effect.deactivate();
		}
		else if (result.@object && result.resultType == WorldEventResultType.triggerSolarShard)
		{
			ShardFinale shardFinale = (ShardFinale)result.@object.GetComponent(typeof(ShardFinale));
			shardFinale.enabled = true;
		}
		else if (result.myTarget && result.@object && result.resultType == WorldEventResultType.playEffectOnTarget)
		{
			EffectScript effect = (EffectScript)result.@object.GetComponent(typeof(EffectScript));
			effect.activate(result.myTarget.myTransform.position, Quaternion.identity, null, false, string.Empty);
		}
		else if (result.resultType == WorldEventResultType.clearDebuffs)
		{
			this.motherBrain.cleanse();
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.makeUntargetable)
		{
			// Moves the target's GameObject to layer 0.
			result.myTarget.gameObject.layer = 0;
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.forceAnimation)
		{
			result.myTarget.myState = TargetState.animation;
			result.myTarget.myAnimation.CrossFade(result.argument, 0.1f);
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.disableAgent)
		{
			result.myTarget.myAgent.enabled = false;
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.disableDropsOnTarget)
		{
			result.myTarget.dropsAllowed = false;
		}
		else if (result.resultType == WorldEventResultType.achievo)
		{
			this.DB.achievo(result.argument);
		}
		else if (result.resultType == WorldEventResultType.fadeOut)
		{
			this.motherBrain.fade = true;
			this.motherBrain.musicFade = true;
		}
		else if (result.resultType == WorldEventResultType.loadFinale)
		{
			// The target scene name is stored in DB before the "middleman" scene is loaded.
			this.DB.levelToLoad = "Credits";
			Application.LoadLevel("middleman");
		}
		else if (result.myTarget && result.resultType == WorldEventResultType.changeMerchant)
		{
			result.myTarget.myMerchant = UnityBuiltins.parseInt(result.argument);
		}
		else if (result.resultType == WorldEventResultType.terminateDialog)
		{
			this.motherBrain.terminateDialog();
		}
		else if (result.resultType == WorldEventResultType.dimEnvironment)
		{
			// Only the exact argument "true" turns dimming on; any other value turns it off.
			if (result.argument == "true")
			{
				this.motherBrain.dimEnvironment = true;
			}
			else
			{
				this.motherBrain.dimEnvironment = false;
			}
		}
		else if (result.@object)
		{
			FloatTowardsPlayer floatTowardsPlayer = (FloatTowardsPlayer)result.@object.GetComponent(typeof(FloatTowardsPlayer));
			floatTowardsPlayer.enabled = true;
		}
	}

	/// <summary>
	/// The short wait gives the new pet time to be set up before its nav agent is turned on.
	/// targetArray is then rebuilt from all Target objects in the scene, so the new pet is seen by
	/// notInCombat checks and other users of that array.
	/// </summary>
	public virtual IEnumerator completePetSummon(Target targetReference)
	{
		yield return new WaitForSeconds(0.05f);
		targetReference.myAgent.enabled = true;
		targetReference.shadowFadeOut = false;
		this.motherBrain.targetArray = (Target[])UnityEngine.Object.FindObjectsOfType(typeof(Target));
	}

	public virtual void Main()
	{
	}
}
