/*
 * Carries out the effects of a player's chosen dialog response as a resumable generator that runs
 * on the owning MotherBrain_Ground, plus the generator shell for closing the inventory.
 * ResponseActionsGenerator hands each enumeration a fresh ResponseActionsEnumerator bound to the
 * same owner and response index. The enumerator first restyles the speech UI and plays a sound,
 * and for most response icons pauses 0.8 seconds before going on. It then applies every action on
 * the response and picks the next exchange, with an optional charisma roll. Finally it either
 * redraws the dialog or ends the conversation and pays out the queued items, key, gold and XP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

public partial class MotherBrain_Ground : MonoBehaviour
{
	/// <summary>
	/// Holds the response index and owner so the enumerator can be built on demand; GetEnumerator
	/// may be called more than once, and each call starts a new run from the beginning.
	/// </summary>
	[Serializable]
	internal sealed class ResponseActionsGenerator : GenericGenerator<WaitForSeconds>
	{
		/// <summary>
		/// Index into the responses array of the speaker's current exchange, read when the
		/// enumerator runs rather than at construction.
		/// </summary>
		internal int whichResponse;

		internal MotherBrain_Ground self;

		public ResponseActionsGenerator(int whichResponse, MotherBrain_Ground self_)
		{
			this.whichResponse = whichResponse;
			self = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new ResponseActionsEnumerator(whichResponse, self);
		}

		/// <summary>
		/// Loop counters and results live in fields, not locals, so their values survive across the
		/// yield in MoveNext. _state 2 means resuming after the wait, and _state 1 means finished.
		/// </summary>
		[Serializable]
		internal sealed class ResponseActionsEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal Vector3 screenPoint;

			internal Vector3 p;

			internal bool exitDialog;

			internal bool closeDialogPermanently;

			internal int j;

			internal int petIndex;

			internal int faction;

			internal int targetIndex;

			internal int index;

			internal int dropTier;

			internal int randomSelection;

			internal float charisma;

			internal int whichResponse;

			internal MotherBrain_Ground self;

			public ResponseActionsEnumerator(int whichResponse, MotherBrain_Ground self_)
			{
				this.whichResponse = whichResponse;
				self = self_;
			}

			/// <summary>
			/// Runs in at most two steps: setup then, where needed, a yield of WaitForSeconds(0.8),
			/// and on the next call the action processing. For next and exit icons both happen in
			/// one call, and it returns false after either path.
			/// </summary>
			public override bool MoveNext()
			{
				if (_state == 1)
				{
					return false;
				}
				// Skipped on resume so the UI changes and the sound are not repeated after the
				// wait.
				if (_state != 2)
				{
					self.thoughtBubbleRend[0].enabled = false;
					self.thoughtBubbleRend[1].enabled = false;
					self.thoughtBubbleRend[2].enabled = false;
					self.showThoughtBubbles = false;
					self.bottomSpeechPortrait.localScale = new Vector3(1.4f, 1.4f, 1.4f);
					self.bottomSpeechPortraitRend.material.color = new Color(0.5f, 0.5f, 0.5f);
					self.bottomSpeechArrowRend.enabled = true;
					Vector3 arrowScale = self.bottomSpeechArrow[0].localScale;
					arrowScale.x = 3f;
					self.bottomSpeechArrow[0].localScale = arrowScale;
					screenPoint = self.cameraLens.WorldToScreenPoint(self.bottomSpeechArrowTarget.position + new Vector3(0f, 3.2f, 0f));
					Vector3 arrowPosition = self.bottomSpeechArrow[0].localPosition;
					// The arrow's x eases one step toward 3.6 - 4.9 * (screen x / width). For a
					// target at mid-screen that is 3.6 - 2.45 = 1.15, at the left edge 3.6, and at
					// the right edge -1.3. Because this block runs once per response, the lerp
					// moves only one step.
					arrowPosition.x = Mathf.Lerp(self.bottomSpeechArrow[0].localPosition.x, 3.6f - 4.9f * (screenPoint.x / Screen.width), Time.deltaTime * 10f);
					self.bottomSpeechArrow[0].localPosition = arrowPosition;
					p = self.HUDCamera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 5f));
					self.bottomSpeechArrow[1].position = p;
					// Fades the arrow out while its tip is less than 0.8 above its base and still
					// visible, or whenever its x is beyond 3.3. Otherwise it fades the arrow in
					// until alpha reaches 1, at 2 alpha per second.
					if ((!(self.bottomSpeechArrow[1].position.y >= self.bottomSpeechArrow[0].position.y + 0.8f) && self.bottomSpeechArrowRend.material.color.a > 0f) || !(self.bottomSpeechArrow[0].localPosition.x <= 3.3f))
					{
						Color arrowColor = self.bottomSpeechArrowRend.material.color;
						arrowColor.a = self.bottomSpeechArrowRend.material.color.a - Time.deltaTime * 2f;
						self.bottomSpeechArrowRend.material.color = arrowColor;
					}
					else if (!(self.bottomSpeechArrowRend.material.color.a >= 1f))
					{
						Color arrowColor = self.bottomSpeechArrowRend.material.color;
						arrowColor.a = self.bottomSpeechArrowRend.material.color.a + Time.deltaTime * 2f;
						self.bottomSpeechArrowRend.material.color = arrowColor;
					}
					self.showActionBar = false;
					self.showTopSpeech = false;
					self.topSpeechArrowRend.enabled = false;
					self.PlaySound(self.globalAudioClips[23], 0.8f, 1f);
					var shownResponse = self.DB.dialog.dialog[self.playerTarget.myDialog].exchanges[self.playerTarget.currentExchange].responses[whichResponse];
					// Only responses whose icon is neither next nor exit get the 0.8 second pause
					// before their effects apply.
					if (shownResponse.icon != ResponseIcon.next && shownResponse.icon != ResponseIcon.exit)
					{
						return Yield(2, new WaitForSeconds(0.8f));
					}
				}
				// The response is looked up again because this point is also reached on the
				// resumed call, after the setup block was skipped.
				var response = self.DB.dialog.dialog[self.playerTarget.myDialog].exchanges[self.playerTarget.currentExchange].responses[whichResponse];
				exitDialog = false;
				closeDialogPermanently = false;
				// Actions run in array order, and later actions can override earlier ones; for
				// example two getKey actions leave only the second key queued.
				for (j = 0; j < response.actions.Length; j++)
				{
					var action = response.actions[j];
					if (action.actionType == ResponseActionType.exit)
					{
						exitDialog = true;
					}
					else if (action.actionType == ResponseActionType.hardExit)
					{
						exitDialog = true;
						closeDialogPermanently = true;
					}
					else if (action.actionType == ResponseActionType.markKeeps)
					{
						self.DB.zones.zones[22].discovered = true;
						self.DB.zones.zones[23].discovered = true;
						self.DB.zones.zones[24].discovered = true;
					}
					else if (action.actionType == ResponseActionType.setPower)
					{
						self.playerTarget.power = UnityBuiltins.parseInt(action.argument);
					}
					else if (action.actionType == ResponseActionType.completeAchievo)
					{
						self.DB.achievo(action.argument);
					}
					else if (action.actionType == ResponseActionType.turnSpeakerHostile)
					{
						// Frees every pet slot that holds the speaker, not just the first, before
						// the speaker turns hostile.
						if (self.playerTarget.pet)
						{
							for (petIndex = 0; petIndex < self.myPet.Length; petIndex++)
							{
								if (self.myPet[petIndex] == self.playerTarget)
								{
									self.myPet[petIndex] = null;
								}
							}
							self.playerTarget.pet = false;
						}
						self.playerTarget.hostile = true;
						self.playerTarget.walking = false;
						self.playerTarget.weaponSheathed = false;
						self.playerTarget.standup();
						self.playerTarget.allyMode = false;
						// Marks the speaker so the exit path further down clears this flag instead
						// of resetting it to sentry, which keeps the new hostile or sentry state.
						self.playerTarget.dontResetState = true;
						// The argument "noaggro" leaves the speaker hostile but standing in sentry
						// state; any other argument starts the aggro coroutine at once.
						if (action.argument != "noaggro")
						{
							self.StartCoroutine_Auto(self.playerTarget.aggro(0f));
						}
						else
						{
							self.playerTarget.myState = TargetState.sentry;
						}
					}
					else if (action.actionType == ResponseActionType.turnFactionHostile)
					{
						// The argument is parsed as a faction id, and every live entry in
						// targetArray with that faction is turned hostile with its current target
						// cleared.
						faction = UnityBuiltins.parseInt(action.argument);
						for (targetIndex = 0; targetIndex < self.targetArray.Length; targetIndex++)
						{
							if (self.targetArray[targetIndex] && self.targetArray[targetIndex].myFaction == faction)
							{
								self.targetArray[targetIndex].hostile = true;
								self.targetArray[targetIndex].walking = false;
								self.targetArray[targetIndex].weaponSheathed = false;
								self.targetArray[targetIndex].standup();
								self.targetArray[targetIndex].allyMode = false;
								self.targetArray[targetIndex].myTarget = null;
								self.targetArray[targetIndex].dontResetState = true;
								self.targetArray[targetIndex].myTargetTransform = null;
								self.StartCoroutine_Auto(self.targetArray[targetIndex].aggro(0f));
							}
						}
					}
					else if (action.actionType == ResponseActionType.escapeAvailable)
					{
						self.escapeAvailable = true;
					}
					else if (action.actionType == ResponseActionType.cinematicCameraOnMe)
					{
						self.cinematicCamera = self.playerTarget.myTransform;
					}
					else if (action.actionType == ResponseActionType.cinematicCameraOnBuddy && self.playerTarget.dialogBuddy)
					{
						self.cinematicCamera = self.playerTarget.dialogBuddy.myTransform;
					}
					else if (action.actionType == ResponseActionType.autoPilotOn)
					{
						self.autoPilot = true;
					}
					else if (action.actionType == ResponseActionType.autoPilotOff)
					{
						self.autoPilot = false;
					}
					else if (action.actionType == ResponseActionType.changeSpeakersFaction)
					{
						self.playerTarget.myFaction = UnityBuiltins.parseInt(action.argument);
					}
					else if (action.actionType == ResponseActionType.changeBuddyFaction)
					{
						if (self.playerTarget.dialogBuddy)
						{
							self.playerTarget.dialogBuddy.myFaction = UnityBuiltins.parseInt(action.argument);
						}
					}
					else if (action.actionType == ResponseActionType.turnAlly)
					{
						faction = UnityBuiltins.parseInt(action.argument);
						for (targetIndex = 0; targetIndex < self.targetArray.Length; targetIndex++)
						{
							if (self.targetArray[targetIndex] && self.targetArray[targetIndex].myFaction == faction)
							{
								self.targetArray[targetIndex].allyMode = true;
							}
						}
					}
					else if (action.actionType == ResponseActionType.turnIntoPet)
					{
						// Toggles pet status, on the dialog buddy when the argument is "buddy" and
						// on the speaker otherwise. A new pet takes the first null slot, and if
						// there is none nothing changes.
						if (action.argument == "buddy")
						{
							if (!self.playerTarget.dialogBuddy.pet)
							{
								for (petIndex = 0; petIndex < self.myPet.Length; petIndex++)
								{
									if (self.myPet[petIndex] == null)
									{
										self.myPet[petIndex] = self.playerTarget.dialogBuddy;
										self.playerTarget.dialogBuddy.myTarget = null;
										self.playerTarget.dialogBuddy.myTargetTransform = null;
										self.playerTarget.dialogBuddy.pet = true;
										self.playerTarget.dialogBuddy.storyPet = true;
										// Setting the counter to the array length ends the loop
										// after the first match.
										petIndex = self.myPet.Length;
									}
								}
							}
							else
							{
								for (petIndex = 0; petIndex < self.myPet.Length; petIndex++)
								{
									if (self.myPet[petIndex] == self.playerTarget.dialogBuddy)
									{
										self.myPet[petIndex] = null;
										self.playerTarget.dialogBuddy.myTarget = null;
										self.playerTarget.dialogBuddy.myTargetTransform = null;
										self.playerTarget.dialogBuddy.pet = false;
										self.playerTarget.dialogBuddy.storyPet = false;
										petIndex = self.myPet.Length;
									}
								}
							}
						}
						else if (!self.playerTarget.pet)
						{
							for (petIndex = 0; petIndex < self.myPet.Length; petIndex++)
							{
								if (self.myPet[petIndex] == null)
								{
									self.myPet[petIndex] = self.playerTarget;
									self.playerTarget.myTarget = null;
									self.playerTarget.myTargetTransform = null;
									self.playerTarget.pet = true;
									self.playerTarget.storyPet = true;
									petIndex = self.myPet.Length;
								}
							}
						}
						else
						{
							for (petIndex = 0; petIndex < self.myPet.Length; petIndex++)
							{
								if (self.myPet[petIndex] == self.playerTarget)
								{
									self.myPet[petIndex] = null;
									self.playerTarget.myTarget = null;
									self.playerTarget.myTargetTransform = null;
									self.playerTarget.pet = false;
									self.playerTarget.storyPet = false;
									petIndex = self.myPet.Length;
								}
							}
						}
					}
					else if (action.actionType == ResponseActionType.speakerInvulnerable)
					{
						// This toggles cantDie rather than setting it, so applying the action
						// twice restores the original value.
						if (action.argument == "buddy")
						{
							if (self.playerTarget.dialogBuddy.cantDie)
							{
								self.playerTarget.dialogBuddy.cantDie = false;
							}
							else
							{
								self.playerTarget.dialogBuddy.cantDie = true;
							}
						}
						else if (self.playerTarget.cantDie)
						{
							self.playerTarget.cantDie = false;
						}
						else
						{
							self.playerTarget.cantDie = true;
						}
					}
					else if (action.actionType == ResponseActionType.becomeUntargetable)
					{
						if (action.argument == "buddy")
						{
							self.playerTarget.dialogBuddy.gameObject.layer = 22;
						}
						else
						{
							self.playerTarget.gameObject.layer = 22;
						}
					}
					else if (action.actionType == ResponseActionType.becomeTargetable)
					{
						if (action.argument == "buddy")
						{
							self.playerTarget.dialogBuddy.gameObject.layer = 12;
						}
						else
						{
							self.playerTarget.gameObject.layer = 12;
						}
					}
					else if (action.actionType == ResponseActionType.buddyInvulnerable)
					{
						if (self.playerTarget.dialogBuddy && self.playerTarget.dialogBuddy.cantDie)
						{
							self.playerTarget.dialogBuddy.cantDie = false;
						}
						else if (self.playerTarget.dialogBuddy)
						{
							self.playerTarget.dialogBuddy.cantDie = true;
						}
					}
					else if (action.actionType == ResponseActionType.QuestUnavailable)
					{
						self.DB.quests.quests[UnityBuiltins.parseInt(action.argument)].status = QuestStatus.unavailable;
					}
					else if (action.actionType == ResponseActionType.QuestAvailable)
					{
						self.DB.quests.quests[UnityBuiltins.parseInt(action.argument)].status = QuestStatus.available;
					}
					else if (action.actionType == ResponseActionType.QuestActive)
					{
						self.DB.quests.quests[UnityBuiltins.parseInt(action.argument)].status = QuestStatus.active;
					}
					else if (action.actionType == ResponseActionType.QuestComplete)
					{
						self.DB.quests.quests[UnityBuiltins.parseInt(action.argument)].status = QuestStatus.complete;
					}
					else if (action.actionType == ResponseActionType.getItem)
					{
						// The item id goes into the first free slot, where -1 marks free; if every
						// slot is taken the item is not queued. Setting the index to 9999 ends the
						// scan.
						for (index = 0; index < self.itemQueue.Length; index++)
						{
							if (self.itemQueue[index] == -1)
							{
								self.itemQueue[index] = UnityBuiltins.parseInt(action.argument);
								index = 9999;
							}
						}
					}
					else if (action.actionType == ResponseActionType.arenaReward)
					{
						dropTier = -1;
						// Scans every reward tier, so the last tier in array order whose threshold
						// totalKills meets decides the drop. It stays -1 when none qualify, and
						// then nothing is granted.
						for (index = 0; index < self.arenaManager.rewardTiers.Length; index++)
						{
							if (self.arenaManager.totalKills >= self.arenaManager.rewardTiers[index].threshold)
							{
								dropTier = self.arenaManager.rewardTiers[index].dropTier;
							}
						}
						if (dropTier != -1)
						{
							// The tier number is one above its index in itemTiers.tiers. For
							// example, dropTier 3 picks a random member of tiers[2].
							dropTier--;
							randomSelection = UnityEngine.Random.Range(0, self.DB.itemTiers.tiers[dropTier].member.Length);
							randomSelection = self.DB.itemTiers.tiers[dropTier].member[randomSelection];
							// Writes straight into slot 0 and overwrites whatever getItem queued
							// there.
							self.itemQueue[0] = randomSelection;
						}
					}
					else if (action.actionType == ResponseActionType.getGold)
					{
						// Gold and XP add up across actions; they and the item and key queues are
						// only paid out when the dialog exits.
						self.goldQueue += UnityBuiltins.parseInt(action.argument);
					}
					else if (action.actionType == ResponseActionType.getKey)
					{
						self.keyQueue = UnityBuiltins.parseInt(action.argument);
					}
					else if (action.actionType == ResponseActionType.getXP)
					{
						self.xpQueue += UnityBuiltins.parseInt(action.argument);
					}
				}
				// A check applies only when its upper bound is positive. For example, with a check
				// of (5, 15) and CHA 10, a roll of 12 fails and moves to exchangeToJumpTo + 1,
				// while a roll of 8 passes and moves to exchangeToJumpTo.
				if (!(response.charismaCheck.y <= 0f))
				{
					charisma = UnityEngine.Random.Range(response.charismaCheck.x, response.charismaCheck.y);
					if (!(self.DB.CHA >= charisma))
					{
						self.playerTarget.currentExchange = response.exchangeToJumpTo + 1;
					}
					else
					{
						self.playerTarget.currentExchange = response.exchangeToJumpTo;
					}
				}
				else
				{
					self.playerTarget.currentExchange = response.exchangeToJumpTo;
				}
				if (!exitDialog)
				{
					self.bottomSpeechArrowRend.enabled = false;
					// Redraws the dialog for the exchange chosen above; queued rewards stay queued
					// until a later exit.
					self.showDialog();
				}
				else
				{
					// A flag set during the dialog, for example by turnSpeakerHostile, is consumed
					// here instead of resetting that character to sentry. The buddies follow the
					// same rule.
					if (!self.playerTarget.dontResetState)
					{
						self.playerTarget.myState = TargetState.sentry;
					}
					else
					{
						self.playerTarget.dontResetState = false;
					}
					if (self.playerTarget.dialogBuddy && !self.playerTarget.dialogBuddy.dontResetState)
					{
						self.playerTarget.dialogBuddy.myState = TargetState.sentry;
					}
					else if (self.playerTarget.dialogBuddy)
					{
						self.playerTarget.dialogBuddy.dontResetState = false;
					}
					if (self.playerTarget.dialogBuddy2 && !self.playerTarget.dialogBuddy2.dontResetState)
					{
						self.playerTarget.dialogBuddy2.myState = TargetState.sentry;
					}
					else if (self.playerTarget.dialogBuddy2)
					{
						self.playerTarget.dialogBuddy2.dontResetState = false;
					}
					self.playerState = CharacterState.idle;
					self.actionBarState = ActionBarState.friendly;
					self.showActionBar = true;
					self.ShowActionBar();
					self.bottomSpeechArrowRend.enabled = false;
					self.showTopSpeech = false;
					self.showBottomSpeech = false;
					self.forceCameraCenterOnTarget = false;
					self.forceCameraCenter = false;
					// Pays out each queued item, adds one to its quantity, shows a message and
					// frees its slot. The pickup sound plays only when slot 0 held an item.
					for (j = 0; j < self.itemQueue.Length; j++)
					{
						if (self.itemQueue[j] != -1)
						{
							self.DB.items[self.itemQueue[j]].quantity++;
							self.displayMessage(self.itemQueue[j], DisplayType.Item, false, string.Empty);
							self.itemQueue[j] = -1;
							if (j == 0)
							{
								self.PlaySound(self.globalAudioClips[24], 1f, 1f);
							}
						}
					}
					// -1 means no key is queued. The doors are re-evaluated right after the key is
					// marked acquired.
					if (self.keyQueue != -1)
					{
						self.DB.keyData.Data[self.keyQueue].acquired = true;
						self.displayMessage(self.keyQueue, DisplayType.Key, false, string.Empty);
						self.evaluateDoors();
						self.keyQueue = -1;
					}
					if (self.goldQueue != 0)
					{
						self.gainGold(self.goldQueue, false);
						self.goldQueue = 0;
					}
					if (self.xpQueue != 0)
					{
						self.gainXP(self.xpQueue);
						self.xpQueue = 0;
					}
					// Clearing playerTarget comes last because every step above still reads it.
					if (closeDialogPermanently)
					{
						self.playerTarget = null;
					}
				}
				// Marks the enumerator finished, so any later MoveNext returns false at once.
				YieldDefault(1);
				return false;
			}
		}
	}

	[Serializable]
	internal sealed partial class CloseInventoryGenerator : GenericGenerator<WaitForSeconds>
	{
		/// <summary>
		/// The owner whose state the enumerator reads and changes.
		/// </summary>
		internal MotherBrain_Ground self;

		public CloseInventoryGenerator(MotherBrain_Ground self_)
		{
			self = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			// Each enumeration gets its own enumerator with fresh field values, bound to the same
			// owner.
			return new CloseInventoryEnumerator(self);
		}

		[Serializable]
		internal sealed partial class CloseInventoryEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			/// <summary>
			/// These fields live on the enumerator rather than as locals so their values persist
			/// between MoveNext calls.
			/// </summary>
			internal int slot;

			internal bool slotChanged;

			internal bool effectMissing;

			internal int scanIndex;

			internal int effectIndex;

			internal MotherBrain_Ground self;

			/// <summary>
			/// Only the owner is passed in; every other field starts at its default value.
			/// </summary>
			public CloseInventoryEnumerator(MotherBrain_Ground self_)
			{
				self = self_;
			}
		}
	}
}
