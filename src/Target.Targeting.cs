/*
 * Drives a `Target`'s combat behaviour: recovering from crowd-control states, running the melee or
 * ranged auto-attack as a timed sequence of events, choosing and dropping targets, alerting nearby
 * targets, and revealing hidden targets. `findTarget` and `AutoAttack` count down
 * `Time.deltaTime`, so they expect to be called once per frame. They share `myState`,
 * `myTarget`/`myTargetTransform`, `currentAttack`/`currentAttackState`/`swingTimer` and the
 * `sentryPulse` and `targetReassess` timers. Scene-wide data such as `targetArray`, the player
 * transform, auras and sounds is read from `motherBrain`. Alerts go through `aggroPulse` or
 * `friendlyAggroPulse`, which start the `aggro` coroutine on other targets.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public partial class Target : MonoBehaviour
{
    /// <summary>
    /// Acts only when `myState` is one of the six crowd-control states; any other state is left
    /// untouched. It restores animation and navigation, then picks the next state in priority
    /// order: merging, then pursuit if a target transform remains, otherwise waiting.
    /// </summary>
    public virtual void concludeCC()
    {
        if (myState == TargetState.knockdown
           || myState == TargetState.sleep
           || myState == TargetState.timeStop
           || myState == TargetState.feared
           || myState == TargetState.paralyzed
           || myState == TargetState.hexed)
        {
            // Animation is re-enabled only when a component exists and is currently disabled.
            if (myAnimation && !myAnimation.enabled)
                myAnimation.enabled = true;

            // Enabling the agent and restoring position and rotation syncing lets the NavMeshAgent
            // drive the transform again.
            myAgent.enabled = true;
            myAgent.updatePosition = true;
            myAgent.updateRotation = true;

            // Merging wins over an existing target; both target fields are cleared so the target
            // walks to `mergingPoint` without chasing anyone.
            if (mergingAdd) // CONTAINER MERGING
            {
                myState = TargetState.merging;
                myAgent.SetDestination(mergingPoint);

                myTargetTransform = null;
                myTarget = null;
            }
            else if (myTargetTransform)
            {
                // Resetting these three fields meets `AutoAttack`'s start condition
                // (`currentAttack == -1` and `swingTimer == 0`), so an attack cut off by crowd
                // control restarts from scratch rather than resuming mid-swing.
                currentAttack = -1;
                currentAttackState = 0;
                swingTimer = 0f;
                myState = TargetState.pursuit;
            }
            else
                myState = TargetState.waiting;
        }
    }

    /// <summary>
    /// Runs in one of two modes per call. When idle, it chooses an attack, starts its animation and
    /// trail, and locks facing. While an attack runs, it advances `swingTimer` and fires at most
    /// one event of that attack per call. The event can change the stance, play a sound, launch the
    /// projectile or deal damage. The final event resets the fields so the next call chooses again.
    /// </summary>
    public virtual void AutoAttack()
    {
        // Only the friendly-hit branch reads this value, where it is overwritten by the crit
        // check.
        bool critResult = true;
        if (currentAttack == -1 && swingTimer == 0)
        {
            // Runs on every call that enters selection, including calls that then return without
            // an attack. Skills with swing-based cooldowns therefore tick down once per selection
            // attempt.
            for (var i = 0; i < mySpecials.Length; i++) // Reduce procCount
                if (DB.enemySkills.skills[mySpecials[i].whichSkill].cooldownType == CooldownType.afterXSwings)
                    mySpecials[i].cooldown -= 1;

            // `&&` binds tighter than `||`, so the ranged path is taken in three cases, each
            // needing a projectile transform. The first is when the target is beyond `meleeRange +
            // 1`. The second is when using a staff while neither disarmed nor silenced. The third
            // is when `meleeRange` is 0. Example: with `meleeRange` 3 and the target 5 away, 5 > 4
            // gives ranged.
            if ((Vector3.Distance(this.myTransform.position, myTargetTransform.position) > meleeRange + 1)
                && autoAttackProjectile.myTransform || ((autoAttackProjectile.myTransform != null
                && usingStaff && !disarmed && !silenced) || (autoAttackProjectile.myTransform != null && meleeRange == 0)))
            {
                // The ranged path always uses attack slot 0.
                currentAttack = 0;
                // The projectile takes the charmed flag at the moment the attack is chosen.
                autoAttackProjectile.charmed = charmed;

                if (showMainhand && !usingStaff)
                    showMainhand = false; // hide the weapon
            }
            else
            {
                if (!showMainhand) // doesn't have a projectile, make sure he has weapon out
                    showMainhand = true;

                showArrow = false;

                // Disabled means disarmed, or silenced while using a staff. Only attacks whose
                // `disarmed` flag equals this value are eligible.
                var disabled = false;
                if (disarmed || (silenced && usingStaff)) // has disabled effect, meaning he can only use disabled moves
                    disabled = true;

                var weaponMin = -1;
                var weaponMax = -1;

                // Entries with `hitCount` 99 are skipped. `weaponMin` and `weaponMax` become the
                // first and last eligible index before the scan stops. The scan stops at a
                // `hitCount` of 0, or, when not disabled, at the first usable attack flagged
                // `disarmed`. Example: [A normal, B normal, C disarmed] gives 0..1 when not
                // disabled. When disabled, only C matches, giving 2..2.
                for (var i = 0; i < myAttacks.Length; i++)
                {
                    if (myAttacks[i].hitCount != 99)
                    {
                        if (myAttacks[i].hitCount > 0 && weaponMin == -1 && myAttacks[i].disarmed == disabled)
                            weaponMin = i; // the first attack we can use

                        if (myAttacks[i].hitCount > 0 && myAttacks[i].disarmed == disabled)
                        {
                            weaponMax = i; // the last one we can use
                        }

                        if ((myAttacks[i].hitCount > 0 && !disabled && myAttacks[i].disarmed == true) || myAttacks[i].hitCount == 0)
                        {
                            // Setting `i` to the array length ends the `for` loop after this pass.
                            i = myAttacks.Length;
                        }
                    }
                }
                // Random.Range with int arguments excludes the upper bound, so weaponMax+1 makes
                // the last usable attack reachable. If no attack qualified, both stay -1, so no
                // attack is started and the next frame looks again.
                currentAttack = UnityEngine.Random.Range(weaponMin, weaponMax+1);
                if (currentAttack == -1)
                    return;
            }

            // Stopping before the cross-fade makes the clip restart from its beginning, even if
            // the same attack animation was already playing.
            myAnimation.Stop(myAttacks[currentAttack].animationName);
            myAnimation.CrossFade(myAttacks[currentAttack].animationName, 0.2f );

            // The trail is parented to this transform. Its `speedMod` copies `attackSpeedMod` so
            // it stays in step with the faster or slower swing.
            if (myAttacks[currentAttack].effect) // Trail
            {
                myAttacks[currentAttack].effect.activate(myTransform.position, myTransform.rotation, myTransform, true, string.Empty);
                myAttacks[currentAttack].effect.speedMod = attackSpeedMod;
            }

            // Facing is fixed toward the target as it stood when the attack began. An event with
            // an idle lock type frees movement again.
            movementLocked = true;
            lockedInRotation = Quaternion.LookRotation(myTargetTransform.position - myTransform.position);
        }
        else if (currentAttack != -1) // Attacking... instead of choosing a new attack
        {
            // Event times are measured in scaled time. Example: with `attackSpeedMod` 1.5, an
            // event at 0.6 fires after 0.4 real seconds.
            swingTimer += Time.deltaTime * attackSpeedMod;

            // Guards against indexing past the event list once the state has run beyond its last
            // entry.
            if (currentAttackState >= myAttacks[currentAttack].events.Length)
                return;

            // Only the current event is tested, so if several event times have passed in one
            // frame, the later ones fire on later calls.
            if (swingTimer >= myAttacks[currentAttack].events[currentAttackState].eventTime) // Swing Timer
            {
                // PLAY SOUND OR OTHERWISE TRIGGER
                if (myAttacks[currentAttack].events[currentAttackState].movementLock == LockType.idle)
                {
                    // Uses the same disabled test as attack selection, so the idle stance matches
                    // the attack set in use.
                    if (disarmed || (silenced && usingStaff))
                        myAnimation.CrossFade("disarmedIdle", 0.2f ); // Go back to idle stance
                    else
                        myAnimation.CrossFade("combatIdle", 0.2f ); // Go back to idle stance

                    movementLocked = false; // Free up movement
                }

                // Exactly one sound action is taken per event; `empty` deliberately does nothing.
                if (myAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.empty)
                {

                }
                else if (myAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.swoosh)
                {
                    // The pitch is randomised between 0.8 and 1.2 so repeated swings do not sound
                    // identical.
                    motherBrain.PlaySound(motherBrain.globalAudioClips[0], 0.8f, UnityEngine.Random.Range(0.8f, 1.2f));
                }
                else if (myAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.showArrow)
                    showArrow = true;
                else if (myAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.drawArrow)
                    motherBrain.PlaySound(motherBrain.globalAudioClips[16], 1, UnityEngine.Random.Range(0.95f, 1.05f));
                else if (myAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.fireArrow)
                {
                    // Firing hides the arrow that a `showArrow` event made visible.
                    motherBrain.PlaySound(motherBrain.globalAudioClips[17], 1f, UnityEngine.Random.Range(0.8f, 1.2f));
                    showArrow = false;
                }
                else if (myAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.staffCast)
                {
                    // Both the sound and the charge effect are optional and checked separately.
                    if (staffSoundMachine)
                        staffSoundMachine.playSound(0);

                    // The charge effect is placed 3.4 units ahead and 2.9 up with no parent, so it
                    // stays where it was cast.
                    if (staffCharge)
                        staffCharge.activate(myTransform.position + myTransform.forward * 3.4f + new Vector3(0f, 2.9f, 0f),
                            Quaternion.identity, null, false, string.Empty);
                }

                if (myAttacks[currentAttack].events[currentAttackState].projectile) //send a projectile
                {
                    // The rotation is set before the offsets, so the projectile's right and
                    // forward axes match this target's facing. The start point is then raised by
                    // `projectileStartHeight`, moved 0.6 to the right, and pushed forward by
                    // `projectileStartDistance`.
                    autoAttackProjectile.myTransform.position = myTransform.position;
                    autoAttackProjectile.myTransform.rotation = Quaternion.LookRotation(myTransform.forward);
                    // `Vector3` is a struct, so the position is copied, edited and assigned back
                    // rather than changed in place.
                    var height = autoAttackProjectile.myTransform.position.y + projectileStartHeight;
                    Vector3 adjustHeight = autoAttackProjectile.myTransform.position;
                    adjustHeight.y = height;
                    autoAttackProjectile.myTransform.position = adjustHeight;
                    autoAttackProjectile.myTransform.position = autoAttackProjectile.myTransform.position + autoAttackProjectile.myTransform.right * 0.6f;
                    autoAttackProjectile.myTransform.position = autoAttackProjectile.myTransform.position + autoAttackProjectile.myTransform.forward * projectileStartDistance;

                    autoAttackProjectile.inUse = true;

                    if (autoAttackProjectile.myAnimation)
                    {
                        // Stopping and then playing restarts the projectile's animation from the
                        // start on each launch.
                        autoAttackProjectile.myAnimation.Stop();
                        autoAttackProjectile.myAnimation.Play();
                    }

                    if (autoAttackProjectile.myParticle)
                        autoAttackProjectile.myParticle.Play();

                    // Clears any reflection left over from the projectile's previous flight.
                    autoAttackProjectile.reflected = false;

                    // Records who the projectile was aimed at. The player-targeting paths in
                    // `findTarget` leave `myTarget` null, so a shot at the player records null.
                    if (myTarget)
                        intendedProjectileVictim = myTarget;
                    else
                        intendedProjectileVictim = null;
                }

                // Damage lands only if, when this event fires, the target is within `meleeRange +
                // meleeReach` and inside `meleeAngle` of this target's facing. Otherwise the swing
                // hits nothing.
                if (myAttacks[currentAttack].events[currentAttackState].dealDamage != DamageType.empty)
                {
                    // CHECK RANGE HERE TO HIT TARGET PROPERLY -- MELEERANGE + MELEEREACH dealt when we check if it's in the players target window
                    if (myTargetTransform && Vector3.Distance(myTransform.position, myTargetTransform.position) <= meleeRange + meleeReach
                        && Vector3.Angle(myTargetTransform.position-myTransform.position, myTransform.forward) < meleeAngle)
                    {
                        if (myTargetTransform == motherBrain.playerTransform) // hits player
                        {
                            // `Random.Range(0, 101)` returns 0 to 100 inclusive, and a roll at or
                            // below the chance dodges. Example: base 10 plus riposte gives 40, so
                            // 41 of 101 rolls dodge. Invincible pushes the chance far below zero,
                            // but the final aura test still forces a dodge regardless of the roll.
                            var whichDodgeChance = DB.dodgeChance;
                            if (motherBrain.auras[47].auraDuration > 0) // riposte
                                whichDodgeChance += 30;

                            if (motherBrain.auras[65].auraDuration > 0) // guard protocol
                                whichDodgeChance += 20;

                            if (motherBrain.auras[18].auraDuration > 0) // invincible
                                whichDodgeChance -= 1000;

                            if (UnityEngine.Random.Range(0, 101) <= whichDodgeChance || motherBrain.auras[44].auraDuration > 0) // Dodge
                            {
                                // A dodge lets the player counter-attack only if the CounterStrike
                                // passive is equipped.
                                if (motherBrain.passiveEquipped((int)PassiveName.CounterStrike))
                                    motherBrain.counterAttack(this);

                                motherBrain.showDodgeMessage();
                            }
                            else // attack player
                            {
                                // Player damage is flat `power`, halved and truncated while
                                // disabled. Example: power 25 gives 12.
                                var damage = power;

                                if (disarmed || (silenced && usingStaff))
                                    damage = (int) (damage * 0.5f);

                                motherBrain.harmPlayer(damage, myAttacks[currentAttack].events[currentAttackState].dealDamage, this, false,
                                        true, false, false);

                                // The hit effect and slash sound play only if the player was not
                                // invincible after `harmPlayer`.
                                if (!motherBrain.playerInvincible)
                                {
                                    motherBrain.triggerHitEffectOnPlayer();

                                    // PLAY HIT SOUNDS
                                    if (currentAttack != -1 && currentAttackState != 99
                                        && myAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.slash)
                                        basicMeleeSound();
                                }
                            }
                        }
                        else if (myTarget) // hits friendly
                        {
                            // Damage to another target varies ±10% and may crit. Example: power 20
                            // with a roll of 1.05 gives 21; a crit with a multiplier of 1.5 then
                            // gives 31.5.
                            var damage = power * UnityEngine.Random.Range(0.9f, 1.1f);
                            critResult = motherBrain.checkWeaponCrit(-2, false);

                            if (critResult == true)
                                damage *= DB.meleeCritMultiplier;

                            myTarget.takeDamage(damage, myAttacks[currentAttack].events[currentAttackState].dealDamage, false, critResult, TextColor.White, TextPosition.middle, this, false, false, true);
                            // Unlike the player branch, the hit effect here plays without any
                            // invincibility check.
                            motherBrain.triggerHitEffect(myTarget, false);


                            // PLAY HIT SOUNDS
                            if (myAttacks[currentAttack].events[currentAttackState].triggerSound == BasicSound.slash)
                                basicMeleeSound();
                        }
                    }
                }

                // NEXT EVENT UP (if we're not done)
                if (currentAttack > -1 && myAttacks[currentAttack].events[currentAttackState].finish == true) // We're done
                {
                    // The finishing event ends the attack. Resetting `swingTimer` and
                    // `currentAttack` lets the next call choose a fresh attack.
                    myState = TargetState.readyToAttack;
                    swingTimer = 0f;
                    currentAttack = -1;
                    currentAttackState = 0;
                }
                else if (currentAttack > -1) // Next swing
                {
                    // Event lists are expected to end with a `finish` entry, which this step
                    // reaches.
                    currentAttackState++;

                    // When the next event is the last, pulling `swingTimer` back delays it by
                    // `attackDelay`. Example: timer 0.6, final event at 1.0, delay 0.5 means it
                    // fires after 0.9 more scaled seconds instead of 0.4.
                    if (myAttacks[currentAttack].events[currentAttackState].finish == true) // That was the last, end after this
                        swingTimer -= attackDelay;
                }
            }
        }
    }

    /// <summary>
    /// Works in three stages. First, an idle sentry scans for something to aggro, on the 0.1 s
    /// `sentryPulse`. Next, the first matching reassessment branch runs, chosen by pet, charmed,
    /// ally and hostile flags and gated by `targetReassess`. Finally, on the pulse, a target that
    /// has moved out of range or out of view is dropped.
    /// </summary>
    public virtual void findTarget()
    {
        // Only sentries that are not charmed, not pets, have a positive `aggroRange` and no target
        // scan at all.
        if (!charmed && myState == TargetState.sentry && aggroRange > 0
            && myTargetTransform == null && !pet)
        {
            sentryPulse -= Time.deltaTime;

            // The player is seen if within `aggroRange` and inside `visionCone`, or within
            // `gauranteedAggroRange` at any angle. Stealth blocks only this player check.
            if (hostile && sentryPulse <= 0)
            {
                // USING SIGHT
                if (!motherBrain.stealth)
                    if ((Vector3.Distance(this.myTransform.position, motherBrain.playerTransform.position) <= aggroRange
                         && Vector3.Angle(motherBrain.playerTransform.position - myTransform.position, myTransform.forward) <
                         visionCone)
                        || Vector3.Distance(this.myTransform.position, motherBrain.playerTransform.position) <=
                        gauranteedAggroRange)
                    {
                        // Passing null alerts nearby hostiles without forcing a target on them.
                        StartCoroutine(aggro(0f)); // Target the player and start following
                        aggroPulse(null);
                    }


                // LOOP array for any pets too
                for (var i = 0; i < motherBrain.myPet.Length; i++)
                    if (motherBrain.myPet[i] && !(motherBrain.myPet[i].health <= 0) && motherBrain.myPet[i].myTransform)
                        if ((Vector3.Distance(this.myTransform.position, motherBrain.myPet[i].myTransform.position) <= aggroRange
                             && Vector3.Angle(motherBrain.myPet[i].myTransform.position - myTransform.position, myTransform.forward) < visionCone)
                            || Vector3.Distance(this.myTransform.position, motherBrain.myPet[i].myTransform.position) <= gauranteedAggroRange)
                        {
                            // The pet loop starts the same coroutine as seeing the player; it
                            // assigns no pet as target here.
                            StartCoroutine(aggro(0f)); // Target the player and start following
                            if (hostile)
                                aggroPulse(null);
                        }


                // Each qualifying ally-mode target overwrites the previous one, so the last match
                // in array order is chosen, not the nearest. The state is set straight to aggro.
                for (var i = 0; i < motherBrain.targetArray.Length; i++)
                    if (motherBrain.targetArray[i] && motherBrain.targetArray[i].allyMode && !(motherBrain.targetArray[i].health <= 0))
                        if ((Vector3.Distance(this.myTransform.position, motherBrain.targetArray[i].myTransform.position) <= aggroRange
                             && Vector3.Angle(motherBrain.targetArray[i].myTransform.position - myTransform.position, myTransform.forward) < visionCone)
                            || Vector3.Distance(this.myTransform.position, motherBrain.targetArray[i].myTransform.position) <= gauranteedAggroRange)
                        {
                            myTarget = motherBrain.targetArray[i];
                            myTargetTransform = myTarget.myTransform;
                            lookAt = lookAtType.myTarget;
                            myState = TargetState.aggro; // Aim for our friend
                            if (hostile)
                                aggroPulse(null);
                        }

                // All three scans run in the same pulse, then the next scan waits 0.1 s.
                sentryPulse = 0.1f;
            }
            else if (!hostile && allyMode && sentryPulse <= 0) // IF I'M HOSTILE TO MONSTERS
            {
                // Ally-mode non-hostiles pick the nearest live hostile within 60 units that is not
                // hidden, a pet or waiting. The 10000 start means the first qualifying candidate
                // always wins the first comparison.
                var lastClosest = 10000f;
                for (var i = 0; i < motherBrain.targetArray.Length; i++)
                    if (motherBrain.targetArray[i]
                        && !motherBrain.targetArray[i].hidden
                        && !motherBrain.targetArray[i].pet
                        && !(motherBrain.targetArray[i].health <= 0)
                        && motherBrain.targetArray[i].myState != TargetState.waiting
                        && motherBrain.targetArray[i].hostile
                        && !(Vector3.Distance(motherBrain.targetArray[i].myTransform.position, myTransform.position) > 60)) // no pets or invisible
                    {
                        var newDist = Vector3.Distance(motherBrain.targetArray[i].myTransform.position, myTransform.position);
                        if (newDist < lastClosest)
                        {
                            myTarget = motherBrain.targetArray[i];
                            myTargetTransform = myTarget.myTransform;
                            lookAt = lookAtType.myTarget;
                            lastClosest = newDist;
                            myState = TargetState.aggro;
                        }
                    }

                sentryPulse = 0.1f;
            }
            else if (!hostile && sentryPulse <= 0
                && !motherBrain.stealth && Vector3.Distance(this.myTransform.position, motherBrain.playerTransform.position) <= 12
                && Vector3.Angle(motherBrain.playerTransform.position - myTransform.position, myTransform.forward) < visionCone)
            {
                // This branch does not reset `sentryPulse`, so it rechecks every frame while the
                // pulse stays at or below zero.
                StartCoroutine(aggro(0f)); // friendly non-hostile npc pursues player to say hello
            }
        }

        // The reassessment timer is only counted down while positive. It is reset to 0.5 s by the
        // charmed, ally and non-ally branches below.
        if (targetReassess > 0)
            targetReassess -= Time.deltaTime;

        // The pet branch never resets `targetReassess`, so it runs every frame outside attacking,
        // aggro, ambush and scene transitions.
        if (pet && targetReassess <= 0 && myState != TargetState.attacking && myState != TargetState.aggro
            && !motherBrain.transitioning && myState != TargetState.ambush)
        {
            if (petType == PetType.skeleton)
            {
                // The baseline is the current target's distance, or 1000 with no target. It is not
                // updated in the loop, so the last valid target in array order that is closer than
                // the current one and under 30 units replaces it.
                var checkDistance = 0f;
                if (myTarget)
                    checkDistance = Vector3.Distance(myTarget.myTransform.position, myTransform.position);
                else
                    checkDistance = 1000f;

                for (var i = 0; i < motherBrain.targetArray.Length; i++)
                    if (motherBrain.targetArray[i]
                        && motherBrain.validTarget(motherBrain.targetArray[i])) // make sure this is a valid target
                    {
                        var currentDist = Vector3.Distance(motherBrain.targetArray[i].myTransform.position, myTransform.position);
                        if (currentDist < checkDistance && currentDist < 30)
                        {
                            myTarget = motherBrain.targetArray[i];
                            myTargetTransform = myTarget.myTransform;
                            lookAt = lookAtType.myTarget;
                        }
                    }

                // With no target found, or a dead one, the pet returns to sentry.
                if (myTarget == null || (myTarget && myTarget.health <= 0))
                {
                    myTarget = null;
                    myTargetTransform = null;
                    myState = TargetState.sentry;
                }
            }
            else if (motherBrain.playerTarget && myTarget != motherBrain.playerTarget && motherBrain.playerTarget.hostile)
            {
                // Other pets adopt the player's target, but only if that target is hostile.
                myTarget = motherBrain.playerTarget;
                myTargetTransform = myTarget.myTransform;
                lookAt = lookAtType.myTarget;
            }
            else if (motherBrain.playerTarget == null)
            {
                // When the player has no target, these pets drop theirs and return to sentry.
                myTarget = null;
                myTargetTransform = null;
                myState = TargetState.sentry;
            }
        }
        else if (!pet && hostile && charmed && targetReassess <= 0 && myState != TargetState.attacking)
        {
            // you've got to choose an alternate target
            targetReassess = 0.5f;
            // A charmed target drops the player or any pet as its target. Only the transform is
            // cleared, which makes the loop below take the first candidate outright.
            if (myTargetTransform == motherBrain.playerTransform || (myTarget && myTarget.pet)) // no no no don't attack the player
            {
                myTargetTransform = null;
            }

            // Candidates are other live, hostile, non-pet targets that are already engaged,
            // meaning neither sentry nor waiting. The nearest of them ends up chosen.
            double checkDistance = 1000f; // find the closest target
            for (var i = 0; i < motherBrain.targetArray.Length; i++)
                if (motherBrain.targetArray[i] && motherBrain.targetArray[i] != this && !motherBrain.targetArray[i].pet && motherBrain.targetArray[i].hostile &&
                    !(motherBrain.targetArray[i].health <= 0) && motherBrain.targetArray[i].myState != TargetState.sentry && motherBrain.targetArray[i].myState != TargetState.waiting)
                {
                    if (myTargetTransform == null || (myTarget && myTarget.health <= 0))
                    {
                        myTarget = motherBrain.targetArray[i];
                        myTargetTransform = motherBrain.targetArray[i].myTransform;
                        checkDistance = Vector3.Distance(this.myTransform.position, myTargetTransform.position);
                    }
                    else
                    {
                        if (checkDistance > Vector3.Distance(this.myTransform.position, motherBrain.targetArray[i].myTransform.position))
                        {
                            myTarget = motherBrain.targetArray[i];
                            myTargetTransform = motherBrain.targetArray[i].myTransform;
                            checkDistance = Vector3.Distance(this.myTransform.position, myTargetTransform.position);
                        }
                    }
                }

            // A charmed target still in sentry wakes up and alerts its surroundings.
            if (myState == TargetState.sentry)
            {
                myState = TargetState.aggro;
                aggroPulse(null);
            }

            // Dropping a dead target leaves the charmed target ready to attack, in a combat idle
            // stance.
            if (myTarget && myTarget.health <= 0) // target is dead
            {
                myState = TargetState.readyToAttack;
                myTarget = null;
                myTargetTransform = null;
                myAnimation.CrossFade("combatIdle", 0.2f);
            }
        }
        else if (!pet && !hostile && allyMode && targetReassess <= 0 && myState != TargetState.attacking)
        {
            // you've got to choose an alternate target
            targetReassess = 0.5f;
            // Same selection as the charmed branch. The state only switches to aggro from sentry,
            // so a target already being attacked is not interrupted.
            if (myTargetTransform == motherBrain.playerTransform || (myTarget && myTarget.pet)) // no no no don't attack the player
            {
                myTargetTransform = null;
            }

            double checkDistance = 1000f; // find the closest target
            for (var i = 0; i < motherBrain.targetArray.Length; i++)
                if (motherBrain.targetArray[i]
                    && motherBrain.targetArray[i] != this
                    && !motherBrain.targetArray[i].pet
                    && motherBrain.targetArray[i].hostile
                    && !(motherBrain.targetArray[i].health <= 0)
                    && motherBrain.targetArray[i].myState != TargetState.sentry
                    && motherBrain.targetArray[i].myState != TargetState.waiting
                   )
                {
                    if (myTargetTransform == null || (myTarget && myTarget.health <= 0))
                    {
                        myTarget = motherBrain.targetArray[i];
                        myTargetTransform = motherBrain.targetArray[i].myTransform;
                        if (myState == TargetState.sentry)
                            myState = TargetState.aggro;
                        checkDistance = Vector3.Distance(this.myTransform.position, myTargetTransform.position);
                    }
                    else
                    {
                        if (checkDistance > Vector3.Distance(this.myTransform.position, motherBrain.targetArray[i].myTransform.position))
                        {
                            myTarget = motherBrain.targetArray[i];
                            myTargetTransform = motherBrain.targetArray[i].myTransform;
                            if (myState == TargetState.sentry) // if i don't put this limit, then the target would change while i'm attacking them!
                                myState = TargetState.aggro;
                            checkDistance = Vector3.Distance(this.myTransform.position, myTargetTransform.position);
                        }
                    }
                }

            // After a kill, an ally keeps its current facing as its new spawn rotation, parks the
            // agent where it stands and returns to sentry.
            if (myTarget && myTarget.health <= 0) // target is dead
            {
                spawnRotation = myTransform.rotation;
                myAgent.enabled = true;
                myAgent.SetDestination(myTransform.position);
                myState = TargetState.sentry;
                myTarget = null;
                myTargetTransform = null; // redundant intentionally
            }
        }
        else if (!allyMode && !pet && !charmed && hostile && myTargetTransform != null && targetReassess <= 0
            && myState != TargetState.attacking && myState != TargetState.waiting
            ) // non ally mode
        {
            // Ordinary hostiles re-check every 0.5 s. `&&` binds tighter than `||`, so candidates
            // are live targets that are charmed, pets or in ally mode. A candidate replaces the
            // current target only if it is closer. A pet also has to be within its own
            // `petTauntingRadius`.
            targetReassess = 0.5f;

            // you've got to choose an alternate target
            double checkDistance = Vector3.Distance(this.myTransform.position, myTargetTransform.position); // find the closest target
            for (var i = 0; i < motherBrain.targetArray.Length; i++)
                if (motherBrain.targetArray[i] && (motherBrain.targetArray[i].health > 0 // CURRENTLY CHECKING DISTANCE FROM CURRENT TARGET, SUBTRACT IF YOU WANT
                    && motherBrain.targetArray[i].charmed || motherBrain.targetArray[i].health > 0 && motherBrain.targetArray[i].pet ||
                    motherBrain.targetArray[i].health > 0 && motherBrain.targetArray[i].allyMode))
                {
                    // While the current target is dead, each candidate replaces it regardless of
                    // distance. After the first replacement, the distance rule applies.
                    if ((myTarget) && myTarget.myTransform == myTargetTransform && myTarget.health <= 0)
                    {
                        myTarget = motherBrain.targetArray[i];
                        myTargetTransform = motherBrain.targetArray[i].myTransform;
                        checkDistance = Vector3.Distance(this.myTransform.position, myTargetTransform.position);
                    }
                    else
                    {
                        if (checkDistance > Vector3.Distance(this.myTransform.position, motherBrain.targetArray[i].myTransform.position))
                        {
                            if (!(motherBrain.targetArray[i].pet && Vector3.Distance(this.myTransform.position, motherBrain.targetArray[i].myTransform.position) > motherBrain.targetArray[i].petTauntingRadius))
                            {
                                myTarget = motherBrain.targetArray[i];
                                myTargetTransform = motherBrain.targetArray[i].myTransform;
                                checkDistance = Vector3.Distance(this.myTransform.position, myTargetTransform.position);
                            }
                        }
                    }
                }

            // Falls back to the player in four cases: the player is within 10 while the target is
            // a non-mummy pet; the target is dead; the target is no longer charmed, a pet or an
            // ally; or the player is within 8.5 while the target is an ally. Stealth blocks the
            // two proximity cases.
            if ((Vector3.Distance(this.myTransform.position, motherBrain.playerTransform.position) <= 10 // MAKE THEM GO BACK TO PLAYER IF THEY'RE CLOSE!
                 && !motherBrain.stealth && myTarget && myTarget.pet && myTarget.petType != PetType.mummy)
                || (myTargetTransform && myTarget && myTarget.health <= 0) || (myTargetTransform && myTarget && !myTarget.charmed
                    && !myTarget.pet && !myTarget.allyMode)
                 || (Vector3.Distance(this.myTransform.position, motherBrain.playerTransform.position) <= 8.5f
                 && !motherBrain.stealth && myTarget && myTarget.allyMode))
            {
                myTargetTransform = motherBrain.playerTransform;
                myTarget = null;
            }
        }
        else if (!pet && !charmed && hostile && targetReassess <= 0 && myTargetTransform == null)
        {
            // A hostile without a target resumes on the player only from readyToAttack, pursuit or
            // waiting. This branch leaves `targetReassess` unchanged.
            if (myState == TargetState.readyToAttack || myState == TargetState.pursuit || myState == TargetState.waiting)
            {
                myTargetTransform = motherBrain.playerTransform;
                myTarget = null;
            }
        }

        // Shares `sentryPulse` with the sentry scan, so both checks run on the same 0.1 s rhythm.
        if (myTargetTransform && !pet && myState != TargetState.talking)
        {
            sentryPulse -= Time.deltaTime;
            if (sentryPulse <= 0)
            {
                // Beyond `targetLossRange`, a hostile switches to waiting, optionally resets to
                // full health with auras cleared, and stops its agent at its current position. The
                // target fields themselves are kept here.
                if (hostile && Vector3.Distance(this.myTransform.position, myTargetTransform.position) > targetLossRange)
                    // OUT OF RANGE... RETURN HOME
                {
                    lookAt = lookAtType.ahead;
                    myState = TargetState.waiting;
                    if (DB.enemiesReset) // enemies reset to full health
                    {
                        health = maxHealth;
                        clearAuras();
                    }
                    if (myAgent.enabled)
                        myAgent.SetDestination(myTransform.position);
                }

                // `&&` binds tighter than `||`. A friendly non-ally gives up once the target is 12
                // or more away, or outside `visionCone`, unless it is talking.
                if (!allyMode && !hostile && Vector3.Distance(this.myTransform.position, myTargetTransform.position) >= 12 && myState != TargetState.talking
                    || !allyMode && !hostile && Vector3.Angle(myTargetTransform.position - myTransform.position, myTransform.forward) > visionCone && myState != TargetState.talking)
                    // if they're friendly and the player has gotten out of range, give up!
                {
                    myTargetTransform = null; // loses pursuit of player
                    myTarget = null;
                    lookAt = lookAtType.ahead;
                }

                sentryPulse = 0.1f;
            }
        }
	}

    /// <summary>
    /// Wakes every hostile target that has no target of its own. In an arena the range is 80 units,
    /// and charmed and hidden targets are skipped. Elsewhere the range is `socialAggroRange`, and
    /// adds and charmed targets are skipped. The caller itself is not excluded. A non-null
    /// `forceTarget` is assigned before waking.
    /// </summary>
    public virtual void aggroPulse(Target forceTarget)
    {
        // ALERT SURROUNDINGS OF ATTACK
        for (var i = 0; i < motherBrain.targetArray.Length; i++)
            if (motherBrain.targetArray[i])
                if (motherBrain.arenaManager) // if you're in the arena, everyone shares the attack range
                {
                    if (motherBrain.targetArray[i].hostile // needs to be the opposite always
                        && motherBrain.targetArray[i].myTargetTransform == null
                        && !(Vector3.Distance(motherBrain.targetArray[i].myTransform.position, myTransform.position) > 80)
                        && !motherBrain.targetArray[i].charmed && !motherBrain.targetArray[i].hidden)
                    {
                        // never alarm HIDDEN targets
                        if (forceTarget)
                        {
                            motherBrain.targetArray[i].myTarget = forceTarget;
                            motherBrain.targetArray[i].myTargetTransform = forceTarget.myTransform;
                        }
                        // Random delays of 0.3–1.1 s stagger the reactions. The coroutine runs on
                        // this component, so Unity stops it if this object is disabled or
                        // destroyed.
                        StartCoroutine(motherBrain.targetArray[i].aggro(UnityEngine.Random.Range(0.3f, 1.1f)));
                    }
                }
                else if (motherBrain.targetArray[i].hostile &&
                    motherBrain.targetArray[i].myTargetTransform == null &&
                    !(Vector3.Distance(motherBrain.targetArray[i].myTransform.position, myTransform.position) > socialAggroRange) &&
                    !motherBrain.targetArray[i].add && !motherBrain.targetArray[i].charmed)
                {
                    // you don't want enemies aggro targets

                    if (forceTarget)
                    {
                        motherBrain.targetArray[i].myTarget = forceTarget;
                        motherBrain.targetArray[i].myTargetTransform = forceTarget.myTransform;
                    }
                    StartCoroutine(motherBrain.targetArray[i].aggro(UnityEngine.Random.Range(0.3f, 1.1f)));
                }
    }

    /// <summary>
    /// Turns non-hostile, non-container targets of the same faction hostile if they are within
    /// `callForHelpRange` of the player, not of this target. They draw weapons, stop walking and
    /// stand up before being woken.
    /// </summary>
    public virtual void friendlyAggroPulse()
    {
        // ONLY USE WITH TARGETS!
        // ALERT SURROUNDINGS OF ATTACK
        for (var i = 0; i < motherBrain.targetArray.Length; i++)
            if (motherBrain.targetArray[i] && !motherBrain.targetArray[i].container && !motherBrain.targetArray[i].hostile)
            {
                if (motherBrain.targetArray[i].myFaction == myFaction
                    && !(Vector3.Distance(motherBrain.targetArray[i].myTransform.position,
                        motherBrain.playerTransform.position) > callForHelpRange))
                {
                    motherBrain.targetArray[i].hostile = true;
                    motherBrain.targetArray[i].walking = false;
                    motherBrain.targetArray[i].weaponSheathed = false;
                    motherBrain.targetArray[i].standup();

                    // A target already following the player has its target cleared and wakes at
                    // once; all others wake after 0.2–0.7 s.
                    if (motherBrain.targetArray[i].myTargetTransform == motherBrain.playerTransform)
                    {
                        motherBrain.targetArray[i].myTargetTransform = null;
                        motherBrain.targetArray[i].myTarget = null;
                        StartCoroutine(motherBrain.targetArray[i].aggro(0));
                    }
                    else
                        StartCoroutine(motherBrain.targetArray[i].aggro(UnityEngine.Random.Range(0.2f, 0.7f)));
                }
            }
    }

    /// <summary>
    /// The target notices the player after the delay; the alert is AlertGenerator.
    /// </summary>
    public virtual System.Collections.IEnumerator aggro(float timeDelay)
    {
        // Each call builds a new `AlertGenerator`, so every `StartCoroutine` call gets its own
        // enumerator.
        return new AlertGenerator(timeDelay, this).GetEnumerator();
    }

    /// <summary>
    /// Handles two cases. A container becomes visible with its renderers on. A hidden target enters
    /// ambush, with effect, colour flash, agent and spawn sound. A target that is neither does
    /// nothing.
    /// </summary>
    public virtual void appear()
    {
        if (container)
        {
            // `hidden` is cleared only on the container path; the ambush path leaves it as it is.
            hidden = false;
            if (spawnEffect)
            {
                // A parented effect follows this transform. Otherwise it is detached and played
                // once at the current position with no rotation.
                if (parentedSpawnEffect)
                    spawnEffect.activate (myTransform.position, myTransform.rotation, myTransform, true, string.Empty);
                else
                {
                    spawnEffect.myTransform.parent = null;
                    spawnEffect.activate (myTransform.position, Quaternion.identity, null, false, string.Empty);
                }
            }

            gameObject.layer = 12; // non-blocking

            shadowFadeOut = false;
            // Null entries in `myRenderer` are skipped.
            for (var i = 0; i < myRenderer.Length; i++)
                if (myRenderer[i])
                    myRenderer[i].enabled = true;
        }
        else if (hidden)
        {
            if (add)
                add = false; // disable add so we don't have a target clash

            // The ambush state also excludes this target from the pet reassessment in
            // `findTarget`.
            myState = TargetState.ambush;
            if (spawnEffect)
            {
                if (parentedSpawnEffect)
                    spawnEffect.activate (myTransform.position, myTransform.rotation, myTransform, true, string.Empty);
                else
                {
                    spawnEffect.myTransform.parent = null;
                    spawnEffect.activate (myTransform.position, Quaternion.identity, null, false, string.Empty);
                }
            }

            if (flashBlackOnSpawn)
                setMyColor(1.8f, new Color(-0.35f, -0.35f, -0.35f));
   
            gameObject.layer = 12;
            if (myAgent)
                myAgent.enabled = true;

            shadowFadeOut = false;
            if (spawnSounds)
            {
                // The integer `Random.Range` excludes the upper bound, so any sound index from 0
                // to length−1 can be picked. The pitch is then drawn between that sound's
                // `pitchRange` x and y.
                var randomSound = UnityEngine.Random.Range(0,spawnSounds.mySounds.Length);
                motherBrain.PlaySound(spawnSounds.mySounds[randomSound].theAudio, spawnSounds.mySounds[randomSound].theVolume,
                    UnityEngine.Random.Range(spawnSounds.mySounds[randomSound].pitchRange.x, spawnSounds.mySounds[randomSound].pitchRange.y));
            }
        }
    }
}
