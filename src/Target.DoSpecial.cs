/*
 * Runs one step of an enemy's special skill as a Unity coroutine: each call reads the next
 * scripted event of the active special from DB.enemySkills (via
 * mySpecials[currentSpecial].whichSkill) and carries it out. currentSpecialState is the cursor
 * into that event list; each call advances it once, and the repeat and exit events are what set it
 * back to 0 or end the special by setting currentSpecial to -1. Several events share state through
 * fields. storedPoint is written by storePoint, grabPointAroundPlayer, grabPointAroundMe and
 * split, and later read by summonAdd, throwBomb, launchBlizzard, AOEOnPoint, AOEAuraOnPoint and
 * playEffectOnPoint. So a skill's event list must set a point before it uses one.
 * specialConditionMet is set by a landed swing and gates conditional sound, effect and shake
 * events, while paired toggles such as charge, pounce, stealth, moveLock and invincible flip their
 * flags on alternate occurrences.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public partial class Target : MonoBehaviour
{
    /// <summary>
    /// Yields once for the event's optional delay, performs exactly one event, then yields one more
    /// frame. Most events index into the skill's string arguments, parsed with
    /// UnityBuiltins.parseInt or parseFloat, so each event's data must supply the argument count
    /// its case reads.
    /// </summary>
    public IEnumerator doSpecial()
    {
        // Both indices are copied before any wait. Every later lookup in this run then refers to
        // the event it started with, even if the fields change while the coroutine is suspended.
        int state = currentSpecialState;
        int special = currentSpecial;
        // The cursor moves forward before the delay rather than after it. Any other run started
        // during the wait therefore reads the following event instead of repeating this one.
        currentSpecialState = currentSpecialState + 1;
        // A yieldTime of zero or less skips the wait entirely, so the event runs on the same frame
        // the coroutine started.
        if (!(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].yieldTime <= 0))
        {
            yield return new WaitForSeconds(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].yieldTime);
        }
        // An event type with no matching case does nothing. The run then only advances the cursor
        // and waits the final frame.
        switch (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].@event)
        {
            case EnemyEventType.playAnimation:
            {
                // With two or more arguments, only the keyword "crossfade" in the second slot does
                // anything. Any other second argument leaves the animation untouched.
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length >= 2)
                {
                    if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "crossfade")
                    {
                        myAnimation.Stop(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                        // Stopping the clip first means the cross-fade starts it again from its
                        // beginning, blending over 0.2 seconds, even if it was already playing.
                        myAnimation.CrossFade(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0], 0.2f);
                    }
                }
                else
                {
                    // Stopping and then playing restarts the named clip from its start instead of
                    // leaving a running instance alone.
                    myAnimation.Stop(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                    myAnimation.Play(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                }
                break;
            }
            case EnemyEventType.playSound:
            {
                // A conditional event fires only once specialConditionMet is true. In this method
                // that flag is set only by a swingVsTarget hit that lands. A non-conditional event
                // always fires.
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].conditional && specialConditionMet == true || !DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].conditional)
                {
                    // The first argument is parsed as an integer that selects which sound the
                    // special's own sound holder plays.
                    myPowerSounds[special].playSound(UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]));
                }
                break;
            }
            case EnemyEventType.loopingSound:
            {
                // Seeing this event again resets the loop's remaining life to its maximum. Only a
                // sound that is already present is kept alive by this.
                if (myLoopingSound)
                {
                    myLoopingSoundLife = myLoopingSoundLifeMax;
                }
                break;
            }
            case EnemyEventType.quake:
            {
                // argument 0 picks the effect slot and argument 1 is how far ahead of the enemy,
                // along its forward axis, the effect is placed. The effect takes the enemy's
                // rotation, so its forward axis matches the enemy's.
                myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTransform.position + myTransform.forward * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1]), myTransform.rotation, null, false, string.Empty);
                Transform quake = myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].myTransform;
                bool nearQuake = false;
                // The player counts as caught if within 4.5 units of any of three points: the
                // quake's centre, or 3 units ahead of or behind it along its forward axis. This
                // covers a strip rather than a single circle.
                if (Vector3.Distance(motherBrain.playerTransform.position, quake.position) <= 4.500000f)
                {
                    nearQuake = true;
                }
                else
                {
                    if (Vector3.Distance(motherBrain.playerTransform.position, quake.position + quake.forward * 3) <= 4.500000f)
                    {
                        nearQuake = true;
                    }
                    else
                    {
                        if (Vector3.Distance(motherBrain.playerTransform.position, quake.position - quake.forward * 3) <= 4.500000f)
                        {
                            nearQuake = true;
                        }
                    }
                }
                // The same aura index is both checked and applied. A target whose aura 23 duration
                // is still positive is skipped, which stops overlapping quake events from hitting
                // it again.
                if (motherBrain.auras[23].auraDuration <= 0 && nearQuake == true)
                {
                    // The push direction runs from a point 4.5 units behind the quake to the
                    // player, so players on the strip are driven mostly forward and outward. The
                    // push is added to slideVector with strength 25.
                    Vector3 slideNormal = motherBrain.playerTransform.position - (quake.position - quake.forward * 4.500000f);
                    slideNormal = slideNormal.normalized;
                    motherBrain.slideVector = motherBrain.slideVector + slideNormal * 25f;
                    motherBrain.applyAura(23, 0);
                    // Damage is power times the skill's power, truncated to an int for harmPlayer.
                    // For example, power 12 and skill power 1.25 give 15.
                    motherBrain.harmPlayer((int)(power * DB.enemySkills.skills[mySpecials[special].whichSkill].power), DamageType.crushing, this, false, false, false, false);
                }
                int q = 0;
                // Only pets and charmed monsters are tested. These are the targets on the player's
                // side, and the quake treats them like the player.
                while (q < motherBrain.targetArray.Length)
                {
                    if (motherBrain.targetArray[q] && motherBrain.targetArray[q].pet || motherBrain.targetArray[q] && motherBrain.targetArray[q].charmed)
                    {
                        // nearQuake is reset for each target so the player's earlier result does
                        // not carry over to it.
                        nearQuake = false;
                        if (Vector3.Distance(motherBrain.targetArray[q].myTransform.position, quake.position) <= 4.500000f)
                        {
                            nearQuake = true;
                        }
                        else
                        {
                            if (Vector3.Distance(motherBrain.targetArray[q].myTransform.position, quake.position + quake.forward * 3) <= 4.500000f)
                            {
                                nearQuake = true;
                            }
                            else
                            {
                                if (Vector3.Distance(motherBrain.targetArray[q].myTransform.position, quake.position - quake.forward * 3) <= 4.500000f)
                                {
                                    nearQuake = true;
                                }
                            }
                        }
                        if (motherBrain.targetArray[q].auras[23].auraDuration <= 0 && nearQuake == true)
                        {
                            Vector3 slideNormal2 = motherBrain.targetArray[q].myTransform.position - (quake.position - quake.forward * 4.500000f);
                            slideNormal2 = slideNormal2.normalized;
                            motherBrain.targetArray[q].slideVector = motherBrain.targetArray[q].slideVector + slideNormal2 * 25f;
                            motherBrain.targetArray[q].applyAura(23, 0, 0);
                            // Pets and charmed monsters take the same power-scaled damage as the
                            // player, but as a float without truncation. It is shown in yellow
                            // text.
                            motherBrain.targetArray[q].takeDamage(power * DB.enemySkills.skills[mySpecials[special].whichSkill].power, DamageType.crushing, false, false, TextColor.Yellow, TextPosition.middle, this, true, true, true);
                        }
                    }
                    q++;
                }
                break;
            }
            case EnemyEventType.storePoint:
            {
                // Only a single argument equal to "self" stores the enemy's own position.
                // Otherwise the current target's position is stored, or the enemy's own position
                // when there is no target.
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length == 1 && DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0] == "self")
                {
                    storedPoint = myTransform.position;
                }
                else
                {
                    if (myTargetTransform)
                    {
                        storedPoint = myTargetTransform.position;
                    }
                    else
                    {
                        storedPoint = myTransform.position;
                    }
                }
                break;
            }
            case EnemyEventType.showArrow:
            {
                // Only the exact string "false" hides the arrow. Any other first argument turns it
                // on.
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0] == "false")
                {
                    showArrow = false;
                }
                else
                {
                    showArrow = true;
                }
                break;
            }
            case EnemyEventType.auraOnSelf:
            {
                applyAura(UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]), 0, 0);
                break;
            }
            case EnemyEventType.flash:
            {
                // "mild" gives a value of 5 with a 0.75 grey tint. Anything else, or no argument
                // at all, gives 4 with full white.
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length >= 1 && DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0] == "mild")
                {
                    setMyColor(5.000000f, new Color(0.750000f, 0.750000f, 0.750000f));
                }
                else
                {
                    setMyColor(4.000000f, new Color(1, 1, 1));
                }
                break;
            }
            case EnemyEventType.extendCooldown:
            {
                // argument 0 indexes mySpecials, so this can lengthen the cooldown of a different
                // special than the one running. argument 1 is added to that cooldown as a float.
                int x = UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                float y = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1]);
                mySpecials[x].cooldown = mySpecials[x].cooldown + y;
                break;
            }
            case EnemyEventType.stealth:
            {
                // Stealth toggles: the first occurrence hides the enemy and the next one reveals
                // it, based on the current value of hidden.
                if (!hidden)
                {
                    shadowFadeOut = true;
                    // If the player had this enemy selected, the selection is cleared so the
                    // player is not left aiming at something hidden.
                    if (motherBrain.playerTarget == this)
                    {
                        motherBrain.playerTarget = null;
                    }
                    if (ambientEffect)
                    {
                        ambientEffect.Stop();
                    }
                    hidden = true;
                    // The nav agent and collider are switched off and invincible is set, so while
                    // hidden the enemy neither paths nor can be hit. The layer change and renderer
                    // loop complete the change.
                    myAgent.enabled = false;
                    myCollider.enabled = false;
                    gameObject.layer = 17;
                    invincible = true;
                    int z = 0;
                    while (z < myRenderer.Length)
                    {
                        if (myRenderer[z])
                        {
                            myRenderer[z].enabled = false;
                        }
                        z++;
                    }
                    // A hidden enemy with health at or below zero and no split adds summons its
                    // treasure box at the spot where it vanished.
                    if (myTreasureBox && health <= 0 && mySplitAdds.Length == 0)
                    {
                        myTreasureBox.summon(myTransform.position, 0, 0, false);
                    }
                }
                else
                {
                    // Revealing reverses every change the hiding branch made, except the treasure
                    // box summon.
                    if (ambientEffect)
                    {
                        ambientEffect.Play();
                    }
                    shadowFadeOut = false;
                    hidden = false;
                    myAgent.enabled = true;
                    myCollider.enabled = true;
                    gameObject.layer = 12;
                    invincible = false;
                    int w = 0;
                    while (w < myRenderer.Length)
                    {
                        if (myRenderer[w])
                        {
                            myRenderer[w].enabled = true;
                        }
                        w++;
                    }
                }
                break;
            }
            case EnemyEventType.charge:
            {
                // Charge cycles through three states on successive events: off becomes charging
                // (no obstacle avoidance, no auto-braking), charging becomes skidding, and
                // skidding returns to normal agent settings.
                if (!chargeMode)
                {
                    chargeMode = true;
                    myAgent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
                    myAgent.autoBraking = false;
                }
                else
                {
                    // Inside this else chargeMode is already true, so only skidding decides
                    // between entering a skid and ending the charge.
                    if (chargeMode && !skidding)
                    {
                        skidding = true;
                    }
                    else
                    {
                        if (chargeMode && skidding)
                        {
                            myAgent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.HighQualityObstacleAvoidance;
                            chargeMode = false;
                            skidding = false;
                            myAgent.autoBraking = true;
                        }
                    }
                }
                break;
            }
            case EnemyEventType.chainEffectToTarget:
            {
                // Nothing happens without a target. argument 0 is the effect slot, argument 1 is
                // the height and argument 2 is the forward offset of the chain's start point.
                if (myTargetTransform)
                {
                    int p = UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                    float v = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1]);
                    float w = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[2]);
                    Vector3 lookPosition = myTransform.position + myTransform.forward * w + myTransform.up * v;
                    // The chain aims at a point 3.2 units above the target's origin, not at the
                    // origin itself.
                    Quaternion lookQ = Quaternion.LookRotation(myTargetTransform.position + new Vector3(0, 3.200000f, 0) - lookPosition);
                    // chainLength is half the start-to-aim distance. For example, a 10-unit gap
                    // gives a chainLength of 5.
                    myPowerEffects[special].effects[p].chainLength = Vector3.Distance(lookPosition, myTargetTransform.position + new Vector3(0, 3.200000f, 0)) * 0.500000f;
                    myPowerEffects[special].effects[p].activate(lookPosition, lookQ, null, false, string.Empty);
                }
                break;
            }
            case EnemyEventType.grabPointAroundPlayer:
            {
                // a and b are the half-widths of the box on x and z around the player. The y
                // coordinate is fixed at 0. The integer form of Random.Range excludes the maximum,
                // so a = 6 yields offsets from -6 to 5.
                int a = UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                int b = UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1]);
                storedPoint = new Vector3(motherBrain.playerTransform.position.x + UnityEngine.Random.Range((0 - a), a), 0, motherBrain.playerTransform.position.z + UnityEngine.Random.Range((0 - b), b));
                // The third argument "noRestrictions" keeps the first sample, even one right on
                // top of the player.
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length == 3 && DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[2] == "noRestrictions")
                {
                }
                else
                {
                    // Samples are drawn again until the point is at least 5 units from the player.
                    // There is no attempt limit, so a and b must be wide enough for such points to
                    // exist.
                    for (; Vector3.Distance(storedPoint, motherBrain.playerTransform.position) < 5; storedPoint = new Vector3(motherBrain.playerTransform.position.x + UnityEngine.Random.Range((0 - a), a), 0, motherBrain.playerTransform.position.z + UnityEngine.Random.Range((0 - b), b)))
                    {
                    }
                }
                break;
            }
            case EnemyEventType.grabPointAroundMe:
            {
                int c = UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                int d = UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1]);
                // This mirrors the player version but centres the box on the enemy, and without
                // "noRestrictions" it likewise redraws until the point is at least 5 units away.
                storedPoint = new Vector3(myTransform.position.x + UnityEngine.Random.Range((0 - c), c), 0, myTransform.position.z + UnityEngine.Random.Range((0 - d), d));
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length == 3 && DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[2] == "noRestrictions")
                {
                }
                else
                {
                    for (; Vector3.Distance(storedPoint, myTransform.position) < 5; storedPoint = new Vector3(myTransform.position.x + UnityEngine.Random.Range((0 - c), c), 0, myTransform.position.z + UnityEngine.Random.Range((0 - d), d)))
                    {
                    }
                }
                break;
            }
            case EnemyEventType.split:
            {
                // Each living split add appears at a random integer offset from -5 to 4 on x and z
                // around the enemy. storedPoint ends up holding the last add's position.
                mergeDelay = 1.000000f;
                int i = 0;
                while (i < mySplitAdds.Length)
                {
                    if (mySplitAdds[i].health > 0)
                    {
                        storedPoint = new Vector3(myTransform.position.x + UnityEngine.Random.Range(-5, 5), 0, myTransform.position.z + UnityEngine.Random.Range(-5, 5));
                        mySplitAdds[i].summon(storedPoint, 0, 0, false);
                        // lookNormal points from the add back toward the parent enemy, and the add
                        // is rotated to face that way.
                        Vector3 lookNormal = (myTransform.position - storedPoint).normalized;
                        mySplitAdds[i].myTransform.rotation = UnityEngine.Quaternion.FromToRotation(Vector3.forward, lookNormal);
                        // Adding -190 times lookNormal throws the add outward, away from the
                        // parent, while it still faces it.
                        mySplitAdds[i].slideVector = mySplitAdds[i].slideVector + -190 * lookNormal;
                        mySplitAdds[i].applyAura(8, UnityEngine.Random.Range(1.300000f, 1.900000f), 0);
                        mySplitAdds[i].instantAppear();
                        // Each add records where the parent stood, giving it a point to return to
                        // later. mergeDelay is set to 1 above for the same split.
                        mySplitAdds[i].mergingPoint = myTransform.position;
                    }
                    i++;
                }
                break;
            }
            case EnemyEventType.summonAdd:
            {
                // Adds are summoned only while DB.health is above zero.
                if (!(DB.health <= 0))
                {
                    // These five identical checks step nextAdd past up to five slots that are both
                    // visible and alive, wrapping to 0 at the array end. For example, with three
                    // adds all alive and visible the index wraps around and lands on an occupied
                    // slot, so the test below fails and nothing is summoned.
                    if (!myAdds[nextAdd].hidden && myAdds[nextAdd].health > 0)
                    {
                        nextAdd = nextAdd + 1;
                        if (nextAdd >= myAdds.Length)
                        {
                            nextAdd = 0;
                        }
                    }
                    if (!myAdds[nextAdd].hidden && myAdds[nextAdd].health > 0)
                    {
                        nextAdd = nextAdd + 1;
                        if (nextAdd >= myAdds.Length)
                        {
                            nextAdd = 0;
                        }
                    }
                    if (!myAdds[nextAdd].hidden && myAdds[nextAdd].health > 0)
                    {
                        nextAdd = nextAdd + 1;
                        if (nextAdd >= myAdds.Length)
                        {
                            nextAdd = 0;
                        }
                    }
                    if (!myAdds[nextAdd].hidden && myAdds[nextAdd].health > 0)
                    {
                        nextAdd = nextAdd + 1;
                        if (nextAdd >= myAdds.Length)
                        {
                            nextAdd = 0;
                        }
                    }
                    if (!myAdds[nextAdd].hidden && myAdds[nextAdd].health > 0)
                    {
                        nextAdd = nextAdd + 1;
                        if (nextAdd >= myAdds.Length)
                        {
                            nextAdd = 0;
                        }
                    }
                    // The slot is used only if its add is hidden or dead, so a living add is never
                    // summoned twice.
                    if (myAdds[nextAdd].hidden || myAdds[nextAdd].health <= 0)
                    {
                        Vector2 minMaxTime = new Vector2(0.300000f, 1.100000f);
                        if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length >= 2)
                        {
                            minMaxTime.x = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                            minMaxTime.y = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1]);
                        }
                        // The add appears at storedPoint, so an earlier event must have set that
                        // point. Timing defaults to 0.3 and 1.1 unless two arguments supply other
                        // values. nextAdd then moves on so the next summon starts at the following
                        // slot.
                        myAdds[nextAdd].summon(storedPoint, minMaxTime.x, minMaxTime.y, true);
                        nextAdd = nextAdd + 1;
                        if (nextAdd >= myAdds.Length)
                        {
                            nextAdd = 0;
                        }
                    }
                }
                break;
            }
            case EnemyEventType.moveLock:
            {
                // moveLock toggles. Locking also saves the current rotation into lockedInRotation,
                // so the lock can hold the facing the enemy had at that moment.
                if (movementLocked)
                {
                    movementLocked = false;
                }
                else
                {
                    lockedInRotation = myTransform.rotation;
                    movementLocked = true;
                }
                break;
            }
            case EnemyEventType.AOEAuraOnPoint:
            {
                // argument 0 is the aura index, argument 1 the radius around storedPoint, and
                // argument 2 a magnitude multiplied by power before it is passed as the aura's
                // second value.
                int x = UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                float y = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1]);
                float z = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[2]);
                // An uncharmed enemy affects the player and the player's side. A charmed enemy
                // instead affects whatever validTarget allows.
                if (!charmed)
                {
                    // The radius test is strict, so a target exactly y units away is missed.
                    if (Vector3.Distance(motherBrain.playerTransform.position, storedPoint) < y)
                    {
                        motherBrain.applyAura(x, z * power);
                    }
                    int r = 0;
                    while (r < motherBrain.targetArray.Length)
                    {
                        if (motherBrain.targetArray[r] && motherBrain.targetArray[r].pet || motherBrain.targetArray[r] && motherBrain.targetArray[r].charmed)
                        {
                            if (motherBrain.targetArray[r].health > 0 && !motherBrain.targetArray[r].hidden && !(Vector3.Distance(motherBrain.targetArray[r].myTransform.position, storedPoint) >= y))
                            {
                                // Pets get the full scaled value. Charmed monsters get a quarter
                                // of it, for example 8 instead of 32.
                                if (motherBrain.targetArray[r].pet)
                                {
                                    motherBrain.targetArray[r].applyAura(x, z * power, 0);
                                }
                                else
                                {
                                    motherBrain.targetArray[r].applyAura(x, z * power * 0.250000f, 0);
                                }
                            }
                        }
                        r++;
                    }
                }
                else
                {
                    // While charmed, every valid target in range gets the quarter value. The
                    // player is not checked in this branch.
                    int s2 = 0;
                    while (s2 < motherBrain.targetArray.Length)
                    {
                        if (motherBrain.targetArray[s2] && motherBrain.validTarget(motherBrain.targetArray[s2]) && !(Vector3.Distance(motherBrain.targetArray[s2].myTransform.position, storedPoint) >= y))
                        {
                            motherBrain.targetArray[s2].applyAura(x, z * power * 0.250000f, 0);
                        }
                        s2++;
                    }
                }
                break;
            }
            case EnemyEventType.AOEOnPoint:
            {
                // Radius, knockback force and damage factor all come from the skill record itself,
                // not from event arguments. The blast is centred on storedPoint.
                float r = DB.enemySkills.skills[mySpecials[special].whichSkill].range;
                float s = DB.enemySkills.skills[mySpecials[special].whichSkill].force;
                float z3 = DB.enemySkills.skills[mySpecials[special].whichSkill].power;
                // A hostile enemy hits the player plus any pet, charmed monster or ally-mode
                // target. A charmed or ally-mode enemy hits only targets that validTarget accepts.
                if (!charmed && !allyMode)
                {
                    if (Vector3.Distance(motherBrain.playerTransform.position, storedPoint) < r)
                    {
                        // For example, power 10 and skill power 1.5 give 15, truncated to an int
                        // for harmPlayer.
                        float amount = power * z3;
                        motherBrain.harmPlayer((int)amount, DB.enemySkills.skills[mySpecials[special].whichSkill].damageType, this, DB.enemySkills.skills[mySpecials[special].whichSkill].magic, false, false, false);
                        // Knockback away from the blast centre is skipped while the player is
                        // invincible, but harmPlayer has already been called either way.
                        if (!motherBrain.playerInvincible)
                        {
                            Vector3 slideNormal = motherBrain.playerTransform.position - storedPoint;
                            slideNormal = slideNormal.normalized;
                            motherBrain.slideVector = motherBrain.slideVector + slideNormal * s;
                        }
                    }
                    int q = 0;
                    while (q < motherBrain.targetArray.Length)
                    {
                        if (motherBrain.targetArray[q] && motherBrain.targetArray[q].pet || motherBrain.targetArray[q] && motherBrain.targetArray[q].charmed || motherBrain.targetArray[q] && motherBrain.targetArray[q].allyMode)
                        {
                            if (motherBrain.targetArray[q].health > 0 && !motherBrain.targetArray[q].hidden && !(Vector3.Distance(motherBrain.targetArray[q].myTransform.position, storedPoint) >= r))
                            {
                                // Friendly-side targets take untruncated damage with no crit roll
                                // and are pushed outward by the skill's force.
                                motherBrain.targetArray[q].takeDamage(power * z3, DB.enemySkills.skills[mySpecials[special].whichSkill].damageType, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
                                Vector3 slideNormal2 = motherBrain.targetArray[q].myTransform.position - storedPoint;
                                slideNormal2 = slideNormal2.normalized;
                                motherBrain.targetArray[q].slideVector = motherBrain.targetArray[q].slideVector + slideNormal2 * s;
                            }
                        }
                        q++;
                    }
                }
                else
                {
                    int q2 = 0;
                    while (q2 < motherBrain.targetArray.Length)
                    {
                        if (motherBrain.targetArray[q2] && motherBrain.validTarget(motherBrain.targetArray[q2]) && !(Vector3.Distance(motherBrain.targetArray[q2].myTransform.position, storedPoint) >= r))
                        {
                            float amount2 = power * z3;
                            // On the player's side the enemy uses the player's crit rolls: a spell
                            // crit for magic skills and a weapon crit otherwise, each with its own
                            // multiplier from DB. For example, 15 becomes 15 times
                            // DB.spellCritMultiplier on a magic crit.
                            bool crit;
                            if (DB.enemySkills.skills[mySpecials[special].whichSkill].magic)
                            {
                                crit = motherBrain.checkSpellCrit(false);
                                if (crit)
                                {
                                    amount2 = amount2 * DB.spellCritMultiplier;
                                }
                            }
                            else
                            {
                                crit = motherBrain.checkWeaponCrit(-2, false);
                                if (crit)
                                {
                                    amount2 = amount2 * DB.meleeCritMultiplier;
                                }
                            }
                            // The crit flag is passed on with the scaled amount, and the push away
                            // from storedPoint uses the skill's force.
                            motherBrain.targetArray[q2].takeDamage(amount2, DB.enemySkills.skills[mySpecials[special].whichSkill].damageType, false, crit, TextColor.White, TextPosition.middle, this, true, false, true);
                            Vector3 slideNormal3 = motherBrain.targetArray[q2].myTransform.position - storedPoint;
                            slideNormal3 = slideNormal3.normalized;
                            motherBrain.targetArray[q2].slideVector = motherBrain.targetArray[q2].slideVector + slideNormal3 * s;
                        }
                        q2++;
                    }
                }
                break;
            }
            case EnemyEventType.AOEOnEffect:
            {
                // Same blast as AOEOnPoint, but centred on the current position of the power
                // effect chosen by argument 0. The blast follows that effect wherever it has
                // moved, not storedPoint.
                Vector3 origin = myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].myTransform.position;
                float r = DB.enemySkills.skills[mySpecials[special].whichSkill].range;
                float s = DB.enemySkills.skills[mySpecials[special].whichSkill].force;
                float z3 = DB.enemySkills.skills[mySpecials[special].whichSkill].power;
                // Side selection, damage, crits and knockback follow the same rules as AOEOnPoint,
                // measured from origin.
                if (!charmed && !allyMode)
                {
                    if (Vector3.Distance(motherBrain.playerTransform.position, origin) < r)
                    {
                        float amount = power * z3;
                        motherBrain.harmPlayer((int)amount, DB.enemySkills.skills[mySpecials[special].whichSkill].damageType, this, DB.enemySkills.skills[mySpecials[special].whichSkill].magic, false, false, false);
                        if (!motherBrain.playerInvincible)
                        {
                            Vector3 slideNormal = motherBrain.playerTransform.position - origin;
                            slideNormal = slideNormal.normalized;
                            motherBrain.slideVector = motherBrain.slideVector + slideNormal * s;
                        }
                    }
                    int q = 0;
                    while (q < motherBrain.targetArray.Length)
                    {
                        if (motherBrain.targetArray[q] && motherBrain.targetArray[q].pet || motherBrain.targetArray[q] && motherBrain.targetArray[q].charmed || motherBrain.targetArray[q] && motherBrain.targetArray[q].allyMode)
                        {
                            if (motherBrain.targetArray[q].health > 0 && !motherBrain.targetArray[q].hidden && !(Vector3.Distance(motherBrain.targetArray[q].myTransform.position, origin) >= r))
                            {
                                motherBrain.targetArray[q].takeDamage(power * z3, DB.enemySkills.skills[mySpecials[special].whichSkill].damageType, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
                                Vector3 slideNormal2 = motherBrain.targetArray[q].myTransform.position - origin;
                                slideNormal2 = slideNormal2.normalized;
                                motherBrain.targetArray[q].slideVector = motherBrain.targetArray[q].slideVector + slideNormal2 * s;
                            }
                        }
                        q++;
                    }
                }
                else
                {
                    int q2 = 0;
                    while (q2 < motherBrain.targetArray.Length)
                    {
                        if (motherBrain.targetArray[q2] && motherBrain.validTarget(motherBrain.targetArray[q2]) && !(Vector3.Distance(motherBrain.targetArray[q2].myTransform.position, origin) >= r))
                        {
                            float amount2 = power * z3;
                            bool crit;
                            if (DB.enemySkills.skills[mySpecials[special].whichSkill].magic)
                            {
                                crit = motherBrain.checkSpellCrit(false);
                                if (crit)
                                {
                                    amount2 = amount2 * DB.spellCritMultiplier;
                                }
                            }
                            else
                            {
                                crit = motherBrain.checkWeaponCrit(-2, false);
                                if (crit)
                                {
                                    amount2 = amount2 * DB.meleeCritMultiplier;
                                }
                            }
                            motherBrain.targetArray[q2].takeDamage(amount2, DB.enemySkills.skills[mySpecials[special].whichSkill].damageType, false, crit, TextColor.White, TextPosition.middle, this, true, false, true);
                            Vector3 slideNormal3 = motherBrain.targetArray[q2].myTransform.position - origin;
                            slideNormal3 = slideNormal3.normalized;
                            motherBrain.targetArray[q2].slideVector = motherBrain.targetArray[q2].slideVector + slideNormal3 * s;
                        }
                        q2++;
                    }
                }
                break;
            }
            case EnemyEventType.healNearbyAlly:
            {
                // Starts from the enemy itself, so if no valid ally within 35 units is more hurt,
                // the enemy heals itself.
                Target bestPal = this;
                int t = 0;
                while (t < motherBrain.targetArray.Length)
                {
                    if (motherBrain.targetArray[t] && validTarget(motherBrain.targetArray[t]) && allyOfMine(motherBrain.targetArray[t]) && !(Vector3.Distance(myTransform.position, motherBrain.targetArray[t].myTransform.position) > 35.000000f))
                    {
                        // A candidate replaces the current pick only with a strictly lower health
                        // fraction, so on a tie the earlier pick is kept.
                        if (!(motherBrain.targetArray[t].health / motherBrain.targetArray[t].maxHealth >= bestPal.health / bestPal.maxHealth))
                        {
                            bestPal = motherBrain.targetArray[t];
                        }
                    }
                    t++;
                }
                // The heal is the chosen ally's max health times argument 0, capped at 20% of this
                // enemy's own max health. For example, an ally with 500 max and argument 0.1 gives
                // 50; a caster with 200 max caps that at 40.
                int amount = (int)(bestPal.maxHealth * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]));
                if (!(amount <= maxHealth * 0.200000f))
                {
                    amount = (int)(maxHealth * 0.200000f);
                }
                bestPal.heal(amount);
                break;
            }
            case EnemyEventType.aoeHeal:
            {
                // Every valid ally within 35 units is healed. The percentage comes from the
                // skill's power rather than an argument, with the same 20%-of-caster cap.
                int q = 0;
                while (q < motherBrain.targetArray.Length)
                {
                    if (motherBrain.targetArray[q] && validTarget(motherBrain.targetArray[q]) && allyOfMine(motherBrain.targetArray[q]) && !(Vector3.Distance(myTransform.position, motherBrain.targetArray[q].myTransform.position) > 35.000000f))
                    {
                        Target currentPal = motherBrain.targetArray[q];
                        // The amount is truncated to an int. For example, maxHealth 90 with power
                        // 0.15 gives 13.5, which becomes 13.
                        int amount = (int)(currentPal.maxHealth * DB.enemySkills.skills[mySpecials[special].whichSkill].power);
                        if (!(amount <= maxHealth * 0.200000f))
                        {
                            amount = (int)(maxHealth * 0.200000f);
                        }
                        currentPal.heal(amount);
                    }
                    q++;
                }
                break;
            }
            case EnemyEventType.projectileEffect:
            {
                // Optional arguments 1 and 2 override the launch height (default 3.2) and the
                // forward offset (default 1). Argument 0 picks the effect.
                float yHeight = 3.200000f;
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length >= 2)
                {
                    yHeight = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1]);
                }
                float frontPush = 1.000000f;
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length >= 3)
                {
                    frontPush = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[2]);
                }
                myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTransform.position + new Vector3(0, yHeight, 0) + frontPush * myTransform.forward, Quaternion.identity, null, false, string.Empty);
                // The rotation is set after activation, turning the effect's forward to match the
                // enemy's forward.
                myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].myTransform.rotation = UnityEngine.Quaternion.FromToRotation(Vector3.forward, myTransform.forward);
                // The current target is copied into projectile fields, so retargeting later does
                // not change who this projectile was aimed at.
                projectileTargetTransform = myTargetTransform;
                projectileTarget = myTarget;
                break;
            }
            case EnemyEventType.magicVsTarget:
            {
                // A magic hit applies damage immediately, with no range or angle test. When the
                // target is the player the magic flag is passed as true.
                if (myTargetTransform == motherBrain.playerTransform)
                {
                    float amount = power * DB.enemySkills.skills[mySpecials[special].whichSkill].power;
                    motherBrain.harmPlayer((int)amount, DB.enemySkills.skills[mySpecials[special].whichSkill].damageType, this, true, false, false, false);
                    // Argument 0, when present, is the knockback strength along the line from
                    // enemy to target. It is skipped if the player is invincible.
                    if (!motherBrain.playerInvincible && DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length >= 1)
                    {
                        Vector3 slideNormal = (myTargetTransform.position - myTransform.position).normalized;
                        motherBrain.slideVector = motherBrain.slideVector + slideNormal * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                    }
                }
                else
                {
                    if (myTarget)
                    {
                        // Damage against a monster varies randomly between 90% and 110%. For
                        // example, 20 can land anywhere from 18 to 22.
                        float amount = power * UnityEngine.Random.Range(0.900000f, 1.100000f) * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].power);
                        bool crit;
                        // Only a charmed enemy can crit, using the player's spell crit roll.
                        // Otherwise crit is false.
                        if (charmed)
                        {
                            crit = motherBrain.checkSpellCrit(false);
                            if (crit)
                            {
                                amount = amount * DB.spellCritMultiplier;
                            }
                        }
                        else crit = false;
                        myTarget.takeDamage(amount, DB.enemySkills.skills[mySpecials[special].whichSkill].damageType, false, crit, TextColor.White, TextPosition.middle, this, false, false, true);
                        if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length >= 1)
                        {
                            Vector3 slideNormal = (myTargetTransform.position - myTransform.position).normalized;
                            myTarget.slideVector = myTarget.slideVector + slideNormal * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                        }
                    }
                }
                break;
            }
            case EnemyEventType.swingVsTarget:
            {
                // Reach is meleeRange plus meleeReach, unless argument 1 is "noreach", which drops
                // the extra reach.
                float additionalReach = meleeReach;
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length >= 2)
                {
                    if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "noreach")
                    {
                        additionalReach = 0;
                    }
                }
                // The swing lands only if the target is within reach and strictly inside
                // meleeAngle degrees of the enemy's forward. A miss does nothing, without even a
                // sound.
                if (myTargetTransform && !(Vector3.Distance(myTransform.position, myTargetTransform.position) > meleeRange + additionalReach) && !(Vector3.Angle(myTargetTransform.position - myTransform.position, myTransform.forward) >= meleeAngle))
                {
                    if (myTargetTransform == motherBrain.playerTransform)
                    {
                        // The base dodge comes from DB. Aura 47 adds 30, aura 65 adds 20, and aura
                        // 18 subtracts 1000, which makes the roll fail.
                        int dodgeChance = DB.dodgeChance;
                        if (motherBrain.auras[47].auraDuration > 0)
                        {
                            dodgeChance = dodgeChance + 30;
                        }
                        if (motherBrain.auras[65].auraDuration > 0)
                        {
                            dodgeChance = dodgeChance + 20;
                        }
                        if (motherBrain.auras[18].auraDuration > 0)
                        {
                            dodgeChance = dodgeChance - 1000;
                        }
                        // The integer roll runs from 0 to 100 inclusive, so a dodgeChance of 25
                        // dodges on 26 of 101 outcomes. Aura 44 forces a dodge regardless of the
                        // roll.
                        if (UnityEngine.Random.Range(0, 101) <= dodgeChance || motherBrain.auras[44].auraDuration > 0)
                        {
                            // A dodge triggers a counterattack on this enemy only when the
                            // CounterStrike passive is equipped. The dodge message shows in either
                            // case.
                            if (motherBrain.passiveEquipped((int)PassiveName.CounterStrike))
                            {
                                motherBrain.counterAttack(this);
                            }
                            motherBrain.showDodgeMessage();
                        }
                        else
                        {
                            float amount = power * DB.enemySkills.skills[mySpecials[special].whichSkill].power;
                            // && binds tighter than ||, so damage is halved when the enemy is
                            // disarmed, or when it is both silenced and usingStaff.
                            if (disarmed || silenced && usingStaff)
                            {
                                amount = amount * 0.500000f;
                            }
                            // The skill's auras go on before the damage. A DOT aura receives power
                            // times dotPower as an int; other auras receive 0.
                            for (int auraIndex = 0; auraIndex < DB.enemySkills.skills[mySpecials[special].whichSkill].appliedAura.Length; auraIndex++)
                            {
                                int dotMod;
                                if (!DB.enemySkills.skills[mySpecials[special].whichSkill].appliedAura[auraIndex].DOT)
                                {
                                    dotMod = 0;
                                }
                                else
                                {
                                    dotMod = (int)(power * DB.enemySkills.skills[mySpecials[special].whichSkill].dotPower);
                                }
                                motherBrain.applyAura(DB.enemySkills.skills[mySpecials[special].whichSkill].appliedAura[auraIndex].aura, dotMod);
                            }
                            motherBrain.harmPlayer((int)amount, DB.enemySkills.skills[mySpecials[special].whichSkill].damageType, this, false, true, false, false);
                            // Hit feedback, the melee sound, specialConditionMet and knockback all
                            // depend on the player not being invincible after harmPlayer. An
                            // invincible player therefore does not unlock later conditional
                            // events.
                            if (!motherBrain.playerInvincible)
                            {
                                motherBrain.triggerHitEffectOnPlayer();
                                basicMeleeSound();
                                specialConditionMet = true;
                                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length >= 1)
                                {
                                    Vector3 slideNormal = (myTargetTransform.position - myTransform.position).normalized;
                                    motherBrain.slideVector = motherBrain.slideVector + slideNormal * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (myTarget)
                        {
                            // Against monsters the damage has the same 90% to 110% spread as
                            // magicVsTarget. Only a charmed enemy rolls a weapon crit.
                            float amount = power * UnityEngine.Random.Range(0.900000f, 1.100000f) * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].power);
                            bool crit;
                            if (charmed)
                            {
                                crit = motherBrain.checkWeaponCrit(-2, false);
                                if (crit)
                                {
                                    amount = amount * DB.meleeCritMultiplier;
                                }
                            }
                            else crit = false;
                            // Auras are applied to the monster before its damage, using the same
                            // DOT scaling as the player branch.
                            for (int auraIndex = 0; auraIndex < DB.enemySkills.skills[mySpecials[special].whichSkill].appliedAura.Length; auraIndex++)
                            {
                                int dotMod;
                                if (!DB.enemySkills.skills[mySpecials[special].whichSkill].appliedAura[auraIndex].DOT)
                                {
                                    dotMod = 0;
                                }
                                else
                                {
                                    dotMod = (int)(power * DB.enemySkills.skills[mySpecials[special].whichSkill].dotPower);
                                }
                                myTarget.applyAura(DB.enemySkills.skills[mySpecials[special].whichSkill].appliedAura[auraIndex].aura, dotMod, 0);
                            }
                            myTarget.takeDamage(amount, DB.enemySkills.skills[mySpecials[special].whichSkill].damageType, false, crit, TextColor.White, TextPosition.middle, this, false, false, true);
                            motherBrain.triggerHitEffect(myTarget, false);
                            basicMeleeSound();
                            // Against a monster the condition flag is set on every landed hit,
                            // since there is no invincibility check in this branch.
                            specialConditionMet = true;
                            if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length >= 1)
                            {
                                Vector3 slideNormal = (myTargetTransform.position - myTransform.position).normalized;
                                myTarget.slideVector = myTarget.slideVector + slideNormal * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                            }
                        }
                    }
                }
                break;
            }
            case EnemyEventType.invincible:
            {
                // Each invincible event flips the flag. Stealth and pounce also write it, so these
                // events must be ordered so the flags stay consistent.
                if (invincible)
                {
                    invincible = false;
                }
                else
                {
                    invincible = true;
                }
                break;
            }
            case EnemyEventType.pounce:
            {
                // Entering a pounce disables the agent and makes the enemy invincible. The same
                // event, seen again, ends it.
                if (!pounceMode)
                {
                    myAgent.enabled = false;
                    pounceMode = true;
                    invincible = true;
                    if (myTargetTransform)
                    {
                        // Targets 70 or more units away give a zero vector, so the enemy pounces
                        // in place.
                        if (Vector3.Distance(myTransform.position, myTargetTransform.position) < 70)
                        {
                            Vector3 tempN = myTargetTransform.position - myTransform.position;
                            tempN = tempN.normalized;
                            // The leap stops 4.5 units short of the target and is flattened to the
                            // ground plane. For example, a target 20 units ahead gives a 15.5-unit
                            // horizontal vector.
                            pounceVector = myTargetTransform.position - tempN * 4.500000f - myTransform.position;
                            pounceVector.y = 0;
                        }
                        else
                        {
                            pounceVector = new Vector3(0, 0, 0);
                        }
                    }
                    // flightSpeed is reset to 2 on every pounce start. Without a target the
                    // previous pounceVector is left unchanged.
                    flightSpeed = 2.000000f;
                }
                else
                {
                    myAgent.enabled = true;
                    // After the agent is re-enabled, its destination is set to where it now
                    // stands, so it does not resume an old path.
                    myAgent.SetDestination(myTransform.position);
                    pounceMode = false;
                    invincible = false;
                }
                break;
            }
            case EnemyEventType.throwBomb:
            {
                // The bomb launches from the enemy's position toward storedPoint.
                myPowerEffects[special].effects[whichBomb].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
                Vector3 tempConstantMotion = storedPoint - myTransform.position;
                // The two constants multiply to about 1.0 (1.305483 × 0.766 ≈ 1.000).
                myPowerEffects[special].effects[whichBomb].constantMotion = tempConstantMotion * 1.305483f;
                myPowerEffects[special].effects[whichBomb].constantMotionKill = 0.766f;
                // whichBomb cycles 1, 2, 3, then back to 1, so effect slot 0 is not reached
                // through this cycle.
                whichBomb = whichBomb + 1;
                if (whichBomb > 3)
                {
                    whichBomb = 1;
                }
                break;
            }
            case EnemyEventType.launchBlizzard:
            {
                // Argument 0 is the speed along the enemy's forward. The effect slots come from
                // the skill's projectileHitEffects list.
                float config = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                for (int x = 0; x < DB.enemySkills.skills[mySpecials[special].whichSkill].projectileHitEffects.Length; x++)
                {
                    int bullet = DB.enemySkills.skills[mySpecials[special].whichSkill].projectileHitEffects[x].effect;
                    if (!myPowerEffects[special].effects[bullet].enabled)
                    {
                        myPowerEffects[special].effects[bullet].activate(storedPoint, Quaternion.identity, null, false, string.Empty);
                        myPowerEffects[special].effects[bullet].constantMotion = myTransform.forward * config;
                        // Setting x to 99 ends the loop after the first idle effect is launched,
                        // for lists of up to 100 entries. If every listed effect is active,
                        // nothing fires.
                        x = 99;
                    }
                }
                break;
            }
            case EnemyEventType.playEffectOnSelf:
            {
                // The placement mode depends on the argument count. Three arguments mean slot,
                // direction and distance; two mean slot and anchor; one means slot or
                // "SpawnEffect".
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].conditional && specialConditionMet == true || !DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].conditional)
                {
                    // "forward", "right" and "up" offset the effect along the enemy's matching
                    // axis with no rotation. An unrecognised direction does nothing.
                    if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length == 3)
                    {
                        if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "forward")
                        {
                            myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTransform.position + myTransform.forward * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[2]), Quaternion.identity, null, false, string.Empty);
                        }
                        else
                        {
                            if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "right")
                            {
                                myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTransform.position + myTransform.right * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[2]), Quaternion.identity, null, false, string.Empty);
                            }
                            else
                            {
                                // Same offset as "forward", but the effect also takes the enemy's
                                // rotation.
                                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "forwardOriented")
                                {
                                    myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTransform.position + myTransform.forward * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[2]), myTransform.rotation, null, false, string.Empty);
                                }
                                else
                                {
                                    if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "up")
                                    {
                                        myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTransform.position + myTransform.up * UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[2]), Quaternion.identity, null, false, string.Empty);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length == 2)
                        {
                            // "rhandfree" uses the right hand's position only, passing null and
                            // false. "lhand" and "rhand" pass the hand transform and true.
                            if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "rhandfree")
                            {
                                myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myRHand.position, Quaternion.identity, null, false, string.Empty);
                            }
                            else
                            {
                                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "lhand")
                                {
                                    myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myLHand.position, myLHand.rotation, myLHand, true, string.Empty);
                                }
                                else
                                {
                                    if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "rhand")
                                    {
                                        myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myRHand.position, myRHand.rotation, myRHand, true, string.Empty);
                                    }
                                    else
                                    {
                                        if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "slash")
                                        {
                                            // "slash" passes the enemy's own transform and true.
                                            // "slashLoose" uses the same position and rotation
                                            // with null and false.
                                            myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTransform.position, myTransform.rotation, myTransform, true, string.Empty);
                                        }
                                        else
                                        {
                                            if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "slashLoose")
                                            {
                                                myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTransform.position, myTransform.rotation, null, false, string.Empty);
                                            }
                                            else
                                            {
                                                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "slashLooseBackwards")
                                                {
                                                    myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTransform.position, myTransform.rotation, null, false, string.Empty);
                                                    // The loose slash is turned 180 degrees about its
                                                    // own y axis after activation, so it faces opposite
                                                    // to the enemy.
                                                    myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].myTransform.Rotate(0, 180, 0);
                                                }
                                                else
                                                {
                                                    if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "randomhit")
                                                    {
                                                        // The random point spreads 60% of myWidth either
                                                        // side along world x, not the enemy's right axis,
                                                        // and anywhere from 0 to myHeight upward.
                                                        myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTransform.position + new Vector3(UnityEngine.Random.Range(-myWidth * 0.600000f, myWidth * 0.600000f), UnityEngine.Random.Range(0f, myHeight), 0), Quaternion.identity, null, false, string.Empty);
                                                    }
                                                    else
                                                    {
                                                        if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1] == "kill")
                                                        {
                                                            // "kill" deactivates the chosen effect instead of
                                                            // starting it.
                                                            myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].deactivate();
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A single argument is either the keyword "SpawnEffect" or an effect
                            // slot number played at the enemy's position.
                            if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0] == "SpawnEffect")
                            {
                                // The spawn effect is detached from its parent before activation.
                                spawnEffect.myTransform.parent = null;
                                spawnEffect.activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
                            }
                            else
                            {
                                myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
                            }
                        }
                    }
                }
                break;
            }
            case EnemyEventType.cameraShake:
            {
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].conditional && specialConditionMet == true || !DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].conditional)
                {
                    // Stopping before playing restarts the "monsterShake" clip on the shaker even
                    // if a shake is already running.
                    motherBrain.cameraShaker.Stop("monsterShake");
                    motherBrain.cameraShaker.Play("monsterShake");
                }
                break;
            }
            case EnemyEventType.playEffectOnTarget:
            {
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].conditional && specialConditionMet == true || !DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].conditional)
                {
                    if (myTargetTransform)
                    {
                        // An optional argument 1 raises the effect above the target's origin.
                        // Without a target nothing plays.
                        if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length > 1)
                        {
                            float height = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1]);
                            myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTargetTransform.position + new Vector3(0, height, 0), Quaternion.identity, null, false, string.Empty);
                        }
                        else
                        {
                            myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(myTargetTransform.position, Quaternion.identity, null, false, string.Empty);
                        }
                    }
                }
                break;
            }
            case EnemyEventType.playEffectOnPoint:
            {
                // Plays at storedPoint, so an earlier event in the skill must have set it.
                myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(storedPoint, Quaternion.identity, null, false, string.Empty);
                break;
            }
            case EnemyEventType.playEffectOnEffect:
            {
                // Argument 1 names the source effect whose current position is used. Argument 0
                // names the effect started there.
                Vector3 origin = myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1])].myTransform.position;
                myPowerEffects[special].effects[UnityBuiltins.parseInt(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0])].activate(origin, Quaternion.identity, null, false, string.Empty);
                break;
            }
            case EnemyEventType.teleport:
            {
                // Argument 0 is the half-width of the square around the player to sample. The
                // optional argument 1 is the minimum distance from the player, 9 by default.
                // warpPoint.y stays 0.
                float range = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                Vector3 warpPoint = new Vector3();
                bool warpSet = false;
                float distFromPlayer = 9.000000f;
                if (DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments.Length >= 2)
                {
                    distFromPlayer = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[1]);
                }
                // Points are redrawn until one is at least 10 units from every exit and at least
                // distFromPlayer from the player. With no attempt limit, range must leave room for
                // such a point.
                while (!warpSet)
                {
                    warpPoint.x = UnityEngine.Random.Range(motherBrain.playerTransform.position.x - range, motherBrain.playerTransform.position.x + range);
                    warpPoint.z = UnityEngine.Random.Range(motherBrain.playerTransform.position.z - range, motherBrain.playerTransform.position.z + range);
                    warpSet = true;
                    int h = 0;
                    while (h < motherBrain.exitArray.Length)
                    {
                        if (Vector3.Distance(motherBrain.exitArray[h].myTransform.position, warpPoint) < 10)
                        {
                            warpSet = false;
                        }
                        h++;
                    }
                    if (Vector3.Distance(motherBrain.playerTransform.position, warpPoint) < distFromPlayer)
                    {
                        warpSet = false;
                    }
                }
                // The agent is disabled while the transform is moved so the agent does not hold
                // the old position. It is re-enabled with its destination set to the new spot.
                myAgent.enabled = false;
                myTransform.position = warpPoint;
                myAgent.enabled = true;
                myAgent.updatePosition = true;
                myAgent.SetDestination(warpPoint);
                break;
            }
            case EnemyEventType.changeAttackRange:
            {
                // The new attack range persists after the special ends.
                attackRange = UnityBuiltins.parseFloat(DB.enemySkills.skills[mySpecials[special].whichSkill].events[state].arguments[0]);
                break;
            }
            case EnemyEventType.repeat:
            {
                // While repeats remain, the cursor returns to 0 and the timer resets, so the next
                // run starts the skill over. Movement is locked in the current facing, with agent
                // rotation off.
                if (skillRepeat > 0)
                {
                    skillRepeat = skillRepeat - 1;
                    specialTimer = 0;
                    currentSpecialState = 0;
                    movementLocked = true;
                    lockedInRotation = myTransform.rotation;
                    myAgent.updateRotation = false;
                    // A charge that is already skidding is closed here, so a restarted skill
                    // begins with normal agent settings.
                    if (chargeMode && skidding)
                    {
                        myAgent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.HighQualityObstacleAvoidance;
                        chargeMode = false;
                        skidding = false;
                        myAgent.autoBraking = true;
                    }
                }
                break;
            }
            case EnemyEventType.exit:
            {
                // Exit either restarts the skill like repeat, when skillRepeat is above 0, or
                // finishes the special.
                if (skillRepeat > 0)
                {
                    skillRepeat = skillRepeat - 1;
                    specialTimer = 0;
                    currentSpecialState = 0;
                    movementLocked = true;
                    lockedInRotation = myTransform.rotation;
                    myAgent.updateRotation = false;
                }
                else
                {
                    // The new cooldown is a random float between the skill's cooldown x and y.
                    mySpecials[special].cooldown = UnityEngine.Random.Range(DB.enemySkills.skills[mySpecials[special].whichSkill].cooldown.x, DB.enemySkills.skills[mySpecials[special].whichSkill].cooldown.y);
                    if (DB.enemySkills.skills[mySpecials[special].whichSkill].cooldownType == CooldownType.afterXSwings)
                    {
                        // For swing-counted cooldowns the value is rounded to a whole number. For
                        // example, 2.6 becomes 3.
                        mySpecials[special].cooldown = Mathf.RoundToInt(mySpecials[special].cooldown);
                    }
                    // Setting currentSpecial to -1 marks that no special is active. myState
                    // returns to storedState and movement unlocks.
                    currentSpecial = -1;
                    movementLocked = false;
                    myState = storedState;
                }
                break;
            }
        }
        // After any event the coroutine waits one more frame before it finishes.
        yield return null;
    }
}
