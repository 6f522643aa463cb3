/*
 * Advances the lasting parts of the player's equipped powers by one step: traps that arm and
 * spring, orbs that gather, home in and return heals, drifting storms, ticking ground zones, and
 * projectiles that resolve when they reach a target. Each power has its own block, gated on its
 * slot index being zero or more, and each block reads and writes its own fields. For several
 * powers these are Vector3 state entries that pack a countdown, a remaining tick count and a boost
 * flag into x, y and z. Hits build damage from DB stats and the skill's power and power2 values at
 * its current rank, optionally raise it by a crit, then call the target's takeDamage, applyAura or
 * slideVector, and play effects, sounds and camera shake. Every timer counts down by
 * Time.deltaTime, so times are in seconds provided the method runs once per frame.
 */
using UnityEngine;
using UnityScript.Lang;

public partial class MotherBrain_Ground : MonoBehaviour{

	/// <summary>
	/// The blocks run in a fixed order and do not depend on one another, so one target can be
	/// struck by several powers in the same call. Each block only advances state that was set up
	/// when its power was cast.
	/// </summary>
	public virtual void PersistentPowerEffects(){
		
		//Bear Trap-esque stuff
		if(bearTrapSlot >= 0){
		
			// Entry i of bearTrapData drives effect i of the bear trap slot. x is a pulse
			// countdown, y is the state (0 idle, 1 arming, 2 armed) and z is the countdown to the
			// next hit check.
			for(var i=0;i<bearTrapData.Length;i++){
			
				//Check for progression towards arming
				if(bearTrapData[i].x > 0 && bearTrapData[i].y != 0){
				
					// Any trap with a nonzero state keeps counting here, including armed ones. So
					// the pulse below repeats every 1.2 seconds for as long as the trap exists,
					// not only while it is arming.
					bearTrapData[i].x -= Time.deltaTime;
					
					if(bearTrapData[i].x <= 0){
					
						// The first time the countdown runs out, an arming trap (y == 1) becomes
						// armed (y == 2). Later expiries only replay the pulse.
						if(bearTrapData[i].y == 1){
						
							bearTrapData[i].y = 2;
						}
						
						//Reset timer
						bearTrapData[i].x = 1.2f;

						playerPowerEffects[bearTrapSlot].effects[i].activate(playerPowerEffects[bearTrapSlot].effects[i].myTransform.position, Quaternion.identity, null, false, "pulse");
					}				
				}

				// An armed trap checks for targets every 0.2 seconds. Adding 0.2 to z keeps the
				// overshoot instead of discarding it: z = -0.03 becomes 0.17.
				if(bearTrapData[i].y == 2){
				
					//Reduce until hit check time
					bearTrapData[i].z -= Time.deltaTime;
					if(bearTrapData[i].z <= 0){

						//Progression towards next hit check
						bearTrapData[i].z += 0.2f;
					
						//Search for hittable targets
						for(var j=0;j<targetArray.Length;j++){
						
							// The trap takes the first valid target in array order that is closer
							// than 3 units, not the nearest one.
							if(targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerPowerEffects[bearTrapSlot].effects[i].myTransform.position) < 3.0f){
									
								//Get crit status
								var bearTrapCrit = checkWeaponCrit(-2, false);
			
								//Generate damage for single target instant effective attack
								var bearTrapDamage = ((DB.skills[(int)SkillName.BearTrap].power[DB.skills[(int)SkillName.BearTrap].currentRank] + ((DB.INT + DB.STR + DB.DEX + DB.spellpower) * 0.4f))*Random.Range(0.9f,1.1f));

								//Apply crit bonus
								if(bearTrapCrit){
									// Before this step the damage is (rank power + 0.4 × (INT +
									// STR + DEX + spellpower)) × a random 0.9–1.1. For example,
									// power 20 with a stat sum of 100 gives 60, which the roll
									// turns into 54–66. The melee crit multiplier then scales that
									// result.
									bearTrapDamage *= DB.meleeCritMultiplier;
								}

								//Apply Bleeding
								targetArray[j].applyAura(35, DB.skills[(int)SkillName.BearTrap].power2[DB.skills[(int)SkillName.BearTrap].currentRank], 0);

								//Apply damage
								targetArray[j].takeDamage(bearTrapDamage, DamageType.bleed, false, bearTrapCrit, TextColor.Yellow, TextPosition.middle, null, true, false, true);
								
								//Spring the trap!
								playerPowerEffects[bearTrapSlot].effects[i].activate(playerPowerEffects[bearTrapSlot].effects[i].myTransform.position, Quaternion.identity, null, false, "snap");
								// The snap effect's life is set to a fixed 4 before the trap's
								// data is cleared below.
								playerPowerEffects[bearTrapSlot].effects[i].life = 4;
								
								//Disarm!
								bearTrapData[i] = new Vector3(0,0,0);
								
								// The whole entry has just been zeroed, so y is 0. Neither the
								// arming branch nor the hit branch runs for this trap again until
								// it is set once more.
								playerPowerSounds[bearTrapSlot].playSound(1);
								
								//Bleed
								playerPowerEffects[bearTrapSlot].effects[3].activate(targetArray[j].myTransform.position, Quaternion.identity, null, false, "");
								
								// Setting j to the length ends the search, so one trap damages at
								// most one target when it springs.
								j = targetArray.Length;
							}
						}
					}
				}
			}
		}
		
