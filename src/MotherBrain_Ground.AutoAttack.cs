using UnityEngine;

public partial class MotherBrain_Ground : MonoBehaviour {

		public virtual void AutoAttack (){
				// A new attack starts only when no attack is running and the swing timer is
				// exactly zero; the timer is reset to zero only when an attack sequence finishes
				// or is cancelled, so the idle counting below delays the next swing until
				// something else zeroes it.
				if(currentAttack == -1 && swingTimer == 0){ 
					swingTimer = 0; 
					
						// Bow shots are chosen only when the target is beyond melee reach (7.4
						// plus its extension); damage and hit sounds further down use a looser 8.1
						// reach, so a target between the two distances is meleed and still gets
						// hit.
						if(Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) > 7.4f+playerTarget.meleeRangeExtension && DB.offhand != -1 && DB.items[DB.offhand].itemType == ItemType.bow){ 
								currentAttack = 0;
								if(showMainhand){ altRunCycle(false); showMainhand = false; }
						} else if(DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.staff){
								currentAttack = 0;
						} else { 
								if(!showMainhand){ altRunCycle(true); showMainhand = true; }
								showArrow = false;
								var lastCount = -1;
								var count = -1;
								for(var i=0; i<playerAttacks.Length; i++){
									if(playerAttacks[i].hitCount != 99){ //if the attack is available to the player
										if(playerAttacks[i].hitCount > 0 && lastCount == -1){ lastCount = i; }
										if(playerAttacks[i].hitCount > 0){ count = i; }
										// Setting i to the array length ends the loop, so any
										// attacks after this entry are never candidates.
										if(playerAttacks[i].hitCount == 0){ i = playerAttacks.Length; } //if the attack is not of the type necessary for the primary weapon, break out of the loop
									}
								}
								// Picks uniformly among the run of available attacks with hitCount
								// > 0 that starts at the first such entry; the loop stops at the
								// first available entry with hitCount 0. With entries 2..4
								// qualifying, Random.Range(2, 5) yields 2, 3 or 4. If none
								// qualify, lastCount and count stay -1 and currentAttack becomes
								// -1, so the playerAttacks lookups below would index -1.
								currentAttack = Random.Range(lastCount, count+1);
						}
						playerAnimation.Stop(playerAttacks[currentAttack].animationName); //stop this attack so it can restart
						activeAttackAnimation = playerAttacks[currentAttack].animationName;
						playerAnimation.CrossFade(activeAttackAnimation, 0.2f);
						
						//display attack effect
						if(playerAttacks[currentAttack].effect){ 
							playerAttacks[currentAttack].effect.activate(playerTransform.position, playerTransform.rotation, playerTransform, true, "");
							var overrideColor = new Color(0.25f,0.25f,0.25f);
							if(auras[39].auraStacks > 0){ overrideColor = new Color(0.238f,0.453f,0.101f); }
							else if(auras[40].auraStacks > 0){ overrideColor = new Color(0.402f,0.225f,0); }
							else if(auras[41].auraStacks > 0){ overrideColor = new Color(0.176f,0.234f,0.676f); }
							else if(auras[42].auraStacks > 0){ overrideColor = new Color(0.2265625f,0.37890625f,0.55078125f); }
							for(var i=0; i<playerAttacks[currentAttack].effect.myGeo.Length; i++){ playerAttacks[currentAttack].effect.myGeo[i].rend.material.color = overrideColor; }
						}
				} else if(currentAttack != -1){
					// The speed rune replaces the stat bonus rather than stacking with it: 1.75x
					// regardless of DB.attackSpeed, versus e.g. 1.3x when attackSpeed is 0.3.
					if(auras[30].auraDuration > 0){ swingTimer += Time.deltaTime*1.75f; } //SPEED RUNE: 1.75x
					else { swingTimer += Time.deltaTime*(1f+DB.attackSpeed); }
					// Only one event fires per frame even if the timer has passed several event
					// times, so a long frame delays later events by a frame each instead of
					// skipping them.
					if(currentAttackState < playerAttacks[currentAttack].events.Length && swingTimer >= playerAttacks[currentAttack].events[currentAttackState].eventTime){ //if the attack has at least 1 more event to trigger and the timer has finished, trigger the next event
						if(playerAttacks[currentAttack].events[currentAttackState].projectile){ //EVENT TYPE : CREATE PROJECTILE
							autoAttackProjectile.myTransform.position = playerTransform.position;
							autoAttackProjectile.myTransform.rotation = Quaternion.LookRotation(playerTransform.forward);
							var projectilePosition = autoAttackProjectile.myTransform.position;
							projectilePosition.y += 3.3f;
							autoAttackProjectile.myTransform.position = projectilePosition;
							autoAttackProjectile.myTransform.position += autoAttackProjectile.myTransform.right*0.6f;
							autoAttackProjectile.inUse = true;
							if(autoAttackProjectile.myAnimation){ autoAttackProjectile.myAnimation.Stop(); autoAttackProjectile.myAnimation.Play(); }
							if(autoAttackProjectile.myParticle){ autoAttackProjectile.myParticle.Play(); }
							if(playerTarget){ autoAttackProjectileTarget = playerTarget; }
						}
						
						if(playerAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.empty){ //EVENT TYPE : NO SOUND
						} else if(playerAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.swoosh){ //SWOOSH SOUNDS
							if(Random.Range(0,2) == 0){ PlaySound(globalAudioClips[0], 0.5f, Random.Range(0.7f,1.2f)); }
							else { PlaySound(globalAudioClips[5], 0.5f, Random.Range(0.7f,1.2f)); }
						} else if(playerAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.slash){ //SLASH/HIT SOUNDS
								if(Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) <= 8.1f+playerTarget.meleeRangeExtension){
									int weaponSlot;
									if(!playerAttacks[currentAttack].events[currentAttackState].offhand){ weaponSlot = DB.primaryWeapon; }
									else { weaponSlot = DB.offhand; }
									// Two-handed weapons play the clash sound in addition to the
									// regular hit sound chosen below, not instead of it.
									if(weaponSlot != -1 && DB.items[weaponSlot].itemType == ItemType.sword2 || weaponSlot != -1 && DB.items[weaponSlot].itemType == ItemType.axe2 || weaponSlot != -1 && DB.items[weaponSlot].itemType == ItemType.mace2){ //use the powerful clash sound for two-handed swords and axes
										PlaySound(globalAudioClips[20], 1, Random.Range(0.8f,1.2f));
									}
									if(weaponSlot == -1 || weaponSlot != -1 && DB.items[weaponSlot].itemType == ItemType.mace || weaponSlot != -1 && DB.items[weaponSlot].itemType == ItemType.mace2 || weaponSlot != -1 && DB.items[weaponSlot].itemType == ItemType.fist){
										// Blunt and unarmed hits use clips 6 to 10; the integer
										// Random.Range excludes its upper bound of 11.
										PlaySound(globalAudioClips[Random.Range(6,11)], 1, Random.Range(0.8f,1.2f));
									} else { 
										// Random.Range(1,6) gives 1 to 5; 5 is remapped to clip
										// 21, so the slash clips are 1 to 4 and 21, each with
										// equal weight.
										var ran = Random.Range(1,6); if(ran == 5){ ran = 21; } //having five is a significantly higher chance as currently listed
										PlaySound(globalAudioClips[ran], 1, Random.Range(0.8f,1.2f));
									}
									if(auras[39].auraStacks > 0 && envenomSlot > -1){
										playerPowerSounds[envenomSlot].playSound(2);
									}
									if(auras[40].auraStacks > 0 && flameWeaponSlot > -1){
										playerPowerSounds[flameWeaponSlot].playSound(1);
									}
									if(auras[41].auraStacks > 0 && arcticWeaponSlot > -1){
										playerPowerSounds[arcticWeaponSlot].playSound(1);
									}
									if(auras[42].auraStacks > 0 && thunderingWeaponSlot > -1){
										playerPowerSounds[thunderingWeaponSlot].playSound(1);
									}
								}
						} else if(playerAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.showArrow){ //SHOW ARROW
							showArrow = true;  
						} else if(playerAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.drawArrow){ //BOW-PULL SOUND
							PlaySound(globalAudioClips[16], 1, Random.Range(0.95f,1.05f)); 
						} else if(playerAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.fireArrow){ //BOW-FIRE SOUND
							PlaySound(globalAudioClips[17], 1, Random.Range(0.8f,1.2f)); 
						} else if(playerAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.staffCast){ //STAFF SOUND
							if(staffSoundMachine){ staffSoundMachine.playSound(0); }
							if(staffCharge){ staffCharge.activate(playerTransform.position + playerTransform.forward*3.4f + new Vector3(0,2.9f,0), Quaternion.identity, null, false, ""); }
						} 
						
						if(playerAttacks[currentAttack].events[currentAttackState].dealDamage != DamageType.empty && Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) <= 8.1f+playerTarget.meleeRangeExtension){ //EVENT TYPE: DAMAGE TARGET
								if(auras[12].auraDuration > 0){ //SEAL OF WRATH: always critical
									StartCoroutine(applyWrathOfGod(currentAttack, currentAttackState));
								} else if(DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.sword2 || DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.axe2 || DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.mace2){ //PRIMARY WEAPON IS TWO-HANDED: HIT ALL TARGETS INFRONT OF THE PLAYER IN A CONE (MULTIPLE HITS AVOIDING COLLIDER COLLISION BEING BROKEN BY MELEE COLLIDER DEACTIVATION;
									for(var i=0; i<targetArray.Length; i++){ if(targetArray[i]){
										var dType = checkWeaponDamageType(DB.primaryWeapon);
										var crit = checkWeaponCrit(DB.primaryWeapon, false);
										var angle = Vector3.Angle(targetArray[i].myTransform.position - playerTransform.position, playerTransform.forward);
										var pDistance = Vector3.Distance(targetArray[i].myTransform.position, playerTransform.position);
										// Vector3.Angle is never negative, so the Abs has no
										// effect; the cone is 150 degrees wide in total.
										if(validTarget(targetArray[i]) && pDistance <= 9 && !(Mathf.Abs(angle) > 75)){
											var damage = weaponDamage(DB.primaryWeapon, false, false);
											if(crit){ damage *= DB.meleeCritMultiplier; }
											targetArray[i].takeDamage(damage, dType, true, crit, TextColor.White, TextPosition.middle, null,true, false, true);
											triggerHitEffect(targetArray[i], crit);
										}
									} } 
								} else {
									DamageType dType;
									float damage;
									bool crit;
									if(playerAttacks[currentAttack].events[currentAttackState].offhand){ //HIT WITH OFFHAND WEAPON
										dType = checkWeaponDamageType(DB.offhand);
										damage = weaponDamage(DB.offhand, false, false);
										crit = checkWeaponCrit(DB.offhand, false);
									} else {                                                      //HIT WITH PRIMARY WEAPON
										dType = checkWeaponDamageType(DB.primaryWeapon);
										damage = weaponDamage(DB.primaryWeapon, false, false);
										crit = checkWeaponCrit(DB.primaryWeapon, false);
									}
									if(crit){ damage *= DB.meleeCritMultiplier; }
									playerTarget.takeDamage(damage, dType, true, crit, TextColor.White, TextPosition.middle, null, false, false, true);
									triggerHitEffect(playerTarget, crit);
								}
								// Procs apply to playerTarget on every damage event, including the
								// wrath and cone branches.
								if(passiveEquipped((int)PassiveName.SunderingStrikes)){ playerTarget.applyAura(0,0,0); } //VENOM PROC
								if(passiveEquipped((int)PassiveName.CripplingBlows)){ playerTarget.applyAura(2,0,0); } //FIRE BOMB PROC
								// Random.Range(0,101) returns 0 to 100, so a rank of 20 triggers
								// on 20 of 101 rolls.
								if(passiveEquipped((int)PassiveName.TwinDisciplines) && Random.Range(0,101) < passiveRank((int)PassiveName.TwinDisciplines)){ 
									setPlayerColor(1.8f, new Color(0.75f,0.75f,0.75f), true, false, false); 
									PlaySound(globalAudioClips[19], 1, 1); 
									applyAura(11, 0); 
								} //SHINING AEGIS PROC
						}
						
