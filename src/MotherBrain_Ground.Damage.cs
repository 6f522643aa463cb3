/*
 * Runs the player's side of combat: floating damage numbers, hit sparks, outgoing weapon damage,
 * crit rolls and incoming damage. Damage numbers and hit effects come from fixed pools that are
 * reused in a ring, indexed by nextAvailableDamageNumber and nextHitEffect, so the newest entry
 * overwrites the oldest. showDamageNumber and showDodgeMessage claim a slot and mark it active.
 * AnimateDamageNumbers then moves, recolors, fades and frees each active slot, stepping by
 * unscaled delta time. weaponDamage and harmPlayer read and write the shared DB stats and the
 * auras array, and weaponDamage briefly changes DB.STR and spends aura 39 stacks as a side effect.
 */
using UnityEngine;

public partial class MotherBrain_Ground : MonoBehaviour
{

//BASIC DAMAGE NUMBER METHODS
public void AnimateDamageNumbers()
{
	// Each active number drifts up and along +z, ages, and eases toward its targetColor. Once its
	// life passes 0.7 it fades its alpha, and at zero alpha its slot is freed.
	for(int i = 0; i < damageNumbers.Length; i++)
	{
		if(damageNumbers[i].isActive == true)
		{
			Vector3 numberPosition = damageNumbers[i].myTransform.position;
			// Dividing by Time.timeScale cancels slow motion: with deltaTime 0.01 at timeScale 0.5
			// the step is 0.02, the same real-time speed as at timeScale 1.
			numberPosition.y += (Time.deltaTime / Time.timeScale);
			damageNumbers[i].myTransform.position = numberPosition;
			
			numberPosition = damageNumbers[i].myTransform.position;
			numberPosition.z += (Time.deltaTime / Time.timeScale);
			damageNumbers[i].myTransform.position = numberPosition;
			// Life counts real seconds. Normal hits start at 0 and reach the 0.7 fade point after
			// 0.7 s, crits start at -0.4 and need 1.1 s, and dodges start at 0.3 and need 0.4 s.
			damageNumbers[i].life += (Time.deltaTime / Time.timeScale);
			
			Color numberColor = damageNumbers[i].myRenderer.material.color;
			// A lerp factor of 15 * dt is about 0.25 per frame at 60 fps, so a crit's white start
			// color closes roughly a quarter of the remaining gap to targetColor each frame.
			numberColor.r = Mathf.Lerp(numberColor.r, damageNumbers[i].targetColor.r, 15 * Time.deltaTime / Time.timeScale);
			numberColor.g = Mathf.Lerp(numberColor.g, damageNumbers[i].targetColor.g, 15 * Time.deltaTime / Time.timeScale);
			numberColor.b = Mathf.Lerp(numberColor.b, damageNumbers[i].targetColor.b, 15 * Time.deltaTime / Time.timeScale);
			damageNumbers[i].myRenderer.material.color = numberColor;
			
			if(damageNumbers[i].life > 0.7f)
			{
				numberColor = damageNumbers[i].myRenderer.material.color;
				// Losing 3 alpha per second means a number at alpha 1 vanishes about 0.33 s after
				// fading begins.
				numberColor.a -= 3.0f * Time.deltaTime / Time.timeScale;
				damageNumbers[i].myRenderer.material.color = numberColor;
				
				if(damageNumbers[i].myRenderer.material.color.a <= 0)
				{
					// The slot is reset and both renderers are hidden, so it can be claimed again
					// without showing stale text.
					damageNumbers[i].life = 0;
					damageNumbers[i].isActive = false;
					damageNumbers[i].myRenderer.enabled = false;
					damageNumbers[i].dodgeText.enabled = false;
				}
			}
			
			if(damageNumbers[i].dodgeText.enabled)
			{
				// Dodge slots hide myRenderer but keep animating its material color, and dodgeText
				// copies that color so it fades on the same schedule.
				damageNumbers[i].dodgeText.material.color = damageNumbers[i].myRenderer.material.color;
			}
			
			// These are the next three slots in the ring, wrapping past the end. For example, with
			// 8 slots and i = 6 the checks are 7, 0 and 1.
			var checkID1 = i + 1;
			var checkID2 = i + 2;
			var checkID3 = i + 3;
			if(checkID1 >= damageNumbers.Length){ checkID1 = 0; }
			if(checkID2 >= damageNumbers.Length){ checkID2 -= damageNumbers.Length; }
			if(checkID3 >= damageNumbers.Length){ checkID3 -= damageNumbers.Length; }
			
			
			
			if(damageNumbers[checkID1].isActive == true)
			{
				// If an active neighbour is within 1.1 units, this number plays "nudge" and its
				// life is raised to at least 0.4. Crowded numbers therefore reach the fade point
				// sooner.
				if(Vector3.Distance(damageNumbers[i].myTransform.position, damageNumbers[checkID1].myTransform.position) < 1.1f)
				{
					damageNumbers[i].myAnimator.Play("nudge");
					if(damageNumbers[i].life < 0.4f){ damageNumbers[i].life = 0.4f; }
				}
			}
			
			if(damageNumbers[checkID2].isActive == true)
			{
				if(Vector3.Distance(damageNumbers[i].myTransform.position, damageNumbers[checkID2].myTransform.position) < 1.1f)
				{
					damageNumbers[i].myAnimator.Play("nudge");
					if(damageNumbers[i].life < 0.4f){ damageNumbers[i].life = 0.4f; }
				}
			}
			
			if(damageNumbers[checkID3].isActive == true)
			{
				if(Vector3.Distance(damageNumbers[i].myTransform.position, damageNumbers[checkID3].myTransform.position) < 1.1f)
				{
					damageNumbers[i].myAnimator.Play("nudge");
					if(damageNumbers[i].life < 0.4f){ damageNumbers[i].life = 0.4f; }
				}
			}
		}
	}
}





/// <summary>
/// This overwrites whichever number last used the slot, so at most damageNumbers.Length numbers are
/// visible at once. A TextColor other than White or Yellow leaves the slot's previous targetColor
/// in place.
/// </summary>
public void showDamageNumber(int amount, Vector3 where, bool crit, TextColor whichColor)
{
	damageNumbers[nextAvailableDamageNumber].dodgeText.enabled = false;
	
	if(whichColor == TextColor.White){ damageNumbers[nextAvailableDamageNumber].targetColor = new Color(0.25f, 0.25f, 0.25f); }
	else if(whichColor == TextColor.Yellow){ damageNumbers[nextAvailableDamageNumber].targetColor = new Color(0.35f, 0.25f, 0); }
	
	damageNumbers[nextAvailableDamageNumber].myText.text = amount.ToString();
	damageNumbers[nextAvailableDamageNumber].myTransform.position = where;
	damageNumbers[nextAvailableDamageNumber].myRenderer.enabled = true;
	
	// A crit starts at full white and is lerped down to targetColor. A normal hit starts at
	// targetColor, so its color does not change.
	if(crit){ damageNumbers[nextAvailableDamageNumber].myRenderer.material.color = new Color(1, 1, 1, 1); }
	else{ damageNumbers[nextAvailableDamageNumber].myRenderer.material.color = damageNumbers[nextAvailableDamageNumber].targetColor; }
	
	damageNumbers[nextAvailableDamageNumber].myAnimator.Stop();
	// Starting a crit's life at -0.4 keeps it on screen 0.4 s longer before fading.
	if(crit){ damageNumbers[nextAvailableDamageNumber].myAnimator.Play("showCrit"); damageNumbers[nextAvailableDamageNumber].life = -0.4f; }
	else{ damageNumbers[nextAvailableDamageNumber].myAnimator.Play("show"); damageNumbers[nextAvailableDamageNumber].life = 0; }
	
	damageNumbers[nextAvailableDamageNumber].isActive = true;
	
	// Advance the ring index, wrapping back to slot 0 after the last one.
	nextAvailableDamageNumber += 1;
	if(nextAvailableDamageNumber >= damageNumbers.Length){ nextAvailableDamageNumber = 0; }
}




/// <summary>
/// Reuses a damage-number slot for the dodge text, 6 units above the player. myText is left
/// unchanged and myRenderer is hidden, so only dodgeText shows.
/// </summary>
public void showDodgeMessage()
{
	damageNumbers[nextAvailableDamageNumber].myRenderer.material.color = new Color(1, 1, 1, 1);
	damageNumbers[nextAvailableDamageNumber].dodgeText.material.color = new Color(1,1,1,1);
	// The hidden renderer's color still lerps from white toward this grey, and dodgeText copies it
	// each frame.
	damageNumbers[nextAvailableDamageNumber].targetColor = new Color(0.25f, 0.25f, 0.25f);
	damageNumbers[nextAvailableDamageNumber].myRenderer.enabled = false;
	damageNumbers[nextAvailableDamageNumber].dodgeText.enabled = true;
	damageNumbers[nextAvailableDamageNumber].myAnimator.Stop();
	damageNumbers[nextAvailableDamageNumber].myAnimator.Play("show");
	damageNumbers[nextAvailableDamageNumber].isActive = true;
	damageNumbers[nextAvailableDamageNumber].myTransform.position = playerTransform.position + new Vector3(0, 6, 0);
	damageNumbers[nextAvailableDamageNumber].life = 0.3f;
	nextAvailableDamageNumber += 1;
	if(nextAvailableDamageNumber >= damageNumbers.Length){ nextAvailableDamageNumber = 0; }
}

/// <summary>
/// Returns rounded damage for DB.items[whichWeapon], or unarmed damage when whichWeapon is -1.
/// Steps in order: base and stat scaling, Grit, imbue, weapon-type multiplier, a random ±15%, then
/// one combined bonus multiplier.
/// </summary>
public float weaponDamage(int whichWeapon, bool ignoreImbue = false, bool ignoreScaleMods = false)
{
	// Might raises DB.STR so that the STR terms below include it. The same rounded amount is
	// subtracted again further down, and STR must be restored before returning.
	if(passiveEquipped((int)PassiveName.Might)){ DB.STR = DB.STR + Mathf.RoundToInt(DB.defenses[0] * passiveRank((int)PassiveName.Might)); }
	
	var weaponDamage = 0.0f;
	// Unarmed damage is the mean of STR and DEX times 0.65. For example, STR 20 and DEX 10 give 15
	// * 0.65 = 9.75.
	if(whichWeapon == -1){ weaponDamage = ((DB.STR * 0.5f) + (DB.DEX * 0.5f)) * 0.65f; }
	else
	{
		// Armed damage is the item's power plus the global bonus, plus each stat times the item's
		// scaling coefficient for that stat.
		weaponDamage = DB.items[whichWeapon].weaponPower;
		weaponDamage += DB.bonusWeaponPower;
		weaponDamage += DB.DEX * DB.items[whichWeapon].scaling.DEX;
		weaponDamage += DB.STR * DB.items[whichWeapon].scaling.STR;
		weaponDamage += DB.INT * DB.items[whichWeapon].scaling.INT;
		weaponDamage += DB.SKL * DB.items[whichWeapon].scaling.SKL;
		weaponDamage += DB.END * DB.items[whichWeapon].scaling.END;
		weaponDamage += DB.CHA * DB.items[whichWeapon].scaling.CHA;
	}
	
	if(passiveEquipped((int)PassiveName.Grit)){ weaponDamage += 0.5f * DB.END; }
	
	if(!ignoreImbue)
	{
		// Auras 40 to 42 are the same auras checkWeaponDamageType reads as fire, ice and
		// lightning. Any one of them adds 0.4 * (INT + spellpower).
		if(auras[40].auraDuration > 0 || auras[41].auraDuration > 0 || auras[42].auraDuration > 0)
		{
			weaponDamage += (DB.INT + DB.spellpower) * 0.4f;
		}
	}
	
	
	if(!ignoreScaleMods)
	{
		// Type multipliers apply only to a real weapon. Other item types keep a factor of 1.
		if(whichWeapon != -1)
		{
			if(DB.items[whichWeapon].itemType == ItemType.fist){ weaponDamage *= 0.85f; }
			else if(DB.items[whichWeapon].itemType == ItemType.dagger){ weaponDamage *= 0.9f; }
			else if(DB.items[whichWeapon].itemType == ItemType.sword2 || DB.items[whichWeapon].itemType == ItemType.mace2 || DB.items[whichWeapon].itemType == ItemType.axe2){ weaponDamage *= 1.25f; }
			else if(DB.items[whichWeapon].itemType == ItemType.bow || DB.items[whichWeapon].itemType == ItemType.staff){ weaponDamage *= 1.5f; }
		}
	}
	
	// Float Random.Range includes both ends, so 100 damage becomes something between 85 and 115.
	weaponDamage *= Random.Range(0.85f, 1.15f);
	
	if(passiveEquipped((int)PassiveName.Might)){ DB.STR = DB.STR - Mathf.RoundToInt(DB.defenses[0] * passiveRank((int)PassiveName.Might)); }

	// Bonuses add into one factor that is applied once. For example, an Armsman power of 0.2 plus
	// an aura 39 power of 0.3 gives a factor of 1.5. Armsman and Thundering Blows cover separate
	// weapon types, so they never stack with each other.
	var bonusMod = 1.0f;
	if(whichWeapon != -1 && passiveEquipped((int)PassiveName.Armsman))
	{
		if(DB.items[whichWeapon].itemType == ItemType.sword || DB.items[whichWeapon].itemType == ItemType.dagger || DB.items[whichWeapon].itemType == ItemType.axe || DB.items[whichWeapon].itemType == ItemType.sword2 || DB.items[whichWeapon].itemType == ItemType.axe2)
		{
			bonusMod += passiveRank((int)PassiveName.Armsman);
		}
	}
	
	if(passiveEquipped((int)PassiveName.ThunderingBlows))
	{
		if(whichWeapon == -1 || DB.items[whichWeapon].itemType == ItemType.mace || DB.items[whichWeapon].itemType == ItemType.mace2 || DB.items[whichWeapon].itemType == ItemType.fist)
		{
			bonusMod += passiveRank((int)PassiveName.ThunderingBlows);
		}
	}
	
	
	// Every call spends one aura 39 stack unless ignoreImbue is set, so callers that only preview
	// damage should pass true. The last stack ends the aura and deactivates four effects in
	// envenomSlot.
	if(auras[39].auraStacks > 0 && !ignoreImbue)
	{
		bonusMod += DB.auras[39].auraPower;
		auras[39].auraStacks -= 1;
		if(auras[39].auraStacks <= 0)
		{
			auras[39].auraDuration = 0;
			
			if(envenomSlot > -1)
			{
				playerPowerEffects[envenomSlot].effects[0].deactivate();
				playerPowerEffects[envenomSlot].effects[1].deactivate();
				playerPowerEffects[envenomSlot].effects[2].deactivate();
				playerPowerEffects[envenomSlot].effects[3].deactivate();
			}
		}
	}
	
	weaponDamage *= bonusMod;
	
	// Mathf.RoundToInt sends halves to the even neighbour, so 12.5 becomes 12 and 13.5 becomes 14.
	weaponDamage = Mathf.RoundToInt(weaponDamage);
	return weaponDamage;
}



public DamageType checkWeaponDamageType(int tempWeapon)
{
	DamageType damage;
	
	// The first match wins: poison stacks beat the fire, ice and lightning auras, which beat the
	// weapon's own type. Unarmed attacks default to crushing.
	if(auras[39].auraStacks > 0){ damage = DamageType.poison; }
	else if(auras[40].auraDuration > 0){ damage = DamageType.fire; }
	else if(auras[41].auraDuration > 0){ damage = DamageType.ice; }
	else if(auras[42].auraDuration > 0){ damage = DamageType.lightning; }
	else if(tempWeapon != -1){ damage = DB.items[tempWeapon].damageType; }
	else{ damage = DamageType.crushing; }
	
	return damage;
}

public bool checkWeaponCrit(int whichWeapon, bool specialAttack)
{
	var crit = false;
	
	// The integer Range gives 1 to 100, and the result is kept in the shared randomRoll field.
	// Each bonus lowers the roll rather than raising the crit chance. For example, a roll of 40
	// with aura 26 drops to -10, which is a crit even at 5% chance.
	randomRoll = Random.Range(1, 101);
	if(auras[40].auraDuration > 0){ randomRoll -= 10; }
	
	if(passiveEquipped((int)PassiveName.LethalEdge) && whichWeapon > -1)
	{
		if(DB.items[whichWeapon].itemType == ItemType.sword || DB.items[whichWeapon].itemType == ItemType.sword2 || DB.items[whichWeapon].itemType == ItemType.dagger)
		{
			randomRoll -= DB.passives[(int)PassiveName.LethalEdge].power[DB.passives[(int)PassiveName.LethalEdge].currentRank];
		}
	}
	
	if(auras[26].auraDuration > 0){ randomRoll -= 50; }
	
	if(passiveEquipped((int)PassiveName.Slaughter) && whichWeapon > -1)
	{
		if(DB.items[whichWeapon].itemType == ItemType.axe || DB.items[whichWeapon].itemType == ItemType.axe2)
		{
			randomRoll -= DB.passives[(int)PassiveName.Slaughter].power[DB.passives[(int)PassiveName.Slaughter].currentRank];
		}
	}
	
	// Unlike the two passives above, Punishment also covers unarmed (-1), because the test only
	// excludes values below -1.
	if(passiveEquipped((int)PassiveName.Punishment) && whichWeapon > -2)
	{
		if(whichWeapon == -1 || DB.items[whichWeapon].itemType == ItemType.fist || DB.items[whichWeapon].itemType == ItemType.mace || DB.items[whichWeapon].itemType == ItemType.mace2)
		{
			randomRoll -= DB.passives[(int)PassiveName.Punishment].power[DB.passives[(int)PassiveName.Punishment].currentRank];
		}
	}
	
	if(randomRoll <= DB.meleeCritChance){ crit = true; }
	// Stealth, or aura 53 on a special attack, forces a crit whatever the roll.
	if(stealth || (auras[53].auraDuration > 0 && specialAttack == true)){ crit = true; }
	
	return crit;
}

