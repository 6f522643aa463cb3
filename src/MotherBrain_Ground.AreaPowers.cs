/*
 * Coroutines for the player's area and chain skills, driven through the shared fields of this
 * MonoBehaviour: the equipped-skill list in DB, the scene-wide targetArray, chainList, and the
 * per-slot playerPowerEffects and playerPowerSounds arrays. checkCooldownReset waits, then
 * rebuilds the cached slot index of each tracked skill, and the other routines read slot indices
 * to pick effect and sound assets. The corpse, wrath and lightning routines spread their hits over
 * several frames with short waits, so damage and visuals land one target at a time.
 * delayedSpawnEffect either wakes a spawned target or plays a plain effect, then refreshes
 * targetArray.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang;

public partial class MotherBrain_Ground : MonoBehaviour
{
    /// <summary>
    /// After the delay, clears disablePPE and rebuilds every cached skill slot. Each slot ends as
    /// the equipped index of its skill, or -2 when the skill is not equipped.
    /// </summary>
    public IEnumerator checkCooldownReset(float timeDelay)
    {
        // Everything below runs only after this wait, so slot fields keep their old values until
        // the delay ends.
        yield return new WaitForSeconds(timeDelay);
        // Every slot is set to -1 first, so each following "== -1" check passes and every slot is
        // searched again.
        disablePPE = false;
        blizzardSlot = -1;
        soulMassSlot = -1;
        thieverySlot = -1;
        tornadoSlot = -1;
        harvestSlot = -1;
        calamitySlot = -1;
        bladeRushSlot = -1;
        wanderingSlot = -1;
        drainLifeSlot = -1;
        hexSlot = -1;
        manaStrikeSlot = -1;
        aegisSlot = -1;
        arcticWeaponSlot = -1;
        thunderingWeaponSlot = -1;
        caltropSlot = -1;
        shurikenSlot = -1;
        glacialSpikeSlot = -1;
        kiShotSlot = -1;
        bearTrapSlot = -1;
        tranqSlot = -1;
        incendiarySlot = -1;
        tranqSlot = -1;
        vileBoltSlot = -1;
        stealthSlot = -1;
        envenomSlot = -1;
        flameWeaponSlot = -1;
        poisonedKnifeSlot = -1;
        paralyticKnifeSlot = -1;
        aimedShotSlot = -1;
        barrageSlot = -1;
        apolloSlot = -1;
        victorySlot = -1;
        smokeSlot = -1;
        // Pattern for each block: mark the slot as -2 (not equipped), then scan all equipped
        // skills. The loop has no break, so a skill equipped twice keeps its last index; for
        // example, Blizzard at indices 1 and 4 leaves blizzardSlot = 4.
        if (blizzardSlot == -1)
        {
            blizzardSlot = -2;
            // An empty equipped list skips the loop and leaves -2.
            for (int i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.Blizzard)
                {
                    blizzardSlot = i;
                }
            }
        }
        if (soulMassSlot == -1)
        {
            soulMassSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.SoulMass)
                {
                    soulMassSlot = i;
                }
            }
        }
        if (thieverySlot == -1)
        {
            thieverySlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.Thievery)
                {
                    thieverySlot = i;
                }
            }
        }
        if (tornadoSlot == -1)
        {
            tornadoSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.Tornado)
                {
                    tornadoSlot = i;
                }
            }
        }
        if (harvestSlot == -1)
        {
            harvestSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.DarkHarvest)
                {
                    harvestSlot = i;
                }
            }
        }
        if (calamitySlot == -1)
        {
            calamitySlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.Calamity)
                {
                    calamitySlot = i;
                }
            }
        }
        if (bladeRushSlot == -1)
        {
            bladeRushSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.BladeRush)
                {
                    bladeRushSlot = i;
                }
            }
        }
        if (wanderingSlot == -1)
        {
            wanderingSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.WanderingPlague)
                {
                    wanderingSlot = i;
                }
            }
        }
        if (drainLifeSlot == -1)
        {
            drainLifeSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.DrainLife)
                {
                    drainLifeSlot = i;
                }
            }
        }
        if (hexSlot == -1)
        {
            hexSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.Hex)
                {
                    hexSlot = i;
                }
            }
        }
        if (manaStrikeSlot == -1)
        {
            manaStrikeSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.ManaStrike)
                {
                    manaStrikeSlot = i;
                }
            }
        }
        if (aegisSlot == -1)
        {
            aegisSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.Aegis)
                {
                    aegisSlot = i;
                }
            }
        }
        if (arcticWeaponSlot == -1)
        {
            arcticWeaponSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.ArcticWeapon)
                {
                    arcticWeaponSlot = i;
                }
            }
        }
        if (thunderingWeaponSlot == -1)
        {
            thunderingWeaponSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.ThunderingWeapon)
                {
                    thunderingWeaponSlot = i;
                }
            }
        }
        if (caltropSlot == -1)
        {
            caltropSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.Caltrops)
                {
                    caltropSlot = i;
                }
            }
        }
        if (shurikenSlot == -1)
        {
            shurikenSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.Shuriken)
                {
                    shurikenSlot = i;
                }
            }
        }
        if (glacialSpikeSlot == -1)
        {
            glacialSpikeSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.GlacialSpike)
                {
                    glacialSpikeSlot = i;
                }
            }
        }
        if (kiShotSlot == -1)
        {
            kiShotSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.KiShot)
                {
                    kiShotSlot = i;
                }
            }
        }
        if (bearTrapSlot == -1)
        {
            bearTrapSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.BearTrap)
                {
                    bearTrapSlot = i;
                }
            }
        }
        if (tranqSlot == -1)
        {
            tranqSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.TranqDart)
                {
                    tranqSlot = i;
                }
            }
        }
        if (incendiarySlot == -1)
        {
            incendiarySlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                // Besides caching the slot, the incendiary skill loads its first sound into
                // burnLoop, indexed by the same slot; this relies on playerPowerSounds having an
                // entry for that slot with at least one sound.
                if (DB.equippedSkills[i] == SkillName.IncendiaryArrow)
                {
                    incendiarySlot = i;
                    burnLoop.clip = playerPowerSounds[incendiarySlot].mySounds[0].theAudio;
                }
            }
        }
        if (vileBoltSlot == -1)
        {
            vileBoltSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.VileBolt)
                {
                    vileBoltSlot = i;
                }
            }
        }
        if (stealthSlot == -1)
        {
            stealthSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.Stealth)
                {
                    stealthSlot = i;
                }
            }
        }
        if (envenomSlot == -1)
        {
            envenomSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.Envenom)
                {
                    envenomSlot = i;
                }
            }
        }
        if (flameWeaponSlot == -1)
        {
            flameWeaponSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.FlameWeapon)
                {
                    flameWeaponSlot = i;
                }
            }
        }
        if (poisonedKnifeSlot == -1)
        {
            poisonedKnifeSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.PoisonedKnife)
                {
                    poisonedKnifeSlot = i;
                }
            }
        }
        if (paralyticKnifeSlot == -1)
        {
            paralyticKnifeSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.ParalyticKnife)
                {
                    paralyticKnifeSlot = i;
                }
            }
        }
        if (aimedShotSlot == -1)
        {
            aimedShotSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.AimedShot)
                {
                    aimedShotSlot = i;
                }
            }
        }
        if (barrageSlot == -1)
        {
            barrageSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.Barrage)
                {
                    barrageSlot = i;
                }
            }
        }
        if (apolloSlot == -1)
        {
            apolloSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.ApolloStrike)
                {
                    apolloSlot = i;
                }
            }
        }
        if (victorySlot == -1)
        {
            victorySlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.VictoryBanner)
                {
                    victorySlot = i;
                }
            }
        }
        if (smokeSlot == -1)
        {
            smokeSlot = -2;
            for (var i = 0; i < DB.equippedSkills.get_length(); i++)
            {
                if (DB.equippedSkills[i] == SkillName.SmokeBomb)
                {
                    smokeSlot = i;
                }
            }
        }
    }

    /// <summary>
    /// Consumes up to three dead corpses near the player. Each corpse blasts every valid target
    /// within 12 units of it with fire damage and a push. Uses the currentSpecial field for skill
    /// data and effects.
    /// </summary>
    public IEnumerator applyConsumeCorpse()
    {
        // j picks the effect instance for each consumed corpse, starting at 1, so effects 1 to 3
        // are used; effect 0 is not touched here.
        var j = 1;
        for (var i = 0; i < targetArray.get_length(); i++)
        {
            // A corpse qualifies when it has 0 or less health, has not been consumed yet and lies
            // within 30 units of the player.
            if (targetArray[i] && targetArray[i].health <= 0 && !targetArray[i].corpseConsumed && Vector3.Distance(targetArray[i].myTransform.position, playerTransform.position) <= 30)
            {
                StartCoroutine(targetArray[i].consumeCorpse());
                playerPowerEffects[currentSpecial].effects[j].activate(targetArray[i].myTransform.position, Quaternion.identity, null, false, string.Empty);
                if (targetArray[i].noBlood)
                {
                    // Particle system 2 of the effect is stopped and cleared for targets flagged
                    // noBlood, so only the other parts of the effect show.
                    playerPowerEffects[currentSpecial].effects[j].myParticleSystems[2].Stop();
                    playerPowerEffects[currentSpecial].effects[j].myParticleSystems[2].Clear();
                }
                // Every target is checked again against this corpse, so a target standing near two
                // consumed corpses is hit twice.
                for (var k = 0; k < targetArray.get_length(); k++)
                {
                    if (targetArray[k] && validTarget(targetArray[k]) && Vector3.Distance(targetArray[k].myTransform.position, targetArray[i].myTransform.position) < 12)
                    {
                        //a target in the corpse area was found, we deal damage here
                        var isCrit = checkSpellCrit(true);
                        // Damage is (INT + spellpower) × power2 + power at the skill's current
                        // rank. For example, INT + spellpower = 50, power2 = 2 and power = 20 give
                        // 120, which the random factor below turns into 108 to 132 before any
                        // crit.
                        var damageAmount = (DB.INT + DB.spellpower) * UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[currentSpecial]].power2[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
                        damageAmount += UnityBuiltins.parseFloat(DB.skills[(int)DB.equippedSkills[currentSpecial]].power[DB.skills[(int)DB.equippedSkills[currentSpecial]].currentRank]);
                        damageAmount *= UnityEngine.Random.Range(0.9f, 1.1f);
                        if (isCrit)
                        {
                            damageAmount *= DB.spellCritMultiplier;
                        }
                        // The push points from the corpse to the target, so hits throw targets
                        // outward. Adding 25 units to slideVector keeps any slide the target
                        // already had.
                        var pushDirection = (targetArray[k].myTransform.position - targetArray[i].myTransform.position).normalized;
                        targetArray[k].slideVector = targetArray[k].slideVector + (pushDirection * 25f);
                        targetArray[k].takeDamage(damageAmount, DamageType.fire, false, isCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);
                    }
                }
                j++;
                // Stops after the third corpse, before its wait, because only effects 1 to 3 exist
                // for this routine.
                if (j >= 4)
                {
                    break;
                }
                // Waits 0.05 s only after a corpse is consumed, so skipped entries cost no time.
                yield return new WaitForSeconds(0.05f);
            }
        }
    }

    /// <summary>
    /// Hits the chain of targets built from playerTarget with holy weapon damage. Each target gets
    /// an impact effect, and after the first a beam from the previous target. savedAttack and
    /// savedAttackState choose whether the offhand or primary weapon sets the damage.
    /// </summary>
    public IEnumerator applyWrathOfGod(int savedAttack, int savedAttackState)
    {
        // Stays 0 if Wrath is not equipped, so slot 0's effect and sound assets would be used; if
        // it is equipped twice, the last index wins.
        var savedWrath = 0;
        for (var s = 0; s < DB.equippedSkills.get_length(); s++)
        {
            if (DB.equippedSkills[s] == SkillName.Wrath)
            {
                //wrath is also used for the special effects assets
                savedWrath = s;
            }
        }
        // calculateChain fills chainList, which the loop below reads at indices 0 to 4; empty
        // entries are skipped with no wait.
        calculateChain(playerTarget, 3, 15);
        for (var i = 0; i < 5; i++)
        {
            if (chainList[i])
            {
                float multiply;
                // The attack event's offhand flag picks the weapon, so a hit from an offhand swing
                // scales with the offhand.
                if (playerAttacks[savedAttack].events[savedAttackState].offhand)
                {
                    multiply = weaponDamage(DB.offhand, true, false);
                }
                else
                {
                    multiply = weaponDamage(DB.primaryWeapon, true, false);
                }
                var isCrit = checkSpellCrit(false);
                if (isCrit)
                {
                    multiply *= DB.spellCritMultiplier;
                }
                // The result is scaled by the power of aura 12, after the crit multiplier, so both
                // factors multiply together.
                multiply *= DB.auras[12].auraPower;
                //deal damage 
                chainList[i].takeDamage(multiply, DamageType.holy, false, isCrit, TextColor.Yellow, TextPosition.middle, null, true, false, true);
                //activate visual effects
                var j = i + 1;
                // Impact effect j = i + 1 is placed at half the target's height, so it appears at
                // mid-body and not at the feet.
                playerPowerEffects[savedWrath].effects[j].activate(chainList[i].myTransform.position + new Vector3(0, 0.5f * chainList[i].myHeight, 0), Quaternion.identity, null, false, string.Empty);
                // Only the first hit plays the sound and dims the scene.
                if (i == 0)
                {
                    playerPowerSounds[savedWrath].playSound(1);
                    // Setting sharedMaterial changes the material asset itself, so every renderer
                    // using it turns gray, and the color stays until other code sets it again.
                    // Props and foliage copy the same gray when they exist.
                    environmentRenderer.sharedMaterial.color = new Color(0.5f, 0.5f, 0.5f);
                    if (propsRenderer)
                    {
                        propsRenderer.sharedMaterial.color = environmentRenderer.sharedMaterial.color;
                    }
                    if (foliageRenderer)
                    {
                        foliageRenderer.sharedMaterial.color = environmentRenderer.sharedMaterial.color;
                    }
                }
                else
                {
                    // For later links, the beam effect (index i + 3) faces from the previous
                    // target toward this one. chainLength is half the gap, e.g. targets 8 units
                    // apart give 4.
                    var effectRotation = Quaternion.LookRotation(chainList[i].myTransform.position - chainList[i - 1].myTransform.position);
                    playerPowerEffects[savedWrath].effects[i + 3].chainLength = Vector3.Distance(chainList[i].myTransform.position, chainList[i - 1].myTransform.position) * 0.5f;
                    playerPowerEffects[savedWrath].effects[i + 3].activate(chainList[i - 1].myTransform.position + new Vector3(0, 0.5f * chainList[i - 1].myHeight, 0), effectRotation, null, false, string.Empty);
                }
                //wait a moment to hit the next target
                yield return new WaitForSeconds(0.07f);
            }
        }
    }

    /// <summary>
    /// Chain lightning: the same chain walk as applyWrathOfGod, with spell damage instead of weapon
    /// damage, falloff on the second and third targets, a longer wait between hits and a first beam
    /// that starts from the player.
    /// </summary>
    public IEnumerator applyChainLightning()
    {
        // Stays 0 if ChainLightning is not equipped; a second copy of the skill overrides the
        // first.
        var savedLightning = 0;
        for (var s = 0; s < DB.equippedSkills.get_length(); s++)
        {
            if (DB.equippedSkills[s] == SkillName.ChainLightning)
            {
                //chain lightning is also used for the special effects assets
                savedLightning = s;
            }
        }
        // Uses a reach of 20 where wrath uses 15; chainList is shared, so this call replaces the
        // chain that any earlier caller built.
        calculateChain(playerTarget, 3, 20);
        for (var i = 0; i < 5; i++)
        {
            if (chainList[i])
            {
                // Damage is power + power2 × (INT + spellpower) at the current rank. For example,
                // power 30, power2 1.5 and INT + spellpower 40 give 90 before randomness and crit.
                var multiply = (DB.skills[(int)DB.equippedSkills[savedLightning]].power[DB.skills[(int)DB.equippedSkills[savedLightning]].currentRank]);
                multiply += DB.skills[(int)DB.equippedSkills[savedLightning]].power2[DB.skills[(int)DB.equippedSkills[savedLightning]].currentRank] * (DB.INT + DB.spellpower);
                //we apply randomness, + or - 10, to the final result.
                multiply *= UnityEngine.Random.Range(0.9f, 1.1f);
                var isCrit = checkSpellCrit(true);
                if (isCrit)
                {
                    multiply *= DB.spellCritMultiplier;
                }
                // Falloff covers only the second and third targets: with 90 base, target 2 takes
                // 59.4 and target 3 takes 29.7. Targets at index 3 and 4 take full damage again.
                if (i == 1)
                {
                    multiply *= 0.66f;
                }
                if (i == 2)
                {
                    multiply *= 0.33f;
                }
                //deal damage
                chainList[i].takeDamage(multiply, DamageType.lightning, false, isCrit, TextColor.Yellow, TextPosition.middle, null, true, true, true);
                //activate visual effects
                var j = i + 1;
                // Impact effect j = i + 1 goes at mid-height of the struck target; beam effects
                // sit three indices higher, at j + 3.
                playerPowerEffects[savedLightning].effects[j].activate(chainList[i].myTransform.position + new Vector3(0, 0.5f * chainList[i].myHeight, 0), Quaternion.identity, null, false, string.Empty);
                if (i == 0)
                {
                    // The first beam starts 3 units above the player's position and points at the
                    // first target, so the bolt looks cast by the player.
                    var effectRotation = Quaternion.LookRotation(chainList[i].myTransform.position - playerTransform.position);
                    playerPowerEffects[savedLightning].effects[j + 3].chainLength = Vector3.Distance(chainList[i].myTransform.position, playerTransform.position) * 0.5f;
                    playerPowerEffects[savedLightning].effects[j + 3].activate(playerTransform.position + new Vector3(0, 3, 0), effectRotation, null, false, string.Empty);
                }
                else
                {
                    // Later beams run from the previous chain target's mid-height to the current
                    // one, with length half the gap between them.
                    var effectRotation = Quaternion.LookRotation(chainList[i].myTransform.position - chainList[i - 1].myTransform.position);
                    playerPowerEffects[savedLightning].effects[j + 3].chainLength = Vector3.Distance(chainList[i].myTransform.position, chainList[i - 1].myTransform.position) * 0.5f;
                    playerPowerEffects[savedLightning].effects[j + 3].activate(chainList[i - 1].myTransform.position + new Vector3(0, 0.5f * chainList[i - 1].myHeight, 0), effectRotation, null, false, string.Empty);
                }
                //wait a moment to hit the next target
                yield return new WaitForSeconds(0.18f);
            }
        }
    }

    /// <summary>
    /// Here currentSpecial is a parameter, not the class field; it hides the field, so the effect
    /// slot comes from the caller.
    /// </summary>
    public IEnumerator delayedSpawnEffect(int currentSpecial, Vector3 thePosition, bool skeleton, Target targetReference)
    {
        // The 0.05 s wait lets the spawned object exist for a frame before its state, agent and
        // effects are touched.
        yield return new WaitForSeconds(0.05f);
        // The skeleton branch runs only when targetReference still exists; if it is gone, the
        // plain effect at thePosition plays instead.
        if (skeleton && targetReference)
        {
            // The target enters the ambush state and has shadowFadeOut cleared before it is shown,
            // and its navigation agent is turned on here.
            targetReference.myState = TargetState.ambush;
            if (targetReference.spawnEffect)
            {
                // The spawn effect is passed the target's transform as its last transform
                // argument, with the flag set, which the other activate calls here never do.
                targetReference.spawnEffect.activate(targetReference.myTransform.position, targetReference.myTransform.rotation, targetReference.myTransform, true, string.Empty);
            }
            if (targetReference.flashBlackOnSpawn)
            {
                // Passes 1.8 and a color with negative RGB components to setMyColor when the
                // target's flashBlackOnSpawn flag is set.
                targetReference.setMyColor(1.8f, new Color(-0.35f, -0.35f, -0.35f));
            }
            targetReference.myAgent.enabled = true;
            targetReference.shadowFadeOut = false;
            if (targetReference.spawnSounds)
            {
                // The integer Random.Range excludes the upper bound, so the index is always within
                // mySounds. Pitch is drawn between the x and y of that sound's pitchRange.
                var soundIndex = UnityEngine.Random.Range(0, targetReference.spawnSounds.mySounds.get_length());
                PlaySound(targetReference.spawnSounds.mySounds[soundIndex].theAudio, targetReference.spawnSounds.mySounds[soundIndex].theVolume, UnityEngine.Random.Range(targetReference.spawnSounds.mySounds[soundIndex].pitchRange.x, targetReference.spawnSounds.mySounds[soundIndex].pitchRange.y));
            }
        }
        else
        {
            // The non-skeleton case shows only effect 0 of the given slot at thePosition; the
            // corpse routine uses effects 1 to 3 instead.
            playerPowerEffects[currentSpecial].effects[0].activate(thePosition, Quaternion.identity, null, false, string.Empty);
        }
        // Runs in both branches: targetArray is rebuilt from every Target in the scene, so a newly
        // spawned target becomes visible to the area and chain routines that scan targetArray.
        targetArray = UnityEngine.Object.FindObjectsOfType(typeof(Target)) as Target[];
    }
}
