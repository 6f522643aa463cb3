/*
 * Runs the ground player's per-call automation and advances its timers and fades by
 * Time.deltaTime. It handles the two rush skills, automatic pursuit, speed multipliers from auras,
 * auto-attack projectile flight and impact, and abilities or dialog choices queued from the action
 * bar. It then applies regeneration and resolves the player state machine (idle, moving,
 * attacking, special, talking, opening) into animation and rotation. Everything works through
 * fields shared across the partial class, such as playerState, playerTarget, queuedAbility and the
 * auras array. checkLOS is re-run from the LOSTimer countdown. calculateChain builds a
 * nearest-neighbour chain of targets into chainList.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class MotherBrain_Ground : MonoBehaviour
{
	public virtual void PlayerAutomation ()
	{
		// Take care of player automation for ground controls.
		
		// Defend Bubble
		if(defendBubble > 0)
			defendBubble -= Time.deltaTime;
		
		// Crazy Mode
		if(crazyMode && playerTarget == null)
			crazyMode = false;
		
		// Pounce Mode
		if(pounceMode)
			playerTransform.position += Time.deltaTime * pounceVector * flightSpeed;
		
		// LOS Timer
		if(LOSTimer > 0)
		{
			// When the countdown crosses zero, checkLOS sets LOSTimer back to 0.25, so the
			// line-of-sight check repeats every quarter second. A timer already at zero is never
			// restarted here.
			LOSTimer -= Time.deltaTime;
			
			if(LOSTimer <= 0)
				checkLOS ();
		}
		
		// Shield Rush
		if(auras[28].auraDuration > 0
		&& playerTarget
		&& Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) <= 5.0f
		|| auras[28].auraDuration > 0
		&& playerTarget == null
		&& Vector3.Distance(playerTransform.position, storedPoint) <= 5.0f)
		{
			// Shield Rush (aura 28) ends once the player is within 5 units of the live target, or
			// of storedPoint when there is no target. The agent is pinned in place, the aura is
			// cleared and specialTimer is set to 5. Because && binds tighter than ||, the
			// condition reads as two separate target/no-target cases.
			playerAgent.SetDestination(playerTransform.position);
			playerAgent.updatePosition = false;
			playerAgent.updateRotation = false;
			playerAgent.acceleration = 100f;
			auras[28].auraDuration = 0;
			auras[28].auraStacks = 0;
			specialTimer = 5.0f;
			
			for(int i = 0; i < DB.equippedSkills.Length; i++)
			{
				if(DB.equippedSkills[i] == SkillName.ShieldRush)
				{
					playerPowerEffects[i].effects[0].deactivate();
					// Setting i to the array length ends the loop after the first slot holding
					// Shield Rush, so only that slot's effect is deactivated.
					i = DB.equippedSkills.Length;
				}
			}
		}
		else if(auras[28].auraDuration > 0)
		{
			// While the rush is active but not yet close enough, the destination is re-aimed every
			// call, so it follows a moving target.
			if(playerTarget)
				playerAgent.SetDestination(playerTarget.myTransform.position);
			else
				playerAgent.SetDestination(storedPoint);
		}
		
		// Blade Rush
		if(auras[49].auraDuration > 0)
		{
			// Each call, Blade Rush (aura 49) strikes every valid non-primary target within 9
			// units that lacks aura 23. Aura 23 is applied first, so a target is struck only once
			// while that aura lasts.
			for(int i = 0; i < targetArray.Length; i++)
			{
				if(targetArray[i] && targetArray[i] != playerTarget && validTarget(targetArray[i]) && targetArray[i].auras[23].auraDuration <= 0
				&& Vector3.Distance(targetArray[i].myTransform.position, playerTransform.position) <= 9.0f)
				{
					targetArray[i].applyAura(23, 0.0f, 0);
					playerPowerSounds[bladeRushSlot].playSound(3);
					// Each hit is weapon damage times the skill's power at its current rank,
					// multiplied again on a crit. For example, power 1.5 with a crit multiplier of
					// 2 gives 3 times the weapon damage.
					float power = DB.skills[(int)SkillName.BladeRush].power[DB.skills[(int)SkillName.BladeRush].currentRank];
					DamageType dType = checkWeaponDamageType(DB.primaryWeapon);
					bool crit = checkWeaponCrit(DB.primaryWeapon, true);
					
					if(crit)
						power *= DB.meleeCritMultiplier;
					
					targetArray[i].combineDamage = true;
					targetArray[i].takeDamage(weaponDamage(DB.primaryWeapon, false, false) * power, dType, true, crit, TextColor.Yellow, TextPosition.middle, null, true, true, true);
					
					// Power is re-read from the skill because the crit multiplication above
					// changed it. The offhand roll then starts from the base value again.
					power = DB.skills[(int)SkillName.BladeRush].power[DB.skills[(int)SkillName.BladeRush].currentRank];
					dType = checkWeaponDamageType(DB.offhand);
					crit = checkWeaponCrit(DB.offhand, true);
					
					if(crit)
						power *= DB.meleeCritMultiplier;
					
					targetArray[i].combineDamage = false;
					targetArray[i].takeDamage(weaponDamage(DB.offhand, false, false) * power, dType, true, crit, TextColor.Yellow, TextPosition.rightside, null, true, true, true);
				}
			}
		}
		// Blade Rush ends when the player is within 0.5 units of the agent's destination. The
		// agent's radius, height and offset are set back to 1, 4 and 0, and the target's agent
		// size is reset.
		if(auras[49].auraDuration > 0
		&& Vector3.Distance(playerTransform.position, playerAgent.destination) <= 0.5f)
		{
			playerAgent.radius = 1;
			playerAgent.height = 4;
			playerAgent.baseOffset = 0;
			playerPowerEffects[bladeRushSlot].effects[7].deactivate();
			playerPowerEffects[bladeRushSlot].effects[0].deactivate();
			
			if(playerTarget)
				playerTarget.resetAgentSize();
			
			playerAgent.SetDestination(playerTransform.position);
			playerAgent.updatePosition = false;
			playerAgent.updateRotation = false;
			playerAgent.acceleration = 100f;
			auras[49].auraDuration = 0;
			auras[49].auraStacks = 0;
			specialTimer = 5.0f;
		}
		
		// Combat Automation
		if(DB.automaticPursuit
		&& playerTarget
		&& playerTarget.hostile
		&& !(DB.offhand != -1 && DB.items[DB.offhand].itemType == ItemType.bow)
		&& !(DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.staff)
		&& !DB.sustainedMovement
		&& reticleFade
		&& playerState != CharacterState.special
		&& playerState != CharacterState.attacking
		&& playerAgent.enabled
		&& !movementLocked)
		{
			// Pursuit has a gap between its thresholds: a chase starts beyond 7.2 units and stops
			// within 6.2 only if a chase was in progress. A target between the two neither starts
			// nor stops one. An enabled simple reticle also halts an active chase.
			if(!simpleReticleRend.enabled
			&& Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) > 7.2f)
			{
				movementCommandInProgress = true;
				playerAgent.SetDestination(playerTarget.myTransform.position);
			}
			else if(movementCommandInProgress == true
			&& Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) <= 6.2f
			|| simpleReticleRend.enabled == true
			&& movementCommandInProgress == true)
			{
				movementCommandInProgress = false;
				playerAgent.SetDestination(playerTransform.position);
			}
		}
		
		// For Doom ICD
		if(doomICD > 0)
			doomICD -= Time.deltaTime;
		
		// Determine Player Speed
		float newSpeed = 1.0f;
		// Only the first active aura in this order sets the multiplier. For example, aura 49 gives
		// 10 even if aura 28 is also active.
		if(auras[49].auraDuration > 0)
			newSpeed = 10.0f;
		else if(auras[28].auraDuration > 0)
			newSpeed = 5.0f;
		else if(auras[9].auraDuration > 0)
			newSpeed = 1.5f;
		else if(auras[43].auraDuration > 0)
			newSpeed = DB.skills[(int)SkillName.SpiritTrance].power2[DB.skills[(int)SkillName.SpiritTrance].currentRank];
		
		// Slows apply only when neither rush is active, and only the strongest listed one applies.
		// For example, aura 9 (1.5) together with aura 64 gives 1.5 × 0.7 = 1.05.
		if(auras[49].auraDuration <= 0 && auras[28].auraDuration <= 0)
		{
			if(auras[62].auraDuration > 0)
				newSpeed *= 0.05f;
			else if(auras[61].auraDuration > 0 || auras[66].auraDuration > 0)
				newSpeed *= 0.5f;
			else if(auras[64].auraDuration > 0)
				newSpeed *= 0.7f;
		}
		
		// Change Player Speed if necessary
		if(playerAgent.speed != defaultAgentSpeed * newSpeed || runState.speed != DB.playerSpeed*newSpeed)
		{
			// These are written only when the agent or run speed differs from the target value.
			// All three run animation states share the same multiplier.
			playerAgent.speed = defaultAgentSpeed*newSpeed;
			runState.speed = DB.playerSpeed*newSpeed;
			runCombatState.speed = DB.playerSpeed*newSpeed;
			runBackwardsState.speed = DB.playerSpeed*newSpeed;
		}
		
		// Projectiles
		float velocity;
		float hitDistance;
		
		if(autoAttackProjectile.inUse)
		{
			// The raycast further down looks velocity × deltaTime ahead, which is longer than the
			// step taken here. For a staff bolt that is 80 against 60, so walls are detected
			// slightly ahead of the projectile.
			if(DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.staff)
			{
				autoAttackProjectile.myTransform.position = autoAttackProjectile.myTransform.position + autoAttackProjectile.myTransform.forward * 60.0f * Time.deltaTime; // staff bolt travels at 60
				velocity = 80.0f;
				hitDistance = 5.0f;
			}
			else
			{
				autoAttackProjectile.myTransform.position = autoAttackProjectile.myTransform.position + autoAttackProjectile.myTransform.forward * 110.0f * Time.deltaTime; // arrow travels at 110
				velocity = 200.0f;
				hitDistance = 5.0f;
			}
			
			// The target-proximity test comes before the wall raycast, so a target within 5 units
			// counts as a hit even if a wall lies ahead.
			if(autoAttackProjectileTarget
			&& Vector3.Distance(autoAttackProjectileTarget.myTransform.position, autoAttackProjectile.myTransform.position) <= hitDistance)
			{
				// Hit the target!
				if(DB.offhand != -1 && DB.items[DB.offhand].itemType == ItemType.bow)
				{
					projectileVictim = autoAttackProjectileTarget;
					DamageType dType = checkWeaponDamageType(DB.offhand);
					float power = weaponDamage(DB.offhand, false, false);
					bool crit = checkWeaponCrit(DB.offhand, false);
					
					if(crit)
						power *= DB.meleeCritMultiplier;
					
					// Apply Hawkwise
					if(passiveEquipped((int)PassiveName.SuppressingFire))
						projectileVictim.applyAura(32, 0.0f, 0);
						
					projectileVictim.takeDamage(power, dType, true, crit, TextColor.White, TextPosition.middle, null, false, false, true);
					triggerHitEffect(projectileVictim, crit);
					PlaySound(globalAudioClips[Random.Range(2, 5)], 1.0f, Random.Range(0.8f, 1.2f));
					
					if(auras[39].auraStacks > 0 && envenomSlot > -1)
						playerPowerSounds[envenomSlot].playSound(2);
					if(auras[40].auraStacks > 0 && flameWeaponSlot > -1)
						playerPowerSounds[flameWeaponSlot].playSound(1);
					if(auras[41].auraStacks > 0 && arcticWeaponSlot > -1)
						playerPowerSounds[arcticWeaponSlot].playSound(1);
					if(auras[42].auraStacks > 0 && thunderingWeaponSlot > -1)
						playerPowerSounds[thunderingWeaponSlot].playSound(1);
						
					// Sniper effect
					if(passiveEquipped((int)PassiveName.TwinDisciplines) && !(Random.Range(0, 101) >= passiveRank((int)PassiveName.TwinDisciplines)))
					{
						// The sniper proc fires when Random.Range(0, 101) is below the passive
						// rank. The integer range covers 0 to 100, so rank 25 succeeds on 25 of
						// 101 outcomes.
						setPlayerColor(1.8f, new Color(0.75f, 0.75f, 0.75f), true, false, false);
						PlaySound(globalAudioClips[19], 1, 1);
						applyAura(11, 0.0f);
					}
				}
				else if(DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.staff)
				{
					projectileVictim = autoAttackProjectileTarget;
					float power = weaponDamage(DB.primaryWeapon, true, false);
					bool crit = checkWeaponCrit(DB.primaryWeapon, false);
					
					if(crit)
						power *= DB.spellCritMultiplier;
					projectileVictim.takeDamage(power, DB.items[DB.primaryWeapon].damageType, true, crit, TextColor.White, TextPosition.middle, null, false, false, true);
					triggerSpecialHitEffect(projectileVictim, staffHit);
					
					if(staffSoundMachine)
						staffSoundMachine.playSound(1);
				}
				
				// The projectile is parked at height 1000 and marked not in use rather than
				// destroyed, so the same object can be fired again.
				autoAttackProjectile.myTransform.position = new Vector3(autoAttackProjectile.myTransform.position.x, 1000, autoAttackProjectile.myTransform.position.z);
				
				if(autoAttackProjectile.myParticle)
					autoAttackProjectile.myParticle.Stop();
				
				autoAttackProjectile.inUse = false;
			}
			else if(Physics.Raycast(autoAttackProjectile.myTransform.position, autoAttackProjectile.myTransform.forward, out hit, velocity * Time.deltaTime, projectileLayerMask))
			{
				// Hit a wall!
				if(DB.offhand != -1 && DB.items[DB.offhand].itemType == ItemType.bow)
				{
					triggerHitEffectOnWall(hit.point);
					PlaySound(globalAudioClips[Random.Range(1, 3)], 1.0f, Random.Range(0.8f, 1.2f));
				}
				else if(DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.staff)
				{
					triggerSpecialHitEffectOnWall(hit.point, staffHit);
					
					if(staffSoundMachine)
						staffSoundMachine.playSound(1);
				}
				
				autoAttackProjectile.myTransform.position = new Vector3(autoAttackProjectile.myTransform.position.x, 1000, autoAttackProjectile.myTransform.position.z);
				if(autoAttackProjectile.myParticle)
					autoAttackProjectile.myParticle.Stop();
				autoAttackProjectile.inUse = false;
			}
		}
		if(showArrow)
		{
			if(playerState == CharacterState.moving || playerState == CharacterState.idle)
				showArrow = false;
		}
		
		// Action Ability Cooldowns and Events
		if(blockState.weight > 0 && blockState.normalizedTime > 0.5f)
			blockState.weight -= 5.0f * Time.deltaTime;
			
		// Once past the halfway point of their clips, the block and dodge weights drop by 5 per
		// second, so a weight of 1 is gone in 0.2 seconds.
		if(dodgeState.weight > 0 && dodgeState.normalizedTime > 0.5f)
			dodgeState.weight -= 5.0f * Time.deltaTime;
			
		if(actionBarState == ActionBarState.combat && queuedAbility != -1)
		{
			// A combat ability fires only when its slot's red border has a non-zero local y, the
			// skills are not locked, and no special is already running. Otherwise the request
			// stays queued, and the branch near the end clears it when the border is at zero.
			if(redBorders[queuedAbility].localPosition.y != 0 && !skillsLocked && playerState != CharacterState.special)
			{
				// Execute Ability
				if(auras[36].auraDuration > 0 && DB.equippedSkills[queuedAbility] != SkillName.SongOfInspiration)
				{
					// Aura 36 is consumed to skip one cooldown entirely, except for Song of
					// Inspiration, which takes the normal cooldown path.
					DB.remainingCooldowns[queuedAbility] = 0;
					auras[36].auraDuration = 0;
					auras[36].auraStacks = 0;
				}
				else
				{
					// noCooldown acts as a percentage over the 101 integer outcomes from 0 to 100.
					// For example, 10 skips the cooldown on 10 of them.
					if(DB.noCooldown > 0
					&& Random.Range(0, 101) < DB.noCooldown)
						DB.remainingCooldowns[queuedAbility] = 0;
					else
						DB.remainingCooldowns[queuedAbility] = DB.cooldowns[queuedAbility];
				}
				
				// The cooldown bookkeeping above runs even for an Empty slot. Only a filled slot
				// switches to the special state, which later in this same call reaches
				// ExecuteSpecialSequence.
				if(DB.equippedSkills[queuedAbility] != SkillName.Empty)
				{
					playerState = CharacterState.special;
					
					// Shadow Magic for Rasmus
					if(rasmusEvent)
					{
						if(DB.skills[(int)DB.equippedSkills[queuedAbility]].category == CharacterClass.Witch 
						|| DB.skills[(int)DB.equippedSkills[queuedAbility]].category == CharacterClass.Necromancer)
							rasmusEvent.shadowMagicCounter++;
					}
					
					playerAgent.updatePosition = false;
					playerAgent.updateRotation = false;
					if(playerTarget)
						startedSpecialWithTarget = true;
					else
						startedSpecialWithTarget = false;
					specialTimer = 0;
					currentSpecialState = 0;
					didDamageWithASpecial = false;
					currentSpecial = queuedAbility;
					slideVector = new Vector3(0.0f, 0.0f, 0.0f);
					
					// Starting a special cancels any auto-attack in progress, killing its effect
					// and resetting the swing state.
					if(currentAttack != -1 && playerAttacks[currentAttack].effect)
						playerAttacks[currentAttack].effect.kill();
					activeAttackAnimation = string.Empty;
					swingTimer = 0;
					currentAttack = -1;
					currentAttackState = 0;
					
					// Show mainhand
					if(!showMainhand)
					{
						altRunCycle(true);
						showMainhand = true;
					}
					
					// Hide bow
					showArrow = false;
				}
				
				queuedAbility = -1;
			}
		}
		// The flag keeps the talk and queue-clearing logic below from running in the same call as
		// a friendly command.
		bool friendlyCommandExecuted = false;
		if(actionBarState == ActionBarState.friendly && queuedAbility != -1)
		{
			if(redBorders[queuedAbility].localPosition.y != 0)
			{
				// Execute Ability
				executeFriendlyCommand(queuedAbility);
				friendlyCommandExecuted = true;
			}
		}
		if(!friendlyCommandExecuted)
		{
			// A dialog response runs when it is already lit (a second press), or in one press when
			// it is a next or exit icon with empty speech. Any other first press only lights and
			// previews it. Because litDialogChoice is tested first, the dialog lookups, which need
			// playerTarget, are reached only when the choice is not already lit.
			if(actionBarState == ActionBarState.talk && queuedAbility != -1 && litDialogChoice == queuedAbility
			|| actionBarState == ActionBarState.talk && queuedAbility != -1 && DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[queuedAbility].icon == ResponseIcon.next
			&& DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[queuedAbility].speech == string.Empty
			|| actionBarState == ActionBarState.talk && queuedAbility != -1 && DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[queuedAbility].icon == ResponseIcon.exit
			&& DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[queuedAbility].speech == string.Empty)
			{
				StartCoroutine(executeResponse(dialogFunctions[queuedAbility]));
				queuedAbility = -1;
				litDialogChoice = -2;
			}
			else if(actionBarState == ActionBarState.talk && queuedAbility != -1 && litDialogChoice != queuedAbility)
			{
				litDialogChoice = queuedAbility;
			
				// Every response shade is moved to the lowered y, and then only the chosen one is
				// raised.
				for(int i = 0; i < iconShade.Length; i++)
					iconShade[i].localPosition = new Vector3(iconShade[i].localPosition.x, -0.5241155f, iconShade[i].localPosition.z);
				
				iconShade[queuedAbility].localPosition = new Vector3(iconShade[queuedAbility].localPosition.x, 0.5241155f, iconShade[queuedAbility].localPosition.z);
				StartCoroutine(showResponse(dialogFunctions[queuedAbility]));
				queuedAbility = -1;
			}
			else if(queuedAbility != -1)
			{
				if(redBorders[queuedAbility].localPosition.y == 0)
					queuedAbility = -1;
			}
		}
			
		// Health Regeneration
		if(DB.healthRegen > 0 && DB.health > 0)
		{
			// Passive regeneration runs only while health is above zero and is clamped to
			// maxHealth.
			DB.health += DB.healthRegen * Time.deltaTime;
			
			if(DB.health > DB.maxHealth)
				DB.health = DB.maxHealth;
		}
		
		// Regeneration Aura
		if(auras[43].auraDuration > 0)
		{
			// Spirit Trance heals maxHealth × power × 0.1 per second. For example, max 200 and
			// power 0.5 give 10 per second.
			DB.health += DB.maxHealth*DB.skills[(int)SkillName.SpiritTrance].power[DB.skills[(int)SkillName.SpiritTrance].currentRank]*0.1f * Time.deltaTime;
			
			if(DB.health > DB.maxHealth)
				DB.health = DB.maxHealth;
		}
		
		// CHA-based Out-of-Combat Health Regen Aura
		if(auras[13].auraDuration > 0 && DB.health > 0)
		{
			// Song of Vigor heals its power plus half of CHA per second. For example, power 4 and
			// CHA 10 give 9 per second.
			DB.health += (DB.skills[(int)SkillName.SongOfVigor].power[DB.skills[(int)SkillName.SongOfVigor].currentRank] + DB.CHA*0.5f) * Time.deltaTime;
			
			if(DB.health > DB.maxHealth)
				DB.health = DB.maxHealth;
		}
		
		// Update Rotation
		if(!playerAgent.updateRotation && playerState != CharacterState.attacking)
			playerAgent.updateRotation = true;
		
		// Shadow Renderer Handling
		if(invisiblePlayer)
		{
			// The shadow alpha changes by 2 per second, so a full fade takes half a second. Only
			// the fade-in is clamped, at 1.
			if(myShadowRenderer.material.color.a > 0)
			{
				Color shadowColor = myShadowRenderer.material.color;
				shadowColor.a -= Time.deltaTime * 2;
				myShadowRenderer.material.color = shadowColor;
			}
		}
		if(!invisiblePlayer)
		{
			if(myShadowRenderer.material.color.a < 1)
			{
				Color shadowColor = myShadowRenderer.material.color;
				shadowColor.a += Time.deltaTime * 2;
				
				if(shadowColor.a > 1)
					shadowColor.a = 1;
				
				myShadowRenderer.material.color = shadowColor;
			}
		}
		
		// Glowing Aura
		if(!pounceMode)
		{
			// The glowing aura normally follows the player's position. In pounce mode it sits 3
			// units below the chest instead.
			if(glowingAuraParticle.isPlaying && glowingAura.position != playerTransform.position)
				glowingAura.position = playerTransform.position;
		}
		else
		{
			if(glowingAuraParticle.isPlaying)
				glowingAura.position = playerChest.position - new Vector3(0.0f, 3.0f, 0.0f);
		}
		
		// Aura of Disease
		if(passiveEquipped((int)PassiveName.AuraOfDisease) && auraOfDisease.position != playerTransform.position){
			// While the passive is equipped, the disease aura is moved only when the player has
			// moved, and its particle is restarted if it has stopped.
			auraOfDisease.position = playerTransform.position;
			
			if(!auraOfDiseaseParticle.isPlaying)
				auraOfDiseaseParticle.Play();
		}
		
		// If looking at a target behind you, remove updateRotation
		if(playerState == CharacterState.attacking
		&& playerAgent.updatePosition
		|| playerState == CharacterState.attacking
		&& playerAgent.updateRotation)
			playerAgent.updateRotation = false;
		
		// In any state other than attacking, special, talking or opening, the state is recomputed
		// from the agent's path. It becomes idle when the path has under 0.9 units left or no path
		// is pending, and moving while a path remains.
		if(playerState != CharacterState.attacking && playerState != CharacterState.special && playerState != CharacterState.talking && playerState != CharacterState.opening)
		{
			if(activeAttackAnimation != string.Empty)
				activeAttackAnimation = string.Empty;
			
			if(swingTimer > 0)
				swingTimer += Time.deltaTime;
			
			// Time to idle
			if(playerAgent.hasPath && playerAgent.remainingDistance < 0.9f || !playerAgent.hasPath && !playerAgent.pathPending)
			{
				// Reset look-at
				if(TouchCount == 0 && playerTarget == null)
					lookAt = lookAtType.ahead;
				
				movementCommandInProgress = false;
				playerState = CharacterState.idle;
				
				// The idle animation is chosen only while the idle-to-combat transition clip has
				// zero weight, so that transition is not interrupted.
				if(idle2CombatState.weight == 0)
				{
					if(playerTarget && playerTarget.hostile || playerTarget && crazyMode)
						playerAnimation.CrossFade(idleCombatAnim, 0.3f);
					else
						playerAnimation.CrossFade(idleAnim, 0.3f);
				}
			}
			else if(playerAgent.hasPath)
			{
				playerState = CharacterState.moving;
				// updatePosition is not turned back on during a transition.
				if(!playerAgent.updatePosition && !transitioning)
					playerAgent.updatePosition = true;
				if(!playerAgent.updateRotation)
					playerAgent.updateRotation = true;
				skillsLocked = false;
						
				// Run cycle
				if(playerTarget && playerTarget.hostile || playerTarget && crazyMode)
				{
					// If the steering direction differs by more than 100 degrees from
					// rotationHelper, the backward run plays and the body turns away from the
					// steering target. Copying normalizedTime between the forward and backward
					// clips keeps the run cycle's phase when they swap.
					rotationHelper_Absolute.rotation = Quaternion.LookRotation(playerAgent.steeringTarget - playerTransform.position);
					
					if(Quaternion.Angle(rotationHelper_Absolute.rotation, rotationHelper.rotation) > 100)
					{
						playerAnimation.CrossFade(runBackwardsAnim, 0.3f);
						if(runCombatState.weight > 0)
							runBackwardsState.normalizedTime = runCombatState.normalizedTime;
						playerAgent.updateRotation = false;
						playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.LookRotation(playerTransform.position - playerAgent.steeringTarget), 8*Time.deltaTime);
					
						if(Vector3.Angle(playerHead.forward, playerTransform.forward) > 90)
							playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.LookRotation(playerTarget.myTransform.position - playerTransform.position), 0.2f); // Look at target (Partially)
					}
					else
					{
						playerAnimation.CrossFade(runCombatAnim, 0.3f);
						
						if(runBackwardsState.weight > 0)
							runCombatState.normalizedTime = runBackwardsState.normalizedTime;
					}
				}
				else
				{
					playerAnimation.CrossFade(runAnim, 0.3f);
				}
			}
		}
		
		// Start attacking
		bool isEnemy = false;
		if((playerTarget && playerTarget.hostile) || (playerTarget && crazyMode))
			isEnemy = true;
		
		if(playerTarget && playerState == CharacterState.idle)
		{
			// An attack begins only from idle, against an enemy within attackRange plus the
			// target's meleeRangeExtension, and never while in stealth.
			if(isEnemy
			&& Vector3.Distance(playerTarget.myTransform.position, playerTransform.position) < DB.attackRange + playerTarget.meleeRangeExtension
			&& !stealth)
				playerState = CharacterState.attacking;
		}
		
		// If attacking...
		if(playerState == CharacterState.attacking)
		{
			if(activeAttackAnimation != string.Empty)
				playerAnimation.CrossFade(activeAttackAnimation, 0.2f);
				
			// Immediately cancel attack sequence if the target becomes dead
			if(playerTarget && playerTarget.health <= 0 && currentAttack == -1 && currentAttackState == 0)
			{
				// A dead target is dropped only between swings (no current attack and state 0),
				// after which autoTarget(null) picks again.
				playerState = CharacterState.idle;
				playerTarget = null;
				lookSpeed = 7.0f;
				if(simpleReticleRend.enabled)
					lookAt = lookAtType.reticle;
				else
					lookAt = lookAtType.ahead;
				
				autoTarget(null);
			}
			
			// Cancel attack if the player moves elsewhere
			else if(playerAgent.hasPath && !(playerAgent.remainingDistance < 0.9f) && !movementLocked && currentAttack != -1)
			{
				// Moving away cancels the attack only if a swing is in progress and movement is
				// not locked.
				playerState = CharacterState.moving;
				movementCommandInProgress = true;
				currentAttackState = 0;
				if(currentAttack != -1 && playerAttacks[currentAttack].effect)
					playerAttacks[currentAttack].effect.kill();
				currentAttack = -1;
				currentAttackState = 0;
				swingTimer = 0;
			}
			
			// Lose a target
			else if(playerTarget == null
			|| (playerTarget && !(playerTarget.health <= 0) && Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) > DB.attackRange + playerTarget.meleeRangeExtension*1.1f)
			|| (playerTarget && !(playerTarget.health > 0) && Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) > DB.attackRange*1.8f)
			|| (playerTarget && !playerTarget.hostile && !crazyMode))
			{
				// A living target is lost beyond attackRange + extension × 1.1, and a dead one
				// beyond attackRange × 1.8. For example, a range of 6 and an extension of 2 drop a
				// live target beyond 8.2 units. A non-hostile target is also lost unless crazy
				// mode is on.
				playerState = CharacterState.idle;
				movementLocked = false;
				skillsLocked = false;
				currentAttackState = 0;
				if(currentAttack != -1 && playerAttacks[currentAttack].effect)
					playerAttacks[currentAttack].effect.kill();
				currentAttack = -1;
				currentAttackState = 0;
				swingTimer = 0;
			}
				
			// Attacking...
			else
			{
				AutoAttack ();
			}
		}
		else if(playerState == CharacterState.special)
		{
			ExecuteSpecialSequence ();
		}
		else if(playerState == CharacterState.talking)
		{
			// Stand still
			playerAgent.SetDestination(playerTransform.position);
			reticleFade = true;
			
			// Animation
			playerAnimation.CrossFade(idleAnim, 0.3f);
			
			// Don't let player rotation damage look at
			if(playerAgent.updateRotation)
				playerAgent.updateRotation = false;
			
			// Look at target
			if(playerTarget && Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) > 1)
				playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.LookRotation(playerTarget.myTransform.position - playerTransform.position), 12*Time.deltaTime); // Look at target
			
			// Clear rotations
			Vector3 clearedAngles = playerTransform.localEulerAngles;
			// Zeroing pitch and roll keeps a target at a different height from tilting the player;
			// only yaw is kept.
			clearedAngles.x = 0;
			clearedAngles.z = 0;
			playerTransform.localEulerAngles = clearedAngles;
		}
		else if(playerState == CharacterState.opening)
		{
			// Animation
			playerAnimation.Play(spellDischargeAnim);
			
			if(playerAgent.updateRotation)
				playerAgent.updateRotation = false;
				
			// Look at target
			playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.LookRotation(playerTarget.myTransform.position - playerTransform.position), 12*Time.deltaTime); // Look at target
			
			Vector3 clearedAngles = playerTransform.localEulerAngles;
			clearedAngles.x = 0;
			clearedAngles.z = 0;
			playerTransform.localEulerAngles = clearedAngles;
			
			// Opening turns toward playerTarget each call, so playerTarget must not be null while
			// in this state. When openTimer expires, target switching is unlocked and an opened
			// target is released.
			openTimer -= Time.deltaTime;
			
			if(openTimer <= 0)
			{
				playerState = CharacterState.idle;
				lockTargetSwitching = false;
				if(playerTarget.opened)
					playerTarget = null;
			}
		}
		
		// Once the idle-to-combat clip reaches 70% and no combat run is blending, the player
		// settles into the combat idle.
		if(idle2CombatState.weight > 0 && idle2CombatState.normalizedTime >= 0.7f && runCombatState.weight == 0 && playerState == CharacterState.idle)
			playerAnimation.CrossFade(idleCombatAnim, 0.2f);
		
		// Rotation
		if(windwalkVictim)
		{
			// Look at windwalk target
			if(playerAgent.updateRotation)
				playerAgent.updateRotation = false;
			// Facing a windwalk victim takes priority over every other rotation rule below.
			playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.LookRotation(windwalkVictim.myTransform.position - playerTransform.position), 12*Time.deltaTime);
			
			// Clear rotations
			Vector3 clearedAngles = playerTransform.localEulerAngles;
			clearedAngles.x = 0;
			clearedAngles.z = 0;
			playerTransform.localEulerAngles = clearedAngles;
		}
		else if(playerState != CharacterState.moving && playerTarget && playerTarget.hostile && !lockRotation
		|| playerState != CharacterState.moving && playerTarget && crazyMode && !lockRotation
		|| playerState == CharacterState.special && playerTarget && !lockRotation)
		{
			// Look at target
			if(playerAgent.updateRotation)
				playerAgent.updateRotation = false;
			// The player turns toward the target when not moving and it is hostile (or crazy mode
			// is on), or during any special with a target. lockRotation blocks both cases.
			playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, Quaternion.LookRotation(playerTarget.myTransform.position - playerTransform.position), 12*Time.deltaTime);
			
			// Clear rotations
			Vector3 clearedAngles = playerTransform.localEulerAngles;
			clearedAngles.x = 0;
			clearedAngles.z = 0;
			playerTransform.localEulerAngles = clearedAngles;
		}
	}
	
	/// <summary>
	/// Casts a line at height 3.3 from the player to the target and sets hasLOS false on any hit in
	/// LOSLayerMask, or when there is no target. Resetting LOSTimer to 0.25 re-arms the countdown
	/// in PlayerAutomation.
	/// </summary>
	public virtual void checkLOS ()
	{
		// Line-of-sight check
		LOSTimer = 0.25f;
		
		if(playerTarget == null
		|| playerTarget
		&& playerTarget.myTransform
		&& Physics.Linecast(playerTransform.position+new Vector3(0, 3.3f, 0), playerTarget.myTransform.position+new Vector3(0, 3.3f, 0), LOSLayerMask))
			hasLOS = false;
		else
			hasLOS = true;
	}
	
	/// <summary>
	/// Puts the starting target in chainList slot 0 and fills slots 1 to 4. Each slot receives the
	/// nearest valid, not-yet-listed target within jumpDistance of the previous link. Filling stops
	/// below targetCount or after an empty slot, so a targetCount of 3 fills at most slots 1 and 2.
	/// chainList needs at least five entries.
	/// </summary>
	public virtual void calculateChain (Target startingTarget, int targetCount, float jumpDistance)
	{
		chainList[0] = startingTarget;
		float targetDistance = 0.0f;
		
		// Reset List
		for(int i = 1; i < 5; i++)
			chainList[i] = null;
	
		// Fill in the List with the closest targets
		for(int i = 1; i < 5; i++)
		{
			if(i < targetCount && chainList[i-1])
			{
				for(int j = 0; j < targetArray.Length; j++)
				{
					if(targetArray[j])
					{
						bool alreadyAdded = false;
						// The duplicate scan covers the whole chainList, including the starting
						// target and earlier links, so no target appears twice.
						for(int k = 0; k < chainList.Length; k++)
						{
							if(targetArray[j] == chainList[k])
								alreadyAdded = true;
						}
						
						if(!alreadyAdded
						&& validTarget(targetArray[j])
						&& Vector3.Distance(targetArray[j].myTransform.position, chainList[i-1].myTransform.position) <= jumpDistance)
						{
							// Add the target if it is the lightning's first target or the first to be added based on distance
							if(chainList[i] == null || chainList[i] && Vector3.Distance(targetArray[j].myTransform.position, chainList[i-1].myTransform.position) < targetDistance)
							{
								// chainList[i] starts null, so the first candidate in range is
								// always taken. After that, targetDistance holds the best distance
								// so far, and only a strictly closer candidate replaces it.
								chainList[i] = targetArray[j];
								targetDistance = Vector3.Distance(targetArray[j].myTransform.position, chainList[i-1].myTransform.position);
							}
						}
					}
				}
			}
		}
	}
}
