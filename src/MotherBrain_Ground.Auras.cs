/*
 * Applies the player's visual and combat effects: tinting the player's renderers, fading shared
 * environment materials between half and full grey, applying auras from the DB templates, cutting
 * skill cooldowns, and dealing revenge and counter-attack damage. applyAura copies values from the
 * template in DB.auras into the per-player auras array, then tints through setPlayerColor. A
 * high-priority tint sets colorLock, which blocks later low-priority tints. EnvironmentDimmer
 * steps by Time.deltaTime, so it works across repeated calls: it finds each renderer on one call
 * and animates or copies colors on later calls. revenge and counterAttack share the same weapon
 * damage and crit steps before calling takeDamage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class MotherBrain_Ground : MonoBehaviour
{
    public virtual void setPlayerColor(float theSpeed, Color theColor, bool highPriority, bool additive, bool weaponOnly)
    {
        // Alpha is zeroed so that adding the tint leaves each renderer's existing alpha unchanged.
        theColor = new Color (theColor.r, theColor.g, theColor.b, 0);
		if (!blackCharacter && !stealthVisual && auras[44].auraDuration <= 0) {
			if (!colorLock || highPriority) {
				if (!weaponOnly) {
                    // Weapon-only tints leave colorSpeed as it is, so a body tint that is already
                    // fading keeps its speed.
                    colorSpeed = theSpeed;
                }
				colorAnimationActive = true;
				for (var a = 0; a < playerRenderer.Length; a++) {
					// Weapon-only tints reach renderer indices 2 and 3 alone.
					if ((weaponOnly && a >= 2 && a <= 3) || !weaponOnly) {
						if (playerRenderer [a] && !additive) {
							// A replacing tint starts from a 0.25 grey base, so a tint of (0.5, 0,
							// 0) gives (0.75, 0.25, 0.25) with the old alpha kept.
							playerRenderer [a].material.color = new Color (.25f, .25f, .25f, playerRenderer [a].material.color.a) + theColor;
						} else if (playerRenderer [a]) {
							if (additive) {
								// Additive tints build on the current color, so repeated calls
								// keep raising the channels.
								playerRenderer [a].material.color = playerRenderer [a].material.color + theColor;
							}
						}
					}
				}
			}
			// colorLock is set only after the outer checks pass, and nothing in this method clears
			// it.
			if (highPriority) {
				colorLock = true;
			}
		}
    }

    public virtual void EnvironmentDimmer()
    {
        // The call that finds the renderer does no fading, so dimming begins on the next call.
        if (environmentRenderer == null)
            environmentRenderer = (Renderer)GameObject.Find("EnvironmentMaterial").GetComponent(typeof(Renderer));
        else
        {
            // The grey drops at 3 per second of unscaled time, because deltaTime is divided by
            // timeScale. For example, deltaTime 0.02 at timeScale 0.5 gives a step of 0.12, and
            // the value is clamped at 0.5.
            if ((dimEnvironment) && (environmentRenderer.sharedMaterial.color.r > .5f)) { var dimColor = environmentRenderer.sharedMaterial.color;
                dimColor.r = dimColor.r - Time.deltaTime * 3.0f / Time.timeScale;
                if (dimColor.r < .5f) { dimColor.r = .5f; }
                // Green and blue copy red, so the material stays a neutral grey and loses any tint
                // it had.
                dimColor.g = dimColor.r;
                dimColor.b = dimColor.r;
                environmentRenderer.sharedMaterial.color = dimColor;
            }
            // Brightens back toward 1 at the same unscaled rate once dimEnvironment is false.
            if ((!dimEnvironment) && (environmentRenderer.sharedMaterial.color.r < 1)) { var brightColor = environmentRenderer.sharedMaterial.color;
                brightColor.r = brightColor.r + Time.deltaTime*3.0f / Time.timeScale;
                if (brightColor.r > 1.0f) { brightColor.r = 1.0f; }
                brightColor.g = brightColor.r;
                brightColor.b = brightColor.r;
                environmentRenderer.sharedMaterial.color = brightColor;
            }
        }
        if (propsRenderer == null)
            propsRenderer = (Renderer)GameObject.Find("EnvironmentMaterial_Props").GetComponent(typeof(Renderer));
        else
        {
            // The props material copies the environment color whenever the two differ.
            if (environmentRenderer&&propsRenderer&&environmentRenderer.sharedMaterial.color != propsRenderer.sharedMaterial.color)
            { propsRenderer.sharedMaterial.color = environmentRenderer.sharedMaterial.color; }
        }
        // Foliage is optional. The flag limits the search to one attempt even when no foliage
        // object exists.
        if ((triedToFindFoliage == false) && (foliageRenderer == null))
        {
            if (GameObject.Find("EnvironmentMaterial_Foliage"))
            { foliageRenderer = (Renderer)GameObject.Find("EnvironmentMaterial_Foliage").GetComponent(typeof(Renderer)); }
            triedToFindFoliage = true;
        }
        else
        {
            if ((triedToFindFoliage == true)&&(environmentRenderer)&&(foliageRenderer))
            {
                if(environmentRenderer.sharedMaterial.color!=foliageRenderer.sharedMaterial.color)
                { var foliageColor = environmentRenderer.sharedMaterial.color;
                    // Foliage always gets full alpha, whatever alpha the environment material has.
                    foliageColor.a = 1.0f;
                    foliageRenderer.sharedMaterial.color = foliageColor;
                }
            }
        }
        // The second and third material sets are searched once together. Any that are absent stay
        // null and are skipped later.
        if ((triedToFind2ndSet == false) && (environmentRenderer2 == null))
        {
            if (GameObject.Find("EnvironmentMaterial2"))
            { environmentRenderer2 = (Renderer)GameObject.Find("EnvironmentMaterial2").GetComponent(typeof(Renderer)); }
            if (GameObject.Find("EnvironmentMaterial2_Props"))
            { propsRenderer2 = (Renderer)GameObject.Find("EnvironmentMaterial2_Props").GetComponent(typeof(Renderer)); }
            if (GameObject.Find("EnvironmentMaterial2_Foliage"))
            { foliageRenderer2 = (Renderer)GameObject.Find("EnvironmentMaterial2_Foliage").GetComponent(typeof(Renderer)); }
            if (GameObject.Find("EnvironmentMaterial3"))
            { environmentRenderer3 = (Renderer)GameObject.Find("EnvironmentMaterial3").GetComponent(typeof(Renderer)); }
            if (GameObject.Find("EnvironmentMaterial3_Props"))
            { propsRenderer3 = (Renderer)GameObject.Find("EnvironmentMaterial3_Props").GetComponent(typeof(Renderer)); }
            triedToFind2ndSet = true;
        }
        else
        {
            if ((triedToFind2ndSet == true)&&(environmentRenderer))
            {
                // Each extra renderer is null-checked on its own and only written when its color
                // differs.
                if(environmentRenderer2 && environmentRenderer.sharedMaterial.color != environmentRenderer2.sharedMaterial.color)
                    environmentRenderer2.sharedMaterial.color = environmentRenderer.sharedMaterial.color;
                if(propsRenderer2 && environmentRenderer.sharedMaterial.color != propsRenderer2.sharedMaterial.color)
                    propsRenderer2.sharedMaterial.color = environmentRenderer.sharedMaterial.color;
                if(foliageRenderer2 && environmentRenderer.sharedMaterial.color != foliageRenderer2.sharedMaterial.color)
                    foliageRenderer2.sharedMaterial.color = environmentRenderer.sharedMaterial.color;
                if(environmentRenderer3 && environmentRenderer.sharedMaterial.color != environmentRenderer3.sharedMaterial.color)
                    environmentRenderer3.sharedMaterial.color = environmentRenderer.sharedMaterial.color;
                if(propsRenderer3 && environmentRenderer.sharedMaterial.color != propsRenderer3.sharedMaterial.color)
                    propsRenderer3.sharedMaterial.color = environmentRenderer.sharedMaterial.color;
            }
        }
    }

    /// <summary>
    /// Only records the target; this method does not touch Time.timeScale.
    /// </summary>
    public virtual void setTimeScale(float targetScale)
    {
        newTimeScale = targetScale;
    }

    public virtual void applyAura(int whichAura, float power)
    {
        var tempStacks = DB.auras[whichAura].auraStacks;
        if (DB.auras[whichAura].damageType != DamageType.empty)
        {
            // Grit shrinks the template stacks of damaging auras by the passive's rank fraction.
            // For example, 10 stacks at rank 0.25 gives (int)7.5, which is 7.
            if (passiveEquipped((int)PassiveName.Grit))
            {
                tempStacks = (int)(tempStacks * (1 - passiveRank((int)PassiveName.Grit)));
                tempStacks = Mathf.RoundToInt(tempStacks);
            }
        }
        auras[whichAura].auraPower = power;
        // A damaging aura replaces its stack count. A non-damaging aura gains one stack per
        // application, capped at the template count.
        if (DB.auras[whichAura].damageType != DamageType.empty)
            auras[whichAura].auraStacks = tempStacks;
        else
        {
            auras[whichAura].auraStacks += 1;
            if (auras[whichAura].auraStacks > DB.auras[whichAura].auraStacks)
                auras[whichAura].auraStacks = DB.auras[whichAura].auraStacks;
        }
        // Reapplying a damaging aura that is still running refreshes its power and stacks but
        // keeps its remaining time.
        if ((DB.auras[whichAura].damageType != DamageType.empty) && (auras[whichAura].auraDuration > 0))
        {
            //Let the DoT tick normally
        }
        else
        {
            if (DB.auras[whichAura].damageType != DamageType.empty)
            {
                auras[whichAura].auraDuration = DB.auras[whichAura].auraDuration;
            }
            else
            {
                // A template duration of -1 means the caller's power value is used as the
                // duration.
                if (DB.auras[whichAura].auraDuration != -1)
                    auras[whichAura].auraDuration = DB.auras[whichAura].auraDuration;
                else
                    auras[whichAura].auraDuration = power;
            }
        }
        // A template color of black means the aura does not tint the player.
        if (DB.auras[whichAura].auraColor != new Color (0, 0, 0))
            setPlayerColor(.5f, DB.auras[whichAura].auraColor, false, false, false);

        // Aura 30 also rescales the attack animations after it is applied.
        if (whichAura == 30)
            scaleAttackAnimations();
    }

    public virtual void killGlowingAura()
    {
        glowingAuraParticle.Stop();
    }

    public virtual void impendingDoom()
    {
        // Fires at most once until doomICD returns to zero or below; this method sets doomICD but
        // never lowers it.
        if (doomICD <= 0)
        {
            doomICD = .1f;
            // Loops over the equipped skills and indexes remainingCooldowns by the same slot.
            for (var s = 0; s < DB.equippedSkills.Length; s++)
            {
                // Only cooldowns that are still running are reduced, by the passive's power at its
                // current rank. The result can go below zero.
                if (DB.remainingCooldowns[s] > 0)
                    DB.remainingCooldowns[s] -= DB.passives[(int)PassiveName.ImpendingDoom].power[DB.passives[(int)PassiveName.ImpendingDoom].currentRank];
            }
        }
    }

    public virtual void revenge(Target whoToHit, int reflectAmount)
    {
        var tempDamageType = checkWeaponDamageType(DB.primaryWeapon);
        var tempCrit = checkWeaponCrit(DB.primaryWeapon, false);
        var calcDamage = weaponDamage(DB.primaryWeapon, false, false);
        // Weapon damage is scaled by the Revenge skill's power at its current rank.
        calcDamage *= DB.skills[(int)SkillName.Revenge].power[DB.skills[(int)SkillName.Revenge].currentRank];

        // The reflected amount gets 20% added, is truncated, then clamped to between 0 and 7 times
        // the weapon damage. For example, a reflect of 100 with weapon damage 10 becomes 120, is
        // capped to 70, and 70 is added.
        reflectAmount = (int)(reflectAmount*1.2f);
        reflectAmount = (int)Mathf.Clamp((float)reflectAmount, 0, weaponDamage(DB.primaryWeapon, false, false) * 7);
        calcDamage += reflectAmount;

        // A crit multiplies the full total, including the reflected part.
        if (tempCrit)
        {
            calcDamage *= DB.meleeCritMultiplier;
        }
        whoToHit.takeDamage(calcDamage, tempDamageType, false, tempCrit, TextColor.Yellow, TextPosition.middle, null, true, false, true);
    }

    public virtual void counterAttack(Target whoToHit)
    {
        var tempDamageType = checkWeaponDamageType(DB.primaryWeapon);
        var tempCrit = checkWeaponCrit(DB.primaryWeapon, false);
        // A counter-attack uses plain weapon damage with no skill scaling.
        var calcDamage = weaponDamage(DB.primaryWeapon, false, false);
        if (tempCrit)
        {
            calcDamage *= DB.meleeCritMultiplier;
        }
        var w = DB.primaryWeapon;
        // Two-handed swords, axes and maces also play clip 20 in addition to the hit sound below.
        if ((w != -1 && DB.items[w].itemType == ItemType.sword2) || (w != -1 && DB.items[w].itemType == ItemType.axe2) || (w != -1 && DB.items[w].itemType == ItemType.mace2))
            PlaySound(globalAudioClips[20], 1f, Random.Range(.8f, 1.2f));
        // The w == -1 check comes first, so being unarmed never indexes items. Unarmed, mace and
        // fist hits play a random clip from 6 to 10, since the integer Range excludes 11.
        if (w == -1 || DB.items[w].itemType == ItemType.mace || DB.items[w].itemType == ItemType.mace2 || DB.items[DB.primaryWeapon].itemType == ItemType.fist)
            PlaySound(globalAudioClips[Random.Range(6, 11)], 1f, Random.Range(.8f, 1.2f));
        else
        {
            // Other weapons roll 1 to 5, and a roll of 5 is remapped to clip 21.
            var soundIndex = Random.Range(1, 6);
            if (soundIndex == 5) soundIndex = 21;
            PlaySound(globalAudioClips[soundIndex], 1, Random.Range(.8f, 1.2f));
        } 
        // Each active weapon-enchant aura, 39 to 42, plays its power sound only when its slot has
        // been assigned.
        if ((auras[39].auraStacks > 0) && (envenomSlot > -1)) playerPowerSounds[envenomSlot].playSound(2);
        if ((auras[40].auraStacks > 0) && (flameWeaponSlot > -1)) playerPowerSounds[flameWeaponSlot].playSound(1);
        if ((auras[41].auraStacks > 0) && (arcticWeaponSlot > -1)) playerPowerSounds[arcticWeaponSlot].playSound(1);
        if ((auras[42].auraStacks > 0) && (thunderingWeaponSlot > -1)) playerPowerSounds[thunderingWeaponSlot].playSound(1);
        whoToHit.takeDamage(calcDamage, tempDamageType, false, tempCrit, TextColor.Yellow, TextPosition.middle, null, true, false, true);
    }

}
