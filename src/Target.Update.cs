/*
 * Runs this target's per-frame behaviour. Update fades and restarts its looping sound, counts down
 * its timers, and runs the shader, aura, shadow and sliding animations. While the target is alive
 * it picks a target, then either resolves a stun through beStunned or sets agent speed and runs
 * the AI. While dead it handles corpse removal, the special death and merging of split adds.
 * handleProjectile then moves the single auto-attack projectile and resolves hits on the player,
 * on other targets or on walls. The auras array and the Time.deltaTime countdowns are shared by
 * all of these methods.
 */
using UnityEngine;
public partial class Target : MonoBehaviour {
	public virtual void Update () {
		// Only pets react to the T key; it kills them outright.
		if(Input.GetKeyDown(KeyCode.T)) {
			if(pet)
				murder();
		}

		// A sound that still has life but sits at zero volume, with SFX not muted, is restarted at
		// half the combined volume. For example, master 1 and SFX 0.8 give 0.4.
		if(myLoopingSound != null && DB.SFXVolume > 0 && myLoopingSoundLife > 0 && myLoopingSound.volume <= 0) {
			myLoopingSound.Play();
			myLoopingSound.volume = 0.5f * DB.masterVolume * DB.SFXVolume;
		}
		else if(myLoopingSound != null && myLoopingSoundLife <= 0 && myLoopingSound.volume > 0) {
			// The fade rate scales with the same volume factors, so a fade from the restart volume
			// always takes about 0.5 / 0.6 ≈ 0.83 s, whatever the settings.
			myLoopingSound.volume -= Time.deltaTime * DB.masterVolume * DB.SFXVolume * 0.6f;
		}
		if(myLoopingSoundLife > 0) {
			myLoopingSoundLife -= Time.deltaTime;
		}

		// While this is positive, handleProjectile ignores contact with the player, so one dodge
		// is not rolled again on each following frame.
		if(dodgeGracePeriod > 0) {
			dodgeGracePeriod -= Time.deltaTime;
		}

		if(!shaderAnimationOverride){
			animateShader();
		}
		auraDecay();
		shadowAnimation();
		slidingAnimation();
		if(health > 0) {
			if(hasPlagueAura && hidden == false) {
				AuraOfDisease();
			}
			// Targeting is skipped for dummies, merging adds and containers, and when there is
			// nothing in targetArray to choose from.
			if(!dummy && !mergingAdd && !container && motherBrain.targetArray.Length > 0)
				findTarget();
			// Any one of these auras sends the target to beStunned instead of movement and AI.
			// Slot 21 counts stacks rather than duration. Dummies also take this path, but
			// beStunned returns at once for them, so they never move or act.
			if(dummy || auras[8] .auraDuration > 0 || auras[16] .auraDuration > 0 || auras[19] .auraDuration > 0 || auras[20] .auraDuration > 0 || auras[21] .auraStacks > 0 || auras[24] .auraDuration > 0 || auras[55] .auraDuration > 0 || (auras[57] .auraDuration > 0))
				beStunned();
			else {
				calculateMovementSpeed();
				primaryAI();
			}

			// A skeleton pet's lifetime does not count down while ambushDelay is positive. When
			// the lifetime runs out, the pet kills itself.
			if(petType == PetType.skeleton) {
				if(petDuration > 0 && ambushDelay <= 0) {
					petDuration -= Time.deltaTime;
					if(petDuration <= 0) {
						murder();
					}
				}
			}
		}
		else {
			// consumeCorpse starts once, because the timer is set to 0 and the outer check then
			// fails. If the player is in the special state when the timer expires, the timer is
			// reset to 0.1 s so the check is retried until that state ends.
			if(hideCorpseTimer > 0) {
				hideCorpseTimer -= Time.deltaTime;
				if(pet) {
					print(hideCorpseTimer);
				}
				if(hideCorpseTimer <= 0  && motherBrain.playerState != CharacterState.special) {
					hideCorpseTimer = 0;
					StartCoroutine(consumeCorpse());
				}
				else if(hideCorpseTimer <= 0) {
					hideCorpseTimer = 0.1f;
				}
			}
		}
		if(specialDeath != 0 && health <= 0) {
			executeSpecialSequence();
		}

		// A dead, hidden add that has split adds waits for mergeDelay to run out. After that,
		// mergeTogether is called on each frame in which these conditions still hold.
		if(health <= 0 && mySplitAdds.Length > 0 && hidden == true && !fullyDead) {
			if(mergeDelay <= 0) {
				mergeTogether();
			}
			else {
				mergeDelay -= Time.deltaTime;
			}
		}
		
		// Runs whatever the health, so a projectile fired before death still flies and can still
		// hit.
		handleProjectile();
		persistentPowerEffects();
	}
	/// <summary>
	/// LateUpdate runs after every Update of the frame, so AIAnimationLate sees the movement
	/// already applied this frame.
	/// </summary>
	public virtual void LateUpdate () {
		AIAnimationLate();
	}
	/// <summary>
	/// Charge mode leaves the agent speed untouched, and a zero movementSpeed stops the agent.
	/// Walking sets speedMod to walkSpeed and uses walkSpeed directly as the agent speed. Animation
	/// rate is movementSpeed divided by the base cycle speed, times the modifier; for example 6 / 4
	/// × 1 plays the run at 1.5×. Values are only written when they differ.
	/// </summary>
	public virtual void calculateMovementSpeed () {// per second
		if(myAgent != null && chargeMode){
			return;
		}
		else if(myAgent != null && movementSpeed != 0) {
			if(walking)
				speedMod = walkSpeed;
			
			if(!walking && myAgent.speed != movementSpeed * speedMod) {
				myAgent.speed = movementSpeed * speedMod;
			}
			else if(walking && myAgent.speed != walkSpeed) {
				myAgent.speed = walkSpeed;
			}
			
			if(runAnimState != null && !walking && runAnimState.speed != (movementSpeed / baseRunCycleSpeed) * speedMod)
				runAnimState.speed = (movementSpeed / baseRunCycleSpeed) * speedMod;
			else if(walkAnimState != null && walking && walkAnimState.speed != (movementSpeed / baseWalkCycleSpeed) * walkSpeed)
				walkAnimState.speed = (movementSpeed / baseWalkCycleSpeed) * walkSpeed;
		}
		else if(myAgent != null) {
			myAgent.speed = 0;
		}
	}
	/// <summary>
	/// The shadow follows the transform plus its offset. When an override transform is set, the
	/// shadow takes the override's x and z but keeps the target's own y. Alpha falls or rises at 1
	/// per second; the renderer is switched off at 0 and switched back on when fading in.
	/// </summary>
	public virtual void shadowAnimation () {
		if(shadowPositionOverride == null && myShadow.position != (myTransform.position + myShadowOffset)) {
			myShadow.position = myTransform.position + myShadowOffset;
		}
		else if(shadowPositionOverride != null) {
			if(myShadow.position != new Vector3(shadowPositionOverride.position.x, myTransform.position.y, shadowPositionOverride.position.z)) {
				myShadow.position = new Vector3(shadowPositionOverride.position.x, myTransform.position.y, shadowPositionOverride.position.z);
			}
		}
		if(shadowFadeOut && myShadowRend.enabled) {
			var shadowColor = myShadowRend.material.color;
			shadowColor.a = myShadowRend.material.color.a - Time.deltaTime;
			myShadowRend.material.color = shadowColor;
			if(myShadowRend.material.color.a <= 0) {
				myShadowRend.enabled = false;
			}
		}
		else if(!shadowFadeOut) {
			if(myShadowRend.material.color.a < 1) {
				if(!myShadowRend.enabled)
					myShadowRend.enabled = true;
				var shadowColor = myShadowRend.material.color;
				shadowColor.a = myShadowRend.material.color.a + Time.deltaTime;
				myShadowRend.material.color = shadowColor;
			}
		}
	}
	/// <summary>
	/// Only the first matching aura is handled, in the order 57, 19, 8, 24/55, 16, 20/21, so a
	/// higher slot masks the ones below it.
	/// </summary>
	public virtual void beStunned () {
		bool rg = true;
		if(dummy)
			return;
		
		// Cancels any attack and its effect, then wanders toward random points within ±15 units on
		// x and z, at y 0 and speed 3. A new point is picked every 0.58 s.
		if(auras[57] .auraDuration > 0) {
			if(currentAttack != -1 && myAttacks[currentAttack].effect != null)
				myAttacks[currentAttack].effect.kill();
			swingTimer = 0;
			currentAttack = -1;
			currentAttackState = 0;
			if(myAnimation != null && !myAnimation.enabled)
				myAnimation.enabled = true;
			myAnimation.Play("feared");
			if(!myAgent.enabled)
				myAgent.enabled = true;
			if(myAgent.updateRotation != true)
				myAgent.updateRotation = true;
			if(myAgent.updatePosition != true)
				myAgent.updatePosition = true;
			// The first destination is set only on entering the state. fearClock is shared with
			// the later fear branch.
			if(myState != TargetState.hexed) {
				myState = TargetState.hexed;
				myAgent.SetDestination( new Vector3 (Random.Range (myTransform.position.x - 15, myTransform.position.x + 15), 0, Random.Range (myTransform.position.z - 15, myTransform.position.z + 15)));
				myAgent.speed = 3;
			}
			fearClock -= Time.deltaTime;
			if(fearClock <= 0) {
				myAgent.SetDestination( new Vector3 (Random.Range (myTransform.position.x - 15, myTransform.position.x + 15), 0, Random.Range (myTransform.position.z - 15, myTransform.position.z + 15)));
				fearClock = 0.58f;
			}
		}
		else if(auras[19] .auraDuration > 0) {
			// Freezes the target in place with animation and agent rotation off. handleProjectile
			// also stops the projectile while this aura lasts.
			if(myAnimation != null && myAnimation.enabled == true)
				myAnimation.enabled = false;
			if(!myAgent.enabled)
				myAgent.enabled = true;
			myAgent.SetDestination(myTransform.position);
			if(myAgent.updatePosition != true)
				myAgent.updatePosition = true;
			if(myAgent.updateRotation == true)
				myAgent.updateRotation = false;
			myState = TargetState.timeStop;
			if(currentAttack != -1) {
				if(myAttacks[currentAttack].effect != null) // For Fire Attacks and such
					myAttacks[currentAttack].effect.kill();
				currentAttack = -1;
				currentAttackState = 0;
				swingTimer = 0;
			}
			
		}
		else if(auras[8] .auraDuration > 0) {
			if(myAnimation != null && !myAnimation.enabled)
				myAnimation.enabled = true;
			// The standup clip starts once the time left is shorter than the clip. For example,
			// with a 1.2 s clip and 1.0 s left, standup plays, so it ends as the knockdown ends.
			if(standupState != null && auras[8] .auraDuration < standupState.length)
				myAnimation.Play ("standup");
			else 
				myAnimation.Play("knockdown");
			if(myAgent.enabled != rg)
				myAgent.enabled = true;
			if(myAgent.updatePosition == false) 
				myAgent.updatePosition = true;
			if(myAgent.updateRotation == false) 
				myAgent.updateRotation = true;
			myAgent.SetDestination(myTransform.position);
			myState = TargetState.knockdown;
			if(currentAttack != -1) {
				if(myAttacks[currentAttack].effect != null) // For Fire Attacks and such
					myAttacks[currentAttack].effect.kill();
				currentAttack = -1;
				currentAttackState = 0;
				swingTimer = 0;
			}
		}
		else if(auras[24] .auraDuration > 0 || auras[55] .auraDuration > 0) {
			// Paralysis holds position but, unlike the branches above, does not cancel a running
			// attack.
			if(myAnimation != null && !myAnimation.enabled)
				myAnimation.enabled = true;
			myAnimation.Play("paralyzed");
			if(!myAgent.enabled)
				myAgent.enabled = true;
			myAgent.SetDestination(myTransform.position);
			if(myAgent.updatePosition != true)
				myAgent.updatePosition = true;
			if(myAgent.updateRotation == true)
				myAgent.updateRotation = false;
			myState = TargetState.paralyzed;
		}
		else if(auras [16] .auraDuration > 0) {
			if(myAnimation != null && !myAnimation.enabled)
				myAnimation.enabled = true;
			myAnimation.Play("sleep");
			if(!myAgent.enabled)
				myAgent.enabled = true;
			myAgent.SetDestination(myTransform.position);
			if(myAgent.updatePosition != true)
				myAgent.updatePosition = true;
			if(myAgent.updateRotation == true)
				myAgent.updateRotation = false;
			myState = TargetState.sleep;
			// Sleep drops the current target, so one must be picked again after waking.
			myTargetTransform = null;
			myTarget = null;
		}
		else if(auras [20] .auraDuration > 0 || auras [21] .auraStacks > 0) {
			if(myAnimation != null && !myAnimation.enabled)
				myAnimation.enabled = true;
			myAnimation.Play("feared");
			if(!myAgent.enabled)
				myAgent.enabled = true;
			if(myAgent.updateRotation != true)
				myAgent.updateRotation = true;
			if(myAgent.updatePosition != true)
				myAgent.updatePosition = true;
			// Moves at fearSpeed and picks a new random point every 0.3–0.7 s, which is less
			// regular than the slot 57 wander.
			if(myState != TargetState.feared) {
				myState = TargetState.feared;
				myAgent.SetDestination( new Vector3 (Random.Range (myTransform.position.x - 15, myTransform.position.x + 15), 0, Random.Range (myTransform.position.z - 15, myTransform.position.z + 15)));
				myAgent.speed = fearSpeed;
			}
			fearClock -= Time.deltaTime;
			if(fearClock <= 0) {
				myAgent.SetDestination( new Vector3 (Random.Range (myTransform.position.x - 15, myTransform.position.x + 15), 0, Random.Range (myTransform.position.z - 15, myTransform.position.z + 15)));
				fearClock =  Random.Range(0.3f, 0.7f);
			}
		}
	}
	public virtual void handleProjectile () {
		// The projectile moves 60 units/s with a staff or 110 otherwise. It halts while aura 19 is
		// active.
		if(autoAttackProjectile.inUse == true && !(auras[19] .auraDuration > 0)) {
			float travelDistance;
			if(usingStaff) {
				autoAttackProjectile.myTransform.position = autoAttackProjectile.myTransform.position + autoAttackProjectile.myTransform.forward * 60 * Time.deltaTime;
				travelDistance = 80;
			}
			else {
				autoAttackProjectile.myTransform.position = autoAttackProjectile.myTransform.position + autoAttackProjectile.myTransform.forward * 110 * Time.deltaTime;
				travelDistance = 200;
			}
			
			float dist;
			// Contact is measured on the horizontal plane only. With no intended victim, the
			// player is the one checked.
			if(intendedProjectileVictim != null)
				dist = Vector3.Distance(new Vector3(intendedProjectileVictim.myTransform.position.x, 0, intendedProjectileVictim.myTransform.position.z), new Vector3(autoAttackProjectile.myTransform.position.x, 0, autoAttackProjectile.myTransform.position.z));
			else 
				dist = Vector3.Distance(new Vector3(motherBrain.playerTransform.position.x, 0, motherBrain.playerTransform.position.z), new Vector3(autoAttackProjectile.myTransform.position.x, 0, autoAttackProjectile.myTransform.position.z));

			if(dist <= 2.7f && !(dodgeGracePeriod > 0)) {
				if(intendedProjectileVictim == null) {
					// With player aura 5 active, the projectile turns 180°. This target becomes
					// its victim and the reflected flag is set, so on contact the branch below
					// deals triple damage.
					if(motherBrain.auras[5] .auraDuration > 0) {
						motherBrain.PlaySound(motherBrain.globalAudioClips[18], 1, Random.Range(0.9f, 1.1f));
						autoAttackProjectile.myTransform.Rotate(0, 180, 0);
						if(autoAttackProjectile.myAnimation != null) {
							autoAttackProjectile.myAnimation.Stop();
							autoAttackProjectile.myAnimation.Play();
						}
						intendedProjectileVictim = this;
						autoAttackProjectile.reflected = true;
						motherBrain.reflectEffect.activate(motherBrain.playerTransform.position);
					}
					else {
						// With aura 47 active the player is not hit and the projectile keeps
						// flying.
						if(motherBrain .auras [47] .auraDuration <= 0) {
							int dodgeChance = DB.dodgeChance;
							if(motherBrain .auras [65] .auraDuration > 0) {
								dodgeChance += 20;
							}
							// The roll covers 0–100 inclusive. For example, a dodgeChance of 20
							// raised to 40 by aura 65 dodges on 41 of 101 outcomes. Aura 44 always
							// dodges.
							if((Random.Range (0, 101) <= dodgeChance || motherBrain .auras [44] .auraDuration > 0)) {
								motherBrain.showDodgeMessage();
								dodgeGracePeriod = 0.25f;
							}
							else {
								// The damage is truncated to an int; for example, 1.5 × 7 = 10.5
								// deals 10.
								motherBrain.harmPlayer((int)(autoAttackProjectile.multiplier * power), autoAttackProjectile.damageType, this, autoAttackProjectile.magic, false);
								
								if(usingStaff && staffHit != null) {
									motherBrain.triggerSpecialHitEffectOnPlayer(staffHit);
								}	
								else {
									motherBrain.triggerHitEffectOnPlayer();
								}
								
								basicProjectileSound();
								
								// A spent projectile is parked at y 1000 and marked unused rather
								// than destroyed, so it can be fired again.
								var hiddenPosition = autoAttackProjectile.myTransform.position;
								hiddenPosition.y = 1000;
								autoAttackProjectile.myTransform.position = hiddenPosition;
								if(autoAttackProjectile.myParticle != null)
									autoAttackProjectile.myParticle.Stop();
								autoAttackProjectile.inUse = false;
							}
						}
					}
				}
				else if(intendedProjectileVictim != null && intendedProjectileVictim.auras[47] .auraDuration <= 0) {
					float reflectMultiplier = 1;
					if(autoAttackProjectile.reflected) reflectMultiplier = 3;
					intendedProjectileVictim.takeDamage(autoAttackProjectile.multiplier * power * reflectMultiplier, autoAttackProjectile.damageType, false, false, TextColor.White, TextPosition.middle, this, false, false, true);
					if(usingStaff && staffHit != null)
						motherBrain.triggerSpecialHitEffect(intendedProjectileVictim, staffHit);
					else 
						motherBrain.triggerHitEffect(intendedProjectileVictim);
					
					basicProjectileSound();
					
					var hiddenPosition = autoAttackProjectile.myTransform.position;
					hiddenPosition.y = 1000;
					autoAttackProjectile.myTransform.position = hiddenPosition;
					if(autoAttackProjectile.myParticle != null)
						autoAttackProjectile.myParticle.Stop();
					autoAttackProjectile.inUse = false;
				}
			}
			// The wall ray is cast from the new position, and its length per frame is longer than
			// the step. For example, 200 against 110 units/s, so walls are hit before the
			// projectile passes through them.
			if(Physics.Raycast(autoAttackProjectile.myTransform.position, autoAttackProjectile.myTransform.forward, out hit, travelDistance * Time.deltaTime, motherBrain.projectileLayerMask)) {
				if(usingStaff && staffHit != null) {
					motherBrain.triggerSpecialHitEffectOnWall(hit.point, staffHit);
					basicProjectileSound();
				}
				else {
					motherBrain.triggerHitEffectOnWall(hit.point);
					// The int overload of Random.Range excludes its upper bound, so clip 1 or 2
					// plays.
					motherBrain.PlaySound(motherBrain.globalAudioClips[Random.Range(1,3)], 1, Random.Range(0.8f, 1.2f));
				}

					var hiddenPosition = autoAttackProjectile.myTransform.position;
					hiddenPosition.y = 1000;
					autoAttackProjectile.myTransform.position = hiddenPosition;
					if(autoAttackProjectile.myParticle != null)
						autoAttackProjectile.myParticle.Stop();
					autoAttackProjectile.inUse = false;
			}
		}
	}
}