		//Soul Mass stuff
		if(soulMassSlot >= 0){
		
			// There are four soul mass orbs. Orb i is effect i+1, flies to soulMassPositions[i],
			// locks onto soulMassTargets[i], and triggers hit effect i+5 when it lands.
			for(var i=0;i<4;i++){

				// massLength is 1.0, 1.2, 1.4 and 1.6 for orbs 0 to 3. An orb stays in the
				// gathering branch while its life is at or below this value, so the orbs leave one
				// after another.
				var massLength = 1 + (i * 0.2f);
					
				//Check for equal life vs length
				if(playerPowerEffects[soulMassSlot].effects[i+1].enabled && playerPowerEffects[soulMassSlot].effects[i+1].life <= massLength){
	
					//Travel to location
					playerPowerEffects[soulMassSlot].effects[i+1].myTransform.position = Vector3.Lerp(playerPowerEffects[soulMassSlot].effects[i+1].myTransform.position, soulMassPositions[i], 5 * Time.deltaTime);
				}
				
				//Find target
				else if(playerPowerEffects[soulMassSlot].effects[i+1].enabled && !playerPowerEffects[soulMassSlot].effects[i+1].killSequence && playerPowerEffects[soulMassSlot].effects[i+1].life > massLength && soulMassTargets[i] == null){
						
					// This branch runs only while the orb has no target. Once a target is stored,
					// later calls take the chase branch, so the sound and the search happen once
					// per orb.
					playerPowerSounds[soulMassSlot].playSound(2);
						
					//Locate target
					for(var j=0;j<targetArray.Length;j++){

						// Among valid targets within 35 units, the first one found is taken and
						// then replaced by any that is closer. The orb ends up with the nearest
						// target. For example, candidates at 20 and then 12 leave the one at 12.
						if(targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(playerPowerEffects[soulMassSlot].effects[i+1].myTransform.position, targetArray[j].myTransform.position) < 35){
						
							if(soulMassTargets[i] == null){
							
								soulMassTargets[i] = targetArray[j];
							}

							else if(soulMassTargets[i] && Vector3.Distance(playerPowerEffects[soulMassSlot].effects[i+1].myTransform.position, soulMassTargets[i].myTransform.position) > Vector3.Distance(playerPowerEffects[soulMassSlot].effects[i+1].myTransform.position, targetArray[j].myTransform.position)){
							
								soulMassTargets[i] = targetArray[j];
							}
						}
					}
					
					//Kill if none!
					if(soulMassTargets[i] == null){
					
						// An orb that finds nothing within 35 units is killed instead of waiting.
						// Its killSequence flag keeps the search and chase branches from running
						// for it afterwards.
						playerPowerEffects[soulMassSlot].effects[i+1].kill();
					}
				}
				
				//Chase target!
				else if(playerPowerEffects[soulMassSlot].effects[i+1].enabled && !playerPowerEffects[soulMassSlot].effects[i+1].killSequence && playerPowerEffects[soulMassSlot].effects[i+1].life > massLength && soulMassTargets[i]){
				
					// The orb moves straight at the target at 35 units per second, so the target's
					// motion is followed every frame. At 60 frames per second that is about 0.58
					// units per step. It counts as a hit once it is within 3 units.
					var towardTarget = (soulMassTargets[i].myTransform.position-playerPowerEffects[soulMassSlot].effects[i+1].myTransform.position).normalized;
					playerPowerEffects[soulMassSlot].effects[i+1].myTransform.position += (towardTarget*Time.deltaTime*35);

					//Check to see if we've connected with our prey
					if(Vector3.Distance(playerPowerEffects[soulMassSlot].effects[i+1].myTransform.position,soulMassTargets[i].myTransform.position) <= 3.0f){
					
	    				// On contact the orb is removed, and its matching effect i+5 appears 2.7
	    				// units above the target with playerTransform passed as its parent.
	    				playerPowerSounds[soulMassSlot].playSound(3);
	    				
						playerPowerEffects[soulMassSlot].effects[i+1].deactivate();

						//Multi stage!
						playerPowerEffects[soulMassSlot].effects[i+5].activate(soulMassTargets[i].myTransform.position+new Vector3(0,2.7f,0), Quaternion.identity, playerTransform, false, "");
						
						var c3 = checkSpellCrit(false);
						// The damage is ((INT + spellpower) × power2 + power) × a random 0.9–1.1,
						// then a quarter of that. For example, a stat sum of 100, power2 0.5 and
						// power 20 give 70, then 17.5 before the roll.
						var d3 = (((DB.INT + DB.spellpower) * UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[soulMassSlot]].power2[DB.skills[(int)DB.equippedSkills[soulMassSlot]].currentRank]) + UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[soulMassSlot]].power[DB.skills[(int)DB.equippedSkills[soulMassSlot]].currentRank]))*Random.Range(0.9f,1.1f))*0.25f;
		
							// With bloodSoulMass set, the hit is raised by 1 +
							// DB.auras[53].auraPower and is forced to crit. It therefore also gets
							// the spell crit multiplier further down.
							if(bloodSoulMass){
							d3 *= 1 + DB.auras[53].auraPower;
								c3 = true;
							}
							
							//Apply knockback
							soulMassTargets[i].slideVector += towardTarget.normalized * 12;
						
						//If the cool has worn off, disable
						if(i == 3){
							
							// Only the landing of orb 3 clears the flag. Because the check above
							// comes first, orb 3 still gets the bonus, and orbs that land in
							// earlier frames get it too.
							bloodSoulMass = false;
						}
					
						// The crit multiplier is applied after knockback and after the flag is
						// cleared, but that ordering does not change the damage value.
						if(c3){
							d3*=DB.spellCritMultiplier;
						}
					
