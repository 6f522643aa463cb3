/*
 * Runs one frame of behaviour for a unit, in a fixed order: pounce or charge movement, lockout and
 * crowd-control upkeep, special cooldowns and the choice of a ready special, then a state machine
 * on myState, then the animation to play. The state machine splits on whether myTargetTransform is
 * set. With a target, the unit chases, attacks, runs specials and re-tests line of sight. Without
 * one, it patrols, follows the player as a pet, merges or settles back into sentry. The special
 * chosen by the cooldown pass is only used later, in the pursuit and readyToAttack branches, so
 * that pass must run first. Navigation goes through myAgent, and its position and rotation updates
 * are switched per state so that manual rotation lerps are not overridden.
 */
using UnityEngine;

public partial class Target : MonoBehaviour {
	public virtual void primaryAI() {
		// During a pounce the agent stops driving position, and the transform is moved directly
		// along pounceVector, scaled by flightSpeed, every frame. The pounce and charge branches
		// are exclusive, and the rest of the method still runs after either one.
		if(pounceMode) {
			if(myAgent.updatePosition == true) myAgent.updatePosition = false;
			myTransform.position = myTransform.position + Time.deltaTime * pounceVector * flightSpeed;
		} else if(chargeMode) {
			// chargeIndex ends as the last special whose skill is 23, 51 or 63, and stays 0 if
			// none matches. It selects the skill power, effects and sounds used for every hit
			// below.
			var chargeIndex = 0;
			for(var q = 0; q < mySpecials.Length; q++) if(mySpecials[q].whichSkill == 23 || mySpecials[q].whichSkill == 51 || mySpecials[q].whichSkill == 63) chargeIndex = q;
			float damageAmt = 0;
			// The player is struck only within 7 units, inside 110 degrees of this unit's facing,
			// and while aura 63 has no duration left on them. A hit applies aura 63, so that aura
			// check governs how often one charge can hit the same player.
			if(Vector3.Distance(motherBrain.playerTransform.position, myTransform.position) <= 7.0f && motherBrain.auras[63].auraDuration <= 0 && Vector3.Angle(motherBrain.playerTransform.position - myTransform.position, myTransform.forward) < 110) {
				damageAmt = DB.enemySkills.skills[mySpecials[chargeIndex].whichSkill].power;
				// Damage is this unit's power times the skill's listed power, cast to int; for
				// example, power 20 and skill power 1.5 deal 30.
				motherBrain.harmPlayer((int)(power * damageAmt), DamageType.crushing, this, false, false, false, false);
				motherBrain.applyAura(63, 0);
				myPowerEffects[chargeIndex].effects[5].activate(motherBrain.playerTransform.position, Quaternion.identity, null, false, "");
				motherBrain.cameraShaker.Stop("monsterShake");
				motherBrain.cameraShaker.Play("monsterShake");
				myPowerSounds[chargeIndex].playSound(2);
				// The loop steps a point forward from this unit in 0.1 increments until its
				// distance to the victim starts growing. That leaves thePoint just past the
				// closest approach along the charge line. The knockback then runs from that point
				// to the victim, pushing sideways out of the charge path rather than straight
				// ahead.
				var thePoint = myTransform.position;
				var destPoint = motherBrain.playerTransform.position;
				// A victim under 1 degree off dead ahead would put the closest point on top of it
				// and give no sideways direction, so the aim point is shifted 0.25 to the right.
				// Example: a victim 5 units straight ahead gets an aim point 0.25 right, stepping
				// stops about 5.1 ahead, and the direction is roughly 0.93 right and 0.37 back
				// before scaling by 45.
				if(Vector3.Angle(destPoint - thePoint, myTransform.forward) < 1.0f) destPoint += myTransform.right * 0.25f;
				var tempDist = Vector3.Distance(thePoint, destPoint);
				var wentThroughPoint = false;
				// The loop always ends, because a point moving along a straight line eventually
				// moves away from any fixed position. A victim at 90 degrees or more off the line
				// ends it after the first step.
				while(!wentThroughPoint) {
					thePoint += myTransform.forward * 0.1f;
					if(Vector3.Distance(destPoint, thePoint) > tempDist) wentThroughPoint = true;
					else tempDist = Vector3.Distance(destPoint, thePoint);
				}
				var slideVector = (destPoint - thePoint).normalized;
				// The push is added to the player's existing slideVector rather than replacing it,
				// at 45 times the unit direction.
				motherBrain.slideVector += slideVector * 45;
			}
			
			// Pets and charmed units get the same hit, damage, aura and knockback as the player,
			// but only while alive and not hidden. Their distance test is strictly under 7, where
			// the player's test is 7 or less.
			for(var zZz = 0; zZz < motherBrain.targetArray.Length; zZz++) if((motherBrain.targetArray[zZz] && motherBrain.targetArray[zZz].pet) || (motherBrain.targetArray[zZz] && motherBrain.targetArray[zZz].charmed)) if(motherBrain.targetArray[zZz].health > 0 && !motherBrain.targetArray[zZz].hidden && Vector3.Distance(motherBrain.targetArray[zZz].myTransform.position, myTransform.position) < 7.0f && motherBrain.targetArray[zZz].auras[63].auraDuration <= 0 && Vector3.Angle(motherBrain.targetArray[zZz].myTransform.position - myTransform.position, myTransform.forward) < 110) {
				damageAmt = DB.enemySkills.skills[mySpecials[chargeIndex].whichSkill].power;
				motherBrain.targetArray[zZz].takeDamage(power * damageAmt, DamageType.crushing, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
				motherBrain.targetArray[zZz].applyAura(63, 0, 0);
				myPowerEffects[chargeIndex].effects[5].activate(motherBrain.targetArray[zZz].myTransform.position, Quaternion.identity, null, false, "");
				myPowerSounds[chargeIndex].playSound(2);
				var thePoint = myTransform.position;
				var destPoint = motherBrain.targetArray[zZz].myTransform.position;
				if(Vector3.Angle(destPoint - thePoint, myTransform.forward) < 1.0f) destPoint += myTransform.right * 0.25f;
				var tempDist = Vector3.Distance(thePoint, destPoint);
				var wentThroughPoint = false;
				while(!wentThroughPoint) {
					thePoint += myTransform.forward * 0.1f;
					if(Vector3.Distance(destPoint, thePoint) > tempDist) wentThroughPoint = true;
					else tempDist = Vector3.Distance(destPoint, thePoint);
				}
				var slideVector = (destPoint - thePoint).normalized;
				motherBrain.targetArray[zZz].slideVector += slideVector * 45;
			}
			// Each charge skill has its own top speed and braking rate once skidding: 23 runs at
			// 26 and loses 18 per second, 51 runs at 50 and loses 100, and 63 runs at 60 and loses
			// 200. For example, a skill 51 charge brakes from 50 to 0 in about half a second.
			if(mySpecials[chargeIndex].whichSkill == 23) {
				if(!skidding) myAgent.speed = 26;
				else if(skidding && myAgent.speed > 0) myAgent.speed -= Time.deltaTime * 18;
			} else if(mySpecials[chargeIndex].whichSkill == 51) {
				if(!skidding) myAgent.speed = 50;
				else if(skidding && myAgent.speed > 0) myAgent.speed -= Time.deltaTime * 100;
			} else if(mySpecials[chargeIndex].whichSkill == 63) {
				if(!skidding) myAgent.speed = 60;
				else if(skidding && myAgent.speed > 0) myAgent.speed -= Time.deltaTime * 200;
			}
			// Position and rotation updates are turned back on so the agent carries the charge
			// itself. The destination is kept 2 units ahead each frame, so the unit drives
			// straight along its current facing.
			if(!myAgent.updatePosition) myAgent.updatePosition = true;
			if(!myAgent.updateRotation) myAgent.updateRotation = true;
			myAgent.SetDestination(myTransform.position + myTransform.forward * 2.0f);
			// When the target is more than 110 degrees off the charger's facing inside a
			// skill-specific timer window, specialTimer jumps to the end of that window; for skill
			// 23, a timer of 2.0 becomes 2.5. All three checks sit under the myTargetTransform
			// test.
			if(myTargetTransform) if(mySpecials[chargeIndex].whichSkill == 23 && Vector3.Angle(myTargetTransform.position - myTransform.position, myTransform.forward) > 110 && specialTimer > 1.5f && specialTimer < 2.5f) specialTimer = 2.5f;
			else if(mySpecials[chargeIndex].whichSkill == 51 && Vector3.Angle(myTargetTransform.position - myTransform.position, myTransform.forward) > 110 && specialTimer > 1.1f && specialTimer < 2.5f) specialTimer = 2.5f;
			else if(mySpecials[chargeIndex].whichSkill == 63 && Vector3.Angle(myTargetTransform.position - myTransform.position, myTransform.forward) > 110 && specialTimer > 0.65f && specialTimer < 1.5f) specialTimer = 1.5f;
		}
		if(pursuitLockout > 0) pursuitLockout -= Time.deltaTime;
		
		// concludeCC runs every frame, after the pounce or charge movement and before any state
		// logic.
		concludeCC();

		// During a transition with autopilot on, pets outside ambush drop their target and attack
		// progress and return to sentry. The no-target pet branch below then brings them to their
		// follow slot.
		if(pet && motherBrain.transitioning && motherBrain.autoPilot && myState != TargetState.ambush) {
			myState = TargetState.sentry;
			swingTimer = 0;
			currentAttack = -1;
			currentAttackState = 0;
			myTargetTransform = null;
			myTarget = null;
		}
		// mySpecialIndex stays -1 unless a special is ready and passes its requirements. While
		// aura 67 has duration left, no cooldown ticks and no special is chosen.
		var mySpecialIndex = -1;
		if(auras[67].auraDuration <= 0) {
			for(var i = 0; i < mySpecials.Length; i++) {
				// Each cooldown type decides in which states, and at what distance, the cooldown
				// runs down; every rate is scaled by globalCooldownSpeed.
				if(DB.enemySkills.skills[mySpecials[i].whichSkill].cooldownType == CooldownType.traditional) {
					if(myState == TargetState.pursuit || myState == TargetState.readyToAttack || myState == TargetState.attacking) mySpecials[i].cooldown -= Time.deltaTime * globalCooldownSpeed;
				} else if(DB.enemySkills.skills[mySpecials[i].whichSkill].cooldownType == CooldownType.mercifulAdds) {
					if(myState == TargetState.pursuit || myState == TargetState.readyToAttack || myState == TargetState.attacking) {
						// The mercifulAdds rate falls by 0.2 for each add that is alive and not
						// hidden, floored at zero. Two adds give 0.6 of normal speed, and five or
						// more freeze the cooldown.
						var numAdds = 0;
						for(var j = 0; j < myAdds.Length; j++) if(myAdds[j].health > 0 && !myAdds[j].hidden) numAdds++;
						var cooldownMod = 1.0f;
						cooldownMod -= (numAdds * 0.2f);
						if(cooldownMod < 0) cooldownMod = 0;
						mySpecials[i].cooldown -= Time.deltaTime * cooldownMod * globalCooldownSpeed;
					}
				} else if(DB.enemySkills.skills[mySpecials[i].whichSkill].cooldownType == CooldownType.continuesThroughSpecials) {
					if(myState == TargetState.pursuit || myState == TargetState.readyToAttack || myState == TargetState.attacking || myState == TargetState.special) mySpecials[i].cooldown -= Time.deltaTime * globalCooldownSpeed;
				} else if(DB.enemySkills.skills[mySpecials[i].whichSkill].cooldownType == CooldownType.melee) {
					// melee ticks only with a target within 10 units, ranged only with a target
					// beyond 10, and rangedSlim only with a target beyond meleeRange. With no
					// target, none of the three tick.
					if(myTargetTransform && Vector3.Distance(myTargetTransform.position, myTransform.position) <= 10.0f) if(myState == TargetState.pursuit || myState == TargetState.readyToAttack || myState == TargetState.attacking) mySpecials[i].cooldown -= Time.deltaTime * globalCooldownSpeed;
				} else if(DB.enemySkills.skills[mySpecials[i].whichSkill].cooldownType == CooldownType.rangeIsShort) {
					// rangeIsShort and rangeIsLong test this unit's attackRange, not the target's
					// distance, and they also tick during specials. An attackRange of exactly 10
					// satisfies neither.
					if(!(attackRange >= 10)) if(myState == TargetState.special || myState == TargetState.pursuit || myState == TargetState.readyToAttack || myState == TargetState.attacking) mySpecials[i].cooldown -= Time.deltaTime * globalCooldownSpeed;
				} else if(DB.enemySkills.skills[mySpecials[i].whichSkill].cooldownType == CooldownType.rangeIsLong) {
					if(!(attackRange <= 10)) if(myState == TargetState.special || myState == TargetState.pursuit || myState == TargetState.readyToAttack || myState == TargetState.attacking) mySpecials[i].cooldown -= Time.deltaTime * globalCooldownSpeed;
				} else if(DB.enemySkills.skills[mySpecials[i].whichSkill].cooldownType == CooldownType.ranged) {
					if(myTargetTransform && !(Vector3.Distance(myTargetTransform.position, myTransform.position) <= 10.0f)) if(myState == TargetState.pursuit || myState == TargetState.readyToAttack || myState == TargetState.attacking) mySpecials[i].cooldown -= Time.deltaTime * globalCooldownSpeed;
				} else if(DB.enemySkills.skills[mySpecials[i].whichSkill].cooldownType == CooldownType.rangedSlim) {
					if(myTargetTransform && !(Vector3.Distance(myTargetTransform.position, myTransform.position) <= meleeRange)) if(myState == TargetState.pursuit || myState == TargetState.readyToAttack || myState == TargetState.attacking) mySpecials[i].cooldown -= Time.deltaTime * globalCooldownSpeed;
				} else if(DB.enemySkills.skills[mySpecials[i].whichSkill].cooldownType == CooldownType.always) mySpecials[i].cooldown -= Time.deltaTime * globalCooldownSpeed;
				
				// Only units in readyToAttack or pursuit pick a special, and every one of its
				// requirements must pass. A later passing special overwrites an earlier one, so
				// the highest ready index wins. The cooldown is not reset here.
				if((myState == TargetState.readyToAttack && mySpecials[i].cooldown <= 0) || (myState == TargetState.pursuit && mySpecials[i].cooldown <= 0)) {
					var specialTruer = true;
					for(var o = 0; o < DB.enemySkills.skills[mySpecials[i].whichSkill].activationRequirements.Length; o++) {
						var ar = DB.enemySkills.skills[mySpecials[i].whichSkill].activationRequirements[o];
						if(ar == ActivationRequirement.meleeRange) {
							// The meleeRange requirement fails only when a target exists and is
							// too far away; with no target it passes, and hasTarget covers that
							// case separately.
							if(myTargetTransform && Vector3.Distance(myTargetTransform.position, myTransform.position) > meleeRange) specialTruer = false;
						} else if(ar == ActivationRequirement.hasTarget) {
							if(!myTargetTransform) specialTruer = false;
						} else if(ar == ActivationRequirement.notRooted) {
							// notRooted reads aura 35, the same aura that selects the rooted
							// animation at the end of the method.
							if(auras[35].auraDuration > 0) specialTruer = false;
						} else if(ar == ActivationRequirement.notDisarmed) {
							if(disarmed) specialTruer = false;
						} else if(ar == ActivationRequirement.notSilenced) {
							if(silenced) specialTruer = false;
						} else if(ar == ActivationRequirement.LOS) {
							if(!hasLOS) specialTruer = false;
						}
					}
					if(specialTruer) mySpecialIndex = i;
				}
			}
		}
		// A talking unit walks to cinematicWalkingTarget if one is set. dialogRotation is held at
		// the current rotation while walking, so the turn toward it below does nothing until
		// arrival.
		if(myState == TargetState.talking) {
			if(cinematicWalkingTarget) {
				if(!myAgent.enabled) myAgent.enabled = true;
				if(!myAgent.updateRotation) myAgent.updateRotation = true;
				if(!myAgent.updatePosition) myAgent.updatePosition = true;
				myAgent.SetDestination(cinematicWalkingTarget.position);
				dialogRotation = myTransform.rotation;
				// Arrival counts at 0.4 units. A target named "ORIENT" also hands over its
				// rotation for the dialogue and for the resting pose; otherwise the unit keeps the
				// rotation it arrived with. Because the target is cleared here, this block runs
				// once.
				if(Vector3.Distance(cinematicWalkingTarget.position, myTransform.position) <= 0.4f) {
					if(cinematicWalkingTarget.name == "ORIENT") {
						dialogRotation = cinematicWalkingTarget.rotation;
						spawnRotation = cinematicWalkingTarget.rotation;
					}
					else spawnRotation = myTransform.rotation;
					cinematicWalkingTarget = null;
					myAgent.SetDestination(myTransform.position);
				}
			} else {
				// With no walk target, the agent is held in place and its rotation is turned off,
				// so the lerp toward dialogRotation is the only thing turning the unit.
				if(myAgent.enabled) myAgent.SetDestination(myTransform.position);
				if(myAgent.updateRotation == true) myAgent.updateRotation = false;
			}
			if(!sitting && myTransform.rotation != dialogRotation) myTransform.rotation = Quaternion.Lerp(myTransform.rotation, dialogRotation, 10 * Time.deltaTime);
		} else if(myTargetTransform) {
			// A hostile unit in a faction (myFaction of 0 or more) within 30 units of the player
			// calls friendlyAggroPulse once per second while it has a target.
			if(myFaction >= 0 && hostile && Vector3.Distance(myTransform.position, motherBrain.playerTransform.position) < 30) {
				callForHelpTimer -= Time.deltaTime;
				if(callForHelpTimer <= 0) {
					callForHelpTimer = 1;
					friendlyAggroPulse();
				}
			}
			// Line of sight is re-tested only while LOSTimer is positive. Each time the timer runs
			// out it restarts at 0.25, giving four ray tests a second. The ray starts 3.3 up and
			// 0.6 to the right of this unit.
			if(LOSTimer > 0) {
				LOSTimer -= Time.deltaTime;
				if(LOSTimer <= 0) {
					LOSTimer = 0.25f;
					// Against the player, sight holds only if neither side has aura 47 and the
					// first thing hit within 100 units on enemyLOSLayerMask is named "Player";
					// otherwise it is false.
					if(myTargetTransform == motherBrain.playerTransform && motherBrain.auras[47].auraDuration <= 0 && auras[47].auraDuration <= 0 && Physics.Raycast(myTransform.position + new Vector3(0, 3.3f, 0) + myTransform.right * 0.6f, myTargetTransform.position-myTransform.position, out hit, 100, motherBrain.enemyLOSLayerMask)) {
						if(hit.transform.name == "Player") hasLOS = true;
						else hasLOS = false;
					}
					else hasLOS = false;
					// Against another Target, a hit on enemyLOSvsTargetsLayerMask short of the
					// target blocks sight. Otherwise sight is granted, including when aura 47 on
					// either side skips the ray.
					if(myTarget != null && myTarget.auras[47].auraDuration <= 0 && auras[47].auraDuration <= 0 && Physics.Raycast(myTransform.position + new Vector3(0, 3.3f, 0) + myTransform.right * 0.6f, myTargetTransform.position-myTransform.position, out hit, Vector3.Distance(myTransform.position, myTargetTransform.position), motherBrain.enemyLOSvsTargetsLayerMask)) hasLOS = false;
					else if(myTarget != null) hasLOS = true;
				}
			}
			// A pet in sentry that has a target switches to pursuit, but it still runs the sentry
			// movement below this frame.
			if(myState == TargetState.sentry) {
				if(pet) myState = TargetState.pursuit;
				if(cinematicWalkingTarget) {
					if(!myAgent.enabled) myAgent.enabled = true;
					if(!myAgent.updateRotation) myAgent.updateRotation = true;
					if(!myAgent.updatePosition) myAgent.updatePosition = true;
					if(myAgent.destination != cinematicWalkingTarget.position) myAgent.SetDestination(cinematicWalkingTarget.position);
					dialogRotation = myTransform.rotation;
					if(Vector3.Distance(cinematicWalkingTarget.position, myTransform.position) <= 0.4f) {
						if(cinematicWalkingTarget.name == "ORIENT") spawnRotation = cinematicWalkingTarget.rotation;
						else spawnRotation = myTransform.rotation;
						cinematicWalkingTarget = null;
						myAgent.SetDestination(myTransform.position);
					}
				} else if(patrolPath.Length > 0 && patrolDelay <= 0) {
					if(!myAgent.updateRotation) myAgent.updateRotation = true;
					if(Vector3.Distance(myTransform.position, patrolPath[currentPatrolNode].pos) <= 1.5f) {
						if(patrolPath[currentPatrolNode].wait != 0) spawnRotation = patrolPath[currentPatrolNode].rot;
						patrolDelay = patrolPath[currentPatrolNode].wait;
						if(patrolDelay > 0) myAgent.SetDestination(myTransform.position);
						currentPatrolNode++;
						if(currentPatrolNode == patrolPath.Length) currentPatrolNode = 0;
					} else myAgent.SetDestination(patrolPath[currentPatrolNode].pos);
				}
				else {
					// While waiting at a node or without a patrol, the delay counts down. Once the
					// agent is within 0.9 of its destination, its rotation is turned off and the
					// unit eases toward spawnRotation.
					if(patrolDelay > 0) patrolDelay -= Time.deltaTime;
					if(myAgent.enabled && myAgent.remainingDistance <= 0.9f) {
						if(myAgent.updateRotation == true) myAgent.updateRotation = false;
						if(myTransform.rotation != spawnRotation) myTransform.rotation = Quaternion.Lerp(myTransform.rotation, spawnRotation, 10 * Time.deltaTime);
					} else if(myAgent.enabled && myAgent.remainingDistance > 0.9f) {
						if(!myAgent.updateRotation) myAgent.updateRotation = true;
					}
				}
			} else if(myState == TargetState.waiting) {
				// A waiting unit resumes pursuit once its target comes within targetLossRange.
				myAnimation.Play("combatIdle");
				if(Vector3.Distance(myTransform.position, myTargetTransform.position) < targetLossRange) myState = TargetState.pursuit;
			} else if(myState == TargetState.ambush) {
				// Ambush runs two timers. visibilityDelay reveals the unit once, guarded by
				// hidden: renderers other than index 4, the ambient effect, the flash and the
				// spawn clip. ambushDelay then ends the ambush and starts pursuit.
				visibilityDelay -= Time.deltaTime;
				ambushDelay -= Time.deltaTime;
				if(visibilityDelay <= 0 && hidden) {
					if(ambientEffect) ambientEffect.Play();
					for(var z = 0; z < myRenderer.Length; z++) if(myRenderer[z] && z != 4) myRenderer[z].enabled = true;
					if(flashAfterSpawning) setMyColor(1.8f, new Color(0.5f, 0.5f, 0.5f));
					if(myAnimation["spawn"]) myAnimation.Play("spawn");
					hidden = false;
				}
				if(ambushDelay <= 0) {
					hidden = false;
					myAnimation.Play("combatIdle");
					myState = TargetState.pursuit;
					for(var aZ = 0; aZ < myRenderer.Length; aZ++) if(myRenderer[aZ] && aZ != 4) myRenderer[aZ].enabled = true;
				}
			} else if(myState == TargetState.aggro) {
				if(!myAgent.enabled) myAgent.enabled = true;
				myAgent.SetDestination(myTransform.position);
				if(myAgent.updateRotation == true) myAgent.updateRotation = false;
				// An aggroDelay of -1 marks the aggro clip as not started. The first frame starts
				// the clip and a random sound and sets the delay to the clip length without
				// counting it down. The state ends when the delay reaches zero, and -1 is restored
				// so the next aggro starts again.
				if(aggroDelay == -1) {
					aggroDelay = aggroAnimLength;
					myAnimation.Play("aggro");
					if(aggroSounds) {
						var g = Random.Range(0, aggroSounds.mySounds.Length);
						// The sound is drawn from every entry, and its pitch is picked at random
						// between pitchRange.x and pitchRange.y.
						motherBrain.PlaySound(aggroSounds.mySounds[g].theAudio, aggroSounds.mySounds[g].theVolume, Random.Range(aggroSounds.mySounds[g].pitchRange.x, aggroSounds.mySounds[g].pitchRange.y));
					}
				} else aggroDelay -= Time.deltaTime;
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(myTargetTransform.position - myTransform.position), 9 * Time.deltaTime);
				if(aggroDelay <= 0) {
					aggroDelay = -1;
					myState = TargetState.pursuit;
				}
			} else if(myState == TargetState.pursuit) {
				// A ready special takes priority over chasing.
				if(mySpecialIndex != -1) startSpecial(mySpecialIndex);
				else {
					if(pet && speedMod != 1) speedMod = 1;
					// While pursuitLockout runs, the agent keeps its last destination until 0.3
					// seconds or less remain, and then it stops.
					if(pursuitLockout <= 0) {
						// The unit keeps chasing when it is beyond attackRange or while
						// tempRangedLockout runs. A projectile user (autoAttackProjectile set)
						// also keeps chasing beyond meleeRange when it lacks sight, when it is
						// disarmed with meleeOnlyWhileDisarmed, or when it is silenced with a
						// staff. Example: with attackRange 20 and meleeRange 3, a projectile user
						// 12 away without sight chases until within 3.
						if(Vector3.Distance(myTransform.position, myTargetTransform.position) > attackRange || (!hasLOS && autoAttackProjectile.myTransform && Vector3.Distance(myTransform.position, myTargetTransform.position) > meleeRange) || (autoAttackProjectile.myTransform && disarmed && meleeOnlyWhileDisarmed && Vector3.Distance(myTransform.position, myTargetTransform.position) > meleeRange || (autoAttackProjectile.myTransform && silenced && usingStaff && Vector3.Distance(myTransform.position, myTargetTransform.position) > meleeRange)) || tempRangedLockout > 0) {
							if(tempRangedLockout > 0) tempRangedLockout -= Time.deltaTime;
							// A unit with zero movementSpeed cannot close in, so it only turns
							// slowly toward the target.
							if(movementSpeed == 0) myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(myTargetTransform.position - myTransform.position), 0.5f * Time.deltaTime);
							else if(!myAgent.updateRotation) myAgent.updateRotation = true;
							if(!myAgent.updatePosition) myAgent.updatePosition = true;
							if(myAgent.enabled) myAgent.SetDestination(myTargetTransform.position);
						} else if(hasLOS || !autoAttackProjectile.myTransform || Vector3.Distance(myTransform.position, myTargetTransform.position) <= meleeRange) {
							myState = TargetState.readyToAttack;
							myAgent.Stop();
						}
					} else if(pursuitLockout <= 0.3f) myAgent.SetDestination(myTransform.position);
				}
			} else if(myState == TargetState.readyToAttack) {
				// When the target is the player and the player's health is 0 or below, the unit
				// does nothing in this state.
				if(myTargetTransform == motherBrain.playerTransform && DB.health <= 0) {
					// if the player's dead, DON'T DO ANYTHING BRO
				} else if(mySpecialIndex != -1) startSpecial(mySpecialIndex);
				else if(pet && myTarget && myTarget.health <= 0) { // SHIT IS DYING BRO
					myState = TargetState.sentry;
					myTarget = null;
					myTargetTransform = null;
				} else if((!autoAttackProjectile.myTransform && Vector3.Distance(myTransform.position, myTargetTransform.position) > attackRange && !movementLocked) || (autoAttackProjectile.myTransform && disarmed && meleeOnlyWhileDisarmed && Vector3.Distance(myTransform.position, myTargetTransform.position) > meleeRange && !movementLocked) || (autoAttackProjectile.myTransform && silenced && usingStaff && Vector3.Distance(myTransform.position, myTargetTransform.position) > meleeRange && !movementLocked) || tempRangedLockout > 0) {
					myState = TargetState.pursuit;
					swingTimer = 0;
					currentAttack = -1;
					currentAttackState = 0;
				}
				else if(myAttacks.Length > 0) myState = TargetState.attacking;
				// Units with no attacks never enter attacking; they turn slowly in place toward
				// the target instead.
				if(myAttacks.Length == 0) {
					if(myAgent.updateRotation == true) myAgent.updateRotation = false;
					myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(myTargetTransform.position - myTransform.position), 0.5f * Time.deltaTime);
				}
			} else if(myState == TargetState.attacking) {
				// AutoAttack runs before the range checks, and the agent is held still while
				// attacking.
				AutoAttack();
				if(myAgent.enabled) myAgent.SetDestination(myTransform.position);
				if(!movementLocked && myTargetTransform) if(Vector3.Distance(myTransform.position, myTargetTransform.position) > attackRange || (!hasLOS && autoAttackProjectile.myTransform) || (autoAttackProjectile.myTransform && disarmed && meleeOnlyWhileDisarmed && Vector3.Distance(myTransform.position, myTargetTransform.position) > meleeRange) || tempRangedLockout > 0) {
					myState = TargetState.pursuit;
					swingTimer = 0;
					currentAttack = -1;
					currentAttackState = 0;
				}
				// The target is checked again here because the outer branch tested it before
				// AutoAttack ran.
				if(myTargetTransform == null) {
					myState = TargetState.pursuit;
					swingTimer = 0;
					currentAttack = -1;
					currentAttackState = 0;
				}
				if(myAgent.updateRotation == true) myAgent.updateRotation = false;
				// The unit tracks the target only when movement is unlocked and pursuitLockout has
				// expired. A projectile user on its first attack also tracks while movement is
				// locked. Otherwise the unit eases toward lockedInRotation.
				if(myTargetTransform && (!movementLocked && pursuitLockout <= 0 || (currentAttack == 0 && autoAttackProjectile.myTransform && pursuitLockout <= 0))) myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(myTargetTransform.position - myTransform.position), 9 * Time.deltaTime);
				else myTransform.rotation = Quaternion.Lerp(myTransform.rotation, lockedInRotation, 9 * Time.deltaTime);
			} else if(myState == TargetState.special) {
				if(!movementLocked) myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(myTargetTransform.position - myTransform.position), 9 * Time.deltaTime);
				else myTransform.rotation = Quaternion.Lerp(myTransform.rotation, lockedInRotation, 9 * Time.deltaTime);
				// Pounce and charge move the unit themselves, so only other specials hold the
				// agent in place; executeSpecialSequence then advances the special.
				if(!pounceMode && !chargeMode && myAgent.enabled) myAgent.SetDestination(myTransform.position);
				executeSpecialSequence();
			}
		} else if(myState == TargetState.attacking) {
			// Without a target, an attacking unit falls back to pursuit with its swing cleared,
			// and the branch below turns that pursuit into waiting on the next frame.
			myState = TargetState.pursuit;
			swingTimer = 0;
			currentAttack = -1;
			currentAttackState = 0;
		} else if(myState == TargetState.merging) if(Vector3.Distance(mergingPoint, myTransform.position) > 2.5f) {
			myAgent.SetDestination(mergingPoint);
			myAnimation.CrossFade("run");
		} else {
			myAgent.SetDestination(myTransform.position);
			myAnimation.CrossFade("idle");
		} else if(myState == TargetState.special) {
			// With no target, a unit running a special keeps facing the player.
			if(!movementLocked) myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.LookRotation(motherBrain.playerTransform.position - myTransform.position), 9 * Time.deltaTime);
			else myTransform.rotation = Quaternion.Lerp(myTransform.rotation, lockedInRotation, 9 * Time.deltaTime);
			if(!pounceMode && !chargeMode && myAgent.enabled) myAgent.SetDestination(myTransform.position);
			executeSpecialSequence();
		} else if(pet && myState == TargetState.sentry) {
			if(!myAgent.updateRotation) myAgent.updateRotation = true;
			var move = Vector3.zero;
			// Following pets take slots by their index in myPet. Pets 0 and 1 sit 2.1 behind the
			// player and 3.2 to the left and right; pet 2 sits 6 behind; pets 3 and 4 sit 2.1
			// ahead and 3.2 to the left and right.
			if(motherBrain.myPet[0] == this) move = motherBrain.playerTransform.position - motherBrain.playerTransform.forward * 2.1f - motherBrain.playerTransform.right * 3.2f;
			else if(motherBrain.myPet[1] == this) move = motherBrain.playerTransform.position - motherBrain.playerTransform.forward * 2.1f + motherBrain.playerTransform.right * 3.2f;
			else if(motherBrain.myPet[2] == this) move = motherBrain.playerTransform.position - motherBrain.playerTransform.forward * 6;
			else if(motherBrain.myPet[3] == this) move = motherBrain.playerTransform.position + motherBrain.playerTransform.forward * 2.1f - motherBrain.playerTransform.right * 3.2f;
			else if(motherBrain.myPet[4] == this) move = motherBrain.playerTransform.position + motherBrain.playerTransform.forward * 2.1f + motherBrain.playerTransform.right * 3.2f;
			// A pet moves only when it is more than 3 units from its slot and more than 5 from the
			// player; otherwise it holds still.
			if(Vector3.Distance(myTransform.position, move) > 3.0f && Vector3.Distance(myTransform.position, motherBrain.playerTransform.position) > 5) {
				if(!myAgent.enabled) myAgent.enabled = true;
				myAgent.SetDestination(move);
			} else {
				if(!myAgent.enabled) myAgent.enabled = true;
				myAgent.SetDestination(myTransform.position);
			}
			// A non-necro pet within 15 units of the player moves at half of DB.playerSpeed, for
			// example 0.6 for a player speed of 1.2. Otherwise its speedMod returns to 1.
			if(!necroPet && Vector3.Distance(myTransform.position, motherBrain.playerTransform.position) < 15) { if(speedMod != 0.5f * DB.playerSpeed) speedMod = 0.5f * DB.playerSpeed; }
			else if(speedMod != 1 || speedMod > 1 || necroPet) speedMod = 1;
		} else if(pet && myState == TargetState.aggro) {
			if(myAgent.updateRotation == true) myAgent.updateRotation = false;
			// The aggro sound is triggered while the clip's weight is still 0, before it has
			// blended in. The pet returns to sentry once the clip reaches its end, at
			// normalizedTime 1.
			if(aggroSounds && aggroAnimState.weight == 0) {
				var q = Random.Range(0, aggroSounds.mySounds.Length);
				motherBrain.PlaySound(aggroSounds.mySounds[q].theAudio, aggroSounds.mySounds[q].theVolume, Random.Range(aggroSounds.mySounds[q].pitchRange.x, aggroSounds.mySounds[q].pitchRange.y));
			}
			myAnimation.Play("aggro");
			if(aggroAnimState.normalizedTime >= 1) myState = TargetState.sentry;
		} else if(!pet && myState == TargetState.aggro) myState = TargetState.sentry;
		else if(myState == TargetState.evade) {
			if(!myAgent.updateRotation) myAgent.updateRotation = true;
			// An evading unit returns to sentry once within 0.8 of spawnPosition; its destination
			// is not set in this method.
			if(Vector3.Distance(myTransform.position, spawnPosition) <= 0.8f) myState = TargetState.sentry;
		} else if(myState == TargetState.ambush) {
			visibilityDelay -= Time.deltaTime;
			ambushDelay -= Time.deltaTime;
			if(visibilityDelay <= 0 && hidden) {
				for(var h = 0; h < myRenderer.Length; h++) if(myRenderer[h] && h != 4) myRenderer[h].enabled = true;
				if(flashAfterSpawning) setMyColor(1.8f, new Color(0.5f, 0.5f, 0.5f));
				if(myAnimation["spawn"]) myAnimation.Play("spawn");
				hidden = false;
			}
			// Ending an ambush without a target returns the unit to sentry and sets aggroRange,
			// gauranteedAggroRange, socialAggroRange and visionCone to 30, 9, 60 and 80.
			if(ambushDelay <= 0) {
				hidden = false;
				myAnimation.Play("combatIdle");
				myState = TargetState.sentry;
				aggroRange = 30;
				gauranteedAggroRange = 9;
				socialAggroRange = 60;
				visionCone = 80;
				for(var _h = 0; _h < myRenderer.Length; _h++) if(myRenderer[_h] && _h != 4) myRenderer[_h].enabled = true;
			}
		} else if(myState == TargetState.sentry) if(cinematicWalkingTarget) {
			// Sentry without a target repeats the targeted sentry movement: a cinematic walk
			// first, then patrol, then easing to spawnRotation when at rest.
			if(!myAgent.enabled) myAgent.enabled = true;
			if(!myAgent.updateRotation) myAgent.updateRotation = true;
			if(!myAgent.updatePosition) myAgent.updatePosition = true;
			if(myAgent.destination != cinematicWalkingTarget.position) myAgent.SetDestination(cinematicWalkingTarget.position);
			dialogRotation = myTransform.rotation;
			if(Vector3.Distance(cinematicWalkingTarget.position, myTransform.position) <= 0.4f) {
				if(cinematicWalkingTarget.name == "ORIENT") spawnRotation = cinematicWalkingTarget.rotation;
				else spawnRotation = myTransform.rotation;
				cinematicWalkingTarget = null;
				myAgent.SetDestination(myTransform.position);
			}
		} else if(patrolPath.Length > 0 && patrolDelay <= 0) {
			if(!myAgent.updateRotation) myAgent.updateRotation = true;
			if(Vector3.Distance(myTransform.position, patrolPath[currentPatrolNode].pos) <= 1.5f) {
				if(patrolPath[currentPatrolNode].wait != 0) spawnRotation = patrolPath[currentPatrolNode].rot;
				patrolDelay = patrolPath[currentPatrolNode].wait;
				if(patrolDelay > 0) myAgent.SetDestination(myTransform.position);
				currentPatrolNode++;
				if(currentPatrolNode == patrolPath.Length) currentPatrolNode = 0;
			} else myAgent.SetDestination(patrolPath[currentPatrolNode].pos);
		} else {
			if(patrolDelay > 0) patrolDelay -= Time.deltaTime;
			if(myAgent.enabled && myAgent.remainingDistance <= 0.9f) {
				if(myAgent.updateRotation == true) myAgent.updateRotation = false;
				if(myTransform.rotation != spawnRotation) myTransform.rotation = Quaternion.Lerp(myTransform.rotation, spawnRotation, 10 * Time.deltaTime);
			} else if(myAgent.enabled && myAgent.remainingDistance > 0.9f) {
				if(!myAgent.updateRotation) myAgent.updateRotation = true;
			}
		} else if(myState == TargetState.pursuit) {
			// Pursuit with no target becomes waiting and stops. Only the targeted branch can move
			// a waiting unit back to pursuit, once a target is within range.
			myState = TargetState.waiting;
			myAgent.SetDestination(myTransform.position);
		} else if(myState == TargetState.waiting || myState == TargetState.readyToAttack) {
			myAgent.SetDestination(myTransform.position);
		} else if(pet && myState == TargetState.ambush) {
			visibilityDelay -= Time.deltaTime;
			ambushDelay -= Time.deltaTime;
			if(visibilityDelay <= 0 && hidden) {
				for(var _z = 0; _z < myRenderer.Length; _z++) if(myRenderer[_z] && _z != 4) myRenderer[_z].enabled = true;
				if(flashAfterSpawning) setMyColor(1.8f, new Color(0.5f, 0.5f, 0.5f));
				if(myAnimation["spawn"]) myAnimation.Play("spawn");
				hidden = false;
			}
			if(ambushDelay <= 0) {
				hidden = false;
				myAnimation.Play("combatIdle");
				myState = TargetState.sentry;
				for(var _z1 = 0; _z1 < myRenderer.Length; _z1++) if(myRenderer[_z1] && _z1 != 4) myRenderer[_z1].enabled = true;
			}
		}
		
		// The clip is chosen after all state changes this frame, and sitting overrides everything.
		// A pursuing or evading unit shows combatIdle when a lockout holds it near its
		// destination, the rooted clip while aura 35 lasts, and otherwise walks or runs. States
		// such as attacking, special and aggro get no clip from this block.
		if(sitting) {
			myAnimation.Play("sitting");
		} else if(myState == TargetState.talking) {
			// A talking unit idles once within 0.4 of its destination or with the agent off.
			// Otherwise it walks or runs, falling back to combatIdle when there is no run clip.
			if(myAgent.enabled && myAgent.remainingDistance <= 0.4f || !myAgent.enabled) {
				myAnimation.CrossFade("idle", 0.2f);
			}
			else if(myAgent.enabled && myAgent.remainingDistance > 0.4f) {
				if(walking) myAnimation.CrossFade("walk", 0.2f);
				else if(myAnimation["run"]) myAnimation.CrossFade("run", 0.2f);
				else myAnimation.CrossFade("combatIdle", 0.2f);
			}
		} else if(myState == TargetState.pursuit || myState == TargetState.evade) if(pursuitLockout > 0 && myAgent.remainingDistance <= 0.9f) myAnimation.CrossFade("combatIdle", 0.2f);
			else if(auras[35].auraDuration <= 0) if(walking) myAnimation.CrossFade("walk", 0.2f);
				else if(myAnimation["run"]) myAnimation.CrossFade("run", 0.2f);
				else myAnimation.CrossFade("combatIdle", 0.2f);
			else myAnimation.CrossFade("rooted", 0.2f);
		else if(myState == TargetState.sentry) if(pet) if(myAgent.remainingDistance > 0.9f) if(walking) myAnimation.CrossFade("walk", 0.2f);
				else myAnimation.CrossFade("run", 0.2f);
				else myAnimation.CrossFade("combatIdle", 0.2f);
			else if(patrolPath.Length > 0 && myAgent.remainingDistance > 0.9f) {
			// A sentry pet runs or walks when more than 0.9 from its slot and shows combatIdle
			// when there. A patrolling sentry more than 0.9 from its node also has agent rotation
			// switched back on here.
			if(!myAgent.updateRotation) myAgent.updateRotation = true;
			if(walking) myAnimation.CrossFade("walk", 0.2f);
			else myAnimation.CrossFade("run", 0.2f);
		} else if(myAgent.enabled && myAgent.remainingDistance > 0.9f) if(walking) myAnimation.CrossFade("walk", 0.2f);
			else myAnimation.CrossFade("run", 0.2f);
		else myAnimation.CrossFade("idle", 0.2f);
		else if(myState == TargetState.readyToAttack || myState == TargetState.waiting) if(disarmed || (silenced && usingStaff)) myAnimation.CrossFade("disarmedIdle", 0.2f);
			else myAnimation.CrossFade("combatIdle", 0.2f);
	}
}
