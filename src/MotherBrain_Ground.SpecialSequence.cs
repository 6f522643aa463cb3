/*
 * Runs the timed event script of the active special skill, the one at
 * DB.skills[DB.equippedSkills[currentSpecial]]. Each call adds the frame time to specialTimer and
 * then fires, in order, every event whose eventTime has been reached. Each event branches on its
 * SpecialEventType and on its two string arguments, and can drive animation, auras, the effect and
 * sound pools at index currentSpecial, pets, damage to targetArray entries, the camera flags and
 * the NavMeshAgent. After each event the cursor currentSpecialState moves to that event's
 * nextEvent, or to the following index. Some events rewrite the cursor or the timer to loop or
 * jump. The exit event clears the special's state and hands movement back to the agent.
 */
using UnityEngine;

#pragma warning disable 618
public partial class MotherBrain_Ground : MonoBehaviour {
	
	/// <summary>
	/// Does nothing while currentSpecial is -1, and it never starts a special: it only advances and
	/// ends one. currentSpecial has to index DB.equippedSkills, playerPowerEffects and
	/// playerPowerSounds as the same slot. currentSpecialState has to index that skill's events
	/// array. An effect or sound index parsed from an event argument has to exist in the slot's
	/// pool, or the array access throws.
	/// </summary>
	public virtual void ExecuteSpecialSequence () {
		// Scratch values shared by every event handled in one call. A handler that reads
		// tempVector without setting it gets whatever an earlier event in the same call left
		// there, or Vector3.zero.
		Vector3 tempVector = Vector3.zero;
		float tempFloat = 0;
		
		// Every DB.skills lookup below uses currentSpecial, so nothing may touch them once the
		// exit event has set it to -1.
		if (currentSpecial != -1) {
			
			// storedPoint follows the current target's position on every call while a target
			// exists. When the target is lost, it keeps the last seen position. The AOE charm,
			// fire-on-point and plague events use it as a fallback aim point, and so do
			// playEffectOnTarget, shieldRush and pounce.
			if (playerTarget != null && storedPoint != playerTarget.myTransform.position) {
				storedPoint = playerTarget.myTransform.position;
			}
			
			// The while loop that follows fires every event whose eventTime is at or below the
			// accumulated timer, so several events can fire in one call. Example: with times 0, 0,
			// 0.3 and a timer of 0.35, all three fire in one call. The loop stops when the cursor
			// runs past the events array, when the next event lies in the future, or when an exit
			// event sets currentSpecial to -1.
			specialTimer += Time.deltaTime;
			
			//special event can repeat so long as it does not take time
			while (currentSpecial != -1 && currentSpecialState < DB.skills[(int)DB.equippedSkills[currentSpecial]].events.Length && specialTimer >= DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].eventTime) {
				
				// Most clips are stopped before they are played or cross-faded, so a clip that is
				// already running restarts from its first frame. The dodge and block clips are
				// stopped first so that neither of them keeps playing under the special's
				// animation.
				if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.playAnimation) {
					playerAnimation.Stop(dodgeAnim);
					playerAnimation.Stop(blockAnim);
					// The four melee clips (powerAttack, thrust, spinAttack, riposteStance) blend
					// in over 0.2 seconds. They also force the main-hand weapon visible and hide
					// the arrow.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "powerAttack") {
						playerAnimation.Stop(powerAttackAnim);
						playerAnimation.CrossFade(powerAttackAnim,0.2f);
						// altRunCycle(true) is called only when the main hand actually switches
						// from hidden to shown. A repeated melee event therefore does not re-run
						// it.
						if (!showMainhand) {
							altRunCycle(true);
							showMainhand = true;
						}
						showArrow = false;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "thrust") {
						playerAnimation.Stop(thrustAnim);
						playerAnimation.CrossFade(thrustAnim,0.2f);
						if (!showMainhand) {
							altRunCycle(true);
							showMainhand = true;
						}
						showArrow = false;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "spinAttack") {
						playerAnimation.Stop(spinAttackAnim);
						playerAnimation.CrossFade(spinAttackAnim,0.2f);
						if (!showMainhand) {
							altRunCycle(true);
							showMainhand = true;
						}
						showArrow = false;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "riposteStance") {
						playerAnimation.Stop(riposteStanceAnim);
						playerAnimation.CrossFade(riposteStanceAnim,0.2f);
						if (!showMainhand) {
							altRunCycle(true);
							showMainhand = true;
						}
						showArrow = false;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "lockRotation") {
						// A toggle, so a skill turns rotation locking on and off with two events.
						// The exit event clears the flag in case a skill ends while it is still
						// on.
						if (lockRotation) {
							lockRotation = false;
						} else
							lockRotation = true;
						
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "cast") {
						// cast, drink and spellCharge cross-fade over 0.2 seconds like the melee
						// clips, but they leave the weapon and arrow visibility untouched.
						playerAnimation.Stop(castAnim);
						playerAnimation.CrossFade(castAnim,0.2f);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "drink") {
						playerAnimation.Stop(drinkAnim);
						playerAnimation.CrossFade(drinkAnim,0.2f);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "spellCharge") {	
						playerAnimation.Stop(spellChargeAnim);
						playerAnimation.CrossFade(spellChargeAnim,0.2f);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "spellDischarge") {
						// From spellDischarge on, clips use Play rather than CrossFade, which
						// switches to the clip at once with no blend.
						playerAnimation.Stop(spellDischargeAnim);
						playerAnimation.Play(spellDischargeAnim);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "shout") {
						playerAnimation.Stop(shoutAnim);
						playerAnimation.Play(shoutAnim);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "shieldRush") {
						playerAnimation.Stop(shieldRushAnim);
						playerAnimation.Play(shieldRushAnim);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "blowdart") {
						playerAnimation.Stop(blowdartAnim);
						playerAnimation.Play(blowdartAnim);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "whirlwind") {
						playerAnimation.Stop(whirlwindAnim);
						playerAnimation.Play(whirlwindAnim);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "pounce") {
						playerAnimation.Stop(pounceAnim);
						playerAnimation.Play(pounceAnim);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "shoot") {
						// The bow clip is named directly instead of coming from a field. It hides
						// the main hand, calling altRunCycle(false) only on an actual switch, and
						// it hides the arrow.
						playerAnimation.Stop("bow_attack_special");
						playerAnimation.Play("bow_attack_special");
						if (showMainhand) {
							altRunCycle(false);
							showMainhand = false;
						}
						showArrow = false;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "throw") {
						playerAnimation.Stop(throwAnim);
						playerAnimation.Play(throwAnim);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "showArrow") {
						// Toggles arrow visibility, so a skill pairs two such events to show the
						// arrow and then hide it again.
						if (showArrow)
							showArrow = false;
						else
							showArrow = true;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "showMainhand") {
						// argument2 "0" sets showNoArrowOrWeapon and "1" clears it. Any other
						// value leaves the flag unchanged. The exit event clears it as well.
						if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "0")
							showNoArrowOrWeapon = true;
						else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "1")
							showNoArrowOrWeapon = false;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "showWeapons") {
						// Like showMainhand, but it also sets showOffhand to the opposite of
						// showNoArrowOrWeapon. Values other than "0" and "1" do nothing.
						if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "0") {
							showNoArrowOrWeapon = true;
							showOffhand = false;
						} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "1") {
							showNoArrowOrWeapon = false;
							showOffhand = true;
						}
					} else {
						// Any other argument is used as the clip name itself, so the skill data
						// can name a clip that has no field here.
						playerAnimation.Stop(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
						playerAnimation.Play(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.makePlayerInvincible) {
					// Only "1" and "0" change invincibility, and any other argument is ignored.
					// The exit event does not reset playerInvincible, so a skill that turns it on
					// has to turn it off with its own event.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "1")
						playerInvincible = true;
					else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "0")
						playerInvincible = false;
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.stealthOK) {
					// Setting this before the first event has run keeps stealth from being broken
					// by the check after the dispatch. The exit event clears it again.
					stealthOK = true;
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.manastrike) {
					
					// The jump targets are event indices parsed from the arguments: argument2 when
					// aura 40 is active, otherwise argument when aura 41 is inactive and aura 42
					// is active. The cursor step at the end of the loop body still runs
					// afterwards, so the next event fired is the one after the target. Example:
					// argument2 "5" sets the state to 5, then it advances to 6, or to event 5's
					// nextEvent. With none of those aura conditions met, the script simply
					// continues.
					if (auras[40].auraDuration > 0)
						currentSpecialState = int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2);
					
					else if (auras[41].auraDuration <= 0 && auras[42].auraDuration > 0)
						currentSpecialState = int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.frog) {
					
					// A target gets at most one frog effect, tracked on the target itself. Effects
					// are taken round-robin from pool slots 2 to 5. Example: after using slot 5
					// the counter becomes 6 and wraps back to 2.
					if (playerTarget && playerTarget.frogEffect == null) {
						playerPowerEffects[currentSpecial].effects[nextFrogEffect].activate(playerTarget.myTransform.position, playerTarget.myTransform.rotation, playerTarget.myTransform, true);
						playerTarget.frogEffect = playerPowerEffects[currentSpecial].effects[nextFrogEffect];
						nextFrogEffect++;
						if (nextFrogEffect > 5)
							nextFrogEffect = 2;
					}
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.wanderingPlagueEffect) {
					
					// Attaches the first disabled pool effect from slot 2 upward to the target,
					// unless the target already carries one. If every slot is busy, nothing is
					// attached.
					if (playerTarget && playerTarget.wanderingPlagueEffect == null)
					{
						// Setting j to the array length ends the search after the first free slot.
						for (int j = 2; j < playerPowerEffects[currentSpecial].effects.Length; j++)
						{
							if (!playerPowerEffects[currentSpecial].effects[j].enabled)
							{
								playerPowerEffects[currentSpecial].effects[j].activate(playerTarget.myTransform.position, playerTarget.myTransform.rotation, playerTarget.myTransform,false);
								playerTarget.wanderingPlagueEffect = playerPowerEffects[currentSpecial].effects[j];
								j = playerPowerEffects[currentSpecial].effects.Length;
							}
						}
					}
					
				}else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.imbue) {
					
					// Set when a flame, arctic or thundering imbue is cast while its own aura is
					// already active. In that case the imbue is switched off instead of being
					// renewed, and no new hand effects are attached below.
					bool toggleOff = false;
					
					// The envenom imbue always applies aura 39, copies the stack count from the DB
					// template and clears auras 40 to 42. Unlike the other three imbues it never
					// toggles off.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "envenom") {
						applyAura(39,0);
						auras[39].auraStacks = DB.auras[39].auraStacks;
						auras[40].auraDuration = 0;
						auras[40].auraStacks = 0;
						auras[41].auraDuration = 0;
						auras[41].auraStacks = 0;
						auras[42].auraDuration = 0;
						auras[42].auraStacks = 0;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "flame") {
						// Flame, arctic and thundering use one pattern. If their aura (40, 41 or
						// 42) is inactive, they reset the mana strike, apply their aura and clear
						// the other three imbue auras. If it is active, they clear it, which
						// switches the imbue off. At most one of auras 39 to 42 is active after
						// any imbue event.
						if (auras[40].auraDuration <= 0) {
							resetManaStrike();
							applyAura(40,0);
							auras[39].auraDuration = 0;
							auras[39].auraStacks = 0;
							auras[41].auraDuration = 0;
							auras[41].auraStacks = 0;
							auras[42].auraDuration = 0;
							auras[42].auraStacks = 0;
						} else {
							auras[40].auraDuration = 0;
							auras[40].auraStacks = 0;
							toggleOff = true;
						}
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "arctic") {
						if (auras[41].auraDuration <= 0) {
							resetManaStrike();
							applyAura(41,0);
							auras[39].auraDuration = 0;
							auras[39].auraStacks = 0;
							auras[40].auraDuration = 0;
							auras[40].auraStacks = 0;
							auras[42].auraDuration = 0;
							auras[42].auraStacks = 0;
						} else {
							auras[41].auraDuration = 0;
							auras[41].auraStacks = 0;
							toggleOff = true;
						}
					}else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "thundering") {
						if (auras[42].auraDuration <= 0) {
							resetManaStrike();
							applyAura(42,0);
							auras[39].auraDuration = 0;
							auras[39].auraStacks = 0;
							auras[40].auraDuration = 0;
							auras[40].auraStacks = 0;
							auras[41].auraDuration = 0;
							auras[41].auraStacks = 0;
						} else {
							auras[42].auraDuration = 0;
							auras[42].auraStacks = 0;
							toggleOff = true;
						}
					}
					
					// Existing hand effects are always deactivated and forgotten, even on a
					// toggle-off or an unknown argument. This keeps effects from an earlier imbue
					// from staying attached when a new one is attached.
					if (imbueEffectMH)
						imbueEffectMH.deactivate();
					if (imbueEffectOH)
						imbueEffectOH.deactivate();
					imbueEffectMH = null;
					imbueEffectOH = null;
					
					if (!toggleOff) {
						// The main hand gets pool effect 2 when no primary weapon is equipped or
						// it is a fist item, and effect 0 for a real weapon. The effect is
						// parented to the right hand.
						if (DB.primaryWeapon == -1 || (DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.fist)) {
							playerPowerEffects[currentSpecial].effects[2].activate(playerHandR.position, playerHandR.rotation, playerHandR, true);
							imbueEffectMH = playerPowerEffects[currentSpecial].effects[2];
						} else if (DB.primaryWeapon != -1) {
							playerPowerEffects[currentSpecial].effects[0].activate(playerHandR.position, playerHandR.rotation, playerHandR, true);
							imbueEffectMH = playerPowerEffects[currentSpecial].effects[0];
						}
						
						// The off hand gets effect 1 for a held off-hand item other than a shield
						// or bow. It gets effect 3 for a bow, or for an empty off hand while the
						// main hand is unarmed or a fist. A shield gets nothing, and so does an
						// empty off hand next to a real weapon.
						if (DB.offhand != -1 && DB.items[DB.offhand].itemType != ItemType.shield && DB.items[DB.offhand].itemType != ItemType.bow) {
							playerPowerEffects[currentSpecial].effects[1].activate(playerHandL.position, playerHandL.rotation, playerHandL, true);
							imbueEffectOH = playerPowerEffects[currentSpecial].effects[1];
						} else if ((DB.offhand == -1 && DB.primaryWeapon == -1) || (DB.offhand == -1 && DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.fist) || (DB.offhand != -1 && DB.items[DB.offhand].itemType == ItemType.bow)) {
							playerPowerEffects[currentSpecial].effects[3].activate(playerHandL.position, playerHandL.rotation, playerHandL, true);
							imbueEffectOH = playerPowerEffects[currentSpecial].effects[3];
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.summonPet) {
					
					// summonSlot is the first empty slot or the first slot holding a dead pet.
					// wolfSlot is a living wolf.
					int summonSlot = -1;
					int wolfSlot = -1;
					// The scan stops at the first free slot. A living wolf that sits after a free
					// slot is therefore not seen, and wolfSlot stays -1 in that case.
					for (int j = 0; j < myPet.Length; j++) {
						if (myPet[j] == null || (myPet[j] != null && myPet[j].health <= 0)) {
							summonSlot = j;
							j = myPet.Length;
						}
						else if (myPet[j] != null && myPet[j].petType == PetType.wolf) {
							wolfSlot = j;
						}
					}
					
					//if pet targeted is still alive, heal it instead
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "wolf" && wolfSlot != -1) {
						myPet[wolfSlot].heal(10000); //absurd amount of healing
						playerPowerSounds[currentSpecial].playSound(0);
					} else if (summonSlot != -1) { // make sure a slot is open
						
						//if the pet has already been summoned
						if (myPet[summonSlot]) {
							Destroy(myPet[summonSlot].myShadow.gameObject); //destroy pet's shadow
							Destroy(myPet[summonSlot].gameObject); //destroy the pet if it exists
						}
						if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "skeleton") {
							playerPowerSounds[currentSpecial].playSound(0);
							// A skeleton spawns at the first corpse within 30 units that is not a
							// pet and not yet consumed. That corpse is consumed and plays pool
							// effects 0 and 1, plus blood effect 2 unless the corpse has noBlood.
							// If no corpse qualifies, tempVector keeps its earlier value in this
							// call.
							for (int j = 0; j < targetArray.Length; j++) {
								if (targetArray[j] && !targetArray[j].pet && targetArray[j].health <= 0 && !targetArray[j].corpseConsumed && Vector3.Distance(targetArray[j].myTransform.position,playerTransform.position) <= 30) {
									tempVector = targetArray[j].myTransform.position;
									StartCoroutine(targetArray[j].consumeCorpse());
									
									playerPowerEffects[currentSpecial].effects[0].activate(targetArray[j].myTransform.position + new Vector3(0,3,0),Quaternion.identity,null);
									playerPowerEffects[currentSpecial].effects[1].activate(targetArray[j].myTransform.position, Quaternion.identity,null);
									if (!targetArray[j].noBlood)
										playerPowerEffects[currentSpecial].effects[2].activate(targetArray[j].myTransform.position, Quaternion.identity,null);
									
									j = targetArray.Length;
								}
							}
						} else if (summonSlot == 0) {
							// Other pets spawn at fixed offsets relative to the player's facing.
							// Slot 0 is 2.1 units back and 3.2 left, slot 1 the same to the right,
							// slot 2 is 5.1 straight back, and slots 3 and 4 are 2.1 ahead, left
							// and right. A slot index of 5 or more leaves tempVector unchanged.
							tempVector = playerTransform.position - playerTransform.forward * 2.1f - playerTransform.right * 3.2f;
						} else if (summonSlot == 1) {
							tempVector = playerTransform.position - playerTransform.forward * 2.1f + playerTransform.right * 3.2f;
						} else if (summonSlot == 2) {
							tempVector = playerTransform.position - playerTransform.forward * 5.1f;
						} else if (summonSlot == 3) {
							tempVector = playerTransform.position + playerTransform.forward * 2.1f - playerTransform.right * 3.2f;
						} else if (summonSlot == 4) {
							tempVector = playerTransform.position + playerTransform.forward * 2.1f + playerTransform.right * 3.2f;
						}
						
						// The event argument is a Resources path to a prefab. It is instantiated
						// facing the same way as the player, and its Target component becomes the
						// pet in the chosen slot.
						tempGO = (GameObject)Instantiate(Resources.Load(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument), tempVector, playerTransform.rotation);
						myPet[summonSlot] = (Target)tempGO.GetComponent(typeof(Target));
						var skeletonSummon = false;
						
						if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "wolf") {
							// Wolf power is half of the summed stats, rounded. Example: STR 10,
							// INT 5, DEX 10, CHA 5, weapon power 8 and spellpower 2 sum to 40,
							// giving power 20. A wolf's maxHealth is 75% of the player's,
							// truncated, so 200 gives 150.
							myPet[summonSlot].power = Mathf.RoundToInt((DB.STR + DB.INT + DB.DEX + DB.CHA + DB.bonusWeaponPower + DB.spellpower) * 0.5f);
							myPet[summonSlot].defenses[0] = DB.defenses[0];
							myPet[summonSlot].maxHealth = (int)(DB.maxHealth * 0.75f);
						}
						else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "mummy") {
							// A mummy gets 75% of its stat sum as power and the player's full max
							// health. Its first defense adds a fifth of spellpower to the
							// player's.
							myPet[summonSlot].power = Mathf.RoundToInt((DB.STR + DB.CHA + DB.INT + DB.END + DB.bonusWeaponPower + DB.spellpower) * 0.75f);
							myPet[summonSlot].defenses[0] = DB.defenses[0] + DB.spellpower * 0.2f;
							myPet[summonSlot].maxHealth = (int)(DB.maxHealth * 1);
						}
						else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "skeleton") 
						{
							// A skeleton gets 20% of its stat sum as power, 80% of the player's
							// first defense and 30% of max health. It is the only pet given a
							// limited petDuration: 15 with ArmyOfDoom equipped, otherwise 10.
							myPet[summonSlot].power = Mathf.RoundToInt((DB.STR + DB.CHA + DB.INT + DB.END + DB.bonusWeaponPower + DB.spellpower) * 0.2f);
							myPet[summonSlot].defenses[0] = DB.defenses[0] * 0.8f;
							myPet[summonSlot].maxHealth = (int)(DB.maxHealth * 0.3f);
							
							if (passiveEquipped((int)PassiveName.ArmyOfDoom))
								myPet[summonSlot].petDuration = 15f;
							else
								myPet[summonSlot].petDuration = 10f;
							skeletonSummon = true;
						}
						
						// Passive multipliers come from the passive's power table at its current
						// rank. They apply after the per-type stats, and each result is truncated
						// to int. Example: maxHealth 150 with a Leader value of 1.2 becomes 180,
						// and ArmyOfDoom then multiplies it again.
						if (passiveEquipped((int)PassiveName.Leader)) {
							myPet[summonSlot].power = (int)(myPet[summonSlot].power * DB.passives[(int)PassiveName.Leader].power[DB.passives[(int)PassiveName.Leader].currentRank]);
							myPet[summonSlot].maxHealth = (int)(myPet[summonSlot].maxHealth * DB.passives[(int)PassiveName.Leader].power[DB.passives[(int)PassiveName.Leader].currentRank]);
						}
						
						if (passiveEquipped((int)PassiveName.ArmyOfDoom)) {
							myPet[summonSlot].maxHealth = (int)(myPet[summonSlot].maxHealth * DB.passives[(int)PassiveName.ArmyOfDoom].power[DB.passives[(int)PassiveName.ArmyOfDoom].currentRank]);
						}
						
						// Health is filled only after every multiplier has been applied, so the
						// pet spawns at full health.
						myPet[summonSlot].health = myPet[summonSlot].maxHealth;
						
						myPet[summonSlot].setMyColor(1.8f, new Color(-0.35f,-0.35f,-0.35f));
						
						// The spawn visual is started in a coroutine with the effect slot, the
						// spawn position and the skeleton flag.
						StartCoroutine(delayedSpawnEffect(currentSpecial, tempGO.transform.position, skeletonSummon, (Target)tempGO.GetComponent(typeof(Target))));
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.defend) {
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "defend") {
						// defendBubble takes the skill's rank power directly. mageBubble scales
						// the rank power by INT plus spellpower. Example: INT 20, spellpower 10
						// and power 2 give 60.
						defendBubble = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "mageArmor") {
						mageBubble = (DB.INT + DB.spellpower) * DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.spendPotion) {
					// Spends a potion on every difficulty except -2.
					if (DB.difficulty != -2)
						DB.potionCount = DB.potionCount - 1;
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.ghost) {
					// The clone colour is black only for the argument "black" and white for
					// anything else. It has to be set before cloneSnap runs.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "black") {
						cloneColor = new Color(0,0,0);
					} else
						cloneColor = new Color(1,1,1);
					cloneSnap();
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.playHitEffectOnTarget) {
					if (playerTarget) {
						// The effect index comes from the argument. It is placed at half the
						// target's height and is not parented, so it stays where it spawned.
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTarget.myTransform.position + new Vector3(0,0.5f * playerTarget.myHeight,0), Quaternion.identity, null);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.charmTarget) {
					
					// The AOE form charms every valid target within 11 units of storedPoint, not
					// of the player. It passes the rank power and 59 to getCharmed.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "AOE") {
						for (int j = 0; j < targetArray.Length; j++) {
							if (targetArray[j] && validTarget(targetArray[j])) {
								if (Vector3.Distance(targetArray[j].myTransform.position, storedPoint) <= 11) {
									
									targetArray[j].getCharmed(DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank], 59);
									
									var availableCharmInstance = true;
									
									// Slots 0 to 7 of the pool are checked for an effect already
									// bound to this target, so a charmed target never gets a
									// second marker. Setting i to 8 ends the loop.
									for (int i = 0; i < 8; i++) {
										if (playerPowerEffects[currentSpecial].effects[i].myTarget == targetArray[j]) {
											availableCharmInstance = false;
											i = 8;
										}
									}
									
									//quickly create a new one
									if (availableCharmInstance)
									{
										// A marker takes the first slot that is disabled, or
										// aura-linked with its first particle system stopped. Slot
										// 7 is taken unconditionally when the earlier slots are
										// all busy, so that slot's marker is moved to the new
										// target.
										for (int i = 0; i < 8; i++) {
											if (!playerPowerEffects[currentSpecial].effects[i].enabled || (playerPowerEffects[currentSpecial].effects[i].auraLink != -1 && !playerPowerEffects[currentSpecial].effects[i].myParticleSystems[0].isPlaying) || i == 7) {
												playerPowerEffects[currentSpecial].effects[i].activate( targetArray[j].myTransform.position + new Vector3(0,0.5f * targetArray[j].myHeight,0), Quaternion.identity, targetArray[j].myTransform);
												playerPowerEffects[currentSpecial].effects[i].myTarget = targetArray[j];
												i = 8;
											}
										}
									}
								}
							}
						}
					}else if (playerTarget) {
						
						// The single-target form charms only playerTarget, with value 15. The
						// strength is the rank power for "rank" and otherwise the argument parsed
						// as a float.
						if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "rank") {
							playerTarget.getCharmed(DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank],15);
						}
						else {
							playerTarget.getCharmed(float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument),15);
						}
						
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.steal) {
					// Stealing only happens within 10 units of the target. Otherwise the event
					// does nothing.
					if (playerTarget && Vector3.Distance(playerTarget.myTransform.position,playerTransform.position) <= 10) {
						playerTarget.steal();
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.disarmTarget) {
					if (playerTarget) {
						
						// The strength is the rank power for "rank" and otherwise the argument
						// parsed as a float. A non-numeric argument makes float.Parse throw.
						if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "rank") {
							playerTarget.getDisarmed(DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
						} else {
							playerTarget.getDisarmed(float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument));
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.addTeleportCharges) {
					reticleFade = true;
					// The rank power is truncated to an int, so 2.9 gives 2 charges. Hiding the
					// reticle here also makes the exit event leave the player idle instead of
					// moving or teleporting.
					teleportCharges = (int)DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.@lock) {
					// Only "1" and "0" lock or unlock movement. The exit event unlocks it anyway.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "1")
						movementLocked = true;
					else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "0")
						movementLocked = false;
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.flashPlayer) {
					
					// "black" toggles blackCharacter and shadowstepping together, so they always
					// change as a pair. "vanish" only turns invisibility on. Any other argument
					// plays a colour flash.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "black") {
						if (blackCharacter) {
							blackCharacter = false;
							shadowstepping = false;
						} else {	
							blackCharacter = true;
							shadowstepping = true;
						}
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "vanish") {
						invisiblePlayer = true;
					} else {
						setPlayerColor(1.5f, new Color(0.75f,0.75f,0.75f), true,false,false);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.cleanse) {
					cleanse();
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.exit) {
					// A target that is an opened container is dropped, so a finished special does
					// not stay locked onto a looted chest.
					if (playerTarget && playerTarget.container && playerTarget.opened)
						playerTarget = null;
					
					stealthOK = false;
					// Stealth that is not shown visually is dropped when the special ends. Stealth
					// from a visual stealth buff survives.
					if (!stealthVisual && stealth == true)
						stealth = false;
					
					// If the special dealt damage, aura 53 is consumed. The blizzard, tornado and
					// soulmass events read the same aura.
					if (didDamageWithASpecial == true) {
						auras[53].auraDuration = 0;
						auras[53].auraStacks = 0;
					}
					
					showNoArrowOrWeapon = false;
					lockRotation = false;
					
					// The windwalk bookkeeping is cleared so the next windwalk starts counting
					// strikes from zero.
					totalWindwalkStrikes = 0;
					windwalkVictim = null;
					
					fastTracking = false;
					
					// Setting currentSpecial to -1 ends the while loop after this iteration, and
					// it keeps the cursor step at the end of the loop body from reading DB.skills.
					specialTimer = 0;
					currentSpecial = -1;
					chestTracking = false;
					forceCameraCenter = false;
					forceCameraCenterOnTarget = false;
					lockTargetSwitching = false;
					movementLocked = false;
					
					dimEnvironment = false;
					
					// Restores the agent's normal avoidance and acceleration of 100. The
					// shieldRush event raises these to 10000 with no obstacle avoidance.
					playerAgent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
					playerAgent.acceleration = 100;
					
					// When the reticle is still shown, the player resumes the pending move
					// command. With silentAssassin the player teleports to hit.point. With
					// teleport charges left the player teleports to the reticle. Otherwise the
					// agent pathfinds to the reticle. A faded reticle leaves the player idle.
					if (!reticleFade) {
						
						if (silentAssassin) {
							playerState = CharacterState.moving;
							playerAgent.enabled = true;
							playerAgent.updatePosition = true;
							playerAgent.updateRotation = true;
							teleport(hit.point,true);
						} else if (teleportCharges > 0) {
							playerState = CharacterState.moving;
							playerAgent.enabled = true;
							playerAgent.updatePosition = true;
							playerAgent.updateRotation = true;
							teleport(movementReticle.position);
						} else {
							playerAgent.enabled = true;
							playerAgent.ResetPath();
							playerAgent.SetDestination(movementReticle.position);
							movementCommandInProgress = true;
							playerState = CharacterState.moving;
							playerAgent.updatePosition = true;
							playerAgent.updateRotation = true;
						}
						
					} else {
						playerState = CharacterState.idle;
						movementCommandInProgress = false;
					}
					
					// Picks a new target when the special began with one and it has been lost, for
					// example dropped above as an opened container.
					if (startedSpecialWithTarget && playerTarget == null)
						autoTarget(null);
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.windwalk) {
					
					// findTarget counts valid targets within 30 units of where the special
					// started. Among those not yet hit, the last one in targetArray order becomes
					// windwalkVictim.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "findTarget") {
						
						windwalkVictim = null;
						int victimsFound = 0;
						int victimCount = 0;
						
						for (int j = 0; j < targetArray.Length; j++) {
							if (targetArray[j] && validTarget(targetArray[j])) {
								if (Vector3.Distance(targetArray[j].myTransform.position, specialStartingPosition) < 30) {
									victimCount++;
									if (!targetArray[j].windwalked) {
										victimsFound++;
										windwalkVictim = targetArray[j];
									}
								}
							}
						}
						
						// Each found victim counts as one strike. It plays sound 0, hides the
						// player, leaves a white clone and effect 0 at the player's position, and
						// then lets the script continue to its teleport and strike events.
						if (windwalkVictim) {
							totalWindwalkStrikes++;
							
							playerPowerSounds[currentSpecial].playSound(0);
							invisiblePlayer = true;
							cloneColor = new Color(1,1,1);
							cloneSnap();
							playerPowerEffects[currentSpecial].effects[0].activate(playerTransform.position, Quaternion.identity,null);
						} else if (totalWindwalkStrikes >= 3 || victimCount == 0) {
							
							// With three strikes done, or no targets in range, the same vanish
							// visuals play. The cursor is then forced past the strike loop.
							playerPowerSounds[currentSpecial].playSound(0);
							invisiblePlayer = true;
							cloneColor = new Color(1,1,1);
							cloneSnap();
							playerPowerEffects[currentSpecial].effects[0].activate(playerTransform.position, Quaternion.identity,null);
							
							// The cursor is set to 13 and then advanced by the step at the end of
							// the loop body, so event 14 runs next, or event 13's nextEvent. The
							// timer is set to 2, which makes any later event timed at 2 or less
							// fire at once.
							currentSpecialState = 13;
							specialTimer = 2;
							
						} else {
							// When targets are in range but all have already been hit, up to 3
							// minus the strike count windwalked flags are cleared. The flags
							// cleared belong to living targets in targetArray order. Example: one
							// strike done clears up to two flags.
							int remaining = 3 - totalWindwalkStrikes;
							for (int j = 0; j < targetArray.Length; j++) {
								if (targetArray[j]) {
									if (remaining > 0 && targetArray[j].health > 0 && targetArray[j].windwalked == true ) {
										targetArray[j].windwalked = false;
										remaining--;
									}
								}
							}
							// Decrementing here and advancing at the end of the loop body brings
							// the cursor back to findTarget, unless the previous event has a
							// nextEvent. The timer is wound back to 0.4, so findTarget runs again
							// in this same call if its eventTime is 0.4 or less.
							currentSpecialState--;
							specialTimer = 0.4f;
						}
						
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "return") {
						
						// The player reappears with a flash and returns to
						// specialStartingPosition, facing the target if there is one.
						invisiblePlayer = false;
						windwalkVictim = null;
						
						setPlayerColor(1.5f, new Color(0.75f,0.75f,0.75f), true,false,false);
						playerAgent.ResetPath();
						// The agent is disabled while the transform is written directly and then
						// re-enabled at the new spot. Its destination is set to its own position
						// so it does not walk back along its old path.
						playerAgent.enabled = false;
						playerTransform.position = specialStartingPosition;
						if (playerTarget)
							playerTransform.rotation = Quaternion.LookRotation(playerTarget.myTransform.position - playerTransform.position);
						playerAgent.enabled = true;
						playerAgent.SetDestination(playerTransform.position);
						playerAgent.updatePosition = true;
						
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "teleport") {
						// Before the jump, every valid enemy that is chasing the player has its
						// pursuit paused for 0.4 to 0.7 seconds.
						if (windwalkVictim) {
							
							for (int j = 0; j < targetArray.Length; j++) {
								if (targetArray[j] && targetArray[j].myTargetTransform == playerTransform && validTarget(targetArray[j]) ) {
									targetArray[j].pursuitLockout = Random.Range(0.4f,0.7f);
								}
							}
							
							// The side is rerolled from 0 to 3 until it differs from the previous
							// strike's side, so two strikes in a row never come from the same
							// direction.
							var dummyRandomCheck = randomWindwalkSide;
							
							while (dummyRandomCheck == randomWindwalkSide) {
								randomWindwalkSide = Random.Range(0,4);
							}
							
							invisiblePlayer = false;
							setPlayerColor(1.5f, new Color(0.75f,0.75f,0.75f), true,false,false);
							playerAgent.ResetPath();
							playerAgent.enabled = false;
							
							// The player lands 5.5 units from the victim: behind it for 0, in
							// front for 3, to its left for 1 and to its right for 2. The player
							// then faces the victim.
							if (randomWindwalkSide == 0)
								playerTransform.position = windwalkVictim.myTransform.position - windwalkVictim.myTransform.forward * 5.5f;
							else if (randomWindwalkSide == 3)
								playerTransform.position = windwalkVictim.myTransform.position + windwalkVictim.myTransform.forward * 5.5f;
							else if (randomWindwalkSide == 1)
								playerTransform.position = windwalkVictim.myTransform.position - windwalkVictim.myTransform.right * 5.5f;
							else if (randomWindwalkSide == 2)
								playerTransform.position = windwalkVictim.myTransform.position + windwalkVictim.myTransform.right * 5.5f;
							
							playerTransform.rotation = Quaternion.LookRotation(windwalkVictim.myTransform.position - playerTransform.position);
							playerAgent.enabled = true;
							playerAgent.SetDestination(playerTransform.position);
							
							playerAgent.updatePosition = true;
							
						}
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "strike") {
						
						// Marks the victim so findTarget skips it. The damage scale is the rank
						// power, multiplied by the melee crit multiplier on a crit. The damage is
						// the main-hand weapon's with its damage type, and aura 45 is applied
						// first.
						if (windwalkVictim) {
							windwalkVictim.windwalked = true;
							
							var tempDamageScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
							var tempDamageType = checkWeaponDamageType(DB.primaryWeapon);
							var tempCrit = checkWeaponCrit(DB.primaryWeapon, true);
							
							if (tempCrit)
								tempDamageScale *= DB.meleeCritMultiplier;
							
							playerPowerSounds[currentSpecial].playSound(1);
							playerPowerEffects[currentSpecial].effects[2].activate(windwalkVictim.myTransform.position + new Vector3(0,0.5f * windwalkVictim.myHeight,0), Quaternion.identity, null);
							
							windwalkVictim.applyAura(45,0);
							windwalkVictim.takeDamage(weaponDamage(DB.primaryWeapon) * tempDamageScale, tempDamageType, true, tempCrit, TextColor.Yellow, TextPosition.middle);
						}
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "recycle") {
						// Sets the cursor to 4 and the timer to 0.4, so the script continues from
						// event 5, or from event 4's nextEvent, and replays the windwalk events.
						// The exit event is where the loop ends.
						currentSpecialState = 4;
						specialTimer = 0.4f;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "clear") {
						// Clears the windwalked flag on every target, dead or alive, so a later
						// cast can hit them again.
						for (int j = 0; j < targetArray.Length; j++) {
							if (targetArray[j])
								targetArray[j].windwalked = false;
						}
					}
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.deployBlizzard) {
					
					// Tornadoes and blizzards each keep three slots, and each cast reuses the slot
					// whose y value is smallest. Deploying sets y to 15.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "tornado") {
						
						int tornadoSlot = 0;
						
						// On ties slot 1 wins over slot 2, and slot 2 over slot 0. Example: y
						// values (3, 3, 7) pick slot 1, and (5, 9, 5) pick slot 2. The pool effect
						// used is slot + 1, so effects 1 to 3.
						if (tornadoData[1].y <= tornadoData[0].y && tornadoData[1].y <= tornadoData[2].y)
							tornadoSlot = 1;
						else if (tornadoData[2].y <= tornadoData[0].y && tornadoData[2].y <= tornadoData[1].y)
							tornadoSlot = 2;
						
						playerPowerEffects[currentSpecial].effects[tornadoSlot + 1].activate(playerTransform.position, Quaternion.identity, null);
						tornadoData[tornadoSlot].x = 0.5f;
						tornadoData[tornadoSlot].y = 15;
						
						// An active aura 53 is consumed and marks the slot with z = 1. Otherwise z
						// is 0.
						if (auras[53].auraDuration > 0) {
							tornadoData[tornadoSlot].z = 1;
							auras[53].auraDuration = 0;
							auras[53].auraStacks = 0;
						} else
							tornadoData[tornadoSlot].z = 0;
						
						// The travel direction is toward the target, including any height
						// difference, or the player's forward when there is no target. The connect
						// flag for the slot starts false.
						if (playerTarget) {
							tornadoVector[tornadoSlot] = (playerTarget.myTransform.position - playerTransform.position).normalized;
						} else {
							tornadoVector[tornadoSlot] = playerTransform.forward;
						}
						
						tornadoConnect[tornadoSlot] = false;
						
					} else {
						
						// Blizzards use the same smallest-y slot choice, aura 53 consumption and
						// direction rule as tornadoes, but with their own arrays.
						var blizzardSlot = 0;
						
						if (blizzardData[1].y <= blizzardData[0].y && blizzardData[1].y <= blizzardData[2].y)
							blizzardSlot = 1;
						else if (blizzardData[2].y <= blizzardData[0].y && blizzardData[2].y <= blizzardData[1].y)
							blizzardSlot = 2;
						
						playerPowerEffects[currentSpecial].effects[blizzardSlot + 1].activate(playerTransform.position, Quaternion.identity, null);
						blizzardData[blizzardSlot].x = 0.5f;
						blizzardData[blizzardSlot].y = 15;
						
						if (auras[53].auraDuration > 0) {
							blizzardData[blizzardSlot].z = 1;
							auras[53].auraDuration = 0;
							auras[53].auraStacks = 0;
						} else
							blizzardData[blizzardSlot].z = 0;
						
						if (playerTarget) {
							blizzardVector[blizzardSlot] = (playerTarget.myTransform.position - playerTransform.position).normalized;
						} else {
							blizzardVector[blizzardSlot] = playerTransform.forward;
						}
						
						blizzardConnect[blizzardSlot] = false;
					}
					
				}else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.deployProjectileEffect) {
					
					// The projectile spawns 3.2 units up unless argument2 gives a height, and
					// always 1 unit ahead of the player. An empty argument2 keeps the default. Any
					// other non-numeric text makes float.Parse throw.
					var tempY = 3.2f;
					
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 != string.Empty)
						tempY = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2);
					
					playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTransform.position + new Vector3(0,tempY,0) + 1 * playerTransform.forward, Quaternion.identity, null);
					
					// The effect is turned to face the player's forward even when a target exists.
					// Homing relies on projectileTarget, which is cleared when there is no target.
					playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].myTransform.rotation = Quaternion.FromToRotation(Vector3.forward,playerTransform.forward);
					
					if (playerTarget)
						projectileTarget = playerTarget;
					else
						projectileTarget = null;
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.soulmass) {
					
					// An active aura 53 is consumed to make the soul masses the blood kind.
					if (auras[53].auraDuration > 0) {
						bloodSoulMass = true;
						auras[53].auraDuration = 0;
						auras[53].auraStacks = 0;
					}
					else
						bloodSoulMass = false;
					
					// Effects 1 to 4 are activated at the player and their targets are cleared.
					// Each gets a rest position behind the player: 3 back and 6 to the left, 6
					// back and 2.2 left, 6 back and 2.2 right, and 3 back and 6 right.
					for (int j = 0; j < 4; j++) {
						
						soulMassTargets[j] = null;
						playerPowerEffects[currentSpecial].effects[j + 1].activate(playerTransform.position, Quaternion.identity, null);
						
						if (j == 0) {
							soulMassPositions[j] = playerTransform.position - playerTransform.forward * 3 - playerTransform.right * 6;
						} else if (j == 1) {
							soulMassPositions[j] = playerTransform.position - playerTransform.forward * 6 - playerTransform.right * 2.2f;
						} else if (j == 2) {
							soulMassPositions[j] = playerTransform.position - playerTransform.forward * 6 + playerTransform.right * 2.2f;
						} else if (j == 3) {
							soulMassPositions[j] = playerTransform.position - playerTransform.forward * 3 + playerTransform.right * 6;
						}
					}
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.deployShuriken) {
					
					// The argument is the shuriken's slot. The pool effect used is slot + 2. Slot
					// 0 starts a new volley by clearing every recorded shuriken target.
					var tempSlot = int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
					
					if (tempSlot == 0) {
						for (int j = 0; j < shurikenTarget.Length; j++)
							shurikenTarget[j] = null;
					}
					
					float tempX;
					// Slots 0 and 2 launch 0.8 units to the player's right, and the other slots
					// 0.8 units to the left.
					if (tempSlot == 0 || tempSlot == 2)
						tempX = 0.8f;
					else
						tempX = -0.8f;
					
					var sendToCenter = true;
					
					// Slots above 0 look for a secondary target. Slot 0 always goes to the main
					// target or straight ahead.
					if (tempSlot > 0) {
						for (int j = 0; j < targetArray.Length; j++) {
							if (targetArray[j]) {
								
								var angle = Vector3.Angle(targetArray[j].myTransform.position-playerTransform.position, playerTransform.forward);
								
								// A candidate must be valid, not the main target, closer than 30
								// units, within 90 degrees of the player's facing and not already
								// taken by slots 1 to 3. The loop does not stop at the first
								// match, so each match re-aims the effect, and the last one in
								// targetArray order ends up recorded.
								if (validTarget(targetArray[j]) && targetArray[j] != playerTarget && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < 30 && Mathf.Abs(angle) <= 90 && shurikenTarget[1] != targetArray[j] && shurikenTarget[2] != targetArray[j] && shurikenTarget[3] != targetArray[j]) {
									
									var LOS = true;
									
									// Line of sight is checked at 3.3 units above both feet.
									// Anything on LOSLayerMask between the two points rules the
									// candidate out.
									if (Physics.Linecast(playerTransform.position + new Vector3(0,3.3f,0), targetArray[j].myTransform.position + new Vector3(0,3.3f,0), (int)LOSLayerMask))
										LOS = false;
									
									if (LOS) {
										sendToCenter = false;
										
										playerPowerEffects[currentSpecial].effects[tempSlot + 2].activate(playerTransform.position + new Vector3(0,2.5f,0) + 1 * playerTransform.forward + tempX * playerTransform.right, Quaternion.identity, null);
										
										playerPowerEffects[currentSpecial].effects[tempSlot + 2].myTransform.rotation = Quaternion.FromToRotation(Vector3.forward,targetArray[j].myTransform.position - playerTransform.position);
										
										shurikenTarget[tempSlot] = targetArray[j];
									}
								}
							}
						}
					}
					
					
					
					// Slot 0, or a later slot that found no side target, flies at the main target
					// with its side offset. With no target it flies straight ahead from the
					// centre, and no shuriken target is recorded.
					if (tempSlot == 0 || sendToCenter) {
						if (playerTarget) {
							playerPowerEffects[currentSpecial].effects[tempSlot + 2].activate(playerTransform.position + new Vector3(0,2.5f,0) + 1 * playerTransform.forward + tempX * playerTransform.right, Quaternion.identity, null);
							playerPowerEffects[currentSpecial].effects[tempSlot + 2].myTransform.rotation = Quaternion.FromToRotation(Vector3.forward,playerTarget.myTransform.position - playerTransform.position);
							
							shurikenTarget[tempSlot] = playerTarget;
						} else {
							playerPowerEffects[currentSpecial].effects[tempSlot + 2].activate(playerTransform.position + new Vector3(0,2.5f,0) + 1 * playerTransform.forward, Quaternion.identity, null);
							playerPowerEffects[currentSpecial].effects[tempSlot + 2].myTransform.rotation = Quaternion.FromToRotation(Vector3.forward,playerTransform.forward);
						}
					}
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.beartrap) {
					
					// The trap lands 5 units from the player, toward the target or straight ahead,
					// and is activated with the "drop" mode.
					if (!playerTarget)
						tempVector = playerTransform.forward;
					else
						tempVector = (playerTarget.myTransform.position - playerTransform.position).normalized;
					
					playerPowerEffects[currentSpecial].effects[nextBeartrap].activate(playerTransform.position + tempVector * 5, Quaternion.identity, null, false, "drop");
					
					bearTrapData[nextBeartrap].x = 1;
					bearTrapData[nextBeartrap].y = 1;
					
					// Traps rotate through pool slots 0 to 2, so a fourth trap reuses the first
					// trap's effect and data.
					nextBeartrap++;
					
					if (nextBeartrap > 2)
						nextBeartrap = 0;
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.barrage) {
					
					// Plays sound 2 and pulls the bow animation back to 0.89 once it has run past
					// time 1.
					playerPowerSounds[currentSpecial].playSound(2);
					
					if (bowAttackState.time > 1)
						bowAttackState.time = 0.89f;
					
					for (int j = 0; j < barrageVictims.Length; j++) {
						barrageVictims[j] = null;
					}
					
					// The main target is always victim 0 and gets effect 0. Without a target, slot
					// 0 stays empty, but side arrows still fill slots 1 onward.
					if (playerTarget) {
						playerPowerEffects[currentSpecial].effects[0].activate(playerTransform.position + new Vector3(0,3.2f,0) + 1 * playerTransform.forward, Quaternion.identity, null);
						playerPowerEffects[currentSpecial].effects[0].myTransform.rotation = Quaternion.FromToRotation(Vector3.forward, playerTarget.myTransform.position - playerTransform.position);
						barrageVictims[0] = playerTarget;
						
					}
					
					// Up to four extra arrows (slots 1 to 4) go to other valid targets. Each must
					// be closer than 40 units, within 90 degrees of facing and in line of sight.
					// Further matches are skipped once barrageSlot reaches 5.
					var barrageSlot = 1;
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j]) {
							
							var angle = Vector3.Angle(targetArray[j].myTransform.position-playerTransform.position, playerTransform.forward);
							
							
							if (targetArray[j] != playerTarget && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < 40 && Mathf.Abs(angle) <= 90) {
								
								var LOS = true;
								
								if (Physics.Linecast(playerTransform.position + new Vector3(0,3.3f,0), targetArray[j].myTransform.position + new Vector3(0,3.3f,0), (int)LOSLayerMask))
									LOS = false;
								
								if (LOS) {
									if (barrageSlot < 5) { 
										playerPowerEffects[currentSpecial].effects[barrageSlot].activate(playerTransform.position + new Vector3(0,3.2f,0) + 1 * playerTransform.forward, Quaternion.identity, null);
										playerPowerEffects[currentSpecial].effects[barrageSlot].myTransform.rotation = Quaternion.FromToRotation(Vector3.forward, targetArray[j].myTransform.position - playerTransform.position);
										barrageVictims[barrageSlot] = targetArray[j];
										barrageSlot++;
									}
								}
							}
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.swingVsTarget) {
					if (playerTarget) {
						
						// Melee swings only land within 10 units of the target. The "bow" variant
						// ignores range.
						if (Vector3.Distance(playerTarget.myTransform.position,playerTransform.position) <= 10 || DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "bow") {
							var tempDamageScale = 1.0f;
							
							// The scale is the rank power for "rank" and otherwise the argument
							// parsed as a float.
							if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "rank") {
								tempDamageScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
							} else
								tempDamageScale = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
							
							var tempWeapon = DB.primaryWeapon;
							// The bow and offhand variants use the off-hand item's damage, type
							// and crit. Every other variant uses the main hand.
							if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "bow" || DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "offhand")
								tempWeapon = DB.offhand;
							
							var tempDamageType = checkWeaponDamageType(tempWeapon);
							var doubleDamage = false;
							
							// A power attack with a staff overrides the scale with a flat 1.5.
							// With a two-handed axe, sword or mace it instead asks weaponDamage
							// for double damage. The crit multiplier still applies afterwards.
							if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "powerattack") {
								if (DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.staff) {
									tempDamageScale = 1.5f;
								} else if (DB.primaryWeapon != -1 && (DB.items[DB.primaryWeapon].itemType == ItemType.axe2 || DB.items[DB.primaryWeapon].itemType == ItemType.sword2 || DB.items[DB.primaryWeapon].itemType == ItemType.mace2)) {
									doubleDamage = true;
								}
							} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "karma") {
								// The karma and assassinate variants multiply the scale by the
								// absolute value of the health ratio minus one. Karma uses the
								// player's ratio and assassinate the target's. Both then add
								// power2 at the current rank and request double damage.
								tempDamageScale *= Mathf.Abs(DB.health/DB.maxHealth-1);
								tempDamageScale += DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
								doubleDamage = true;
							} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "assassinate") {
								tempDamageScale *= Mathf.Abs(playerTarget.health/playerTarget.maxHealth-1);
								tempDamageScale += DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
								doubleDamage = true;
							}
							
							// The crit is rolled on the swinging weapon after all scale changes.
							// It multiplies the final scale, including the power2 bonus.
							var tempCrit = checkWeaponCrit(tempWeapon, true);
							
							if (tempCrit)
								tempDamageScale *= DB.meleeCritMultiplier;
							
							playerTarget.takeDamage(weaponDamage(tempWeapon,false,doubleDamage) * tempDamageScale, tempDamageType, true, tempCrit, TextColor.Yellow, TextPosition.middle);
							
							// The soulthief variant heals the player by however far the hit drove
							// the target's health below zero. Example: health ending at -20 heals
							// 20. A target left at 0 or above heals nothing.
							if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "soulthief" && playerTarget.health < 0) {
								healPlayer(Mathf.Abs(playerTarget.health));
							}
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.hideReticle) {
					// Hides the reticle. The exit event then leaves the player idle instead of
					// moving to it.
					reticleFade = true;
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.shadowstep) {
					// The player reappears 5.5 units behind the target, facing it. Enemies chasing
					// the player have pursuit paused for 0.4 to 0.7 seconds.
					invisiblePlayer = false;
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && targetArray[j].myTargetTransform == playerTransform && validTarget(targetArray[j]))
						{
							targetArray[j].pursuitLockout = Random.Range(0.4f,0.7f);
						}
					}
					
					// The agent is disabled around the direct transform write and then re-enabled
					// with its destination set to its own position. Without a target the player
					// stays where it is.
					playerAgent.ResetPath();
					playerAgent.enabled = false;
					
					if (playerTarget) {
						playerTransform.position = playerTarget.myTransform.position - playerTarget.myTransform.forward * 5.5f;
						playerTransform.rotation = Quaternion.LookRotation(playerTarget.myTransform.position - playerTransform.position);
					}
					
					playerAgent.enabled = true;
					playerAgent.SetDestination(playerTransform.position);
					playerAgent.updatePosition = true;
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.slidePlayer) {
					// Adds to the player's slide along the current facing, with the argument as
					// the strength. Slides from several events in one call add up.
					slideVector += playerTransform.forward * float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.ghosthand) {
					if (playerTarget) {
						
						// Pulls the target to 5.5 units in front of the player. Effect 1 plays
						// where the target was, and effects 2 and 3 play where it lands. The
						// target's agent goes through the same disable, move and re-enable steps
						// as the player's, and aura 55 is applied with value 1.2.
						playerPowerEffects[currentSpecial].effects[1].activate(playerTarget.myTransform.position, Quaternion.identity, null);
						playerTarget.myAgent.ResetPath();
						playerTarget.myAgent.enabled = false;
						playerTarget.myTransform.position = playerTransform.position + playerTransform.forward * 5.5f;
						playerTarget.myAgent.enabled = true;
						playerTarget.myAgent.SetDestination(playerTarget.myTransform.position);
						playerTarget.myAgent.updatePosition = true;
						playerPowerEffects[currentSpecial].effects[2].activate(playerTarget.myTransform.position, Quaternion.identity, null);
						playerPowerEffects[currentSpecial].effects[3].activate(playerTarget.myTransform.position, Quaternion.identity, null);
						playerTarget.applyAura(55,1.2f,0);
						
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.cleave) {
					// Every valid target closer than 12 units and within 90 degrees of facing
					// takes main-hand damage times the rank power, with its own crit roll. Each is
					// pushed 30 units of slide away from the player.
					for (int j = 0; j < targetArray.Length; j++) {
						
						if (targetArray[j]) {
							
							var angle = Vector3.Angle(targetArray[j].myTransform.position-playerTransform.position, playerTransform.forward);
							
							if (validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < 12 && Mathf.Abs(angle) <= 90) {
								var tempDamageScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
								var tempDamageType = checkWeaponDamageType(DB.primaryWeapon);
								var tempCrit = checkWeaponCrit(DB.primaryWeapon, true);
								
								if (tempCrit)
									tempDamageScale *= DB.meleeCritMultiplier;
								
								tempVector = (targetArray[j].myTransform.position - playerTransform.position).normalized;
								
								targetArray[j].slideVector += tempVector * 30;
								targetArray[j].takeDamage(weaponDamage(DB.primaryWeapon) * tempDamageScale, tempDamageType, true, tempCrit, TextColor.Yellow, TextPosition.middle, null, true);	
							}
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.palms) {
					
					// Counts valid targets within 10 units and 70 degrees of facing. A float is
					// used so the later division is not integer division.
					var enemiesClose = 0.0f;
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j]) {
							
							var angle = Vector3.Angle(targetArray[j].myTransform.position-playerTransform.position, playerTransform.forward);
							
							if (validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < 10 && Mathf.Abs(angle) <= 70) {
								enemiesClose += 1;
							}
						}
					}
					
					if (enemiesClose > 0) {
						var playBashSound = true;
						
						for (int j = 0; j < targetArray.Length; j++) {
							if (targetArray[j]) {
								
								var angle = Vector3.Angle(targetArray[j].myTransform.position-playerTransform.position, playerTransform.forward);
								
								if (validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < 10 && Mathf.Abs(angle) <= 70) {
									var tempDamageScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
									
									// The rank power is split evenly across the targets hit before
									// each crit roll. Example: power 3 on two targets gives 1.5
									// each, and 3 on a single target.
									tempDamageScale = tempDamageScale / enemiesClose;
									var tempDamageType = checkWeaponDamageType(DB.primaryWeapon);
									var tempCrit = checkWeaponCrit(DB.primaryWeapon, true);
									
									if (tempCrit)
										tempDamageScale *= DB.meleeCritMultiplier;
									
									// The bash sound plays once per event however many targets are
									// hit. Random.Range(6, 11) picks a clip index from 6 to 10.
									if (playBashSound) {
										PlaySound(globalAudioClips[Random.Range(6,11)],1f,Random.Range(0.8f,1.2f));
										playBashSound = false;
									}
									
									
									// Each hit effect appears at a random point within 35% of the
									// target's width to either side and between 20% and 80% of its
									// height.
									playerPowerEffects[currentSpecial].effects[nextPalmsHit].activate(targetArray[j].myTransform.position + new Vector3(Random.Range(-targetArray[j].myWidth *0.35f,targetArray[j].myWidth *0.35f),Random.Range(targetArray[j].myHeight * 0.2f,targetArray[j].myHeight * 0.8f),0), Quaternion.identity, null);
									
									// Hit effects rotate through pool slots from 2 to the end of
									// the pool, wrapping back to 2. Slots 0 and 1 are never used
									// for hits.
									nextPalmsHit++;
									
									if (nextPalmsHit >= playerPowerEffects[currentSpecial].effects.Length)
										nextPalmsHit = 2;
									
									// The final palm also pushes each target 10 units of slide
									// away from the player.
									if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "final") {
										tempVector = (targetArray[j].myTransform.position - playerTransform.position).normalized;
										targetArray[j].slideVector += tempVector * 10;
									}
									
									
									targetArray[j].takeDamage(weaponDamage(DB.primaryWeapon) * tempDamageScale, tempDamageType, true, tempCrit, TextColor.Yellow, TextPosition.middle, null, true);	
								}
							}
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.AOEweaponDamage) {
					var thwap = false;
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && validTarget(targetArray[j])) {
							// The radius is parsed from the argument once per target checked.
							// Every valid target closer than it is hit.
							if (Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)) {
								var tempDamageScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
								var damage = 0.0f;
								DamageType tempDamageType;
								bool tempCrit;
								
								// crushing uses crushing damage with weaponDamage's second flag.
								// ki uses bleed damage with both flags set. Any other argument2
								// keeps the main-hand weapon's own type and damage.
								if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "crushing") {
									tempDamageType = DamageType.crushing;
									damage = weaponDamage(DB.primaryWeapon,true);
								}
								else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "ki") {
									tempDamageType = DamageType.bleed;
									damage = weaponDamage(DB.primaryWeapon,true,true);
								}
								else {
									tempDamageType = checkWeaponDamageType(DB.primaryWeapon);
									damage = weaponDamage(DB.primaryWeapon);
								}
								
								// flamecyclone raises the damage by half and rolls a spell crit
								// with the spell multiplier. Every other variant rolls a melee
								// crit on the main hand.
								if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "flamecyclone") {
									damage *= 1.5f;
									tempCrit = checkSpellCrit(true);
									
									if (tempCrit)
										tempDamageScale *= DB.spellCritMultiplier;
								} else {
									tempCrit = checkWeaponCrit(DB.primaryWeapon, true);
									
									if (tempCrit)
										tempDamageScale *= DB.meleeCritMultiplier;
								}
								
								targetArray[j].takeDamage(damage * tempDamageScale, tempDamageType, true, tempCrit, TextColor.Yellow, TextPosition.middle, null, true);
								
								if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "sound")
									thwap = true;
								
							}
						}
					}
					// The sound is chosen once after the loop when a "sound" event hit anything.
					// Two-handers add clip 20. Unarmed, maces and fists then play a bash clip from
					// 6 to 10, and every other weapon plays a clip from 2 to 4. A two-handed mace
					// plays both.
					if (thwap) {
						if (DB.primaryWeapon != -1 && (DB.items[DB.primaryWeapon].itemType == ItemType.sword2 || DB.items[DB.primaryWeapon].itemType == ItemType.axe2 || DB.items[DB.primaryWeapon].itemType == ItemType.mace2))
							PlaySound(globalAudioClips[20],1f,Random.Range(0.8f,1.2f));
						
						if (DB.primaryWeapon == -1 || DB.items[DB.primaryWeapon].itemType == ItemType.mace || DB.items[DB.primaryWeapon].itemType == ItemType.mace2 || DB.items[DB.primaryWeapon].itemType == ItemType.fist)
							PlaySound(globalAudioClips[Random.Range(6,11)],1f,Random.Range(0.8f,1.2f));
						else
							PlaySound(globalAudioClips[Random.Range(2,5)],1f,Random.Range(0.8f,1.2f));
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.thrustVsTarget) {
					if (playerTarget) {
						var tempDamageScale = 1.0f;
						
						if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "rank") {
							tempDamageScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
						} else
							tempDamageScale = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
						
						
						
						// The thrust always crits when the target is disarmed or has any of auras
						// 16, 8, 24, 20, 21, 19 or 10 active. Otherwise it rolls a normal
						// main-hand crit.
						var tempCrit = false;
						
						if (playerTarget.auras[16].auraDuration > 0 || playerTarget.auras[8].auraDuration > 0 || playerTarget.disarmed || playerTarget.auras[24].auraDuration > 0 || playerTarget.auras[20].auraDuration > 0 || playerTarget.auras[21].auraDuration > 0 || playerTarget.auras[19].auraDuration > 0 || playerTarget.auras[10].auraDuration > 0)
							tempCrit = true;
						else
							tempCrit = checkWeaponCrit(DB.primaryWeapon, true);
						
						if (tempCrit)
							tempDamageScale *= DB.meleeCritMultiplier;
						
						DamageType tempDamageType;
						// A thrust does piercing damage unless an imbue aura (39 to 42) has
						// stacks, in which case it takes the main-hand weapon's damage type.
						if (auras[39].auraStacks > 0 || auras[40].auraStacks > 0 || auras[41].auraStacks > 0 || auras[42].auraStacks > 0)
							tempDamageType = checkWeaponDamageType(DB.primaryWeapon);
						else
							tempDamageType = DamageType.piercing;
						
						playerTarget.takeDamage(weaponDamage(DB.primaryWeapon) * tempDamageScale, tempDamageType, true, tempCrit, TextColor.Yellow, TextPosition.middle);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.holySwingVsTarget) {
					if (playerTarget) {
						var tempDamageScale = 1.0f;
						
						
						if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "rank")
							tempDamageScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
						else
							tempDamageScale = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
						
						// Always holy damage, using weaponDamage with its second flag set. It uses
						// a melee crit roll on the main hand.
						var tempDamageType = DamageType.holy;
						var tempCrit = checkWeaponCrit(DB.primaryWeapon, true);
						
						if (tempCrit)
							tempDamageScale *= DB.meleeCritMultiplier;
						
						playerTarget.takeDamage(weaponDamage(DB.primaryWeapon, true) * tempDamageScale, tempDamageType, true, tempCrit, TextColor.Yellow, TextPosition.middle);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.doubleSwingVsTarget) {
					if (playerTarget) {
						var tempDamageScale = 1.0f;
						
						if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "rank") {
							tempDamageScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
						} else
							tempDamageScale = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
						
						var tempDamageType = checkWeaponDamageType(DB.primaryWeapon);
						var tempCrit = checkWeaponCrit(DB.primaryWeapon, true);
						
						if (tempCrit)
							tempDamageScale *= DB.meleeCritMultiplier;
						
						// With a one-handed off-hand item, the target takes two hits.
						// combineDamage is set for the first hit and cleared before the second,
						// and the second hit's number shows on the right side.
						if (DB.offhand != -1 && DB.items[DB.offhand].animSet == AnimSet.onehander) {
							playerTarget.combineDamage = true;
							playerTarget.takeDamage(weaponDamage(DB.primaryWeapon) * tempDamageScale, tempDamageType, true,tempCrit, TextColor.Yellow, TextPosition.middle);
							
							// The scale is rebuilt before the off-hand hit because a main-hand
							// crit has already multiplied it. Each hand gets its own damage type
							// and crit roll.
							tempDamageScale = 1.0f;
							if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "rank") {
								tempDamageScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
							} else
								tempDamageScale = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
							
							tempDamageType = checkWeaponDamageType(DB.offhand);
							tempCrit = checkWeaponCrit(DB.offhand, true);
							
							if (tempCrit)
								tempDamageScale *= DB.meleeCritMultiplier;
							
							playerTarget.combineDamage = false;
							playerTarget.takeDamage(weaponDamage(DB.offhand) * tempDamageScale, tempDamageType, true, tempCrit, TextColor.Yellow, TextPosition.rightside);
						} else
							playerTarget.takeDamage(weaponDamage(DB.primaryWeapon) * tempDamageScale, tempDamageType, true,tempCrit, TextColor.Yellow, TextPosition.middle);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.cameraAnimation) {
					
					// An empty argument plays the "shake1" clip. center, centerOnTarget and
					// decenter set the camera flags that the exit event also clears. center with
					// argument2 "chest" also enables chest tracking. Any other argument is played
					// as a camera clip by name.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "") {
						cameraShaker.Stop("shake1");
						cameraShaker.Play("shake1");	
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "center") {
						
						forceCameraCenterOnTarget = false;
						forceCameraCenter = true;
						
						if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "chest")
							chestTracking = true;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "centerOnTarget") {
						forceCameraCenterOnTarget = true;
						forceCameraCenter = false;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "decenter") {
						forceCameraCenter = false;
						forceCameraCenterOnTarget = false;
						chestTracking = false;
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "fastTracking") {
						// fastTracking flips each time. The exit event forces it off.
						if (!fastTracking)
							fastTracking = true;
						else
							fastTracking = false;
					} else {
						cameraShaker.Stop(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
						cameraShaker.Play(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.dimEnvironment) {
					
					// Only "1" and "0" change the dimming, and the exit event turns it off.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "1")
						dimEnvironment = true;
					else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "0")
						dimEnvironment = false;
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.lockTargetSwitching) {
					// Only "1" and "0" change the lock, and the exit event unlocks target
					// switching.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "1")
						lockTargetSwitching = true;
					else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "0")
						lockTargetSwitching = false;
				}else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.pushTargetAwayFromPlayer) {
					if (playerTarget) {
						// Pushes the target away from the player. The argument is the slide
						// strength, and a negative value pulls the target in.
						tempVector = (playerTarget.myTransform.position - playerTransform.position).normalized;
						playerTarget.slideVector += tempVector * float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.AOEpushback) {
					// argument2 is the radius and argument the push strength. Every valid target
					// strictly inside the radius is pushed directly away from the player.
					tempFloat = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2);
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < tempFloat) {
							tempVector = (targetArray[j].myTransform.position - playerTransform.position).normalized;
							targetArray[j].slideVector += tempVector * float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.AOEknockdown) {
					// Applies aura 8 to every valid target inside the argument2 radius. Its value
					// is the argument, varied randomly by up to 10% per target.
					tempFloat = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2);
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < tempFloat) {
							targetArray[j].applyAura(8, float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument) * Random.Range(0.9f,1.1f),0);
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.intimidate) {
					// Uses a fixed 20-unit radius. Other valid targets get aura 20 and the main
					// target gets aura 24, each with the rank power varied by up to 10%. The main
					// target is skipped in the loop and handled on its own.
					tempFloat = 20;
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && targetArray[j] != playerTarget && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < tempFloat) {
							targetArray[j].applyAura(20, DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] * Random.Range(0.9f,1.1f),0);
						}
					}
					
					if (playerTarget)
						playerTarget.applyAura(24, DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] * Random.Range(0.9f,1.1f),0);
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.horror) {
					
					// The effect depends on distance bands: up to 8, 16, 23.5 and 30 units.
					// Targets further than 30 are unaffected.
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && validTarget(targetArray[j])) {
							
							var distance = Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position);
							
							// Random.Range(0, 101) gives 0 to 100. Within 8 units, a roll of 4 or
							// less (5 in 101) deals the target's full current health as bleed
							// damage, unless it is immune to instant kills. Every other target
							// within 8 gets aura 24 with value 6.
							if (distance <= 8 && Random.Range(0,101) <= 4 && !targetArray[j].instakillImmune)
								targetArray[j].takeDamage(targetArray[j].health,DamageType.bleed, false, true, TextColor.Yellow, TextPosition.middle, null, false, false);
							else if (distance <= 8)
								targetArray[j].applyAura(24, 6 * Random.Range(0.9f,1.1f),0);
							else if (distance <= 16) {
								// From 8 to 16 units, 26 in 101 rolls apply aura 24 and the rest
								// aura 20, with value 5. From 16 to 23.5, 6 in 101 rolls apply
								// aura 24 and the rest aura 20, with value 4.4. From 23.5 to 30,
								// aura 20 with value 4 always applies. All values vary by up to
								// 10%.
								if (Random.Range(0,101) <= 25) {
									targetArray[j].applyAura(24, 5 * Random.Range(0.9f,1.1f),0);
								} else
									targetArray[j].applyAura(20, 5 * Random.Range(0.9f,1.1f),0);
							} else if (distance <= 23.5f) {
								if (Random.Range(0,101) <= 5) {
									targetArray[j].applyAura(24, 4.4f * Random.Range(0.9f,1.1f),0);
								} else
									targetArray[j].applyAura(20, 4.4f * Random.Range(0.9f,1.1f),0);
							} else if (distance <= 30)
								targetArray[j].applyAura(20, 4 * Random.Range(0.9f,1.1f),0);
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.AOEtimeStop) {
					
					// Stops time for every valid target inside the argument2 radius, using the
					// rank power as the strength.
					tempFloat = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2);
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < tempFloat) {
							targetArray[j].timeStop(DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
						}
					}
				}else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.AOEsilence) {
					
					// Silences every valid target inside the argument2 radius, using the rank
					// power as the strength.
					tempFloat = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2);
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < tempFloat) {
							targetArray[j].getSilenced(DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
						}
					}
				}else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.AOEChaDamage) {
					
					tempFloat = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2);
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < tempFloat) {
							var crit = checkSpellCrit(true);
							// The damage is the argument times a random 0.9 to 1.1 times (STR +
							// INT + 2×CHA + spellpower), and a spell crit multiplies it. Example:
							// argument 0.5, STR 10, INT 10, CHA 20 and spellpower 0 give 30 before
							// the random factor.
							var damageScale = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument) * Random.Range(0.9f,1.1f) * (DB.STR + DB.INT + 2*DB.CHA + DB.spellpower);
							if (crit)
								damageScale *= DB.spellCritMultiplier;
							
							targetArray[j].takeDamage(damageScale,DamageType.holy,false,crit,TextColor.Yellow,TextPosition.middle,null,true);
						}
					}
				}	else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.AOElightning) {
					
					tempFloat = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2);
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < tempFloat) {
							var crit = checkSpellCrit(true);
							// Lightning, backlash, fire-on-point and drain life share one formula:
							// ((INT + spellpower) × power2 + power) at the current rank, times a
							// random 0.9 to 1.1. Example: INT 20, spellpower 10, power2 2 and
							// power 15 give 75. Each target rolls its own crit.
							var damageScale = ((DB.INT + DB.spellpower) * DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] + DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]) * Random.Range(0.9f,1.1f);
							if (crit)
								damageScale *= DB.spellCritMultiplier;
							
							targetArray[j].takeDamage(damageScale,DamageType.lightning,false,crit,TextColor.Yellow,TextPosition.middle,null,true);
						}
					}
				}	else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.AOEbacklash) {
					
					tempFloat = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2);
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < tempFloat) {
							var crit = checkSpellCrit(true);
							var damageScale = ((DB.INT + DB.spellpower) * DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] + DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]) * Random.Range(0.9f,1.1f);
							if (crit)
								damageScale *= DB.spellCritMultiplier;
							
							targetArray[j].takeDamage(damageScale,DamageType.bleed,false,crit,TextColor.Yellow,TextPosition.middle,null,true);
						}
					}
				}else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.AOEfireOnPoint) {
					
					tempFloat = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2);
					
					for (int j = 0; j < targetArray.Length; j++) {
						// Unlike the other AOE spells, the fire is centred on storedPoint, the
						// target's last known position, rather than on the player.
						if (targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, storedPoint) < tempFloat) {
							var crit = checkSpellCrit(true);
							var damageScale = ((DB.INT + DB.spellpower) * DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] + DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]) * Random.Range(0.9f,1.1f);
							if (crit)
								damageScale *= DB.spellCritMultiplier;
							
							targetArray[j].takeDamage(damageScale,DamageType.fire,false,crit,TextColor.Yellow,TextPosition.middle,null,true);
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.corpseExplosion) {
					// Corpse explosion runs entirely in the applyConsumeCorpse coroutine.
					StartCoroutine(applyConsumeCorpse());
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.drainlife) {
					if (playerTarget) {
						var crit = checkSpellCrit(true);
						var damageScale = ((DB.INT + DB.spellpower) * DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] + DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]) * Random.Range(0.9f,1.1f);
						if (crit)
							damageScale *= DB.spellCritMultiplier;
						
						// The damage actually dealt is truncated to an int and kept. The last
						// three amounts sit in drainLifeData.
						var damageDealt = (int)playerTarget.takeDamage(damageScale,DamageType.unholy,false,crit,TextColor.Yellow,TextPosition.middle,null,false,true,true);
						
						// drainLifeToggle rotates 0 → 1 → 2 → 0. Each cast writes the next of x, y
						// and z and plays the matching effect 4, 5 or 6 on the target.
						if (drainLifeToggle == 0) {
							drainLifeData.x = damageDealt;
							drainLifeToggle = 1;
							playerPowerEffects[currentSpecial].effects[4].activate(playerTarget.myTransform.position, Quaternion.identity, null);
						}else if (drainLifeToggle == 1) {
							drainLifeData.y = damageDealt;
							drainLifeToggle = 2;
							playerPowerEffects[currentSpecial].effects[5].activate(playerTarget.myTransform.position, Quaternion.identity, null);
						}else if (drainLifeToggle == 2) {
							drainLifeData.z = damageDealt;
							drainLifeToggle = 0;
							playerPowerEffects[currentSpecial].effects[6].activate(playerTarget.myTransform.position, Quaternion.identity, null);
						}
						
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.harvest) {
					
					// Consumes the first dead, unconsumed corpse within 30 units in targetArray
					// order. Unlike the skeleton summon, it does not check whether the corpse was
					// a pet.
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j]) {
							
							if (targetArray[j].health <= 0 && !targetArray[j].corpseConsumed && Vector3.Distance(targetArray[j].myTransform.position,playerTransform.position) <= 30) {
								
								StartCoroutine(targetArray[j].consumeCorpse());
								
								playerPowerEffects[currentSpecial].effects[0].activate(targetArray[j].myTransform.position + new Vector3(0,3,0),Quaternion.identity,null);
								playerPowerEffects[currentSpecial].effects[1].activate(targetArray[j].myTransform.position, Quaternion.identity,null);
								if (!targetArray[j].noBlood)
									playerPowerEffects[currentSpecial].effects[2].activate(targetArray[j].myTransform.position, Quaternion.identity,null);
								
								// Harvest uses CHA + INT + spellpower in the spell formula. The
								// value is stored in harvestData, rotating through x, y and z and
								// effects 4 to 6 like drain life, and is not dealt as damage here.
								var damageScale = ((DB.CHA + DB.INT + DB.spellpower) * DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] + DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]) * Random.Range(0.9f,1.1f);
								
								if (harvestToggle == 0) {
									harvestData.x = damageScale;
									harvestToggle = 1;
									playerPowerEffects[currentSpecial].effects[4].activate(targetArray[j].myTransform.position, Quaternion.identity, null);
								}else if (harvestToggle == 1) {
									harvestData.y = damageScale;
									harvestToggle = 2;
									playerPowerEffects[currentSpecial].effects[5].activate(targetArray[j].myTransform.position, Quaternion.identity, null);
								}else if (harvestToggle == 2) {
									harvestData.z = damageScale;
									harvestToggle = 0;
									playerPowerEffects[currentSpecial].effects[6].activate(targetArray[j].myTransform.position, Quaternion.identity, null);
								}
								
								// Only one corpse is harvested per event.
								j = targetArray.Length;
								
							}
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.plague) {
					
					tempFloat = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2);
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, storedPoint) < tempFloat) {
							var crit = checkSpellCrit(true);
							// The plague centres on storedPoint and has no random factor. The
							// damage-over-time value is a tenth of the base, taken before any
							// crit. The direct hit is a tenth of the base after the crit
							// multiplier. Example: base 75 gives a DOT of 7.5 and a hit of 7.5, or
							// 15 with a 2× crit.
							var damageScale = ((DB.INT + DB.spellpower) * DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] + DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
							var dotScale = damageScale * 0.1f;
							
							if (crit)
								damageScale *= DB.spellCritMultiplier;
							
							targetArray[j].takeDamage(damageScale * 0.1f,DamageType.poison,false,crit,TextColor.Yellow,TextPosition.middle,null,true);
							targetArray[j].applyAura(54,dotScale,0);
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.TimeScale) {
					// Sets the time scale from the argument. It then pins the timer to this
					// event's own eventTime, dropping any time that overshot it in this call, so
					// later event times count from this point.
					setTimeScale(float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument));
					specialTimer = DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].eventTime;
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.playSlashEffect) {
					
					// "free" plays the slash at the player without a parent. "reverse" turns it to
					// face behind the player. The default parents it to the player and passes true
					// as activate's fourth argument.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "free")
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTransform.position, playerTransform.rotation, null);
					else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "reverse")  
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTransform.position, Quaternion.FromToRotation(Vector3.forward,-playerTransform.forward), null);
					else
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTransform.position, playerTransform.rotation, playerTransform, true);
						
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.playBuffEffect) {
					// argument2 picks the anchor. parent follows the player's feet, parentHit
					// follows 2.6 units up, and hit stays 2.6 units up unparented. rhand and lhand
					// follow a hand and rhandfree stays at the right hand. arrow follows 3.5 units
					// along the right hand's forward, and rhandtrue follows the hand with its
					// rotation. Anything else stays at the player's feet.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "parent") {
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTransform.position, Quaternion.identity,playerTransform);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "parentHit") {
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTransform.position + new Vector3(0,2.6f,0), Quaternion.identity,playerTransform);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "hit") {
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTransform.position + new Vector3(0,2.6f,0), Quaternion.identity,null);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "rhand") {
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerHandR.position, Quaternion.identity,playerHandR);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "lhand") {
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerHandL.position, Quaternion.identity,playerHandL);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "rhandfree") {
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerHandR.position, Quaternion.identity,null);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "arrow") {
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerHandR.position + playerHandR.forward * 3.5f, Quaternion.identity,playerHandR);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "rhandtrue") {
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerHandR.position, playerHandR.rotation,playerHandR,true);
					} else {
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTransform.position, Quaternion.identity, null);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.caltrops) {
					// Caltrops use pool slots 1 to 3, while their data array is indexed 0 to 2,
					// hence the -1. Each drop sets x to 0.1 and y to 8, and the counter wraps from
					// 4 back to 1.
					playerPowerEffects[currentSpecial].effects[nextCaltrop].activate(playerTransform.position, Quaternion.identity, null);
					caltropData[nextCaltrop-1].x = 0.1f;
					caltropData[nextCaltrop-1].y = 8;
					nextCaltrop++;
					
					if (nextCaltrop > 3)
						nextCaltrop = 1;
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.smokebomb) {
					// Smoke bombs rotate through pool slots 0 to 2.
					playerPowerEffects[currentSpecial].effects[nextSmokeBomb].activate(playerTransform.position, Quaternion.identity, null);
					
					nextSmokeBomb++;
					
					if (nextSmokeBomb > 2)
						nextSmokeBomb = 0;
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.quake) {
					// The quake effect is placed argument2 units ahead of the player with the
					// player's rotation, and its transform is then the centre of the hit test.
					playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTransform.position + playerTransform.forward * float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2) , playerTransform.rotation, null);
					tempTransform = playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].myTransform;
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j]) {
							var hit = false;
							
							// A target counts as hit within 5 units of the centre or of points 3
							// units before and after it along the effect's forward. This makes a
							// lengthwise capsule about 16 units long and 10 wide.
							if (Vector3.Distance(targetArray[j].myTransform.position,tempTransform.position) <= 5)
								hit = true;
							else if (Vector3.Distance(targetArray[j].myTransform.position,tempTransform.position + tempTransform.forward * 3) <= 5)
								hit = true;
							else if (Vector3.Distance(targetArray[j].myTransform.position,tempTransform.position - tempTransform.forward * 3) <= 5)
								hit = true;
							
							// Targets with aura 23 active are skipped, and a hit applies aura 23.
							// While that aura lasts, a target cannot be hit again by a quake or
							// icequake, since both use aura 23.
							if (!(targetArray[j].auras[23].auraDuration > 0) && validTarget(targetArray[j])) {
								
								if (hit) {
									// Targets are pushed with a slide of 25 away from a point 4.5
									// units behind the centre. Those near the front are pushed
									// mostly forward, and those at the sides mostly outward.
									tempVector = targetArray[j].myTransform.position - (tempTransform.position - tempTransform.forward * 4.5f);
									tempVector = tempVector.normalized;
									targetArray[j].slideVector += tempVector * 25;
									targetArray[j].applyAura(23,0);
									
									var tempDamageScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
									var tempDamageType = DamageType.crushing;
									var tempCrit = checkWeaponCrit(DB.primaryWeapon, true);
									
									if (tempCrit)
										tempDamageScale *= DB.meleeCritMultiplier;
									
									targetArray[j].takeDamage(weaponDamage(DB.primaryWeapon,true) * tempDamageScale, tempDamageType, true, tempCrit, TextColor.Yellow, TextPosition.middle, null, true);
								}
							}
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.icequake) {
					playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTransform.position + playerTransform.forward * float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2), playerTransform.rotation, null);
					tempTransform = playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].myTransform;
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j]) {
							var hit = false;
							
							if (Vector3.Distance(targetArray[j].myTransform.position,tempTransform.position) <= 5)
								hit = true;
							else if (Vector3.Distance(targetArray[j].myTransform.position,tempTransform.position + tempTransform.forward * 3) <= 5)
								hit = true;
							else if (Vector3.Distance(targetArray[j].myTransform.position,tempTransform.position - tempTransform.forward * 3) <= 5)
								hit = true;
							
							if (!(targetArray[j].auras[23].auraDuration > 0) && validTarget(targetArray[j])) {
								
								if (hit) {
									
									tempVector = targetArray[j].myTransform.position - (tempTransform.position - tempTransform.forward * 4.5f);
									tempVector = tempVector.normalized;
									targetArray[j].slideVector += tempVector * 25;
									targetArray[j].applyAura(23,0);
									// An icequake also applies aura 22 with value 4.
									targetArray[j].applyAura(22, 4, 0);
									
									
									var tempCrit = checkSpellCrit(true);
									var tempDamageScale = 1.0f;
									
									if (tempCrit)
										tempDamageScale *= DB.spellCritMultiplier;
									
									// Ice damage is 2.5 times main-hand weapon damage and uses a
									// spell crit.
									targetArray[j].takeDamage(weaponDamage(DB.primaryWeapon) * 2.5f * tempDamageScale, DamageType.ice, false,tempCrit, TextColor.Yellow, TextPosition.middle, null, true);
								}
							}
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.manastrikeLightning) {
					if (playerTarget) {
						var lightningRotation = Quaternion.LookRotation(playerTarget.myTransform.position - playerTransform.position);
						// The chain length is half the distance to the target before the lightning
						// effect 8 is fired from 3 units above the player. The hit applies aura 55
						// with value 3 and deals four times weapon damage as lightning.
						playerPowerEffects[currentSpecial].effects[8].chainLength = Vector3.Distance(playerTarget.myTransform.position, playerTransform.position) * 0.5f;
						playerPowerEffects[currentSpecial].effects[8].activate(playerTransform.position + new Vector3(0,3,0), lightningRotation, null);
						
						playerTarget.applyAura(55,3,0);
						
						var crit = checkSpellCrit(true);
						var tempDamageScale = 1.0f;
						
						if (crit)
							tempDamageScale *= DB.spellCritMultiplier;
						
						playerTarget.takeDamage(weaponDamage(DB.primaryWeapon) * 4 * tempDamageScale, DamageType.lightning, false,crit, TextColor.Yellow, TextPosition.middle, null, true);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.playEffectNearPlayer) {
					// The offset is 3 units along world X, not relative to the player's facing.
					playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTransform.position + new Vector3(-3,0,0),Quaternion.identity,null);
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.playEffectOnTarget) {
					// With "parent" the effect follows the target. Otherwise it stays at the
					// target's position. Without a target it plays at storedPoint.
					if (playerTarget && DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "parent") {
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTarget.myTransform.position,Quaternion.identity,playerTarget.myTransform);
					} else if (playerTarget) {
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(playerTarget.myTransform.position,Quaternion.identity,null);
					} else
						playerPowerEffects[currentSpecial].effects[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument)].activate(storedPoint,Quaternion.identity, null);
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.attachAuraLinkedEffectToTarget) {
					if (playerTarget) {
						
						// Tries the slot from the argument and then the next two. If all three are
						// active, the first slot is reused and restarted.
						var tempSlot = int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
						
						if (playerPowerEffects[currentSpecial].effects[tempSlot].enabled) {
							tempSlot += 1;
							if (playerPowerEffects[currentSpecial].effects[tempSlot].enabled) {
								tempSlot += 1;
								if (playerPowerEffects[currentSpecial].effects[tempSlot].enabled) {
									tempSlot = int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
								}
							}
						}
						
						playerPowerEffects[currentSpecial].effects[tempSlot].activate(playerTarget.myTransform.position,Quaternion.identity,playerTarget.myTransform);
						
						// The effect's lifetime is the target's stack count of the aura named by
						// argument2 times that aura's base duration in DB. Example: 3 stacks of a
						// 4-second aura give 12. With no stacks the lifetime is 0.
						var auraTimer = playerTarget.auras[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2)].auraStacks * DB.auras[int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2)].auraDuration;
						
						playerPowerEffects[currentSpecial].effects[tempSlot].maxLife = auraTimer;
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.parentEffectToTarget) {
					if (playerTarget) {
						
						// The argument is a comma-separated list of pool slots, such as "2,3,4".
						var tempArray = DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument.Split(","[0]);
						
						
						
						var availableCharmInstance = false;
						
						// If any listed slot is already bound to the target, nothing new is
						// attached.
						for (int i = 0; i < tempArray.Length; i++) {
							
							var tempSlot = int.Parse(tempArray[i]);
							
							if (playerPowerEffects[currentSpecial].effects[tempSlot].myTarget == playerTarget) {
								availableCharmInstance = true;
								i = tempArray.Length;
							}
						}
						
						if (!availableCharmInstance) {
							for (int i = 0; i < tempArray.Length; i++) {
								
								var tempSlot = int.Parse(tempArray[i]);
								
								// Takes the first listed slot that is disabled, or aura-linked
								// with its first particle system stopped. The last listed slot is
								// used regardless when none is free. myTarget is recorded only for
								// aura-linked slots.
								if (!playerPowerEffects[currentSpecial].effects[tempSlot].enabled || (playerPowerEffects[currentSpecial].effects[tempSlot].auraLink != -1 && !playerPowerEffects[currentSpecial].effects[tempSlot].myParticleSystems[0].isPlaying) || i == tempArray.Length-1) {
									playerPowerEffects[currentSpecial].effects[tempSlot].activate(playerTarget.myTransform.position + new Vector3(0,0.5f * playerTarget.myHeight,0),Quaternion.identity,playerTarget.myTransform);
									if (playerPowerEffects[currentSpecial].effects[tempSlot].auraLink != -1)
										playerPowerEffects[currentSpecial].effects[tempSlot].myTarget = playerTarget;
									i = tempArray.Length;
								}
							}
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.AOEsleep) {
					
					// Every valid target within 30 units sleeps for the rank power plus up to 0.5
					// extra. Visual markers are handed out from pool slot 1 upward.
					var tempSlot = 1;
					
					for (int j = 0; j < targetArray.Length; j++) {
						if (targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerTransform.position) < 30) {
							targetArray[j].sleep(DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] + Random.Range(0,0.5f));
							
							var availableCharmInstance = false;
							
							// A target already bound to any slot from 1 upward gets no second
							// marker.
							for (int i = 1; i < playerPowerEffects[currentSpecial].effects.Length; i++) {
								if (playerPowerEffects[currentSpecial].effects[i].myTarget == targetArray[j])
									availableCharmInstance = true;
							}
							
							// Once the pool runs out of slots, later targets still fall asleep but
							// get no marker.
							if (tempSlot < playerPowerEffects[currentSpecial].effects.Length && !availableCharmInstance) {
								playerPowerEffects[currentSpecial].effects[tempSlot].activate( targetArray[j].myTransform.position + new Vector3(0,0.5f * targetArray[j].myHeight,0), Quaternion.identity, targetArray[j].myTransform);
								playerPowerEffects[currentSpecial].effects[tempSlot].myTarget = targetArray[j];
								tempSlot ++;
							}
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.playBasicHitEffectOnTarget) {
					if (playerTarget) {
						triggerHitEffect(playerTarget, true);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.playSound) {
					playerPowerSounds[currentSpecial].playSound(int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument));
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.applyBuffToPlayer) {
					// "stealth" toggles stealth and its visual flag together. That stealth
					// survives the exit event, because the exit only drops stealth without the
					// visual.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "stealth") {
						if (stealthVisual) {
							stealth = false;
							stealthVisual = false;
						} else {
							stealth = true;
							stealthVisual = true;
						}
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "rank") {
						// argument2 "rank" applies the aura named by the argument with the rank
						// power as its value. Otherwise "rank" in the argument uses the rank power
						// itself, truncated, as the aura index with value 0. Any other argument is
						// parsed as the aura index.
						applyAura(int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument), DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "rank") {
						applyAura((int)DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank],0);
					} else {
						applyAura(int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument),0);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.applyAuraToTarget) {
					if (playerTarget) {
						// rank and rank2 pass power or power2 at the current rank as the aura
						// value. rank2weapon scales power2 by weaponDamage with both flags. Any
						// other argument2 is parsed as an int value, and a non-numeric one makes
						// int.Parse throw.
						if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "rank") {
							playerTarget.applyAura(int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument), DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
						} else if ( DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "rank2") {
							playerTarget.applyAura(int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument), DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
						} else if ( DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "rank2weapon") {
							playerTarget.applyAura(int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument), DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] * weaponDamage(DB.primaryWeapon, true, true));
						} else if ( DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "wanderingPlague") {
							// The aura receives the plague value before the crit roll. The direct
							// poison hit uses the crit-multiplied value.
							var plagueScale = (DB.INT + DB.spellpower) * DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
							
							playerTarget.applyAura(int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument), plagueScale);
							
							var crit = checkSpellCrit(true);
							
							if (crit)
								plagueScale *= DB.spellCritMultiplier;
							
							playerTarget.takeDamage(plagueScale,DamageType.poison,false,crit,TextColor.Yellow,TextPosition.middle);
						} else {
							playerTarget.applyAura(int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument), int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2));
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.harmSelf) {
					// rank2 costs power2 times current health and maxrank costs power times max
					// health, both truncated to int. Example: health 80 and power2 0.25 cost 20.
					// Any other argument costs nothing.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "rank2") {
						var tempHarmScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
						harmPlayer((int)(DB.health * tempHarmScale),DamageType.bleed,null,false,false,true);
					}
					else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "maxrank") {
						var tempHarmScale = DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
						harmPlayer((int)(DB.maxHealth * tempHarmScale),DamageType.bleed,null,false,false,true);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.applyMagicDOTToTarget) {
					if (playerTarget) {
						// The DOT value is (INT + spellpower) × power2. The truncated rank power
						// goes in as the third argument.
						var summoningScale = (DB.INT + DB.spellpower) * DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank];
						playerTarget.applyAura(int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument),summoningScale,(int)DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.slayLiving) {
					if (playerTarget) {
						
						// The kill chance grows with the target's missing health. Example: a ratio
						// of 0.5 gives 25, so a roll of 75 or less out of 0 to 100 slays. At full
						// health 51 of 101 rolls still slay.
						var slayChance = 50 * Mathf.Abs(playerTarget.health / playerTarget.maxHealth - 1);
						
						// A slay deals the target's max health as a forced crit. Immune targets,
						// or a failed roll, take the normal unholy spell damage instead.
						if (!playerTarget.instakillImmune && Random.Range(0,101) <= 50+slayChance)
							playerTarget.takeDamage(playerTarget.maxHealth,DamageType.bleed,false,true,TextColor.Yellow,TextPosition.middle);
						else {
							var crit = checkSpellCrit(true);
							var damageScale = ((DB.INT + DB.spellpower) * DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] + DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]) * Random.Range(0.9f,1.1f);
							if (crit)
								damageScale *= DB.spellCritMultiplier;
							playerTarget.takeDamage(damageScale,DamageType.unholy,false,crit,TextColor.Yellow,TextPosition.middle);
						}
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.heal) {
					// The heal is the rank power, power2, or power plus power2 × CHA. Otherwise
					// the argument is parsed as an int amount.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "rank") {
						healPlayer(DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "rank2") {
						healPlayer(DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "ranks") {
						healPlayer(DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] + DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank] * DB.CHA);
					} else
						healPlayer(int.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument));
					
					// With WordOfRetribution equipped, every heal event also applies aura 4 to the
					// player.
					if (passiveEquipped((int)PassiveName.WordOfRetribution)) {
						applyAura(4,0);
					}
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.togglePotion) {
					// Only "1" shows the potion, and it also hides weapons and arrow. Any other
					// argument hides it and shows them again.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "1") {
						potionRenderer.enabled = true;
						showNoArrowOrWeapon = true;
					} else {
						potionRenderer.enabled = false;
						showNoArrowOrWeapon = false;
					}
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.resetCooldowns) {
					// Clears every other equipped skill's cooldown. The running special keeps its
					// own cooldown, and so does any slot holding Premeditate.
					for (int j = 0; j < DB.equippedSkills.Length; j++) {
						if (j != currentSpecial && DB.equippedSkills[j] != SkillName.Premeditate)
							DB.remainingCooldowns[j] = 0;
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.chainLightning) {
					if (playerTarget) {
						// Runs only with a target. The chain itself is handled in the
						// applyChainLightning coroutine.
						StartCoroutine(applyChainLightning());
					}
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.shieldRush) {
					// The rush sets acceleration to 10000 with no obstacle avoidance. The exit
					// event restores both.
					playerPowerEffects[currentSpecial].effects[0].activate(playerTransform.position, Quaternion.identity, playerTransform);
					reticleFade = true;
					playerAgent.updatePosition = true;
					playerAgent.updateRotation = true;
					playerAgent.acceleration = 10000;
					playerAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
					
					// The shield rush applies aura 28, cross-fades the combat run and heads for
					// the target, or for storedPoint.
					if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "shield") {
						applyAura(28,0);
						playerAnimation.CrossFade(runCombatAnim,0.1f);
						if (playerTarget)
							playerAgent.SetDestination(playerTarget.myTransform.position);
						else
							playerAgent.SetDestination(storedPoint);
					} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument == "blade") {
						// The blade rush applies aura 49 and shrinks the agent so it can pass
						// through. It aims 6 units past the target and shrinks the target's agent
						// too. Without a target agent it heads for storedPoint. The exit event
						// does not restore these sizes.
						applyAura(49,0);
						playerAgent.radius = 0;
						playerAgent.height = 0;
						playerAgent.baseOffset = 0.1f;
						playerAnimation.CrossFade("bladerush",0.08f);
						if (playerTarget && playerTarget.myAgent) {
							playerAgent.SetDestination(playerTarget.myTransform.position + (playerTarget.myTransform.position - playerTransform.position).normalized * 6);
							playerTarget.myAgent.height = 0;
							playerTarget.myAgent.radius = 0;
						} else
							playerAgent.SetDestination(storedPoint);
						
					} 
					
				} else if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].@event == SpecialEventType.pounce) {
					// The first pounce event launches and a second one lands, so a skill needs
					// two. Launching disables the agent and hides the reticle.
					if (!pounceMode) {
						
						playerAgent.enabled = false;
						reticleFade = true;
						pounceMode = true;
						
						if (playerTarget) {
							
							if (DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument2 == "infront") {
								tempVector = (playerTarget.myTransform.position - playerTransform.position).normalized;
								pounceVector = playerTarget.myTransform.position - tempVector * 3.5f - playerTransform.position;
							} else
								pounceVector = playerTarget.myTransform.position - playerTransform.position;
							
							// The flight vector is flattened to the ground plane. "infront" stops
							// 3.5 units short of the target. Without a target it flies to
							// storedPoint. The argument sets the flight speed.
							pounceVector.y = 0;
						} else {
							pounceVector = storedPoint - playerTransform.position;
							pounceVector.y = 0;
						}
						
						flightSpeed = float.Parse(DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].argument);
					} else {
						// Landing re-enables the agent and holds it in place.
						playerAgent.enabled = true;
						playerAgent.SetDestination(playerTransform.position);
						pounceMode = false;
					}
				}
				
				
				// Records where the special began, after the first event has run. findTarget and
				// return use it for the windwalk range and the return point.
				if (currentSpecialState == 0)
					specialStartingPosition = playerTransform.position;
				
				// Unless a stealthOK event has already fired, the first event breaks visual
				// stealth. The stealth skill's effect 0 and sound 0 play when stealthSlot is set.
				if (!stealthOK && currentSpecialState == 0 && stealthVisual == true) {
					stealthVisual = false;
					if (stealthSlot > -1) {
						playerPowerEffects[stealthSlot].effects[0].activate(playerTransform.position, Quaternion.identity,null);
						playerPowerSounds[stealthSlot].playSound(0);
					}
				}
				
				// A nextEvent above zero jumps the cursor there. Zero or less steps to the next
				// index, so a nextEvent of 0 can never jump back to event 0. After an exit event,
				// currentSpecial is -1 and the cursor simply steps.
				if (currentSpecial != -1 && DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].nextEvent > 0)
					currentSpecialState = DB.skills[(int)DB.equippedSkills[currentSpecial]].events[currentSpecialState].nextEvent;
				else
					currentSpecialState++;
				
			}
			}
	}
}