						// The knockback uses towardTarget from this frame's movement, so the
						// target is pushed 12 units along the orb's direction of travel.
						soulMassTargets[i].takeDamage(d3, DamageType.unholy, false, c3, TextColor.Yellow, TextPosition.middle, null, false, false, true);
					}			
				}			
			}
		}		//END Soul Mass
		
		//Blizzard stuff
		if(blizzardSlot >= 0){
		
			// Entry i of blizzardData drives effect i+1, which moves along blizzardVector[i]. x is
			// the tick countdown, y is the number of ticks left and z is a boost flag (1 means
			// boosted).
			for(var i=0;i<blizzardData.Length;i++){

				//Check if active
				if(blizzardData[i].y > 0){

					// After its first hit the storm slows from 4.5 to 1.8 units per second.
					// blizzardConnect is not reset in this method.
					if(blizzardConnect[i]){
					
						//Move!
						playerPowerEffects[blizzardSlot].effects[i+1].myTransform.position += blizzardVector[i] * Time.deltaTime * 1.8f;
					}
					
					else{
					
						//Move!
						playerPowerEffects[blizzardSlot].effects[i+1].myTransform.position += blizzardVector[i] * Time.deltaTime * 4.5f;
					}
				
					//Check hit
					blizzardData[i].x -= Time.deltaTime;
					// A tick happens every 0.5 seconds, and y is reduced before the hit is
					// resolved. For example, y = 6 gives six ticks over about 3 seconds, after
					// which the storm stops moving and hitting.
					if(blizzardData[i].x <= 0){
					
						//Progress to next dice throw
						blizzardData[i].y -= 1;
						// Adding 0.5 keeps the overshoot, which stops the tick rate from drifting
						// with the frame rate.
						blizzardData[i].x += 0.5f;
					
						//Search and destroy!
						for(var j=0;j<targetArray.Length;j++){
						
							// Unlike the bear trap, every valid target closer than 11.5 units is
							// hit on each tick.
							if(targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerPowerEffects[blizzardSlot].effects[i+1].myTransform.position) < 11.5f){
							
								//Spell Crit?
								var c2 = checkSpellCrit(false);
						
								// The damage is ((INT + spellpower) × power2 + power) × a random
								// 0.9–1.1, with no quarter scaling here.
								var d2 = (((DB.INT + DB.spellpower) * UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[blizzardSlot]].power2[DB.skills[(int)DB.equippedSkills[blizzardSlot]].currentRank]) + UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[blizzardSlot]].power[DB.skills[(int)DB.equippedSkills[blizzardSlot]].currentRank]))*Random.Range(0.9f,1.1f));
						
								//Check for crit
								if(blizzardData[i].z == 1){
								
									// For a boosted storm both factors stack. For example,
									// auraPower 0.5 and a spell crit multiplier of 2 give 1.5 × 2
									// = 3 times the base damage.
									d2 *= 1 + DB.auras[53].auraPower;
									c2 = true;
								}
							
								if(c2){
									d2*=DB.spellCritMultiplier;
								}

								//Dice thrown!
								targetArray[j].applyAura(22, 2.0f, 0);
							
								//Do damage!
								targetArray[j].takeDamage(d2, DamageType.ice, false, c2, TextColor.Yellow, TextPosition.middle, null, true, false, true);
							
								//Fix mobility issues
								blizzardConnect[i] = true;
							}
						}
					}
				}
			}	
		}		//END Blizzard
		
		//Tornado!
		if(tornadoSlot >= 0){
		
			// This works like the blizzard loop, using tornadoData, tornadoVector and
			// tornadoConnect with effect i+1. The differences are speeds of 7.1 and 2.6, bleed
			// damage, and a pull in place of aura 22.
			for(var i=0;i<tornadoData.Length;i++){

				//Check if active
				if(tornadoData[i].y > 0){

					if(tornadoConnect[i]){
					
						//Move!
						playerPowerEffects[tornadoSlot].effects[i+1].myTransform.position += tornadoVector[i] * Time.deltaTime * 2.6f;
					}
					
					else{
					
						//Move!
						playerPowerEffects[tornadoSlot].effects[i+1].myTransform.position += tornadoVector[i] * Time.deltaTime * 7.1f;
					}
				
					//Check hit
					tornadoData[i].x -= Time.deltaTime;
					// The tick is every 0.5 seconds, y counts the remaining ticks, and the
					// overshoot is kept as in the blizzard loop.
					if(tornadoData[i].x <= 0){
					
						//Progress to next dice throw
						tornadoData[i].y -= 1;
						tornadoData[i].x += 0.5f;
					
						//Search and destroy!
						for(var j=0;j<targetArray.Length;j++){
						
							if(targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerPowerEffects[tornadoSlot].effects[i+1].myTransform.position) < 11.5f){
							
								//Spell Crit?
								var tornadoCrit = checkSpellCrit(false);
						
								var tornadoDamage = (((DB.INT + DB.spellpower) * UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[tornadoSlot]].power2[DB.skills[(int)DB.equippedSkills[tornadoSlot]].currentRank]) + UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[tornadoSlot]].power[DB.skills[(int)DB.equippedSkills[tornadoSlot]].currentRank])) * Random.Range(0.9f, 1.1f));
						
								//Check for crit
								if(tornadoData[i].z == 1){
								
									tornadoDamage *= 1 + DB.auras[53].auraPower;
									tornadoCrit = true;
								}
							
								if(tornadoCrit){
									tornadoDamage*=DB.spellCritMultiplier;
								}

								//VECTOR
								var tornadoVictimVector = (targetArray[j].myTransform.position - playerPowerEffects[tornadoSlot].effects[i+1].myTransform.position).normalized;
								// Subtracting the outward direction pulls the target toward the
								// centre. The strength is 40 × distance / 11.5, so about 40 near
								// the edge, 20 at 5.75 units, and none at the centre, where
								// normalized returns a zero vector.
								targetArray[j].slideVector -= tornadoVictimVector*40* (Vector3.Distance(targetArray[j].myTransform.position, playerPowerEffects[tornadoSlot].effects[i+1].myTransform.position)/11.5f);
							
								//Do damage!
								targetArray[j].takeDamage(tornadoDamage, DamageType.bleed, false, tornadoCrit, TextColor.Yellow, TextPosition.middle, null, true, false, true);
							
								//Fix mobility issues
								tornadoConnect[i] = true;
							}
						}
					}
				}
			}	
		}		//END Tornado
		
		//Drain Life
		if(drainLifeSlot >= 0){
				
			//Return to player! 
			if(playerPowerEffects[drainLifeSlot].effects[4].enabled && playerPowerEffects[drainLifeSlot].effects[4].life >= 0){
		
				// Drain life has up to three orbs, effects 4, 5 and 6, which carry the heal
				// amounts stored in drainLifeData x, y and z. Each one flies at 12 units per
				// second toward the player's current position while it is enabled and its life is
				// not negative.
				var towardPlayer = (playerTransform.position-playerPowerEffects[drainLifeSlot].effects[4].myTransform.position).normalized;
				playerPowerEffects[drainLifeSlot].effects[4].myTransform.position += (towardPlayer*Time.deltaTime*12);
				
				//Check to see if we've connected with the player
				if(Vector3.Distance(playerPowerEffects[drainLifeSlot].effects[4].myTransform.position,playerTransform.position) <= 3.0f){
					
					// On reaching within 3 units of the player, the orb is removed. The player is
					// healed with the stored amount, and then that amount is zeroed so it cannot
					// be granted twice.
					playerPowerEffects[drainLifeSlot].effects[4].deactivate();
	
	 				//Unleash!
					healPlayer(drainLifeData.x);
					drainLifeData.x = 0;

					// All three orbs share effect 7 for the arrival visual, so orbs that land
					// close together restart the same effect.
					playerPowerSounds[drainLifeSlot].playSound(3);
					
					//Stuff
					playerPowerEffects[drainLifeSlot].effects[7].activate(playerTransform.position, Quaternion.identity, playerTransform, false, "");
				}
			}
			
			//Return to player 2! 
			if(playerPowerEffects[drainLifeSlot].effects[5].enabled && playerPowerEffects[drainLifeSlot].effects[5].life >= 0){
		
				// This is the same return as orb one, using effect 5 and drainLifeData.y.
				var towardPlayer = (playerTransform.position-playerPowerEffects[drainLifeSlot].effects[5].myTransform.position).normalized;
				playerPowerEffects[drainLifeSlot].effects[5].myTransform.position += (towardPlayer*Time.deltaTime*12);
				
				//Check to see if we've connected with the player
				if(Vector3.Distance(playerPowerEffects[drainLifeSlot].effects[5].myTransform.position,playerTransform.position) <= 3.0f){
					
					playerPowerEffects[drainLifeSlot].effects[5].deactivate();
	
	 				//Unleash!
					healPlayer(drainLifeData.y);
					drainLifeData.y = 0;

					playerPowerSounds[drainLifeSlot].playSound(3);
					
					//Stuff
					playerPowerEffects[drainLifeSlot].effects[7].activate(playerTransform.position, Quaternion.identity, playerTransform, false, "");
				}
			}
			
			//Return to player 3! 
			if(playerPowerEffects[drainLifeSlot].effects[6].enabled && playerPowerEffects[drainLifeSlot].effects[6].life >= 0){
		
				// This is the same return as orb one, using effect 6 and drainLifeData.z.
				var towardPlayer = (playerTransform.position-playerPowerEffects[drainLifeSlot].effects[6].myTransform.position).normalized;
				playerPowerEffects[drainLifeSlot].effects[6].myTransform.position += (towardPlayer*Time.deltaTime*12);
				
				//Check to see if we've connected with the player
				if(Vector3.Distance(playerPowerEffects[drainLifeSlot].effects[6].myTransform.position,playerTransform.position) <= 3.0f){
					
					playerPowerEffects[drainLifeSlot].effects[6].deactivate();
	
	 				//Unleash!
					healPlayer(drainLifeData.z);
					drainLifeData.z = 0;

					playerPowerSounds[drainLifeSlot].playSound(3);
					
					//Stuff
					playerPowerEffects[drainLifeSlot].effects[7].activate(playerTransform.position, Quaternion.identity, playerTransform, false, "");
				}
			}
		}		//END Drain Life
		
		//Harvest
		if(harvestSlot >= 0){
				
			//Return to player! 
			if(playerPowerEffects[harvestSlot].effects[4].enabled && playerPowerEffects[harvestSlot].effects[4].life >= 0.3f){
		
				// Harvest mirrors drain life with harvestData. The orbs return at 14 units per
				// second, and only once their life has reached 0.3.
				var towardPlayer = (playerTransform.position-playerPowerEffects[harvestSlot].effects[4].myTransform.position).normalized;
				playerPowerEffects[harvestSlot].effects[4].myTransform.position += (towardPlayer*Time.deltaTime*14);
				
				//Check to see if we've connected with the player
				if(Vector3.Distance(playerPowerEffects[harvestSlot].effects[4].myTransform.position,playerTransform.position) <= 3.0f){
					
					// On contact the orb is removed and the stored heal is granted and then
					// zeroed, as in the drain life block.
					playerPowerEffects[harvestSlot].effects[4].deactivate();
	
	 				//Unleash!
					healPlayer(harvestData.x);
					harvestData.x = 0;

					playerPowerSounds[harvestSlot].playSound(2);
					
					//Stuff
					playerPowerEffects[harvestSlot].effects[7].activate(playerTransform.position, Quaternion.identity, playerTransform, false, "");
				}
			}
			
			//Return to player 2! 
			if(playerPowerEffects[harvestSlot].effects[5].enabled && playerPowerEffects[harvestSlot].effects[5].life >= 0.3f){
		
				// This is the same return using effect 5 and harvestData.y.
				var towardPlayer = (playerTransform.position-playerPowerEffects[harvestSlot].effects[5].myTransform.position).normalized;
				playerPowerEffects[harvestSlot].effects[5].myTransform.position += (towardPlayer*Time.deltaTime*14);
				
				//Check to see if we've connected with the player
				if(Vector3.Distance(playerPowerEffects[harvestSlot].effects[5].myTransform.position,playerTransform.position) <= 3.0f){
					
					playerPowerEffects[harvestSlot].effects[5].deactivate();
	
	 				//Unleash!
					healPlayer(harvestData.y);
					harvestData.y = 0;

					playerPowerSounds[harvestSlot].playSound(2);
					
					//Stuff
					playerPowerEffects[harvestSlot].effects[7].activate(playerTransform.position, Quaternion.identity, playerTransform, false, "");
				}
			}
			
			//Return to player 3! 
			if(playerPowerEffects[harvestSlot].effects[6].enabled && playerPowerEffects[harvestSlot].effects[6].life >= 0.3f){
		
				// This is the same return using effect 6 and harvestData.z.
				var towardPlayer = (playerTransform.position-playerPowerEffects[harvestSlot].effects[6].myTransform.position).normalized;
				playerPowerEffects[harvestSlot].effects[6].myTransform.position += (towardPlayer*Time.deltaTime*14);
				
				//Check to see if we've connected with the player
				if(Vector3.Distance(playerPowerEffects[harvestSlot].effects[6].myTransform.position,playerTransform.position) <= 3.0f){
					
					playerPowerEffects[harvestSlot].effects[6].deactivate();
	
	 				//Unleash!
					healPlayer(harvestData.z);
					harvestData.z = 0;

					playerPowerSounds[harvestSlot].playSound(2);
					
					//Stuff
					playerPowerEffects[harvestSlot].effects[7].activate(playerTransform.position, Quaternion.identity, playerTransform, false, "");
				}
			}
		}		//END Harvest
		
		//Caltrops
		if(caltropSlot >= 0){
		
			// Entry i of caltropData drives effect i+1. x is the tick countdown and y is the
			// number of ticks left.
			for(var i=0;i<caltropData.Length;i++){
			
				//Check for active caltrops
				if(caltropData[i].y > 0){
				
					caltropData[i].x -= Time.deltaTime;
					
					//Time to check for hits!
					if(caltropData[i].x <= 0){
					
						//Progress cycle
						caltropData[i].y -= 1;
						// Caltrops tick once per second, keeping the overshoot. For example, y = 5
						// gives five ticks over about 5 seconds.
						caltropData[i].x += 1;
					
						//Search for hittable targets
						for(var j=0;j<targetArray.Length;j++){
						
							// Every valid target closer than 9.5 units is hit on each tick. The
							// damage is primary weapon damage times the rank power, plus aura 46.
							if(targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, playerPowerEffects[caltropSlot].effects[i+1].myTransform.position) < 9.5f){
									
								//Get crit status
								var caltropCrit = checkWeaponCrit(DB.primaryWeapon, false);
			
								//Generate damage for single target instant effective attack
								var caltropDamage = weaponDamage(DB.primaryWeapon, true, false) * DB.skills[(int)SkillName.Caltrops].power[DB.skills[(int)SkillName.Caltrops].currentRank];

								//Apply crit bonus
								if(caltropCrit){
									caltropDamage *= DB.meleeCritMultiplier;
								}

								//Apply slow
								targetArray[j].applyAura(46, 0, 0);

								//Apply damage
								targetArray[j].takeDamage(caltropDamage, DamageType.piercing, false, caltropCrit, TextColor.Yellow, TextPosition.middle, null, true, false, true);
							}
						}
					}
				}
			}
		}		//END caltrops
		
		//Blind smoke bomb
		if(smokeSlot >= 0){
		
			//Loop through three smokes
			for(var zi=0;zi<3;zi++){
		
				//Blind player if near?
				if(playerPowerEffects[smokeSlot].effects[zi].enabled && Vector3.Distance(playerTransform.position, playerPowerEffects[smokeSlot].effects[zi].myTransform.position) <= 6.3f){
						
					// The first three smoke effects are checked. The player is given aura 47 on
					// every call while standing within 6.3 units of any enabled one, the same as
					// the AI targets below.
					applyAura(47, 0);
				}
				
				//BLIND AI targets too!
				for(var zii=0;zii<targetArray.Length;zii++){
			
					// Targets get the same aura under the same 6.3 unit test, so overlapping
					// clouds can apply it more than once in a single call.
					if(playerPowerEffects[smokeSlot].effects[zi].enabled && targetArray[zii] && validTarget(targetArray[zii]) && Vector3.Distance(targetArray[zii].myTransform.position, playerPowerEffects[smokeSlot].effects[zi].myTransform.position) <= 6.3f){
						
						targetArray[zii].applyAura(47, 0, 0);
					}
				}
			}
		}		//END Smoke bomb
		
		//Glacial spike
		if(glacialSpikeSlot >= 0 && playerPowerEffects[glacialSpikeSlot].effects[1] && playerPowerEffects[glacialSpikeSlot].effects[1].enabled){
		
			//Check for target and freeze
			if(projectileTarget && Vector3.Distance(projectileTarget.myTransform.position, playerPowerEffects[glacialSpikeSlot].effects[1].myTransform.position) <= 5.0f){

				//Generate damage for direct hit
				var glacialSpikeDamage = ((DB.INT + DB.spellpower) * UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[glacialSpikeSlot]].power2[DB.skills[(int)DB.equippedSkills[glacialSpikeSlot]].currentRank]) + UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[glacialSpikeSlot]].power[DB.skills[(int)DB.equippedSkills[glacialSpikeSlot]].currentRank]))*Random.Range(0.9f,1.1f);
			
				//Spell Crit?
				var glacialSpikeCrit = checkSpellCrit(true);

				//Apply crit bonus
				if(glacialSpikeCrit){
					glacialSpikeDamage *= DB.spellCritMultiplier;
				}
		
				// The directly hit target receives timeStop(2), aura 22, and damage computed from
				// ((INT + spellpower) × power2 + power) × roll, raised by a crit when one is
				// rolled.
				projectileTarget.timeStop(2);
				projectileTarget.applyAura(22, 2.0f, 0);

				//Apply damage
				projectileTarget.takeDamage(glacialSpikeDamage, DamageType.ice, false, glacialSpikeCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);

				// The enabled check was made when the block began, so the knockback loop below
				// still runs in this call using effect 1's position.
				playerPowerEffects[glacialSpikeSlot].effects[1].deactivate();

				//Apply snowfield!
				playerPowerEffects[glacialSpikeSlot].effects[2].activate(projectileTarget.myTransform.position, Quaternion.identity, null, false, "");
				playerPowerSounds[glacialSpikeSlot].playSound(1);

				// Stopping before playing restarts the shake from the beginning even if it is
				// already running.
				cameraShaker.Stop("shake1");
	 			cameraShaker.Play("shake1");
			}

			//Knockback hits targets in area
			for(var i=0;i<targetArray.Length;i++){
			
				//Find target
				if(targetArray[i] && targetArray[i] != projectileTarget && !(targetArray[i].auras[23].auraDuration > 0) && validTarget(targetArray[i]) && Vector3.Distance(targetArray[i].myTransform.position, playerPowerEffects[glacialSpikeSlot].effects[1].myTransform.position) < 5.0f){

					// The knockback loop runs on every call while the spike is enabled, not only
					// on impact. It skips the direct target and any target that already has aura
					// 23.
					var glacialSpikeVictimVector = (targetArray[i].myTransform.position - playerPowerEffects[glacialSpikeSlot].effects[1].myTransform.position).normalized;
					
					//VECTOR!
					targetArray[i].slideVector += glacialSpikeVictimVector*25;
					// Aura 23 marks a knocked target, so the exclusion above lets each target be
					// knocked and damaged once while that aura lasts.
					targetArray[i].applyAura(23, 0, 0);
					
					//Generate damage for area knock
					var glacialSpikeDamage2 = ((DB.INT + DB.spellpower) * UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[glacialSpikeSlot]].power2[DB.skills[(int)DB.equippedSkills[glacialSpikeSlot]].currentRank]) + UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[glacialSpikeSlot]].power[DB.skills[(int)DB.equippedSkills[glacialSpikeSlot]].currentRank]))*Random.Range(0.9f,1.1f);
					// Splash damage is three quarters of a direct hit. For example, a base of 80
					// becomes 60 before the crit check.
					glacialSpikeDamage2 *= 0.75f;
				
					//Spell Crit?
					var glacialSpikeCrit2 = checkSpellCrit(true);

					//Apply crit bonus
					if(glacialSpikeCrit2){
						glacialSpikeDamage2 *= DB.spellCritMultiplier;
					}
		
					//Apply damage
					targetArray[i].takeDamage(glacialSpikeDamage2, DamageType.ice, false, glacialSpikeCrit2, TextColor.Yellow, TextPosition.middle, null, true, true, true);

					playerPowerSounds[glacialSpikeSlot].playSound(3);
				}
			}			
		}		//END Glacial Spike
		
		//Calamity
		if(calamitySlot >= 0 && playerPowerEffects[calamitySlot].effects[1] && playerPowerEffects[calamitySlot].effects[1].enabled){
		
			//Check for target
			if(projectileTarget && Vector3.Distance(projectileTarget.myTransform.position, playerPowerEffects[calamitySlot].effects[1].myTransform.position) <= 5.0f){

				//Generate damage for direct hit
				var calamityDamage = ((DB.INT + DB.spellpower) * UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[calamitySlot]].power2[DB.skills[(int)DB.equippedSkills[calamitySlot]].currentRank]) + UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[calamitySlot]].power[DB.skills[(int)DB.equippedSkills[calamitySlot]].currentRank])) * Random.Range(0.9f,1.1f);
			
				//Spell Crit?
				var calamityCrit = checkSpellCrit(true);

				//Apply crit bonus
				if(calamityCrit){
					calamityDamage *= DB.spellCritMultiplier;
				}

				//Get vector
				var calamityVector = (projectileTarget.myTransform.position - playerPowerEffects[calamitySlot].effects[1].myTransform.position).normalized;
					
				//VECTOR!
				projectileTarget.slideVector += calamityVector * 25;
				
				//Apply damage
				projectileTarget.takeDamage(calamityDamage, DamageType.unholy, false, calamityCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);

				// The projectile is removed only after the target has been pushed 25 units away
				// from the projectile and damaged.
				playerPowerEffects[calamitySlot].effects[1].deactivate();

				//Apply waveform
				playerPowerEffects[calamitySlot].effects[2].activate(projectileTarget.myTransform.position, Quaternion.identity, null, false, "");
				// effect 2 is placed at the target and followed by sound 2 and a restarted camera
				// shake, matching the glacial spike impact.
				playerPowerSounds[calamitySlot].playSound(2);
				cameraShaker.Stop("shake1");
	 			cameraShaker.Play("shake1");
			}
		}		//END Calamity
		
		//Ki Shot
		if(kiShotSlot >= 0 && playerPowerEffects[kiShotSlot].effects[0] && playerPowerEffects[kiShotSlot].effects[0].enabled){
		
			//Check for target and damage!
			if(projectileTarget && Vector3.Distance(projectileTarget.myTransform.position, playerPowerEffects[kiShotSlot].effects[0].myTransform.position) <= 5.0f){

				//Generate damage for single target instant effective attack
				var kiShotDamage = UnityBuiltins.parseFloat(DB.skills[(int)SkillName.KiShot].power[DB.skills[(int)SkillName.KiShot].currentRank])*weaponDamage(DB.primaryWeapon, true, true);
			
				//Check for crit
				var kiShotCrit = checkWeaponCrit(DB.primaryWeapon, true);

				//Apply crit bonus
				if(kiShotCrit){
					// The damage is rank power × primary weapon damage, raised by the melee crit
					// multiplier when a crit is rolled.
					kiShotDamage *= DB.meleeCritMultiplier;
				}
							
				//Apply damage
				projectileTarget.takeDamage(kiShotDamage, DamageType.bleed, false, kiShotCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);

				//Ki Impact 1
				playerPowerEffects[kiShotSlot].effects[4].activate(projectileTarget.myTransform.position, playerPowerEffects[kiShotSlot].effects[0].myTransform.rotation, null, false, "");
				
				//Deactivate projectile
				playerPowerEffects[kiShotSlot].effects[0].deactivate();
				
				//Ki Impact 2
				playerPowerEffects[kiShotSlot].effects[1].activate(projectileTarget.myTransform.position + new Vector3(0,0.5f*projectileTarget.myHeight,0), Quaternion.identity, null, false, "");

				// The first impact effect copies the projectile's rotation, so it is activated
				// before the projectile is deactivated. The second impact sits at half the
				// target's height.
				playerPowerSounds[kiShotSlot].playSound(2);
				cameraShaker.Stop("shake1");
	 			cameraShaker.Play("shake1");
			}
		}		//END KI SHOT
		
		//Shuriken
		if(shurikenSlot >= 0){

			// There are four shurikens, effects 2 to 5. Each is paired with shurikenTarget[i] and
			// hits when within 6 units of that target. The blood effects are 7 to 10.
			for(var i=0;i<4;i++){
			
				//ACTIVE
				if(playerPowerEffects[shurikenSlot].effects[i+2] && playerPowerEffects[shurikenSlot].effects[i+2].enabled && shurikenTarget[i] && Vector3.Distance(shurikenTarget[i].myTransform.position, playerPowerEffects[shurikenSlot].effects[i+2].myTransform.position) <= 6.0f){

					//Generate damage for single target instant effective attack
					var shurikenDamage = UnityBuiltins.parseFloat(DB.skills[(int)SkillName.Shuriken].power[DB.skills[(int)SkillName.Shuriken].currentRank])*weaponDamage(DB.primaryWeapon, true, true);
			
					//Check for crit
					var shurikenCrit = checkWeaponCrit(-2, true);

					//Apply crit bonus
					if(shurikenCrit){
						// The crit check passes -2 rather than a weapon slot, as the bear trap
						// does.
						shurikenDamage *= DB.meleeCritMultiplier;
					}
							
					//Apply damage
					shurikenTarget[i].takeDamage(shurikenDamage, DamageType.piercing, false, shurikenCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);
						
					//Deactivate shuriken
					playerPowerEffects[shurikenSlot].effects[i+2].deactivate();

					//Blood squirt
					playerPowerEffects[shurikenSlot].effects[i+7].activate(shurikenTarget[i].myTransform.position + new Vector3(Random.Range(-shurikenTarget[i].myWidth*0.25f,shurikenTarget[i].myWidth*0.25f), Random.Range(shurikenTarget[i].myHeight*0.3f,shurikenTarget[i].myHeight*0.7f), 0), Quaternion.identity, null, false, "");

					// The blood effect is offset randomly within ±25% of the target's width and
					// 30–70% of its height, so repeated hits do not stack at one point.
					playerPowerSounds[shurikenSlot].playSound(3);
				}
			}
		}		//END Shuriken
		
		//Incendiary
		if(incendiarySlot >= 0){
		
			// When the bomb comes within 6.5 units of projectileTarget, every valid target within
			// 10 units of that target is hit, including the target itself.
			if(playerPowerEffects[incendiarySlot].effects[0] && playerPowerEffects[incendiarySlot].effects[0].enabled && projectileTarget && Vector3.Distance(projectileTarget.myTransform.position, playerPowerEffects[incendiarySlot].effects[0].myTransform.position) <= 6.5f){
		
				//Hit all neaby targets!
				for(var j=0;j<targetArray.Length;j++){
								
					if(targetArray[j] && validTarget(targetArray[j]) && Vector3.Distance(targetArray[j].myTransform.position, projectileTarget.myTransform.position) < 10.0f){
					
						//Get crit status
						var incendiaryCrit = checkWeaponCrit(DB.offhand, true);
			
						//Generate damage for single target instant effective attack
						var incendiaryDamage = UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[incendiarySlot]].power2[DB.skills[(int)DB.equippedSkills[incendiarySlot]].currentRank]) * weaponDamage(DB.offhand, true, false) * UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[incendiarySlot]].power[DB.skills[(int)DB.equippedSkills[incendiarySlot]].currentRank]);

						//Apply crit bonus
						if(incendiaryCrit){
							// The impact damage is power2 × offhand weapon damage × power, so both
							// rank values scale it.
							incendiaryDamage *= DB.meleeCritMultiplier;
						}

						//Apply damage
						targetArray[j].takeDamage(incendiaryDamage, DamageType.fire, false, incendiaryCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);
					}
				}				

				//Deactivate projectile
				playerPowerEffects[incendiarySlot].effects[0].deactivate();

				//Blast!
				playerPowerEffects[incendiarySlot].effects[1].activate(projectileTarget.myTransform.position, Quaternion.identity, null, false, "");

				//Start burning
				playerPowerEffects[incendiarySlot].effects[nextIncendiaryZone+2].activate(projectileTarget.myTransform.position, Quaternion.identity, null, false, "");
				// A burning zone starts with a 0.5 second tick countdown and 15 ticks, which lasts
				// about 7.5 seconds.
				incendiaryData[nextIncendiaryZone].x = 0.5f;
				incendiaryData[nextIncendiaryZone].y = 15;
				
				// The boost flag copies whether this object's own aura 53 is active at the moment
				// of impact. Later ticks use it to force crits even after that aura ends.
				if(auras[53].auraDuration > 0){
				
					incendiaryData[nextIncendiaryZone].z = 1;
				}
				
				else{
				
					incendiaryData[nextIncendiaryZone].z = 0;
				}
				
				//Next slot!
				nextIncendiaryZone++;
				// nextIncendiaryZone cycles through 0, 1 and 2, which map to effects 2, 3 and 4. A
				// fourth bomb reuses the oldest zone and restarts its 15 ticks.
				if(nextIncendiaryZone == 3){
					
					nextIncendiaryZone = 0;
				}

				playerPowerSounds[incendiarySlot].playSound(1);

				//Start flame
				if(burnLoop.volume != 1*DB.masterVolume*0.45f*DB.SFXVolume){
				
					burnLoop.volume = 1*DB.masterVolume*0.45f*DB.SFXVolume;
				}
				
				// The sound is started only if it is not already playing, so repeated impacts do
				// not restart it.
				if(!burnLoop.isPlaying){
				
					burnLoop.Play();
				}
						
				cameraShaker.Stop("shake1");
	 			cameraShaker.Play("shake1");
			}
			
			//Do FIRE DAMAGE to zones
			var sayonara = true;
			
			// sayonara stays true only if no zone has ticks left. Zone bi burns at effect bi+2 and
			// hits every valid target within 10 units every 0.5 seconds.
			for(var bi=0;bi<incendiaryData.Length;bi++){
			
				//Check for active incendiary
				if(incendiaryData[bi].y > 0){
				
					sayonara = false;
					incendiaryData[bi].x -= Time.deltaTime;
					
					//Time to check for hits!
					if(incendiaryData[bi].x <= 0){
					
						//Progress cycle
						incendiaryData[bi].y -= 1;
						incendiaryData[bi].x += 0.5f;
					
						//Search for hittable targets
						for(var bii=0;bii<targetArray.Length;bii++){
						
							if(targetArray[bii] && validTarget(targetArray[bii]) && Vector3.Distance(targetArray[bii].myTransform.position, playerPowerEffects[incendiarySlot].effects[bi+2].myTransform.position) < 10.0f){
									
								//Get crit status
								var incendiaryCrit2 = checkWeaponCrit(DB.offhand, false);
			
								//Generate damage for single target instant effective attack
								var incendiaryDamage2 = weaponDamage(DB.offhand, true, false)*UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[incendiarySlot]].power[DB.skills[(int)DB.equippedSkills[incendiarySlot]].currentRank]);

								//Check for manual damage min
								if(incendiaryDamage2 < 1){
						
									// The floor of 1 is applied before the boost and crit
									// multipliers. A base of 0.4 therefore becomes 1 and can still
									// be multiplied after that.
									incendiaryDamage2 = 1;
								}			
								
								//Check for crit
								if(incendiaryData[bi].z == 1){
								
									incendiaryCrit2 = true;
									// This boost uses DB.auras[53].auraPower at the time of each
									// tick, not the value when the zone was started.
									incendiaryDamage2 *= 1 + DB.auras[53].auraPower;
								}

								//Apply crit bonus
								if(incendiaryCrit2){
									incendiaryDamage2 *= DB.meleeCritMultiplier;
								}

								//Apply damage
								targetArray[bii].takeDamage(incendiaryDamage2, DamageType.fire, false, incendiaryCrit2, TextColor.Yellow, TextPosition.middle, null, true, false, true);
							}
						}
					}
				}
			}
			
			//Stop burning?
			if(sayonara && burnLoop.volume > 0){
			
					// The loop fades at 0.6 × master × SFX per second. Starting from 0.45 × master
					// × SFX, it reaches zero in about 0.75 seconds.
					burnLoop.volume -= Time.deltaTime*DB.masterVolume*DB.SFXVolume* 0.6f;
				
				if(burnLoop.volume <= 0){
				
					// Clamping to 0 before stopping keeps the next impact's volume comparison
					// working from a known value.
					burnLoop.volume = 0;
					burnLoop.Stop();
				}
			}
		}		//END Incendiary
		
		//VileBolt
		if(vileBoltSlot >= 0){
		
			// The bolt hits when it is within 6.5 units of projectileTarget. The poison aura's
			// value uses the same expression as the hit's base damage, before any crit.
			if(playerPowerEffects[vileBoltSlot].effects[0] && playerPowerEffects[vileBoltSlot].effects[0].enabled && projectileTarget && Vector3.Distance(projectileTarget.myTransform.position, playerPowerEffects[vileBoltSlot].effects[0].myTransform.position) <= 6.5f){

				//Get crit status
				var vileBoltCrit = checkWeaponCrit(DB.offhand, true);
			
				//Generate damage for single target instant effective attack
				var vileBoltDamage = weaponDamage(DB.offhand, true, false)*UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[vileBoltSlot]].power[DB.skills[(int)DB.equippedSkills[vileBoltSlot]].currentRank]);

				//Apply crit bonus
				if(vileBoltCrit){
					vileBoltDamage *= DB.meleeCritMultiplier;
				}

				//Apply damage
				projectileTarget.takeDamage(vileBoltDamage, DamageType.poison, false, vileBoltCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);

				//Apply vileBolt
				projectileTarget.applyAura(34, weaponDamage(DB.offhand, true, false)*UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[vileBoltSlot]].power[DB.skills[(int)DB.equippedSkills[vileBoltSlot]].currentRank]), 0);

				//Deactivate projectile
				playerPowerEffects[vileBoltSlot].effects[0].deactivate();

				//Poison cloud!
				playerPowerEffects[vileBoltSlot].effects[2].activate(projectileTarget.myTransform.position, Quaternion.identity, null, false, "");

				// The projectile is removed and a poison cloud appears at the target, so this
				// block runs once per bolt.
				playerPowerSounds[vileBoltSlot].playSound(2);
			}
					
		}		//END vileBolt
		
		//Tranq
		if(tranqSlot >= 0){
		
			// The dart deals a quarter of primary weapon damage and puts the target to sleep for
			// the rank power value.
			if(playerPowerEffects[tranqSlot].effects[0] && playerPowerEffects[tranqSlot].effects[0].enabled && projectileTarget && Vector3.Distance(projectileTarget.myTransform.position, playerPowerEffects[tranqSlot].effects[0].myTransform.position) <= 6.5f){
		
				//Get crit status
				var tranqCrit = checkWeaponCrit(DB.primaryWeapon, true);
			
				//Generate damage for single target instant effective attack
				var tranqDamage = weaponDamage(DB.primaryWeapon, true, false)*0.25f;

				//Apply crit bonus
				if(tranqCrit){
					tranqDamage *= DB.meleeCritMultiplier;
				}
		
				//Apply damage
				projectileTarget.takeDamage(tranqDamage, DamageType.poison, false, tranqCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);

				//Sleep!
				projectileTarget.sleep(DB.skills[(int)SkillName.TranqDart].power[DB.skills[(int)SkillName.TranqDart].currentRank]);

				//Deactivate projectile
				playerPowerEffects[tranqSlot].effects[0].deactivate();

				//Impact!
				playerPowerEffects[tranqSlot].effects[5].activate(projectileTarget.myTransform.position, Quaternion.identity, null, false, "");

				//Check if existing sleep target
				var tranqCheck = false;
		
				// Effects 1 to 3 are the dart's debuff markers. A target that already has a marker
				// does not get a second one.
				for(var i=1;i<4;i++){
						
					if(playerPowerEffects[tranqSlot].effects[i].myTarget == projectileTarget){

						tranqCheck = true;
					}
				}
			
				//Activate debuff effect
				if(!tranqCheck){

					//Impact!
					playerPowerEffects[tranqSlot].effects[nextTranqEffect].activate(projectileTarget.myTransform.position + new Vector3(0,0.5f*projectileTarget.myHeight,0), Quaternion.identity, projectileTarget.myTransform, false, "");
					// The marker is parented to the target and records it in myTarget, which is
					// what the check above compares against.
					playerPowerEffects[tranqSlot].effects[nextTranqEffect].myTarget = projectileTarget;
					nextTranqEffect+=1;
						
					// nextTranqEffect cycles through 1, 2 and 3. A fourth sleeping target takes
					// over the oldest marker.
					if(nextTranqEffect >= 4){
						
						nextTranqEffect = 1;
					}
				}
		
				playerPowerSounds[tranqSlot].playSound(0);
				playerPowerSounds[tranqSlot].playSound(2);
			}
					
		}		//END tranq
		
		//Poisoned Knife
		if(poisonedKnifeSlot >= 0){
		
			// The knife hits within 4.5 units. It calls weaponDamage with different flags for the
			// hit (false, true) and for the poison aura's value (true, false), scaled by power and
			// power2 respectively.
			if(playerPowerEffects[poisonedKnifeSlot].effects[0] && playerPowerEffects[poisonedKnifeSlot].effects[0].enabled && projectileTarget && Vector3.Distance(projectileTarget.myTransform.position, playerPowerEffects[poisonedKnifeSlot].effects[0].myTransform.position) <= 4.5f){
		
				//Get crit status
				var poisonedKnifeCrit = checkWeaponCrit(DB.primaryWeapon, true);
			
				//Generate damage for single target instant effective attack
				var poisonedKnifeDamage = weaponDamage(DB.primaryWeapon, false, true)*UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[poisonedKnifeSlot]].power[DB.skills[(int)DB.equippedSkills[poisonedKnifeSlot]].currentRank]);

				//Apply crit bonus
				if(poisonedKnifeCrit){
					poisonedKnifeDamage *= DB.meleeCritMultiplier;
				}

				//Apply damage
				projectileTarget.takeDamage(poisonedKnifeDamage, DamageType.poison, false, poisonedKnifeCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);
							
				//Apply Poison
				projectileTarget.applyAura(37, weaponDamage(DB.primaryWeapon, true, false)*UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[poisonedKnifeSlot]].power2[DB.skills[(int)DB.equippedSkills[poisonedKnifeSlot]].currentRank]), 0);
							
				//Deactivate knife
				playerPowerEffects[poisonedKnifeSlot].effects[0].deactivate();

				//Stab!
				playerPowerEffects[poisonedKnifeSlot].effects[1].activate(projectileTarget.myTransform.position, Quaternion.identity, null, false, "");

				// Sounds 0 and 2 both play on impact, along with the stab effect and a restarted
				// camera shake.
				playerPowerSounds[poisonedKnifeSlot].playSound(0);
				playerPowerSounds[poisonedKnifeSlot].playSound(2);
				cameraShaker.Stop("shake1");
	 			cameraShaker.Play("shake1");
			}
		}		//END POISONED KNIFE
		
		//Paralytic Knife
		if(paralyticKnifeSlot >= 0){
		
			// This is the same hit as the poisoned knife, but in place of poison it applies aura
			// 24 for the rank's power2 value.
			if(playerPowerEffects[paralyticKnifeSlot].effects[0] && playerPowerEffects[paralyticKnifeSlot].effects[0].enabled && projectileTarget && Vector3.Distance(projectileTarget.myTransform.position, playerPowerEffects[paralyticKnifeSlot].effects[0].myTransform.position) <= 4.5f){
		
				//Get crit status
				var paralyticKnifeCrit = checkWeaponCrit(DB.primaryWeapon, true);
			
				//Generate damage for single target instant effective attack
				var paralyticKnifeDamage = weaponDamage(DB.primaryWeapon, false, true)*UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[paralyticKnifeSlot]].power[DB.skills[(int)DB.equippedSkills[paralyticKnifeSlot]].currentRank]);

				//Apply crit bonus
				if(paralyticKnifeCrit){
					paralyticKnifeDamage *= DB.meleeCritMultiplier;
				}
							
				//Apply damage
				projectileTarget.takeDamage(paralyticKnifeDamage, DamageType.poison, false, paralyticKnifeCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);
							
				//Stun!
				projectileTarget.applyAura(24, UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[paralyticKnifeSlot]].power2[DB.skills[(int)DB.equippedSkills[paralyticKnifeSlot]].currentRank]), 0);
						
				//Deactivate knife
				playerPowerEffects[paralyticKnifeSlot].effects[0].deactivate();

				//Stab!
				playerPowerEffects[paralyticKnifeSlot].effects[1].activate(projectileTarget.myTransform.position, Quaternion.identity, null, false, "");

				// The impact feedback matches the poisoned knife block.
				playerPowerSounds[paralyticKnifeSlot].playSound(0);
				playerPowerSounds[paralyticKnifeSlot].playSound(2);
				cameraShaker.Stop("shake1");
	 			cameraShaker.Play("shake1");
			}
		}		//END PARALYTIC KNIFE
		
		//Apollo Spear
		if(apolloSlot >= 0){
		
			// The spear tests against playerTarget rather than projectileTarget. No damage is
			// dealt in this block; it only removes the spear and sets specialTimer and
			// currentSpecialState.
			if(playerPowerEffects[apolloSlot].effects[0] && playerPowerEffects[apolloSlot].effects[0].enabled && playerTarget && Vector3.Distance(playerTarget.myTransform.position, playerPowerEffects[apolloSlot].effects[0].myTransform.position) <= 6.5f){
		
				playerPowerEffects[apolloSlot].effects[0].deactivate();
				
				//Inflict HORRIFIC INJURIES! XD
				specialTimer = 10;
				currentSpecialState = 19;
			}
		}		//END APOLLO SPEAR
		
		//Aimed Shot!
		if(aimedShotSlot >= 0){
	
			if(playerPowerEffects[aimedShotSlot].effects[0] && playerPowerEffects[aimedShotSlot].effects[0].enabled && projectileTarget && Vector3.Distance(projectileTarget.myTransform.position, playerPowerEffects[aimedShotSlot].effects[0].myTransform.position) <= 6.5f){

				
				//Get crit status
				var aimedShotCrit = checkWeaponCrit(DB.offhand, true);
				var aimedShotType = checkWeaponDamageType(DB.offhand);
					
				//Recalc distance
				var d = Vector3.Distance(playerTransform.position, projectileTarget.myTransform.position);
				// The player-to-target distance is capped at 30. For example, power 1.0, power2
				// 0.05 and a distance of 40 clamp to 30, giving AP = 1.0 + 1.5 = 2.5, which
				// multiplies offhand weapon damage.
				d = Mathf.Clamp(d, 0, 30);

				//AP = BASE + (DIST * SCALAR)
				var aimedShotAP = (UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[aimedShotSlot]].power[DB.skills[(int)DB.equippedSkills[aimedShotSlot]].currentRank]) + (d * UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[aimedShotSlot]].power2[DB.skills[(int)DB.equippedSkills[aimedShotSlot]].currentRank])));
					
				//Generate damage for AP instant effective attack
				//WEAPON_DAMAGE * AP
				var aimedShotDamage = weaponDamage(DB.offhand, false, false)*aimedShotAP;

				//Apply crit bonus
				if(aimedShotCrit){
					// The offhand weapon's own damage type is passed to takeDamage, so the shot's
					// element follows the equipped weapon.
					aimedShotDamage *= DB.meleeCritMultiplier;
				}

				//Apply damage
				projectileTarget.takeDamage(aimedShotDamage, aimedShotType, false, aimedShotCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);

				//VECTOR!
				var aimedShotVictimVector = (projectileTarget.myTransform.position - playerTransform.position).normalized;
				// The target is pushed 40 units away from the player rather than from the
				// projectile.
				projectileTarget.slideVector += aimedShotVictimVector*40;

				//Deactivate Aimed Shot projectile
				playerPowerEffects[aimedShotSlot].effects[0].deactivate();

				//Aimed Shot Effect
				playerPowerEffects[aimedShotSlot].effects[3].activate(projectileTarget.myTransform.position, Quaternion.identity, null, false, "");

				// playExclusiveSound is used here, unlike the other impacts, which call playSound.
				playerPowerSounds[aimedShotSlot].playExclusiveSound(2);
				cameraShaker.Stop("shake1");
	 			cameraShaker.Play("shake1");
			}
		}		//END AIMED SHOT
		
		//Marrage of PAIN
		if(barrageSlot >= 0){
	
			// Victim i is paired with projectile effect i and impact effect i+5, and is hit within
			// 6.5 units. The damage is offhand weapon damage × rank power, with knockback of 30
			// units away from the player.
			for(var i=0;i<barrageVictims.Length;i++){
	
			if(barrageVictims[i] && playerPowerEffects[barrageSlot].effects[i] && playerPowerEffects[barrageSlot].effects[i].enabled && Vector3.Distance(barrageVictims[i].myTransform.position, playerPowerEffects[barrageSlot].effects[i].myTransform.position) <= 6.5f){
				
				//Get crit status
				var barrageCrit = checkWeaponCrit(DB.offhand, true);
				var barrageType = checkWeaponDamageType(DB.offhand);

				//AP = WEAPON_DAMAGE * BASE
				var barrageAP = (weaponDamage(DB.offhand, false, false)*UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[barrageSlot]].power[DB.skills[(int)DB.equippedSkills[barrageSlot]].currentRank]));
					
				//Generate damage for AP instant effective attack
				var barrageDamage = barrageAP;

				//Apply crit bonus
				if(barrageCrit){
					barrageDamage *= DB.meleeCritMultiplier;
				}

				//Apply damage
				barrageVictims[i].takeDamage(barrageDamage, barrageType, false, barrageCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);

				//VECTOR!
				var barrageVictimVector = (barrageVictims[i].myTransform.position - playerTransform.position).normalized;
				barrageVictims[i].slideVector += barrageVictimVector*30;

				//Deactivate barrage projectile
				playerPowerEffects[barrageSlot].effects[i].deactivate();

				//Barrage Effect
				playerPowerEffects[barrageSlot].effects[i+5].activate(barrageVictims[i].myTransform.position, Quaternion.identity, null, false, "");

				// Each projectile that lands plays sound 5 on its own, so several landing in one
				// call play it several times.
				playerPowerSounds[barrageSlot].playSound(5);
			}
		}

		}		//END MAN-HOG PAIN BARRAGE OF DEATH
		
		//Victory hogs blood
		if(victorySlot >= 0){
		
			// While effect 0 is enabled, the player's distance to it is checked every 0.15
			// seconds. Within 21 units aura 26 is applied if it is inactive; farther away it is
			// cleared.
			if(playerPowerEffects[victorySlot].effects[0] && playerPowerEffects[victorySlot].effects[0].enabled){
	
				//Activate if close
				victoryActive = true;
				victoryPulse -= Time.deltaTime;

				if(victoryPulse <= 0){

					// Adding 0.15 keeps the overshoot, as the other tick timers do.
					victoryPulse += 0.15f;
					
					//VOIDBLOOD ACTIVATE!
					if(Vector3.Distance(playerTransform.position, playerPowerEffects[victorySlot].effects[0].myTransform.position) <= 21){

						if(auras[26].auraDuration <= 0){

							// Applying the aura only when its duration has run out stops each
							// pulse from refreshing it.
							applyAura(26, 0);
						}
					}

					else{

						if(auras[26].auraDuration > 0){
						
							// Both duration and stacks are zeroed, so stepping back inside applies
							// the aura fresh.
							auras[26].auraDuration = 0;
							auras[26].auraStacks = 0;
						}
					}
				}
			
			}
			
			else if(victoryActive){
			
				// Once the effect ends, the aura is cleared and the pulse reset. victoryActive is
				// not set to false in this method, so this branch repeats on every later call.
				victoryPulse = 0;
				auras[26].auraDuration = 0;
				auras[26].auraStacks = 0;
			}
		}		//END Victory hogs blood
	}
}