						//EVENT TYPE: MOVEMENT LOCK
						if(playerAttacks[currentAttack].events[currentAttackState].movementLock == LockType.@lock){
						} else if(playerAttacks[currentAttack].events[currentAttackState].movementLock == LockType.unlock){ //UNLOCK THE PLAYER
								movementLocked = false;
								if(!reticleFade){ 
									// hit.point is the reticle position left from the last
									// movement click; teleporting consumes the move instead of
									// pathing.
									if(silentAssassin){ teleport(hit.point, true); } //TELEPORT the player to the reticle from the last movement
									else if(teleportCharges > 0){ teleport(hit.point, false); }
									else { 
										playerAgent.ResetPath(); //if he's already navigating, stop him so he can immediately re-path toward the destination rather than finish his initial (now irrelevant) path first
										playerAgent.SetDestination(movementReticle.position); 
									}
								}
						} else if(playerAttacks[currentAttack].events[currentAttackState].movementLock == LockType.idle){ //SET THE PLAYER'S ANIMATION TO IDLE
								activeAttackAnimation = "";
								playerAnimation.CrossFade(idleCombatAnim, 0.35f);
						}
						
						// currentAttack is rechecked because the earlier steps of this event may
						// have cleared the attack.
						if(currentAttack != -1 && playerAttacks[currentAttack].events[currentAttackState].finish){ //if this event should end the attack sequence
							activeAttackAnimation = "";
							swingTimer = 0;
							currentAttack = -1;
							currentAttackState = 0;
						} else { currentAttackState ++; } //if the attack sequence isn't over, increase index
					}
				}else if(swingTimer != 0){ 
					// After an attack the timer keeps counting in real time, so its value measures
					// how long the player has been idle.
					swingTimer += Time.deltaTime; //continue incrementing the swingTimer after attack period finishes to determine if the player has gone inactive or not
				}
		}
		
		public virtual void PlayerAnimationLate(){
			//attack reticle size
			if(playerTarget){
				if(attackReticle.localScale.x != playerTarget.myReticleWidth){ attackReticle.localScale = new Vector3(playerTarget.myReticleWidth,playerTarget.myReticleWidth,playerTarget.myReticleWidth); }
			}
			
			// The look speed ramps from 7 up to 45 at 20 per second while a hostile target is
			// held; any other state snaps it back to 7.
			if(playerTarget && playerTarget.hostile){ if(lookSpeed < 45){ lookSpeed += Time.deltaTime*20; if(lookSpeed > 45){ lookSpeed = 45; } } }
			else { lookSpeed = 7; }
			
			float maxAngle = 0;
			var lookAhead = false;
			// A friendly target more than 80 degrees off the facing direction is not tracked; the
			// head looks ahead instead so the neck does not twist backwards.
			if(lookAt == lookAtType.myTarget && playerTarget && !playerTarget.hostile && !crazyMode && Vector3.Angle(playerTransform.forward, playerTarget.myTransform.position - playerTransform.position) > 80.0f){
				lookAhead = true;
				lookSpeed = 7;
			}
			if(lookAhead || lookAt == lookAtType.ahead || lockRotation){ //when your target is behind or you're not in combat
				rotationHelper.rotation = Quaternion.Lerp(rotationHelper.rotation, Quaternion.LookRotation(playerTransform.forward), lookSpeed * Time.deltaTime);
				maxAngle = 80;
			} else if(lookAt == lookAtType.reticle){ //when you're holding down the attack button
				rotationHelper.rotation = Quaternion.Lerp(rotationHelper.rotation, Quaternion.LookRotation(simpleReticle.position - playerTransform.position), lookSpeed * Time.deltaTime);
				maxAngle = 80; //wider range for player attacks
			} else if(playerTarget && lookAt == lookAtType.myTarget){ //when you have a target and right click, etc
				if(windwalkVictim){ rotationHelper.rotation = Quaternion.Lerp(rotationHelper.rotation, Quaternion.LookRotation(windwalkVictim.myTransform.position - playerTransform.position), lookSpeed * Time.deltaTime); }
				else { rotationHelper.rotation = Quaternion.Lerp(rotationHelper.rotation, Quaternion.LookRotation(playerTarget.myTransform.position - playerTransform.position), lookSpeed * Time.deltaTime); }
				maxAngle = 80;
				// 800 exceeds any Euler angle, so both clamps below are effectively disabled for
				// hostile targets.
				if(playerTarget.hostile || crazyMode){ maxAngle = 800; } //wider range for player attacks
			}
			
			//clamp to max angle
			if(rotationHelper.localEulerAngles.y > maxAngle){ if(rotationHelper.localEulerAngles.y < 180){ //clamp to the max angle from the right
				var clampedAngles = rotationHelper.localEulerAngles;
				clampedAngles.y = maxAngle;
				rotationHelper.localEulerAngles = clampedAngles; 
			}}
			if(rotationHelper.localEulerAngles.y < 360-maxAngle){ if(rotationHelper.localEulerAngles.y > 180){ //clamp to the max angle from the left
				var clampedAngles = rotationHelper.localEulerAngles;
				clampedAngles.y = 360-maxAngle;
				rotationHelper.localEulerAngles = clampedAngles;
			}}
			
			//move the player's chest in position (scaled from 30-80)
			if(rotationHelper.localEulerAngles.y > 0){ if(rotationHelper.localEulerAngles.y < 180){
				// The chest takes 30% and the head 70% of the look angle; at 60 degrees that is 18
				// and 42. This runs after animation, so it adds onto the animated pose each frame.
				playerChest.Rotate(0, (rotationHelper.localEulerAngles.y*0.3f), 0, Space.Self);
				playerHead.Rotate(0, (rotationHelper.localEulerAngles.y*0.7f), 0, Space.Self);
			}}
			if(rotationHelper.localEulerAngles.y < 360){ if(rotationHelper.localEulerAngles.y > 180){
				// Subtracting 360 turns a left turn into a negative rotation, e.g. 300 becomes
				// -60, giving -18 on the chest and -42 on the head.
				playerChest.Rotate(0, ((rotationHelper.localEulerAngles.y-360)*0.3f), 0, Space.Self);
				playerHead.Rotate(0, ((rotationHelper.localEulerAngles.y-360)*0.7f), 0, Space.Self);
			}}
			
			//display mainhand/offhand/arrow
			if(!invisiblePlayer && DB.offhand != -1 && DB.items[DB.offhand].itemType == ItemType.bow && playerRenderer[4] && playerRenderer[2] && playerRenderer[3]){ //bow exception
				if(!showNoArrowOrWeapon){
					// The hand's scale is used as a signal that a behaviour has hidden the weapon;
					// renderers stay off until it is back at or above 0.9.
					if(playerHandR.localScale.x < 0.9f){ //if the weapon is shrunk to nothing (e.g. cues behaviors: HIDE/SHOW/X-RAY
						if(playerRenderer[4]){ playerRenderer[4].enabled = false; }
						if(playerRenderer[2]){ playerRenderer[2].enabled = false; }
					} else if(playerHandR.localScale.x >= 0.9f){ //if the weapon is full-sized (e.g. cancels behaviors: X-RAY)
						if(showArrow && !playerRenderer[4].enabled){ playerRenderer[4].enabled = true; }
						else if(!showArrow && playerRenderer[4].enabled){ playerRenderer[4].enabled = false; }
						
						if(showMainhand && playerRenderer[2] && !playerRenderer[2].enabled){ playerRenderer[2].enabled = true; }
						else if(!showMainhand && playerRenderer[2] && playerRenderer[2].enabled){ playerRenderer[2].enabled = false; }
					}
				} else {
					if(playerRenderer[4]){ playerRenderer[4].enabled = false; } //arrow - weaponless case
					if(playerRenderer[2]){ playerRenderer[2].enabled = false; } //many weapons - weaponless case
				}
				
				if(showOffhand && playerRenderer[3] && !playerRenderer[3].enabled){ playerRenderer[3].enabled = true; } //bow - weaponless case
				else if(!showOffhand && playerRenderer[3] && playerRenderer[3].enabled){ playerRenderer[3].enabled = false; } //bow - subterfuge invisible case
			} else if(!invisiblePlayer){
				if(!showNoArrowOrWeapon && playerRenderer[2] && !playerRenderer[2].enabled){ playerRenderer[2].enabled = true; } //many weapons - weaponless/invisible case
				else if(showNoArrowOrWeapon && playerRenderer[2] && playerRenderer[2].enabled){ playerRenderer[2].enabled = false; } //many weapons - subterfuge invisible case
				
				if(showOffhand && playerRenderer[3] && !playerRenderer[3].enabled){ playerRenderer[3].enabled = true; } //many weapons - weaponless case
				else if(!showOffhand && playerRenderer[3] && playerRenderer[3].enabled){ playerRenderer[3].enabled = false; } //many weapons - subterfuge invisible case
			}
		}
		
		public virtual void ReticleAnimation(){
			float alpha;
			Color thisColor;
			if(reticleFade && movementReticleRend.enabled){ //if the reticle is active and must be faded, decrease alpha and deactivate on completion
					// Dividing by timeScale keeps the fade speed in real time when the game is
					// slowed; a timeScale of 0 would divide by zero.
					alpha = (movementReticleRend.material.color.a - 6.0f*Time.deltaTime/Time.timeScale);
					thisColor = movementReticleRend.material.color;
					thisColor.a = alpha;
					movementReticleRend.material.color = thisColor;
					// The negated comparison also disables the renderer when alpha becomes NaN.
					if(!(movementReticleRend.material.color.a > 0)){ movementReticleRend.enabled = false; }
			} else if(!reticleFade && movementReticleRend.material.color.a < 1 || !reticleFade && !movementReticleRend.enabled){ //display fully solid
					if(!movementReticleRend.enabled){ movementReticleRend.enabled = true; }
					thisColor = movementReticleRend.material.color;
					thisColor.a = 1;
					movementReticleRend.material.color = thisColor;
			}
			// The secondary reticle always mirrors the main one at 15% of its alpha, e.g. 0.15
			// when the main one is solid.
			if(movementReticleRend2.material.color.a != movementReticleRend.material.color.a*0.15f){
				thisColor = movementReticleRend2.material.color;
				thisColor.a = movementReticleRend.material.color.a*0.15f; 
				movementReticleRend2.material.color = thisColor;
			}
			if(movementReticleRend2.enabled && !movementReticleRend.enabled){ movementReticleRend2.enabled = false; }
			else if(!movementReticleRend2.enabled && movementReticleRend.enabled){ movementReticleRend2.enabled = true; }
			
			//play reticle animations
			if(!(movementReticleStartState.normalizedTime < 1)){ movementReticleAnim.Play("loop"); } //on aurasStart, if not already playing, loop it
			if(!(attackReticleStartState.normalizedTime < 1)){ attackReticleAnim.Play("loop"); } //on aurasStart, if not already playing, loop it
			
			
			//REMOVE MOVEMENT RETICLE//
			//REMOVE MOVEMENT RETICLE//
			if(!movementLocked && Vector3.Distance(playerTransform.position, playerAgent.destination) < 1.4f){ reticleFade = true; }
			
			
			//update movement reticle position when sustained
			if(movementReticle.position.y < 1000 && DB.sustainedMovement){ movementReticle.position = Vector3.Lerp(movementReticle.position, hit.point, 18*Time.deltaTime/Time.timeScale); }
			
			
			//if we're more than X away, no longer invisible, and not in dialogue, OR if we're incapacitated but not in an attack, deselect your target
			if(playerTarget && Vector3.Distance(playerTarget.myTransform.position, playerTransform.position) > 35 && playerState != CharacterState.talking || playerTarget && playerTarget.health <= 0 && playerState != CharacterState.attacking){ 
				playerTarget = null; 
				lookSpeed = 7;
				if(simpleReticleRend.enabled){ lookAt = lookAtType.reticle; }
				else { lookAt = lookAtType.ahead; }
				autoTarget(null); //target default enemy

			}
			
			//if we've lost track of our target, deselect them
			if(playerTarget && playerTarget.hidden && playerState != CharacterState.talking && playerTarget.visibilityDelay <= 0){ 
				playerTarget = null;
				currentAttackState = 0;
				if(currentAttack != -1){
					if(playerAttacks[currentAttack].effect){ playerAttacks[currentAttack].effect.kill(); }
					currentAttack = -1;
					currentAttackState = 0;
					swingTimer = 0;
				}
			}
			
			//update position of attack reticle
			if(playerTarget && playerTarget.myTransform.position != attackReticle.position && playerState != CharacterState.talking){ attackReticle.position = playerTarget.myTransform.position; }
			// The attack reticle stays visible while a newTarget is pending so it does not flicker
			// between targets.
			if(playerTarget == null && attackReticleRend.enabled && newTarget == null){ attackReticleRend.enabled = false; }
			
			//update position of right-click reticle
			if(simpleReticle.position != simpleReticleTarget){ simpleReticle.position = Vector3.Lerp(simpleReticle.position, simpleReticleTarget, 28*Time.deltaTime/Time.timeScale); }
			
			//handle fading the arrow reticle
			if(arrowReticleFade && arrowReticleRend.enabled){
					// Unlike the movement reticle, the arrow fade is not divided by timeScale, so
					// it slows down with game time.
					alpha = (arrowReticleRend.material.color.a - Time.deltaTime*8.0f);
					thisColor = arrowReticleRend.material.color;
					thisColor.a = alpha;
					arrowReticleRend.material.color = thisColor;
					if(!(arrowReticleRend.material.color.a > 0)){ arrowReticleRend.enabled = false; }
			} else if(!arrowReticleFade && !arrowReticleRend.enabled || !arrowReticleFade && arrowReticleRend.material.color.a != 1){ //display fully solid
					arrowReticleRend.enabled = true;
					alpha = 1;
					thisColor = arrowReticleRend.material.color;
					thisColor.a = alpha;
					arrowReticleRend.material.color = thisColor;
			}
			if(arrowReticleRend.enabled){
				arrowReticleRend2.enabled = true;
				if(arrowReticleRend2.material.color.a != arrowReticleRend.material.color.a*0.15f){
					thisColor = arrowReticleRend2.material.color;
					thisColor.a = arrowReticleRend.material.color.a*0.15f; 
					arrowReticleRend2.material.color = thisColor;
				}
			} else { arrowReticleRend2.enabled = false; }
		}
}