 /// <summary>
 /// Uses the same roll as melee but without weapon passives, and aura 11 forces a crit. Only a crit
 /// from the roll or from aura 11 sets cancelTwinDisciplines; one forced by stealth or aura 53 does
 /// not.
 /// </summary>
 public bool checkSpellCrit(bool specialAttack)
 {
 	var crit = false;
 	
 	randomRoll = Random.Range(1, 101);
 	if(auras[26].auraDuration > 0){ randomRoll -= 50; }
 	
 	if(randomRoll <= DB.spellCritChance || auras[11].auraDuration > 0)
 	{
 		crit = true;
 		cancelTwinDisciplines = true;
 	}
 	
 	if(stealth || (auras[53].auraDuration > 0 && specialAttack == true)){ crit = true; }
 	
 	return crit;
 }









/// <summary>
/// Tints the next pooled hit effect and places it at a random point on the victim. For example,
/// width 4 and height 10 give an x offset of -1 to 1 and a y offset of 3 to 7.
/// </summary>
public void triggerHitEffect(Target myVictim, bool crit = false)
{
	var effectColor = new Color(0.25f, 0.25f, 0.25f);
	// The first active imbue decides the tint, and these branches check stack counts, not
	// durations.
	if(auras[39].auraStacks > 0){ effectColor = new Color(0.238f, 0.453f, 0.101f); }
	else if(auras[40].auraStacks > 0){ effectColor = new Color(0.402f, 0.225f, 0); }
	else if(auras[41].auraStacks > 0){ effectColor = new Color(0.176f, 0.234f, 0.676f); }
	else if(auras[42].auraStacks > 0){ effectColor = new Color(0.2265625f, 0.37890625f, 0.55078125f); }
	
	
	for(int i = 0; i < hitEffects[nextHitEffect].myGeo.Length; i++)
	{
		hitEffects[nextHitEffect].myGeo[i].rend.material.color = effectColor;
	}
		
	// The crit and normal branches differ only in the string passed to activate.
	if(crit){ hitEffects[nextHitEffect].activate(myVictim.myTransform.position + new Vector3(Random.Range(-myVictim.myWidth * 0.25f, myVictim.myWidth * 0.25f), Random.Range(myVictim.myHeight * 0.3f, myVictim.myHeight * 0.7f), 0), Quaternion.identity, null, false, "crit"); }
	else{ hitEffects[nextHitEffect].activate(myVictim.myTransform.position + new Vector3(Random.Range(-myVictim.myWidth * 0.25f, myVictim.myWidth * 0.25f), Random.Range(myVictim.myHeight * 0.3f, myVictim.myHeight * 0.7f), 0), Quaternion.identity, null, false, "hit"); }
	
	nextHitEffect += 1;
	if(nextHitEffect >= hitEffects.Length){ nextHitEffect = 0; }
}

/// <summary>
/// Same as the version above, but with a fixed grey tint and a fixed band around the player's body.
/// </summary>
public void triggerHitEffectOnPlayer()
{
	var effectColor = new Color(0.25f, 0.25f, 0.25f);
	
	for(int i = 0; i < hitEffects[nextHitEffect].myGeo.Length; i++)
	{
		hitEffects[nextHitEffect].myGeo[i].rend.material.color = effectColor;
	}
		
	hitEffects[nextHitEffect].activate(playerTransform.position + new Vector3(Random.Range(-0.6f, 0.6f), Random.Range(1.6f, 4.2f), 0), Quaternion.identity, null, false, "hit");
	
	nextHitEffect += 1;
	if(nextHitEffect >= hitEffects.Length){ nextHitEffect = 0; }
}

/// <summary>
/// Places the spark exactly at the given point, with no random offset.
/// </summary>
public void triggerHitEffectOnWall(Vector3 where)
{
	var effectColor = new Color(0.25f, 0.25f, 0.25f);
	
	for(int i = 0; i < hitEffects[nextHitEffect].myGeo.Length; i++)
	{
		hitEffects[nextHitEffect].myGeo[i].rend.material.color = effectColor;
	}
		
	hitEffects[nextHitEffect].activate(where, Quaternion.identity, null, false, "hit");
	
	nextHitEffect += 1;
	if(nextHitEffect >= hitEffects.Length){ nextHitEffect = 0; }
}

public void triggerSpecialHitEffect(Target myVictim, EffectScript whichEffect)
{
	// This variant fires the caller's own effect instead of a pooled one, with no tint. Unity's
	// bool conversion skips a null or destroyed effect.
	if(whichEffect){ whichEffect.activate(myVictim.myTransform.position + new Vector3(Random.Range(-myVictim.myWidth * 0.25f, myVictim.myWidth * 0.25f), Random.Range(myVictim.myHeight * 0.3f, myVictim.myHeight * 0.7f), 0), Quaternion.identity, null, false, ""); }
}

public void triggerSpecialHitEffectOnPlayer(EffectScript whichEffect)
{
	if(whichEffect){ whichEffect.activate(playerTransform.position + new Vector3(Random.Range(-0.6f, 0.6f), Random.Range(1.6f, 4.2f), 0), Quaternion.identity, null, false, ""); }
}

public void triggerSpecialHitEffectOnWall(Vector3 where, EffectScript whichEffect)
{
	if(whichEffect){ whichEffect.activate(where, Quaternion.identity, null, false, ""); }
}



/// <summary>
/// Linear scan of the equipped list that returns on the first match.
/// </summary>
public bool passiveEquipped(int whichPassive)
{
	for(int i = 0; i < DB.equippedPassives.Length; i++)
	{
		if((int)DB.equippedPassives[i] == whichPassive){ return true; }
	}
	
	return false;
}

public float passiveRank(int whichPassive)
{
	float retVal;
	
	// Rank -1 is logged and gives 0, so callers that add or subtract the result change nothing.
	if(DB.passives[whichPassive].currentRank == -1)
	{
		print("ability failure, rank = -1");
		retVal = 0;
	}
	else{ retVal = DB.passives[whichPassive].power[DB.passives[whichPassive].currentRank]; }
	
	return retVal;
}


/// <summary>
/// Order of work: early exits, counter, doubling, revenge, reductions, then absorb or bubble or
/// health loss, flinch, one-time death handling, tint, auto-target, and breaking stealth.
/// </summary>
public void harmPlayer(int damageIntake, DamageType damageType, Target whoHitMe, bool magic, bool melee, bool bypassModifiers = false, bool DOT = false)
{
	//if the player is invincible, i don't get hit.
	if(playerInvincible || autoPilot || DB.health <= 0){ return; }
	
	
	
	//COUNTER SPECIAL
	if(melee == true && auras[18].auraDuration > 0 && whoHitMe == playerTarget)
	{
			// A melee hit from the current target while aura 18 is active starts special state 9,
			// ends the aura and deals no damage.
			specialTimer = 0;
			currentSpecialState = 9;
			auras[18].auraDuration = 0;
			return;
	}
	
	//SENTINEL'S AXE. DOUBLE DAMAGE
	if(whoHitMe)
	{
		if(whoHitMe.auras[67].auraDuration > 0)
		{
			// Doubling happens before defenses, so the defense subtraction below is not doubled.
			damageIntake = damageIntake * 2;
		}
	}

	
	// Health is recorded before this hit so the death block runs only on the hit that crosses
	// zero.
	var playerAlive = true;
	if(DB.health <= 0){ playerAlive = false; }
	
	// Revenge receives the raw amount after doubling but before reductions. It is skipped for
	// damage over time and for hits with no source.
	if(auras[25].auraDuration > 0 && !DOT && whoHitMe){ revenge(whoHitMe, damageIntake); }
	
	// yellowLocked is only refreshed once it has expired, so a run of hits does not keep extending
	// it.
	if(yellowLocked <= 0){ yellowLocked = 0.4f; }
	flashHealthBar = 0.3f;
	
	if(!bypassModifiers)
	{
		if(!DOT)
		{
			if(!magic)
			{
				// For example, 50 incoming, slashing defense 10 and level 12 give 50 - 10 - 11 =
				// 29. The level is capped at 30.
				damageIntake = (int)(damageIntake - DB.defenses[(int)DamageType.slashing]);
				damageIntake -= Mathf.Clamp(DB.LVL, 0, 30) - 1;
			}
		
			else if(magic)
			{
				// The level is subtracted first, then defenses[0] is capped at half the remainder.
				// For example, 40 at level 11 leaves 30, and a defense of 20 is capped at 15,
				// leaving 15.
				damageIntake -= Mathf.Clamp(DB.LVL, 0, 30) - 1;
				var spellDefense = DB.defenses[0];
				if(spellDefense > 0.5f * damageIntake){ spellDefense = 0.5f * damageIntake; }
				damageIntake = (int)(damageIntake - spellDefense);
			}
		}
			
		// Elemental types multiply by their defenses entry, so 0.8 removes 20%. Unlike the
		// subtractions above, this also applies to damage over time.
		if(damageType == DamageType.astral || damageType == DamageType.cold || damageType == DamageType.fire || damageType == DamageType.ice || damageType == DamageType.lightning || damageType == DamageType.poison)
		{
			damageIntake = (int)(damageIntake * DB.defenses[(int)damageType]);
		}
			
		// Attacker debuffs and the player's own auras subtract from 1, and aura 2 scales with the
		// attacker's stacks. Enrage adds to the factor, and the floor of 0.05 keeps some damage.
		var mod = 1.0f;
			
		if(whoHitMe && whoHitMe.auras[2].auraDuration > 0){ mod -= (DB.auras[2].auraPower) * whoHitMe.auras[2].auraStacks; }
		if(whoHitMe && whoHitMe.auras[27].auraDuration > 0){ mod -= DB.auras[27].auraPower; }
		if(auras[3].auraDuration > 0){ mod -= DB.auras[3].auraPower; }
		if(whoHitMe && whoHitMe.auras[56].auraDuration > 0){ mod -= DB.auras[56].auraPower; }
		if(auras[14].auraDuration > 0){ mod -= DB.skills[(int)SkillName.SongOfWar].power[DB.skills[(int)SkillName.SongOfWar].currentRank]; }
			
		if(auras[29].auraDuration > 0){ mod += DB.skills[(int)SkillName.Enrage].power[DB.skills[(int)SkillName.Enrage].currentRank]; }			//MARKED MOD
			
		if(mod < 0.05f){ mod = 0.05f; }

		damageIntake = (int)(damageIntake * mod);

		// Every hit that uses modifiers deals at least 5 unless aura 31 zeroes it. bypassModifiers
		// skips both rules.
		if(damageIntake < 5){ damageIntake = 5; }
		if(auras[31].auraDuration > 0){ damageIntake = 0; }
	}
	
	
	var absorbTheHit = false;
	var bubbleBlocked = false;
	// While transitioning, health is untouched but the flinch, tint and stealth break still run.
	if(!transitioning)
	{
		// The roll of 1 to 100 against the rank makes the rank a percent chance. The hit heals by
		// its amount after reductions.
		if(magic && passiveEquipped((int)PassiveName.SpellEater) && Random.Range(1, 101) <= passiveRank((int)PassiveName.SpellEater))
		{
			absorbTheHit = true;
			healPlayer(damageIntake);
			PlaySound(globalAudioClips[18], 1, Random.Range(0.9f, 1.1f));
			reflectEffect.activate(playerTransform.position, Quaternion.identity, null, false, "");
		}
		
		else if(defendBubble > 0 && !magic)
		{
			// The defend bubble cancels any non-magic hit in full.
			PlaySound(globalAudioClips[14], 1, Random.Range(0.9f, 1.1f));
			reflectEffect.activate(playerTransform.position, Quaternion.identity, null, false, "");
			bubbleBlocked = true;
		}
		
		else if(mageBubble > 0)
		{			
			PlaySound(globalAudioClips[18], 1, Random.Range(0.9f, 1.1f));
			reflectEffect.activate(playerTransform.position, Quaternion.identity, null, false, "");
			
			// Overflow carries into health. For example, a bubble of 30 hit for 50 goes to -20,
			// and health drops by 20.
			mageBubble -= damageIntake;
			if(mageBubble < 0)
			{
				DB.health += mageBubble;
				applyAura(51, 0);			//HEALED BY AEGIS
				
				playerPowerEffects[aegisSlot].effects[2].activate(playerTransform.position, Quaternion.identity, null, false, "");
				playerPowerSounds[aegisSlot].playSound(1);
				
				if(playerState != CharacterState.special)
				{
					cameraShaker.Stop("shake1");
					cameraShaker.Play("shake1");
				}
			}
			else{ bubbleBlocked = true; }
		}
		
		else{ DB.health -= damageIntake; }
	}
	
	
	if(playerState != CharacterState.special && !absorbTheHit)
	{
		// Plays one of two flinch animations at random, except during specials, absorbs and bubble
		// blocks.
		if(!bubbleBlocked){ if(Random.Range(0, 2) == 0){ playerAnimation.Stop(ping1Anim); playerAnimation.Play(ping1Anim); }else{ playerAnimation.Stop(ping2Anim); playerAnimation.Play(ping2Anim); } }
	
	}
	
	if(DB.health <= 0)
	{
		if(playerAlive)
		{
			// Health is clamped to 0 and the attack, camera, movement and time-scale state is
			// reset, so nothing carries over to the death screen.
			DB.health = 0;
			
			// Outside an arena a fraction of gold is lost. For example, 200 gold with a loss rate
			// of 0.1 loses 20.
			if(!arenaManager){ DB.gold = DB.gold - Mathf.RoundToInt(DB.gold * DB.goldLostOnDeath); }
			
			cameraShaker.Stop("shake1");
			cameraShaker.Play("shake1");
			
			playerState = CharacterState.dead;
			playerTarget = null;
			reticleFade = true;
			playerAnimation.Play(deathAnim);
			genericDeath(null);
			showActionBar = false;
			crazyMode = false;
			reticleFade = true;
			
			// Setting the destination to the player's current position halts the agent. This only
			// happens if the agent is enabled.
			if(playerAgent.enabled){ playerAgent.SetDestination(playerTransform.position); }
			if(currentAttack != -1 && playerAttacks[currentAttack].effect){ playerAttacks[currentAttack].effect.kill(); }
			
			activeAttackAnimation = string.Empty;
			swingTimer = 0;
			currentAttack = -1;
			currentAttackState = 0;
			showNoArrowOrWeapon = false;
			lockRotation = false;
			
			totalWindwalkStrikes = 0;
			windwalkVictim = null;
			
			fastTracking = false;
			specialTimer = 0; currentSpecial = -1;
			chestTracking = false;
			forceCameraCenter = false;
			forceCameraCenterOnTarget = false;
			lockTargetSwitching = false;
			
			movementLocked = false;
			dimEnvironment = false;
			
			playerAgent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
			playerAgent.acceleration = 100;
			setTimeScale(1);
			
			deathScreenProgress = 0;
		}
	}

	if(!absorbTheHit)
	{
		// A grey tint marks a bubble block and an orange one marks real damage.
		if(bubbleBlocked){ setPlayerColor(2.5f, new Color(0.45f, 0.45f, 0.45f), false, false, false); }
		else{ setPlayerColor(2.3f, new Color(0.45f, 0.21f, 0), false, true, false); }
	}

	if(playerTarget == null){ autoTarget(whoHitMe); }
	
	
	
	// Any hit that gets this far breaks stealth, including absorbed ones, and plays the stealth
	// slot's exit effect.
	if(stealth)
	{
		stealth = false;
		stealthVisual = false;

		if(stealthSlot > -1)
		{
			playerPowerEffects[stealthSlot].effects[0].activate(playerTransform.position, Quaternion.identity, null, false, "");
			playerPowerSounds[stealthSlot].playSound(0);
		}
	}
}

public void healPlayer(float healing)
{
	// Dead players are not healed. Difficulty -1 multiplies healing by 1.5 and -2 doubles it, and
	// the result is clamped to maxHealth.
	if(DB.health <= 0){ return; }
	
	if(DB.difficulty == -1){ healing *= 1.5f; }
	else if(DB.difficulty == -2){ healing *= 2.0f; }

	flashHealthBar = 0.2f;
	
	var mod = 1.0f;
	healing *= mod;
	
	DB.health = DB.health + healing;
	if(DB.health > DB.maxHealth){ DB.health = DB.maxHealth; }
	
	setPlayerColor(1.5f, new Color(0, 0.9f, 0), false, true, false);
}

public void AuraOfDisease()
{
	// Adding 1 keeps any overshoot, so pulses stay one per scaled second even with uneven frames.
	plaguePulse -= Time.deltaTime;
	
	if(plaguePulse <= 0)
	{
		plaguePulse += 1;
		
		for(int i = 0; i < targetArray.Length; i++)
		{
			if(targetArray[i] && validTarget(targetArray[i]) && Vector3.Distance(targetArray[i].myTransform.position, playerTransform.position) < 12)
			{
				// Each valid target within 12 units takes poison damage of (CHA + INT +
				// spellpower) * rank. For example, 10 + 20 + 10 at rank 0.5 deals 20.
				targetArray[i].takeDamage((DB.CHA + DB.INT + DB.spellpower) * passiveRank((int)PassiveName.AuraOfDisease), DamageType.poison, false, false, TextColor.Yellow, TextPosition.middle, null, true, false, true);
			}
		}
	}
}
}
