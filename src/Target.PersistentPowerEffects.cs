/*
 * Resolves, on each call, the in-world follow-up of this Target's special skills, and adds two
 * state resets. persistentPowerEffects walks mySpecials alongside myPowerEffects and
 * myPowerSounds, using the same index b for all three. For each skill's persistentEffect kind it
 * checks whether a projectile has arrived, a cluster bomb has reached a life threshold, or a zone
 * pulse is due. It then damages, pushes and applies auras to the player and to entries of
 * motherBrain.targetArray. It subtracts Time.deltaTime from zonePulse, so it expects one call per
 * frame, and that timer is shared by every special of this Target; goFriendly drops hostility,
 * auras and any attack in progress, and instantAppear makes the Target visible at once.
 */
using UnityEngine;

public partial class Target : MonoBehaviour
{
	public virtual void persistentPowerEffects()
	{
		// noTarget and missed are set only by the projectile branch, on a reflect or a dodge, and
		// they gate that branch's impact visuals, deactivation and sound.
		bool noTarget = false;
		bool missed = false;
		// pulse timer to prevent repeat hits from the same zone weapon.
		zonePulse -= Time.deltaTime;
		// for projectiles that persist until it reaches its target and every other kind of persistent projectile that requires arcs, etc.
		for (int b = 0; b < mySpecials.Length; ++b)
		{
			// Runs only while the projectile visual in effects slot 0 is enabled and a target
			// transform exists; this branch checks arrival only and does not move the projectile.
			if (DB.enemySkills.skills[mySpecials[b].whichSkill].persistentEffect == PersistentEffectType.projectile && myPowerEffects[b].effects[0].enabled && projectileTargetTransform)
			{
				// Arrival is measured on the ground plane: both positions get y set to 0, so
				// height is ignored and a hit registers within 4 units. While dodgeGracePeriod is
				// above 0 the check is skipped, so a dodged projectile is not rechecked on the
				// next frames.
				if (Vector3.Distance(new Vector3(myPowerEffects[b].effects[0].myTransform.position.x, 0, myPowerEffects[b].effects[0].myTransform.position.z), new Vector3(projectileTargetTransform.position.x, 0, projectileTargetTransform.position.z)) <= 4 && dodgeGracePeriod <= 0)
				{
					int modifiedDodgeChance;
					// Knockback strength; it multiplies a unit direction, so force is the exact
					// length added to the victim's slideVector.
					float myForce = DB.enemySkills.skills[mySpecials[b].whichSkill].force;
					if (projectileTargetTransform == motherBrain.playerTransform)
					{
						// With this aura active the player reflects the projectile instead of
						// taking it.
						if (motherBrain.auras[5].auraDuration > 0)
						{
							motherBrain.PlaySound(motherBrain.globalAudioClips[18], 1f, UnityEngine.Random.Range(0.9f, 1.1f));
							motherBrain.reflectEffect.activate(motherBrain.playerTransform.position, Quaternion.identity, null, false, string.Empty);
							noTarget = true;
							// Retargeting to this Target and turning slot 0 toward it makes later
							// arrival checks measure against the caster. Because
							// projectileTargetTransform is no longer the player, that hit resolves
							// through the projectileTarget branch against this Target itself.
							// noTarget keeps slot 0 enabled so the projectile keeps flying.
							projectileTarget = this;
							projectileTargetTransform = myTransform;
							myPowerEffects[b].effects[0].myTransform.rotation = Quaternion.FromToRotation(Vector3.forward, myTransform.position - myPowerEffects[b].effects[0].myTransform.position);
						}
						else
						{
							// Dodge chance in percent, raised by two auras; for example, a base of
							// 10 plus 30 and 20 gives 60.
							modifiedDodgeChance = DB.dodgeChance;
							if (motherBrain.auras[47].auraDuration > 0)
							{
								modifiedDodgeChance += 30;
							}
							if (motherBrain.auras[65].auraDuration > 0)
							{
								modifiedDodgeChance += 20;
							}
							// The int overload of Random.Range excludes its upper bound, so the
							// roll is 0 to 100 inclusive, 101 outcomes; a chance of 60 dodges on
							// 61 of them. Because && binds tighter than ||, either a winning roll
							// or an active aura 44 causes a miss, but only for dodgeable skills.
							if (UnityEngine.Random.Range(0, 101) <= modifiedDodgeChance && DB.enemySkills.skills[mySpecials[b].whichSkill].dodgeable || motherBrain.auras[44].auraDuration > 0 && DB.enemySkills.skills[mySpecials[b].whichSkill].dodgeable)
							{
								missed = true;
								motherBrain.showDodgeMessage();
								// On a dodge the projectile is left enabled, and this grace value
								// gates the arrival check above so the same pass is not re-rolled
								// immediately.
								dodgeGracePeriod = 0.25f;
							}
							else
							{
								// The direction runs from the projectile to the player and is
								// normalized, so the push carries the player along the
								// projectile's line of approach.
								Vector3 v1 = ((motherBrain.playerTransform.position) - myPowerEffects[b].effects[0].myTransform.position).normalized;
								motherBrain.slideVector += v1 * myForce;
								// Auras are applied before the damage. A plain aura gets a dot of
								// 0, and a damage-over-time aura gets power times dotPower,
								// truncated; for example, 40 × 0.5 = 20.
								for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
								{
									int dot;
									if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
									{
										dot = 0;
									}
									else
									{
										dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
									}
									motherBrain.applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot);
								}
								// Player damage is power × skill power cast to int, with no random
								// spread; for example, 40 × 1.5 = 60.
								motherBrain.harmPlayer((int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].power), DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, this, DB.enemySkills.skills[mySpecials[b].whichSkill].magic, false, false, false);
							}
						}
					}
					else
					{
						// A non-player hit needs the Target reference as well as the transform,
						// since the push, auras and damage all go through projectileTarget.
						if (projectileTarget)
						{
							Vector3 v1 = ((projectileTarget.myTransform.position) - myPowerEffects[b].effects[0].myTransform.position).normalized;
							projectileTarget.slideVector += v1 * myForce;
							for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
							{
								int dot;
								if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
								{
									dot = 0;
								}
								else
								{
									dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
									// Damage over time on a target that is not a pet is cut to a
									// quarter and truncated, so 20 becomes 5; the player path
									// keeps the full value.
									if (!projectileTarget.pet)dot = (int)(dot * 0.25f);
								}
								projectileTarget.applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot, 0);
							}
							// Damage to a Target gets a random spread of ±10% and stays a float;
							// for example, 60 becomes somewhere from 54 to 66.
							projectileTarget.takeDamage((power * DB.enemySkills.skills[mySpecials[b].whichSkill].power) * UnityEngine.Random.Range(0.9f, 1.1f), DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, false, false, TextColor.Yellow, TextPosition.middle, this, false, false, true);
						}
					}
					// Impact visuals, deactivation and sound happen only on a real hit, so a
					// reflected or dodged projectile stays alive.
					if (!noTarget && !missed)
					{
						int e;
						// Each hit effect holds an index f into this special's effects array, so
						// every such index must exist in myPowerEffects[b].effects.
						for (e = 0; e < DB.enemySkills.skills[mySpecials[b].whichSkill].projectileHitEffects.Length; ++e)
						{
							int f = DB.enemySkills.skills[mySpecials[b].whichSkill].projectileHitEffects[e].effect;
							if (DB.enemySkills.skills[mySpecials[b].whichSkill].projectileHitEffects[e].effectStyle == HitEffectStyle.orientedWithProjectile)
							{
								// orientedWithProjectile reuses the projectile's rotation,
								// centered lifts the effect 3 units above the target's origin, and
								// any other style sits at the origin unrotated.
								myPowerEffects[b].effects[f].activate(projectileTargetTransform.position, myPowerEffects[b].effects[0].myTransform.rotation, null, false, string.Empty);
							}
							else if (DB.enemySkills.skills[mySpecials[b].whichSkill].projectileHitEffects[e].effectStyle == HitEffectStyle.centered)
							{
								myPowerEffects[b].effects[f].activate(projectileTargetTransform.position + new Vector3(0, 3, 0), Quaternion.identity, null, false, string.Empty);
							}
							else
							{
								myPowerEffects[b].effects[f].activate(projectileTargetTransform.position, Quaternion.identity, null, false, string.Empty);
							}
						}
                        // Disabling slot 0 ends the projectile, because the enabled test at the
                        // top of this branch then fails on later calls.
                        myPowerEffects[b].effects[0].deactivate();
						myPowerSounds[b].playSound(0);
					} }
			}
			else if (DB.enemySkills.skills[mySpecials[b].whichSkill].persistentEffect == PersistentEffectType.explosiveProjectile && myPowerEffects[b].effects[0].enabled && projectileTargetTransform)
			{
				// An explosive projectile goes off at storedPoint rather than on a Target, with no
				// dodge roll. Only the projectile's position is flattened to y 0 before the 4-unit
				// test against that point.
				if (Vector3.Distance(new Vector3(myPowerEffects[b].effects[0].myTransform.position.x, 0, myPowerEffects[b].effects[0].myTransform.position.z), storedPoint) <= 4)
				{
					float myForce = DB.enemySkills.skills[mySpecials[b].whichSkill].force;
					float myRange = DB.enemySkills.skills[mySpecials[b].whichSkill].range;
					float myDamage = power * DB.enemySkills.skills[mySpecials[b].whichSkill].power;
					// When this Target is not charmed, the blast hits the player and any
					// targetArray entries that are pets or charmed, have health above 0 and are
					// not hidden. When it is charmed, the player is skipped and entries accepted
					// by motherBrain.validTarget are hit instead. Range tests use strict
					// less-than, measured from storedPoint.
					if (!charmed)
					{
						if (Vector3.Distance(motherBrain.playerTransform.position, storedPoint) < myRange)
						{
							for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
							{
								int dot;
								if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
								{
									dot = 0;
								}
								else
								{
									dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
								}
								motherBrain.applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot);
							}
							// Damage comes first, then knockback along the line from the blast
							// point out to the player.
							motherBrain.harmPlayer((int)myDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, this, DB.enemySkills.skills[mySpecials[b].whichSkill].magic, false, false, false);
							Vector3 v1 = ((motherBrain.playerTransform.position) - storedPoint).normalized;
							motherBrain.slideVector += v1 * myForce;
						}

						for (int e = 0; e < motherBrain.targetArray.Length; ++e)
						{
							// The null test is repeated on both sides of the || because && binds
							// tighter, so each side guards its own field read before the shared
							// health, hidden and range tests.
							if ((motherBrain.targetArray[e] && motherBrain.targetArray[e].pet || motherBrain.targetArray[e] && motherBrain.targetArray[e].charmed) && motherBrain.targetArray[e].health > 0 && !motherBrain.targetArray[e].hidden && Vector3.Distance(motherBrain.targetArray[e].myTransform.position, storedPoint) < myRange)
							{
								for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
								{
									int dot;
									if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
									{
										dot = 0;
									}
									else
									{
										dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
										if (!motherBrain.targetArray[e].pet) dot = (int)(dot * 0.25f);
									}
									motherBrain.targetArray[e].applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot, 0);
								}
								// Area damage has no random spread, unlike the single-target
								// projectile hit.
								motherBrain.targetArray[e].takeDamage(myDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
								Vector3 v1 = ((motherBrain.targetArray[e].myTransform.position) - storedPoint).normalized;
								motherBrain.targetArray[e].slideVector += v1 * myForce;
							}
						}
					}
					else
					{
						for (int e = 0; e < motherBrain.targetArray.Length; ++e)
						{
							if (motherBrain.targetArray[e] && motherBrain.validTarget(motherBrain.targetArray[e]) && Vector3.Distance(motherBrain.targetArray[e].myTransform.position, storedPoint) < myRange)
							{
								for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
								{
									int dot;
									if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
									{
										dot = 0;
									}
									else
									{
										dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
										if (!motherBrain.targetArray[e].pet) dot = (int)(dot * 0.25f);
									}
									motherBrain.targetArray[e].applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot, 0);
								}
								motherBrain.targetArray[e].takeDamage(myDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
								Vector3 v1 = ((motherBrain.targetArray[e].myTransform.position) - storedPoint).normalized;
								motherBrain.targetArray[e].slideVector += v1 * myForce;
							}
						}
					}
					// don't put this inside a conditional, we always do the effect after hitting.
					myPowerEffects[b].effects[0].deactivate();
					// Hit effects spawn at storedPoint with y set to 0, whether or not anything
					// was in range.
					for (int e = 0; e < DB.enemySkills.skills[mySpecials[b].whichSkill].projectileHitEffects.Length; ++e)
					{
						int f = DB.enemySkills.skills[mySpecials[b].whichSkill].projectileHitEffects[e].effect;
						myPowerEffects[b].effects[f].activate(new Vector3(storedPoint.x, 0, storedPoint.z), Quaternion.identity, null, false, string.Empty);
					}
					myPowerSounds[b].playSound(0);
				}
			}
			else if (DB.enemySkills.skills[mySpecials[b].whichSkill].persistentEffect == PersistentEffectType.clusterBomb)
			{
				// Cluster bombs use fixed slots: the bombs are effects 1 to 3, each bomb's
				// explosion visual is at h+3 (4 to 6) and its aftermath at h+6 (7 to 9). This
				// skill therefore needs at least 10 effects, and each bomb follows its own life
				// timeline.
				for (int h = 1; h < 4; ++h)
				{
					if (myPowerEffects[b].effects[h].enabled)
					{
						// here we create the main cluster explosion when the bomb is beginning to fade
						if (myPowerEffects[b].effects[h].life >= 2 && !myPowerEffects[b].effects[h + 3].enabled)
						{
							// At life 2 the explosion visual starts once. Because the damage test
							// is an else-if, a bomb that reaches life 3 with no explosion showing
							// gets the visual on that call and its damage on the next.
							myPowerEffects[b].effects[h + 3].activate(myPowerEffects[b].effects[h].myTransform.position, Quaternion.identity, null, false, string.Empty);
						}
						// here we harm the player and/or enemies when the flash period is ending just prior to going black
						else if (myPowerEffects[b].effects[h].life >= 3)
						{
							// The damage step applies no auras and does not consult charmed, so it
							// hits the player and pet or charmed entries in range.
							float myRange = DB.enemySkills.skills[mySpecials[b].whichSkill].range;
							float myDamage = power * DB.enemySkills.skills[mySpecials[b].whichSkill].power;
							float myForce = DB.enemySkills.skills[mySpecials[b].whichSkill].force;
							if (Vector3.Distance(motherBrain.playerTransform.position, myPowerEffects[b].effects[h].myTransform.position) < myRange)
							{
								motherBrain.harmPlayer((int)myDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, this, DB.enemySkills.skills[mySpecials[b].whichSkill].magic, false, false, false);
								Vector3 v1 = ((motherBrain.playerTransform.position) - myPowerEffects[b].effects[h].myTransform.position).normalized;
								motherBrain.slideVector += v1 * myForce;
							}
							for (int e = 0; e < motherBrain.targetArray.Length; ++e)
							{
								if ((motherBrain.targetArray[e] && motherBrain.targetArray[e].pet || motherBrain.targetArray[e] && motherBrain.targetArray[e].charmed) && motherBrain.targetArray[e].health > 0 && !motherBrain.targetArray[e].hidden && Vector3.Distance(motherBrain.targetArray[e].myTransform.position, myPowerEffects[b].effects[h].myTransform.position) < myRange)
								{
									motherBrain.targetArray[e].takeDamage(myDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
									Vector3 v1 = ((motherBrain.targetArray[e].myTransform.position) - myPowerEffects[b].effects[h].myTransform.position).normalized;
									motherBrain.targetArray[e].slideVector += v1 * myForce;
								}
							}
							// Sound 2 and the aftermath visual mark the blast. Deactivating the
							// bomb at h stops its timeline from firing again, and its explosion
							// visual at h+3 is shut off with it.
							myPowerSounds[b].playSound(2);
							myPowerEffects[b].effects[h + 6].activate(myPowerEffects[b].effects[h].myTransform.position, Quaternion.identity, null, false, string.Empty);
							myPowerEffects[b].effects[h].deactivate();
							myPowerEffects[b].effects[h + 3].deactivate();
						}
					}
				}
			}
			// apply a cast hit whenever the timer expires.  all the check is only for being within the zone, not whether the zone is fading or not
			else if (DB.enemySkills.skills[mySpecials[b].whichSkill].persistentEffect == PersistentEffectType.zone)
			{
				// zonePulse is shared, so every zone-type special of this Target ticks on the same
				// call, about every 0.5 s.
				if (zonePulse <= 0)
				{
					// Each enabled hit effect is its own damage area centred on its position, so a
					// target standing in two of them is hit twice per pulse.
					for (int e = 0; e < DB.enemySkills.skills[mySpecials[b].whichSkill].projectileHitEffects.Length; ++e)
					{
						int f = DB.enemySkills.skills[mySpecials[b].whichSkill].projectileHitEffects[e].effect;
						if (myPowerEffects[b].effects[f].enabled)
						{
							Vector3 tempVect = myPowerEffects[b].effects[f].myTransform.position;
							
							// Zone ticks apply auras and damage but no knockback.
							float infoRange = DB.enemySkills.skills[mySpecials[b].whichSkill].range;
							float infoDamage = power * DB.enemySkills.skills[mySpecials[b].whichSkill].power;
							
							// Same side selection as the explosive projectile: the player and pet
							// or charmed entries when this Target is not charmed, and validTarget
							// entries when it is.
							if (!charmed)
							{
								if (Vector3.Distance(motherBrain.playerTransform.position, tempVect) < infoRange)
								{
									for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
									{
										int dot;
										if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
										{
											dot = 0;
										}
										else
										{
											dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
										}
										motherBrain.applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot);
									}
									motherBrain.harmPlayer((int)infoDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, this, DB.enemySkills.skills[mySpecials[b].whichSkill].magic, false, false, false);
								}
								
								for (int g = 0; g < motherBrain.targetArray.Length; ++g)
								{
									if ((motherBrain.targetArray[g] && motherBrain.targetArray[g].pet || motherBrain.targetArray[g] && motherBrain.targetArray[g].charmed) && motherBrain.targetArray[g].health > 0 && !motherBrain.targetArray[g].hidden && Vector3.Distance(motherBrain.targetArray[g].myTransform.position, tempVect) < infoRange)
									{
										for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
										{
											int dot;
											if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
											{
												dot = 0;
											}
											else
											{
												dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
												if (!motherBrain.targetArray[g].pet) dot = (int)(dot * 0.25f);
											}
											motherBrain.targetArray[g].applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot, 0);
										}
										motherBrain.targetArray[g].takeDamage(infoDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
									}
								}
							}
							else
							{
								for (int g = 0; g < motherBrain.targetArray.Length; ++g)
								{
									if (motherBrain.targetArray[g] && motherBrain.validTarget(motherBrain.targetArray[g]) && Vector3.Distance(motherBrain.targetArray[g].myTransform.position, tempVect) < infoRange)
									{
										for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
										{
											int dot;
											if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
											{
												dot = 0;
											}
											else
											{
												dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
												if (!motherBrain.targetArray[g].pet) dot = (int)(dot * 0.25f);
											}
											motherBrain.targetArray[g].applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot, 0);
										}
										motherBrain.targetArray[g].takeDamage(infoDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
									}
								}
							}
						}
					}
				}
			}
			else if (DB.enemySkills.skills[mySpecials[b].whichSkill].persistentEffect == PersistentEffectType.explosiveProjectileZone)
			{
				// first we get the projectile explosion hit; flagging with the zone on memory means we're looking at a zone weapon and not just a regular projectile explosion
				if (myPowerEffects[b].effects[0].enabled)
				{
					// The impact phase uses the same flattened 4-unit test against storedPoint;
					// unlike the other projectile kinds, it does not require
					// projectileTargetTransform.
					if (Vector3.Distance(new Vector3(myPowerEffects[b].effects[0].myTransform.position.x, 0, myPowerEffects[b].effects[0].myTransform.position.z), storedPoint) <= 4)
					{
						float myForce = DB.enemySkills.skills[mySpecials[b].whichSkill].force;
						float myRange = DB.enemySkills.skills[mySpecials[b].whichSkill].range;
						float myDamage = power * DB.enemySkills.skills[mySpecials[b].whichSkill].power;
						// Unlike plain explosive projectiles, pets and allyMode Targets also take
						// the validTarget side, so they never hit the player.
						if (!charmed && !pet && !allyMode)
						{
							if (Vector3.Distance(motherBrain.playerTransform.position, storedPoint) < myRange)
							{
								for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
								{
									int dot;
									if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
									{
										dot = 0;
									}
									else
									{
										dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
									}
									motherBrain.applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot);
								}
								motherBrain.harmPlayer((int)myDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, this, DB.enemySkills.skills[mySpecials[b].whichSkill].magic, false, false, false);
								Vector3 v1 = ((motherBrain.playerTransform.position) - storedPoint).normalized;
								motherBrain.slideVector += v1 * myForce;
								// Hitting the player refreshes the looping zone sound to its full
								// life.
								if (myLoopingSound)
								{
									// this zone sound continues until the zone sound's life expires
									myLoopingSoundLife = myLoopingSoundLifeMax;
								}
							}

							for (int e = 0; e < motherBrain.targetArray.Length; ++e)
							{
								if ((motherBrain.targetArray[e] && motherBrain.targetArray[e].pet || motherBrain.targetArray[e] && motherBrain.targetArray[e].charmed) && motherBrain.targetArray[e].health > 0 && !motherBrain.targetArray[e].hidden && Vector3.Distance(motherBrain.targetArray[e].myTransform.position, storedPoint) < myRange)
								{
									for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
									{
										int dot;
										if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
										{
											dot = 0;
										}
										else
										{
											dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
											if (!motherBrain.targetArray[e].pet) dot = (int)(dot * 0.25f);
										}
										motherBrain.targetArray[e].applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot, 0);
									}
									motherBrain.targetArray[e].takeDamage(myDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
									Vector3 v1 = ((motherBrain.targetArray[e].myTransform.position) - storedPoint).normalized;
									motherBrain.targetArray[e].slideVector += v1 * myForce;
								}
							}
						}
						else
						{
							for (int e = 0; e < motherBrain.targetArray.Length; ++e)
							{
								if (motherBrain.targetArray[e] && motherBrain.validTarget(motherBrain.targetArray[e]) && Vector3.Distance(motherBrain.targetArray[e].myTransform.position, storedPoint) < myRange)
								{
									for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
									{
										int dot;
										if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
										{
											dot = 0;
										}
										else
										{
											dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
											if (!motherBrain.targetArray[e].pet) dot = (int)(dot * 0.25f);
										}
										motherBrain.targetArray[e].applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot, 0);
									}
									motherBrain.targetArray[e].takeDamage(myDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
									Vector3 v1 = ((motherBrain.targetArray[e].myTransform.position) - storedPoint).normalized;
									motherBrain.targetArray[e].slideVector += v1 * myForce;
								}
							}
						}
						// don't put this inside a conditional, we always do the effect after hitting.
						myPowerEffects[b].effects[0].deactivate();
						for (int e = 0; e < DB.enemySkills.skills[mySpecials[b].whichSkill].projectileHitEffects.Length; ++e)
						{
							int f = DB.enemySkills.skills[mySpecials[b].whichSkill].projectileHitEffects[e].effect;
							myPowerEffects[b].effects[f].activate(new Vector3(storedPoint.x, 0, storedPoint.z), Quaternion.identity, null, false, string.Empty);
						}
						myPowerSounds[b].playSound(0);
						// Starts one puddle in the first free slot from 2 to 6 at the impact point
						// on the ground. Setting h to 999 ends the loop after that activation, and
						// if all five slots are busy no new puddle starts.
						for (int h = 2; h <= 6; ++h)
						{
							// start the zone's timed effect - in this case the puddle and acid stage
							if (!myPowerEffects[b].effects[h].enabled)
							{
								myPowerEffects[b].effects[h].activate(new Vector3(storedPoint.x, 0, storedPoint.z), Quaternion.identity, null, false, string.Empty);
								h = 999;
							}
						}
					}
				}
				
				// Puddle pulses run whenever zonePulse is due, whether or not the projectile is
				// still flying, so puddles from earlier impacts keep ticking.
				if (zonePulse <= 0)	
				{		
					// Each enabled slot from 2 to 6 is a separate area centred where that puddle
					// was placed.
					for (int h = 2; h <= 6; ++h)
					{
						if (myPowerEffects[b].effects[h].enabled)
						{
							Vector3 tempVect = myPowerEffects[b].effects[h].myTransform.position;

							float infoRange = DB.enemySkills.skills[mySpecials[b].whichSkill].range;
							float infoDamage = power * DB.enemySkills.skills[mySpecials[b].whichSkill].power;

							// Same side split as the impact phase, with pets and allyMode counted
							// on the validTarget side.
							if (!charmed && !allyMode && !pet)
							{
								if (Vector3.Distance(motherBrain.playerTransform.position, tempVect) < infoRange)
								{
									for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
									{
										int dot;
										if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
										{
											dot = 0;
										}
										else
										{
											dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
										}
										motherBrain.applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot);
									}
									motherBrain.harmPlayer((int)infoDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, this, DB.enemySkills.skills[mySpecials[b].whichSkill].magic, false, false, false);
								}
								
								for (int g = 0; g < motherBrain.targetArray.Length; ++g)
								{
									if ((motherBrain.targetArray[g] && motherBrain.targetArray[g].pet || motherBrain.targetArray[g] && motherBrain.targetArray[g].charmed) && motherBrain.targetArray[g].health > 0 && !motherBrain.targetArray[g].hidden && Vector3.Distance(motherBrain.targetArray[g].myTransform.position, tempVect) < infoRange)
									{
										for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
										{
											int dot;
											if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
											{
												dot = 0;
											}
											else
											{
												dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
												if (!motherBrain.targetArray[g].pet) dot = (int)(dot * 0.25f);
											}
											motherBrain.targetArray[g].applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot, 0);
										}
										motherBrain.targetArray[g].takeDamage(infoDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
									}
								}
							}
							else
							{
								for (int g = 0; g < motherBrain.targetArray.Length; ++g)
								{
									if (motherBrain.targetArray[g] && motherBrain.validTarget(motherBrain.targetArray[g]) && Vector3.Distance(motherBrain.targetArray[g].myTransform.position, tempVect) < infoRange)
									{
										for (int i = 0; i < DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura.Length; i++)
										{
											int dot;
											if (!DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].DOT)
											{
												dot = 0;
											}
											else
											{
												dot = (int)(power * DB.enemySkills.skills[mySpecials[b].whichSkill].dotPower);
												if (!motherBrain.targetArray[g].pet) dot = (int)(dot * 0.25f);
											}
											motherBrain.targetArray[g].applyAura(DB.enemySkills.skills[mySpecials[b].whichSkill].appliedAura[i].aura, dot, 0);
										}
										motherBrain.targetArray[g].takeDamage(infoDamage, DB.enemySkills.skills[mySpecials[b].whichSkill].damageType, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
									}
								}
							}
						}
					}
				}
			}
		}		
		// setup to allow pulse for zone weapons.  zone ticks every 0.5 seconds.
		if (zonePulse <= 0)
		{
			// Adding 0.5 rather than assigning it keeps the overshoot. For example, 0.02 minus a
			// 0.03 s frame gives -0.01, the zone branches fire, and the timer becomes 0.49. This
			// step must follow the loop so every special sees the same due value on that call.
			zonePulse += 0.5f;
		}
	}
	

	/// <summary>
	/// Turns the Target non-hostile where it stands and discards its combat state.
	/// </summary>
	public virtual void goFriendly()
	{
		// Setting the destination to the current position stops further travel without disabling
		// the agent.
		myAgent.SetDestination(myTransform.position);
		hostile = false;
		// Restores the sheathed state to the value it started with.
		weaponSheathed = weaponInitiallySheathed;
		walking = true;
		myState = TargetState.sentry;
		// Zeroing both duration and stacks on every aura removes all of them, including
		// damage-over-time auras.
		for (int a = 0; a < auras.Length; a++)
		{
			auras[a].auraDuration = 0;
			auras[a].auraStacks = 0;
		}
		// A currentAttack of -1 means no attack is running. The effect is killed before the index
		// is reset because the effect is looked up through currentAttack.
		if (currentAttack != -1)
		{
			if (myAttacks[currentAttack].effect)
			{
				myAttacks[currentAttack].effect.kill();
			}
			currentAttack = -1;
			// Resetting the state and swing timer means the next attack starts from its beginning.
			currentAttackState = 0;
			swingTimer = 0;
		}
	}

	/// <summary>
	/// Makes the Target visible at once instead of through a fade.
	/// </summary>
	public virtual void instantAppear()
	{
		hidden = false;
		// Null renderer entries are skipped; Unity's overloaded bool test also treats destroyed
		// objects as false.
		for (int a = 0; a < myRenderer.Length; a++)
		{
			if (myRenderer[a])
			{
				myRenderer[a].enabled = true;
			}
		}
		shadowFadeOut = false;
	}
}
