/*
 * Drives how a Target reacts to being hit, healed or killed. `takeDamage` is the core path. It
 * applies defenses, adds a player-side bonus multiplier and can drain life back to the player. It
 * can also hold hits in `damageQueue` while `combineDamage` is set, then apply the queued total
 * and one damage number on the next normal call. After that it raises aggro, refreshes the shared
 * health bar and, at zero health, runs the whole death sequence: loot, XP, effects, spreading
 * plague and ragdoll-style sliding. `murder`, `heal` and `animateShader` reuse the same `auras`
 * slots, `motherBrain` and `DB` state, and `animateShader` fades the tint set by `setMyColor`.
 */
using System.Collections;
using UnityEngine;

public partial class Target : MonoBehaviour{
/// <summary>
/// Fades the material tint of every renderer a little each frame. Pets of a dark-coloured player
/// character drain toward black; all other targets return toward `baseColor`.
/// </summary>
public virtual void animateShader(){
	// Sets `colorSpeed` to 0.4 for this branch and fades each of r, g and b toward 0, clamping at
	// 0. This branch never clears `animateColor`.
	if(pet && motherBrain.blackCharacter){
		colorSpeed = 0.4f;
		for(int j = 0; j < myRenderer.Length; j++){
			if(myRenderer[j]){
				if(!(myRenderer[j].material.color.r <= 0)){
					// `Time.deltaTime` is scaled, so dividing by `Time.timeScale` turns it back
					// into real seconds and keeps the fade speed the same in slow motion. At 0.4
					// per second, a red channel of 0.9 reaches 0 after about 2.25 real seconds.
					float newRV = myRenderer[j].material.color.r - Time.deltaTime*colorSpeed/Time.timeScale;
					Color newRC = myRenderer[j].material.color;
					newRC.r = newRV;
					myRenderer[j].material.color = newRC;
					if(!(myRenderer[j].material.color.r >= 0)){
						int newBCRVZero = 0;
						Color newBCZero = myRenderer[j].material.color;
						newBCZero.r = newBCRVZero;
						myRenderer[j].material.color = newBCZero;
					}
				}
				if(!(myRenderer[j].material.color.g <= 0)){
					float newGV = myRenderer[j].material.color.g - Time.deltaTime*colorSpeed/Time.timeScale;
					Color newGC = myRenderer[j].material.color;
					newGC.g = newGV;
					myRenderer[j].material.color = newGC;
					if(!(myRenderer[j].material.color.g >= 0)){
						int newBCGVZero = 0;
						Color newGCZero = myRenderer[j].material.color;
						newGCZero.g = newBCGVZero;
						myRenderer[j].material.color = newGCZero;
					}
				}
				if(!(myRenderer[j].material.color.b <= 0)){
					float newBV = myRenderer[j].material.color.b - Time.deltaTime*colorSpeed/Time.timeScale;
					Color newBC = myRenderer[j].material.color;
					newBC.b = newBV;
					myRenderer[j].material.color = newBC;
					if(!(myRenderer[j].material.color.b >= 0)){
						int newBCBVZero = 0;
						Color newBCBCZero = myRenderer[j].material.color;
						newBCBCZero.b = newBCBVZero;
						myRenderer[j].material.color = newBCBCZero;
					}
				}
			}
		}
	}else{
		// `myNC` is carried past the loop, so the finishing check below sees the last non-null
		// renderer's color.
		Color myNC = default(Color);
		for(int i = 0; i < myRenderer.Length; i++){
			if(myRenderer[i]){
				myNC = myRenderer[i].material.color;
				// Each channel steps toward `baseColor` from above or below and is clamped so it
				// never overshoots. For example, with r at 0.5, base 0.2 and a step of 0.01, r
				// lands at 0.49; from 0.205 it would go to 0.195 and be clamped to 0.2.
				if(!(myNC.r <= baseColor.r)){
					myNC.r = myNC.r - Time.deltaTime*colorSpeed/Time.timeScale;
					if(!(myNC.r >= baseColor.r)){myNC.r = baseColor.r;}
				}else if(!(myNC.r >= baseColor.r)){
					myNC.r = myNC.r + Time.deltaTime*colorSpeed/Time.timeScale;
					if(!(myNC.r <= baseColor.r)){myNC.r = baseColor.r;}
				}
				if(!(myNC.g <= baseColor.g)){
					myNC.g = myNC.g - Time.deltaTime*colorSpeed/Time.timeScale;
					if(!(myNC.g >= baseColor.g)){myNC.g = baseColor.g;}
				}else if(!(myNC.g >= baseColor.g)){
					myNC.g = myNC.g + Time.deltaTime*colorSpeed/Time.timeScale;
					if(!(myNC.g <= baseColor.g)){myNC.g = baseColor.g;}
				}
				if(!(myNC.b <= baseColor.b)){
					myNC.b = myNC.b - Time.deltaTime*colorSpeed/Time.timeScale;
					if(!(myNC.b >= baseColor.b)){myNC.b = baseColor.b;}
				}else if(!(myNC.b >= baseColor.b)){
					myNC.b = myNC.b + Time.deltaTime*colorSpeed/Time.timeScale;
					if(!(myNC.b <= baseColor.b)){myNC.b = baseColor.b;}
				}
				myRenderer[i].material.color = myNC;
			}
		}
		// Copies renderer 0's current tint onto the first geometry of each attached effect, so
		// spawn, death and frog visuals match the body while it fades.
		if(deathEffect && myRenderer[0] && deathEffect.myGeo.Length > 0 && deathEffect.myGeo[0].rend && deathEffect.mimicParentColor){
			deathEffect.myGeo[0].rend.material.color = myRenderer[0].material.color;
		}
		if(spawnEffect && myRenderer[0] && spawnEffect.myGeo.Length > 0 && spawnEffect.myGeo[0].rend && spawnEffect.mimicParentColor){
			spawnEffect.myGeo[0].rend.material.color = myRenderer[0].material.color;
		}
		if(frogEffect && myRenderer[0]){
			frogEffect.myGeo[0].rend.material.color = myRenderer[0].material.color;
		}
		// Fading stops once the color reaches `baseColor` exactly, which the clamps above make
		// reachable.
		if(myNC.r == baseColor.r && myNC.g == baseColor.g && myNC.b == baseColor.b){animateColor = false;}
	}
}

public virtual void lightUp(){
	setMyColor(2.3f, new Color(0.4f, 0.31f, 0.16f));
}

/// <summary>
/// Turning the agent back on and setting its destination to where it already stands makes a sitting
/// target rise without walking off.
/// </summary>
public virtual void standup(){
	if(sitting){
		sitting = false;
		myAgent.enabled = true;
		myAgent.updatePosition = true;
		myAgent.SetDestination(myTransform.position);
	}
}

// The calls that leave the last arguments off are the player's specials (ExecuteSpecialSequence):
// such a hit counts as a special, and drains life and earns the kill's XP as the player's others do.
public virtual float takeDamage(float damageIntake, DamageType damageType, bool weaponStrike, bool crit, TextColor whichColor, TextPosition numberPosition, Target hitByTarget = null, bool AOE = false, bool special = true, bool drainLifeAllowed = true){
// A hit with no attacking Target is a player hit. Pets ignore these unless the amount is 99999,
// the value `murder` passes.
if(!hitByTarget && pet && damageIntake != 99999){
return 0;
}
// Invincible or hidden targets skip the whole pipeline and report 0.
if(!invincible && !hidden){
if(walking){
walking = false;
weaponSheathed = false;
}
// Damage between two non-pet Targets is quartered, e.g. 40 becomes 10. Player hits and pet hits
// are not affected.
if(!pet && hitByTarget && !hitByTarget.pet){
damageIntake *= 0.25f;
}

// Aura 67 works both ways: on the attacker it doubles outgoing damage, on this target it cuts
// incoming damage to 20%.
if(hitByTarget && hitByTarget.auras[67].auraDuration > 0){
damageIntake *= 2;
}
// Flat armor in `defenses[0]` is skipped while aura 38 is present, but bleed damage is always
// reduced by it.
if((auras[38].auraDuration <= 0 && auras[38].auraStacks <= 0) || damageType == DamageType.bleed){
damageIntake -= defenses[0];
}
// Types 1 to 9 are scaled by their own `defenses` entry, and each aura-38 stack adds 0.1. With 50
// damage, armor 5 and multiplier 0.8, the result is 45 × 0.8 = 36. With 3 stacks of aura 38, armor
// is skipped and the result is 50 × 1.1 = 55.
if((int)damageType >= 1 && (int)damageType <= 9){
if(auras[38].auraDuration <= 0 && auras[38].auraStacks <= 0){
damageIntake *= defenses[(int)damageType];
}else{
damageIntake *= (defenses[(int)damageType]+(0.1f*auras[38].auraStacks));
}
}
if(auras[67].auraDuration > 0){
damageIntake *= 0.20f;
}
// A crit inside a combined series is remembered so that the single number shown when the queue is
// flushed still displays as a crit.
if(combineDamage){
if(crit){if(!combinedCrit){combinedCrit = true;}}
}
float bonusMultiplier = 1.0f;
// Player-only section: provoking the target, weapon imbues, passives and buffs.
if(hitByTarget == null){
	if(!hostile && !dummy && !container && !pet){
		hostile = true;
		standup();
		if(!container){
			friendlyAggroPulse();
			if(myState == TargetState.sentry){
			StartCoroutine(aggro(0));}
		}
	}
	// Only the first active imbue among auras 40, 41 and 42 plays a hit effect.
	if(weaponStrike && motherBrain.auras[40].auraDuration > 0 && motherBrain.flameWeaponSlot >= 0){
		motherBrain.playerPowerEffects[motherBrain.flameWeaponSlot].effects[motherBrain.currentImbueHitEffect].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
		motherBrain.currentImbueHitEffect += 1;
		// `currentImbueHitEffect` cycles through effect slots 5, 6 and 7 before wrapping back to
		// 5.
		if(motherBrain.currentImbueHitEffect >= 8){
			motherBrain.currentImbueHitEffect = 5;
		}
	}else if(weaponStrike && motherBrain.auras[41].auraDuration > 0 && motherBrain.arcticWeaponSlot >= 0){
		motherBrain.playerPowerEffects[motherBrain.arcticWeaponSlot].effects[motherBrain.currentImbueHitEffect].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
		motherBrain.currentImbueHitEffect += 1;
		if(motherBrain.currentImbueHitEffect >= 8){
			motherBrain.currentImbueHitEffect = 5;
		}
	}else if(weaponStrike && motherBrain.auras[42].auraDuration > 0 && motherBrain.thunderingWeaponSlot >= 0){
		motherBrain.playerPowerEffects[motherBrain.thunderingWeaponSlot].effects[motherBrain.currentImbueHitEffect].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
		motherBrain.currentImbueHitEffect += 1;
		if(motherBrain.currentImbueHitEffect >= 8){
			motherBrain.currentImbueHitEffect = 5;
		}
	}
	// DragonStyle applies only with no armor equipped (-1) or light armor.
	if(motherBrain.passiveEquipped((int)PassiveName.DragonStyle)){
		if(DB.playerArmor == -1 || DB.items[DB.playerArmor].itemType == ItemType.lightArmor){
			bonusMultiplier += motherBrain.passiveRank((int)PassiveName.DragonStyle);
		}
	}
	// Aura 33 placed here is the one that scales healing down in `heal`.
	if(motherBrain.passiveEquipped((int)PassiveName.MortalWounds)){ applyAura(33, 0, 0); }
	if(motherBrain.stealth){
		bonusMultiplier += DB.skills[(int)SkillName.Stealth].power[DB.skills[(int)SkillName.Stealth].currentRank];
	}
	if(crit){
		if(motherBrain.passiveEquipped((int)PassiveName.ImpendingDoom)){
			motherBrain.impendingDoom();
		}
	}
	if(weaponStrike){
		if(motherBrain.auras[41].auraDuration > 0){
			// `Random.Range(int, int)` excludes its maximum, so this draws 0 to 100 and succeeds
			// 26 times in 101, about 25.7%. The thundering check below succeeds 11 times in 101.
			if(Random.Range(0,101) <= 25){
				applyAura(22, 4, 0);
			}
		}
	}
	if(weaponStrike){
		if(motherBrain.auras[42].auraDuration > 0){
			if(Random.Range(0,101) <= 10){
				applyAura(55, 2, 0);
			}
		}
	}
	if(motherBrain.passiveEquipped((int)PassiveName.DeathWish)){
		// Scales with the player's missing health fraction. At 30 of 100 health and rank 0.5, this
		// adds 0.5 × 0.7 = 0.35.
		bonusMultiplier += motherBrain.passiveRank((int)PassiveName.DeathWish)*Mathf.Abs((DB.health/DB.maxHealth)-1.0f);
	}
	if(AOE){
		if(motherBrain.passiveEquipped((int)PassiveName.MassDestruction)){
			bonusMultiplier += motherBrain.passiveRank((int)PassiveName.MassDestruction);
		}
	}
	if(!(motherBrain.auras[29].auraDuration <= 0)){ bonusMultiplier += motherBrain.DB.skills[(int)SkillName.Enrage].power[motherBrain.DB.skills[(int)SkillName.Enrage].currentRank]; }
	// Adds the rank once for each stacked aura whose `DB` entry has a damage type. Two such auras
	// at rank 0.1 add 0.2.
	if(motherBrain.passiveEquipped((int)PassiveName.TwistTheBlade)){
		for(int i = 0; i < auras.Length; i++){
			if(DB.auras[i].damageType != DamageType.empty){
				if(auras[i].auraStacks > 0){
					bonusMultiplier += motherBrain.passiveRank((int)PassiveName.TwistTheBlade);
				}
			}
		}
	}
	if(!(auras[32].auraDuration <= 0)){ bonusMultiplier += DB.auras[32].auraPower*auras[32].auraStacks; }
	if(motherBrain.passiveEquipped((int)PassiveName.Elementalist)){
		if(damageType == DamageType.fire || damageType == DamageType.ice || damageType == DamageType.lightning){
			bonusMultiplier += motherBrain.passiveRank((int)PassiveName.Elementalist);
		}
	}
	if(motherBrain.passiveEquipped((int)PassiveName.DarkArts)){
		if(damageType == DamageType.unholy || damageType == DamageType.poison){
			bonusMultiplier += motherBrain.passiveRank((int)PassiveName.DarkArts);
		}
	}
	if(motherBrain.passiveEquipped((int)PassiveName.CoupDeGrace)){
		// Any one of these auras on the target is enough, and the bonus is added only once. Auras
		// 8 and 55 can come from Concussion and the thundering imbue in this same method.
		if(auras[8].auraDuration > 0 || auras[10].auraDuration > 0 || auras[19].auraDuration > 0 || auras[24].auraDuration > 0 || auras[55].auraDuration > 0){
		bonusMultiplier += motherBrain.passiveRank((int)PassiveName.CoupDeGrace);
		}
	}
	if(motherBrain.passiveEquipped((int)PassiveName.Devout)){
		if(damageType == DamageType.holy){
			bonusMultiplier += motherBrain.passiveRank((int)PassiveName.Devout);
		}
	}
	if(enemyType == EnemyType.beast){
		if(motherBrain.passiveEquipped((int)PassiveName.Huntsman)){
			bonusMultiplier += motherBrain.passiveRank((int)PassiveName.Huntsman);
		}
	}
	if(enemyType == EnemyType.undead || enemyType == EnemyType.construct){
		if(motherBrain.passiveEquipped((int)PassiveName.CursedKnowledge)){
			bonusMultiplier += motherBrain.passiveRank((int)PassiveName.CursedKnowledge);
		}
	}
	if(!(motherBrain.auras[4].auraDuration <= 0)){ bonusMultiplier += DB.auras[4].auraPower; }
	if(!(motherBrain.auras[14].auraDuration <= 0)){ bonusMultiplier += DB.skills[(int)SkillName.SongOfWar].power[DB.skills[(int)SkillName.SongOfWar].currentRank]; }
	if(!(motherBrain.auras[6].auraDuration <= 0)){ bonusMultiplier += DB.auras[6].auraPower; }
	if(!(motherBrain.auras[51].auraDuration <= 0)){ bonusMultiplier += DB.auras[51].auraPower; }
	if(!(auras[57].auraDuration <= 0)){ bonusMultiplier += DB.auras[57].auraPower; }
	if(!(motherBrain.auras[26].auraDuration <= 0)){ bonusMultiplier += DB.auras[26].auraPower; }
	if(!(motherBrain.auras[53].auraDuration <= 0)){
		// Aura 53 boosts only special hits, and it flags `motherBrain` that a special landed.
		if(special){
			bonusMultiplier += DB.auras[53].auraPower;
			motherBrain.didDamageWithASpecial = true;
		}
	}
	if(crit){
		if(motherBrain.passiveEquipped((int)PassiveName.Concussion)){
			if(damageType == DamageType.crushing){
				if(weaponStrike){
					// `Random.Range(0,2)` gives 0 or 1, so this is a 50% chance. The rank is
					// applied as aura 8 unless the existing aura-8 duration already reaches it.
					if(Random.Range(0,2) == 0){
						if(!(auras[8].auraDuration >= motherBrain.passiveRank((int)PassiveName.Concussion))){
							applyAura(8, motherBrain.passiveRank((int)PassiveName.Concussion), 0);
						}
					}
				}
			}
		}
	}
}else if(hitByTarget.charmed){
	// Hits from a charmed Target benefit from the player's SlyWink rank.
	if(motherBrain.passiveEquipped((int)PassiveName.SlyWink)){
		bonusMultiplier += motherBrain.passiveRank((int)PassiveName.SlyWink);
		}
	}
	// Aura 0 on the target raises damage from every source, by its power times its stacks.
	if(!(auras[0].auraDuration <= 0)){ bonusMultiplier += DB.auras[0].auraPower*auras[0].auraStacks; }
	damageIntake *= bonusMultiplier;
	// Every hit that gets this far deals at least 1, even if armor took it below zero.
	if(!(damageIntake >= 1)){damageIntake = 1;}
	if(hitByTarget == null){
	if(crit){
		if(motherBrain.passiveEquipped((int)PassiveName.DeepWounds)){
			if(DB.primaryWeapon != -1){
				if(damageType == DamageType.slashing || damageType == DamageType.piercing){
					if(DB.items[DB.primaryWeapon].itemType == ItemType.sword || DB.items[DB.primaryWeapon].itemType == ItemType.sword2 || DB.items[DB.primaryWeapon].itemType == ItemType.axe || DB.items[DB.primaryWeapon].itemType == ItemType.axe || DB.items[DB.primaryWeapon].itemType == ItemType.dagger){
						// The Deep Wounds aura strength is proportional to the final damage, so it
						// includes every multiplier above.
						applyAura(1, (damageIntake*motherBrain.passiveRank((int)PassiveName.DeepWounds)), 0);
					}
				}
			}
		}
	}
	if(drainLifeAllowed){
		if(!(DB.health <= 0)){
			if(DB.lifeDraining > 0 || motherBrain.auras[7].auraDuration > 0){
				// Life drain heals the player by a fraction of the damage, capped at max health.
				// With `lifeDraining` 0.1 plus 0.25 from aura 7 and 55.8 damage, the player gains
				// about 19.5 health.
				float lifeToLeech = DB.lifeDraining;
				if(!(motherBrain.auras[7].auraDuration <= 0)){lifeToLeech += 0.25f;}
				DB.health += lifeToLeech*damageIntake;
				if(DB.health > DB.maxHealth){DB.health = DB.maxHealth;}
			}
		}
	}
	}
// While combining, health is not touched and no number is shown. The first later call without
// `combineDamage` adds the whole queue to its own damage and empties it.
if(combineDamage){
damageQueue += damageIntake;
}else{
if(damageQueue > 0){
damageIntake += damageQueue;
damageQueue = 0;
}
// Only calls passing `special` as false count as auto attacks here.
if(!special && immuneToAutoAttacks){damageIntake = 0;}
if(pelderiaEvent){
pelderiaEvent.reportDamage((int)damageIntake, damageType);
}
health -= damageIntake;

// Nested thresholds give each single applied hit at most one achievement id. Hits from 500 up to
// 999 use one id, 1000 up to 1999 another, and 2000 or more a third.
if(damageIntake < 2000){
if(damageIntake < 1000){
if(damageIntake < 500){
} else { DB.achievo("30");}
} else { DB.achievo("28");}
} else { DB.achievo("29");}

// Only a hit worth at least 10% of max health shortens aura 35, by one.
if(!(damageIntake < 0.10f*maxHealth)){
	if(!(auras[35].auraDuration <= 0)){ auras[35].auraDuration -= 1;}
}
}
// `cantDie` keeps health at 1 or above, so the death branch below never triggers for such targets.
if(cantDie){if(!(health >= 1)){health = 1;}}
// Any hit, including a queued one, removes aura 16 completely.
if(!(auras[16].auraDuration <= 0)){
auras[16].auraDuration = 0;
auras[16].auraStacks = 0;
}
// A sentry with no target turns on whoever hit it, the player or a pet, and alerts its neighbours
// through `aggroPulse`.
if(hitByTarget == null){
	if(myTargetTransform == null){
		if(myState == TargetState.sentry){
			if(!container){
				if(!pet){
					myTargetTransform = motherBrain.playerTransform;
					lookAt = lookAtType.myTarget;
					myState = TargetState.aggro;
					aggroPulse(null);
				}
			}
		}
	}
}else{
	if(hitByTarget.pet){
		if(myTargetTransform == null){
			if(myState == TargetState.sentry){
				if(!container){
					if(!pet){
						myTargetTransform = hitByTarget.myTransform;
						myTarget = hitByTarget;
						lookAt = lookAtType.myTarget;
						myState = TargetState.aggro;
						aggroPulse(hitByTarget);
					}
				}
			}
		}
	}
}
if(myState != TargetState.dead){
// Enemies use the red bar pool, pets and allies the green one. The index in `activeHealthBar`
// refers to whichever pool applies.
if(activeHealthBar == -1){acquireHealthBar();}
if(activeHealthBar != -1 && !pet && !allyMode){

// A dead target's bar gets a shorter `life` than a living one's, 1 against 1.5.
if(!(health <= 0)){
motherBrain.healthBars[activeHealthBar].life = 1.5f;
}else{
motherBrain.healthBars[activeHealthBar].life = 1;
}
// The red flash is started only when none is running, so rapid hits don't keep extending it.
if(!(motherBrain.healthBars[activeHealthBar].showRed > 0)){ motherBrain.healthBars[activeHealthBar].showRed = 0.25f; }
if(!(motherBrain.healthBars[activeHealthBar].hideState.weight <= 0)){ motherBrain.healthBarAnimation.Play(motherBrain.healthBars[activeHealthBar].showAnimation); }

}else if(activeHealthBar != -1 && pet || activeHealthBar != -1 && allyMode){

if(!(health <= 0)){
motherBrain.healthBarsGreen[activeHealthBar].life = 1.5f;
}else{
motherBrain.healthBarsGreen[activeHealthBar].life = 1;
}
if(!(motherBrain.healthBarsGreen[activeHealthBar].showRed > 0)){ motherBrain.healthBarsGreen[activeHealthBar].showRed = 0.25f; }
if(!(motherBrain.healthBarsGreen[activeHealthBar].hideState.weight <= 0)){ motherBrain.healthBarAnimationGreen.Play(motherBrain.healthBarsGreen[activeHealthBar].showAnimation); }

}
}
setMyColor(2.3f, new Color(0.45f, 0.21f, 0f));
// Numbers are drawn only when a hit actually lands on health, never while queuing.
if(!combineDamage){
if(combinedCrit){
	crit = true;
	combinedCrit = false;
}
if(DB.damageNumbers && !pet){
	// `TextPosition.hide` matches none of these branches, so no number appears.
	if(numberPosition == TextPosition.middle){
	motherBrain.showDamageNumber((int)damageIntake, myTransform.position+new Vector3(0, myHeight+1, 0), crit, whichColor);
	}else if(numberPosition == TextPosition.rightside){
	motherBrain.showDamageNumber((int)damageIntake, myTransform.position+new Vector3(myWidth*0.5f, myHeight, 0), crit, whichColor);
	}else if(numberPosition == TextPosition.leftside){
	motherBrain.showDamageNumber((int)damageIntake, myTransform.position+new Vector3(-myWidth*0.5f, myHeight, 0), crit, whichColor);
	}
}
}
// Checking `dead` keeps the death sequence from running twice when a corpse is hit again.
if(health <= 0 && myState != TargetState.dead){
	hideCorpseTimer = DB.corpseDelay;
	if(motherBrain.arenaManager && taggedForArena){
		// Arena kills and XP below count only when `drainLifeAllowed` is true, which `murder`
		// passes as false.
		if(drainLifeAllowed){
			motherBrain.arenaManager.totalKills += 1;
		}
		taggedForArena = false;
	}
	// Adds are killed through `murder`, which runs this same method for each add.
	if(addsDieWithMe){
		for(int i = 0; i < myAdds.Length; i++){
			if(myAdds[i].health > 0 && myAdds[i].hidden == false){
				myAdds[i].murder();
			}
		}
	}
	if(diseaseParticle){
		diseaseParticle.Stop();
	}
	if(smokeFeet.Length > 0){
		for(int i = 0; i < smokeFeet.Length; i++){
			smokeFeet[i].Stop();
		}
	}
	if(ambientEffect){
		ambientEffect.Stop();
	}
	dropItems();
	
	motherBrain.genericDeath(this);
	if(myNPCData > -1){DB.NPCData.Data[myNPCData].alive = 0;}
	// A wandering plague jumps to the first valid target within 15 units that doesn't already
	// carry it. It passes on this aura's power and moves the effect object across to that target.
	if(auras[58].auraStacks > 0){
		bool checkedWanderingPlague = false;
		for(int i = 0; i < motherBrain.targetArray.Length; i++){
			if(motherBrain.targetArray[i]){
				if(motherBrain.validTarget(motherBrain.targetArray[i])){
					if(Vector3.Distance(myTransform.position, motherBrain.targetArray[i].myTransform.position) <= 15){
						if(motherBrain.targetArray[i].auras[58].auraStacks <= 0){
							if(motherBrain.wanderingSlot >= 0){
							motherBrain.playerPowerEffects[motherBrain.wanderingSlot].effects[1].activate(motherBrain.targetArray[i].myTransform.position, Quaternion.identity, null, false, string.Empty); 
							motherBrain.playerPowerSounds[motherBrain.wanderingSlot].playSound(0);
							}
						motherBrain.targetArray[i].applyAura(58, auras[58].auraPower, 0);
						motherBrain.targetArray[i].wanderingPlagueEffect = wanderingPlagueEffect;
						wanderingPlagueEffect.newParent(motherBrain.targetArray[i].myTransform);
						wanderingPlagueEffect = null;
						checkedWanderingPlague = true;
						// Setting `i` to the array length ends the loop after the first transfer.
						i = motherBrain.targetArray.Length;
						}
					}
				}
			}
		}
		// With no target in reach, the plague's effect is switched off rather than left on the
		// corpse.
		if(!checkedWanderingPlague){
			if(wanderingPlagueEffect){
			wanderingPlagueEffect.deactivate();
			wanderingPlagueEffect = null;
			}
		}
	}
	// A hexed (aura 57) target's renderers are switched back on and its frog effect removed, so
	// the body shows when it dies.
	if(!(auras[57].auraDuration <= 0)){
		if(motherBrain.hexSlot >= 0){motherBrain.playerPowerEffects[motherBrain.hexSlot].effects[0].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);}
		if(frogEffect){frogEffect.deactivate();}
		frogEffect = null;
		for(int u = 0; u < myRenderer.Length; u++){
			if(myRenderer[u]){
				myRenderer[u].enabled = true;
			}
		}
	}
	if(myAnimation){
		if(!myAnimation.enabled){
		myAnimation.enabled = true;
		}
	}
	// The AdrenalineRush and SilentAssassin rewards apply only to kills made by the player.
	if(motherBrain.passiveEquipped((int)PassiveName.AdrenalineRush)){
		if(hitByTarget == null){
			motherBrain.healPlayer(DB.maxHealth*0.05f);
			motherBrain.applyAura(9, 0);
		}
	}
	if(motherBrain.passiveEquipped((int)PassiveName.SilentAssassin)){
		if(hitByTarget == null){
			motherBrain.silentAssassin = true;
		}
	}
if(deathSounds){
	// Picks one death sound at random and plays it at a random pitch within that sound's range.
	int randomSound = Random.Range(0, deathSounds.mySounds.Length);
	motherBrain.PlaySound(deathSounds.mySounds[randomSound].theAudio, deathSounds.mySounds[randomSound].theVolume, Random.Range(deathSounds.mySounds[randomSound].pitchRange.x, deathSounds.mySounds[randomSound].pitchRange.y));
}
	if(deathEffect){
	// An unparented death effect is detached from the body and turned to a yaw of 180.
	if(parentedDeathEffect){
		deathEffect.activate(myTransform.position, myTransform.rotation, myTransform, true, string.Empty);
	}else{
		deathEffect.myTransform.parent = null;
		deathEffect.activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
		Vector3 deathAngles = deathEffect.myTransform.localEulerAngles;
		deathAngles.y = 180;
		deathEffect.myTransform.localEulerAngles = deathAngles;
	}
	}
	myState = TargetState.dead;
	if(currentAttack != -1){
		if(myAttacks[currentAttack].effect){
			myAttacks[currentAttack].effect.kill();
		}
		currentAttack = -1;
		currentAttackState = 0;
		swingTimer = 0;
	}
	clearAuras();
	if(specialDeath > 0){
		specialTimer = 0;
		currentSpecialState = 0;
		// With no break, the last special whose skill matches `specialDeath` is chosen.
		for(int i = 0; i < mySpecials.Length; i++){
			if(mySpecials[i].whichSkill == specialDeath){
				currentSpecial = i;
			}
		}
	}else{
		myAnimation.Play("death1");
	}
	if(myAgent){myAgent.enabled = false;}
	if(myObstacle){myObstacle.enabled = false;}
	gameObject.layer = 0;
	myCollider.enabled = false;
	// The corpse is pushed 25 units away from the player, or backward when another Target killed
	// it.
	if(hitByTarget == null){
		slideVector += (myTransform.position-motherBrain.playerTransform.position).normalized*25;
	}else{
		slideVector += -myTransform.forward*25;
	}
	if(!pet){
		if(xpvalue > 0){
			if(mySplitAdds.Length == 0){
				if(!allyMode){
					if(drainLifeAllowed){
						if(motherBrain.arenaManager){
						// In the arena, XP depends on the wave, not on the target: wave 3 gives 11
						// + 6 = 17.
						motherBrain.gainXP(11 + motherBrain.arenaManager.currentWave*2);
						}else{
						motherBrain.gainXP(xpvalue);
						}
					}
				}
			}
		}
	}
}else if(myState != TargetState.dead){
	// A surviving target plays one of two hit reactions. Stopping before playing restarts a clip
	// that is already running.
	int decideSound = Random.Range(0,2);
	if(decideSound == 0){myAnimation.Stop("ping1");myAnimation.Play("ping1");}
	else{myAnimation.Stop("ping2");myAnimation.Play("ping2");}
}
// Returns the amount that went into health, including any flushed queue. While combining, it
// returns only this hit's queued share.
return damageIntake;
}else{
return 0;
}
}
public virtual void murder(){
// Uses bleed, no attacker, no special and no drain. As a result, pets can be killed too, and the
// kill earns no XP or arena count.
invincible = false;
takeDamage(99999, DamageType.bleed, false, false, TextColor.White, TextPosition.hide, null, false, false, false);
}
public virtual IEnumerator despawn(){
// Objects removed by `Destroy` disappear only after the current frame's update, so a search in the
// same frame would still find this one.
Destroy(gameObject);
if(myShadow){Destroy(myShadow.gameObject);}
yield return new WaitForSeconds(0.05f);
motherBrain.targetArray = FindObjectsOfType(typeof(Target)) as Target[];
}
public virtual void heal(int howMuch){
// While aura 33 (from Mortal Wounds) is active, healing is scaled by its power. At power 0.5, a
// heal of 100 becomes 50.
if(!(auras[33].auraDuration <= 0)){ howMuch = (int)(howMuch * DB.auras[33].auraPower); }
health += howMuch;
if(!(health <= maxHealth)){health = maxHealth;}
if(activeHealthBar == -1){acquireHealthBar();}
if(activeHealthBar != -1 && !pet && !allyMode){

if(!(health <= 0)){
motherBrain.healthBars[activeHealthBar].life = 1.5f;
}else{
motherBrain.healthBars[activeHealthBar].life = 1;
}
if(!(motherBrain.healthBars[activeHealthBar].showRed > 0)){ motherBrain.healthBars[activeHealthBar].showRed = 0.25f; }
if(!(motherBrain.healthBars[activeHealthBar].hideState.weight <= 0)){ motherBrain.healthBarAnimation.Play(motherBrain.healthBars[activeHealthBar].showAnimation); }

}else if(activeHealthBar != -1 && pet || activeHealthBar != -1 && allyMode){
if(!(health <= 0)){
motherBrain.healthBarsGreen[activeHealthBar].life = 1.5f;
}else{
motherBrain.healthBarsGreen[activeHealthBar].life = 1;
}
if(!(motherBrain.healthBarsGreen[activeHealthBar].showRed > 0)){ motherBrain.healthBarsGreen[activeHealthBar].showRed = 0.25f; }
if(!(motherBrain.healthBarsGreen[activeHealthBar].hideState.weight <= 0)){ motherBrain.healthBarAnimationGreen.Play(motherBrain.healthBarsGreen[activeHealthBar].showAnimation); }
}
// Uses the first of five shared heal effects that isn't already playing. When all five are busy,
// no effect is shown.
if(!motherBrain.globalHealEffects[0].enabled){
motherBrain.globalHealEffects[0].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
}else if(!motherBrain.globalHealEffects[1].enabled){
motherBrain.globalHealEffects[1].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
}else if(!motherBrain.globalHealEffects[2].enabled){
motherBrain.globalHealEffects[2].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
}else if(!motherBrain.globalHealEffects[3].enabled){
motherBrain.globalHealEffects[3].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
}else if(!motherBrain.globalHealEffects[4].enabled){
motherBrain.globalHealEffects[4].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
}
// A green tint that `animateShader` then fades back to the base color.
setMyColor(1.5f, new Color(0.1f,0.7f,0.1f));
}
}
