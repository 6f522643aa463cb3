/*
 * Keeps timed status effects on an enemy or pet and turns them into damage, colour, speed and
 * visibility. applyAura writes power, stacks and remaining duration into the auras slot for an
 * aura id, with limits read from DB.auras. auraDecay counts those durations down by
 * Time.deltaTime, deals a damage tick when a damaging aura's timer runs out, and recomputes
 * speedMod, attackSpeedMod and the charmed, disarmed and silenced flags. AIAnimationLate then
 * shows or hides renderers and turns head and chest bones. getCharmed, getDisarmed, getSilenced,
 * sleep and timeStop set their flag or target and then route through applyAura, and auraDecay
 * clears the flags once the auras expire.
 */
using UnityEngine;
using UnityScript.Lang;

public partial class Target : MonoBehaviour
{
	/// <summary>
	/// For damaging auras, power is the damage per tick and stacks is the tick count; 0 means use
	/// the stack count from DB.auras. For other auras, power becomes the duration when the DB
	/// duration is -1.
	/// </summary>
	public void applyAura(int whichAura, float power, int stacks = 0)
	{
		bool bossUnaffected = false;
		if (boss)
		{
			// Bosses ignore these aura ids outright. They get no state change and are not woken by
			// the early return below.
			switch (whichAura)
			{
			case 8:
			case 16:
			case 19:
			case 20:
			case 21:
			case 24:
			case 55:
			case 57:
			case 35:
				bossUnaffected = true;
				break;
			}
		}
		// Dead, dummy, invincible and container targets, and bosses hit by an ignored aura, drop
		// out before the aggro side effects below run.
		if (health <= 0 || dummy || invincible || container || bossUnaffected) return;
		if (walking)
		{
			walking = false;
			weaponSheathed = false;
		}
		// Any aura that lands on an idle sentry makes it target the player and turn aggressive.
		// Non-hostile targets also stand up and pulse friendly aggro.
		if (myState == TargetState.sentry && !mergingAdd && !pet)
		{
			myTargetTransform = motherBrain.playerTransform;
			lookAt = lookAtType.myTarget;
			myState = TargetState.aggro;
			if (hostile)
			{
				aggroPulse(null);
			}
			else
			{
				hostile = true;
				standup();
				friendlyAggroPulse();
			}
		}
		// Aura 8 cannot be applied while aura 19 still has time left.
		if (whichAura == 8 && auras[19].auraDuration > 0) return;
		int reverb = 0;
		if (motherBrain.passiveEquipped((int)PassiveName.LastingAffliction)) reverb = (int)motherBrain.passiveRank((int)PassiveName.LastingAffliction);
		bool existingPoisonStrong = false;
		// While the player's own aura 53 is active, damaging auras land with power scaled by 1 +
		// DB.auras[53].auraPower. Further down they also get critStacks, which force every tick to
		// crit.
		if (DB.auras[whichAura].damageType != DamageType.empty && motherBrain.auras[53].auraDuration > 0) power *= 1 + DB.auras[53].auraPower;
		// A weaker reapplication must not overwrite a stronger damage-over-time aura. Example: 2
		// stacks left at power 10 give 20 remaining damage, and a new power of 8 with 3 DB stacks
		// and reverb 1 offers 8*4 = 32, so it replaces the old one. At power 4 it would offer 16
		// and be dropped.
		if (DB.auras[whichAura].damageType != DamageType.empty && auras[whichAura].auraStacks > 0)
		{
			float existingPoison = auras[whichAura].auraStacks*auras[whichAura].auraPower;
			if (existingPoison > power*(DB.auras[whichAura].auraStacks + reverb)) existingPoisonStrong = true;
		}
		if (existingPoisonStrong) return;
		auras[whichAura].auraPower = power;
		// Damaging auras reset their stack count to the full tick count plus the LastingAffliction
		// rank. Other auras gain one stack per application, capped at the DB maximum.
		if (DB.auras[whichAura].damageType != DamageType.empty)
		{
			if (stacks == 0)
			{
				auras[whichAura].auraStacks = DB.auras[whichAura].auraStacks + reverb;
				if (motherBrain.auras[53].auraDuration > 0) auras[whichAura].critStacks = DB.auras[whichAura].auraStacks + reverb;
				else auras[whichAura].critStacks = 0;
			}
			else
			{
				auras[whichAura].auraStacks = stacks + reverb;
				if (motherBrain.auras[53].auraDuration > 0) auras[whichAura].critStacks = stacks + reverb;
				else auras[whichAura].critStacks = 0;
			}
		}
		else
		{
			auras[whichAura].auraStacks = (auras[whichAura].auraStacks + 1);
			if (auras[whichAura].auraStacks > DB.auras[whichAura].auraStacks) auras[whichAura].auraStacks = DB.auras[whichAura].auraStacks;
		}
		// A damaging aura whose timer is still running keeps that timer. Only its power and stacks
		// are refreshed, so the next tick keeps its place.
		if (DB.auras[whichAura].damageType != DamageType.empty && auras[whichAura].auraDuration > 0) return;
		// For damaging auras the duration is the interval between ticks. Other auras take either
		// the caller's power (when DB says -1) or the DB duration, plus reverb in both cases.
		if (DB.auras[whichAura].damageType != DamageType.empty) auras[whichAura].auraDuration = DB.auras[whichAura].auraDuration;
		else if (DB.auras[whichAura].auraDuration == -1) auras[whichAura].auraDuration = power + reverb;
		else auras[whichAura].auraDuration = DB.auras[whichAura].auraDuration + reverb;
	}

	/// <summary>
	/// Runs the per-frame countdown for every aura slot. Colours and modifiers are derived from
	/// scratch each call, so baseColor starts at the neutral grey.
	/// </summary>
	public void auraDecay()
	{
		bool toSolid = true;
		int def = -1;
		baseColor = new Color(0.25f, 0.25f, 0.25f);
		for (int a = 0; a < Extensions.get_length(auras); a++)
		{
			if (auras[a] == null || auras[a].auraDuration <= 0) continue;
			// Duration is compared in half-second steps. Example: going from 1.02 to 0.98 changes
			// floor(x*2) from 2 to 1, so a non-solid, non-damaging coloured aura flashes its
			// colour twice a second.
			int old = Mathf.FloorToInt(auras[a].auraDuration*2);
			auras[a].auraDuration = (auras[a].auraDuration - Time.deltaTime);
			if (DB.auras[a].auraColor != new Color(0, 0, 0, 0) && Mathf.FloorToInt(auras[a].auraDuration*2) < old && DB.auras[a].damageType == DamageType.empty && !DB.auras[a].solidColor) setMyColor(0.5f, DB.auras[a].auraColor);
			// toSolid is never changed, so this picks, among active solid-colour auras, the one
			// with the highest colorPriority as baseColor.
			if (DB.auras[a].solidColor == toSolid)
			{
				if (def == -1 || DB.auras[def].colorPriority < DB.auras[a].colorPriority)
				{
					def = a;
					baseColor = DB.auras[a].auraColor;
				}
				animateColor = true;
			}
			// Everything below runs only on the frame a timer reaches zero or less.
			if (auras[a].auraDuration > 0) continue;
			if (DB.auras[a].solidColor) animateColor = true;
			// A damaging aura deals one tick when its timer expires. The crit roll is an integer
			// from 0 to 100 against the crit chance plus the Withering rank, and any remaining
			// critStacks force the crit.
			if (DB.auras[a].damageType != DamageType.empty)
			{
				bool critted = false;
				float realBaseDamage = auras[a].auraPower;
				int reverb = 0;
				if (motherBrain.passiveEquipped((int)PassiveName.Withering)) reverb = (int)motherBrain.passiveRank((int)PassiveName.Withering);
				if (!DB.auras[a].magic)
				{
					if (UnityEngine.Random.Range(0, 101) < (DB.meleeCritChance + reverb) || auras[a].critStacks > 0)
					{
						critted = true;
						realBaseDamage *= DB.meleeCritMultiplier;
					}
				}
				else if (UnityEngine.Random.Range(0, 101) < (DB.spellCritChance + reverb) || auras[a].critStacks > 0)
				{
					critted = true;
					realBaseDamage *= DB.spellCritMultiplier;
				}
				takeDamage(realBaseDamage*UnityEngine.Random.Range(0.9f, 1.1f), DB.auras[a].damageType, false, critted, TextColor.Yellow, TextPosition.middle, null, false, false, true);
				auras[a].auraStacks = (auras[a].auraStacks - 1);
				if (auras[a].critStacks > 0) auras[a].critStacks = (auras[a].critStacks - 1);
				// Adding the DB interval to the slightly negative leftover keeps ticks evenly
				// spaced. Example: 4 stacks with a 1 second interval give 4 ticks about a second
				// apart, and the aura then stays at or below zero.
				if (auras[a].auraStacks > 0) auras[a].auraDuration = (auras[a].auraDuration + DB.auras[a].auraDuration);
			}
			else
			{
				// Non-damaging auras end completely, losing all their stacks at once.
				auras[a].auraDuration = 0;
				auras[a].auraStacks = 0;
			}
		}
		if (pet)
		{
			attackSpeedMod = 1f + DB.attackSpeed;
		}
		else if (auras[22].auraDuration > 0 || auras[34].auraStacks > 0 || auras[66].auraDuration > 0)
		{
			// Attack animations are rescaled only when the modifier changes, not on every frame.
			// Bosses slow to 0.8 instead of 0.5.
			float slowedMod = boss ? 0.8f : 0.5f;
			if (attackSpeedMod != slowedMod)
			{
				scaleAllAttackAnims(slowedMod);
			}
			attackSpeedMod = slowedMod;
		}
		else
		{
			if (attackSpeedMod != 1f)
			{
				scaleAllAttackAnims(1f);
			}
			attackSpeedMod = 1f;
		}
		// The first active aura in this chain sets movement speed, so aura 35 (full stop) outranks
		// all slower effects below it. Pets keep whatever speedMod they already had.
		if (pet)
		{
		}
		else if (auras[35].auraDuration > 0) speedMod = 0;
		else if (auras[62].auraDuration > 0) speedMod = 0.05f;
		else if (auras[46].auraDuration > 0) speedMod = 0.4f;
		else if (auras[34].auraStacks > 0) speedMod = 0.4f;
		else if (auras[22].auraDuration > 0 || auras[45].auraDuration > 0 || auras[61].auraDuration > 0) speedMod = 0.5f;
		else if (auras[64].auraStacks > 0) speedMod = 0.7f;
		else speedMod = 1f;
		// Bosses are never slowed below 80% movement or attack speed, whatever the auras.
		if (boss && speedMod < 0.8f) speedMod = 0.8f;
		if (boss && attackSpeedMod < 0.8f) attackSpeedMod = 0.8f;
		// The flags set by getCharmed, getDisarmed and getSilenced are cleared here once their
		// auras run out. Charm lasts while either aura 15 or aura 59 is active.
		if (auras[15].auraDuration <= 0 && auras[59].auraDuration <= 0 && charmed) charmed = false;
		if (auras[17].auraDuration <= 0 && disarmed) disarmed = false;
		if (auras[50].auraDuration <= 0 && silenced) silenced = false;
	}

	/// <summary>
	/// Per-frame visibility and look-at pass. It reads auras and flags that auraDecay and the get*
	/// methods maintain.
	/// </summary>
	public void AIAnimationLate()
	{
		// When aura 57 has ended on a living, unhidden target whose body renderer is off, all
		// renderers come back and the hex effect plays. The frogEffect reference is released.
		if (auras[57].auraDuration <= 0 && myRenderer[0] && !myRenderer[0].enabled && !hidden && health > 0)
		{
			int i = 0;
			while (i < Extensions.get_length(myRenderer))
			{
				if (myRenderer[i]) myRenderer[i].enabled = true;
				++i;
			}
			if (motherBrain.hexSlot >= 0) motherBrain.playerPowerEffects[motherBrain.hexSlot].effects[0].activate(myTransform.position, Quaternion.identity, null, false, string.Empty);
			if (frogEffect) frogEffect.deactivate();
			frogEffect = null;
		}
		// Head and chest turning is skipped while the target is down, asleep, feared, locked out
		// of pursuit, or under auras 19, 24 or 55.
		if (health > 0 && myState != TargetState.knockdown && myState != TargetState.sleep && auras[19].auraDuration <= 0 && myState != TargetState.feared && auras[24].auraDuration <= 0 && pursuitLockout <= 0 && auras[55].auraDuration <= 0)
		{
			if (myHead || myChest)
			{
				float limit = 0;
				// rotationHelper eases toward the chosen look direction at lookSpeed per second.
				// limit is the widest yaw allowed, and it stays 0 when no branch matches, which
				// straightens the head.
				if ((!pet && lookAt == lookAtType.ahead) || (!pet && myState == TargetState.talking && !sitting))
				{
					rotationHelper.rotation = Quaternion.Lerp(rotationHelper.rotation, Quaternion.LookRotation(myTransform.forward), lookSpeed*Time.deltaTime);
					limit = 80;
				}
				else if (myTargetTransform && lookAt == lookAtType.myTarget)
				{
					rotationHelper.rotation = Quaternion.Lerp(rotationHelper.rotation, Quaternion.LookRotation(myTargetTransform.position - myTransform.position), lookSpeed*Time.deltaTime);
					limit = 80;
				}
				else if (pet && !necroPet && !myTargetTransform && myState != TargetState.aggro)
				{
					rotationHelper.rotation = Quaternion.Lerp(rotationHelper.rotation, Quaternion.LookRotation(motherBrain.playerTransform.position - myTransform.position), lookSpeed*Time.deltaTime);
					limit = 80;
				}
				else if (myState == TargetState.talking)
				{
					rotationHelper.rotation = Quaternion.Lerp(rotationHelper.rotation, Quaternion.LookRotation(myTargetTransform.position - myTransform.position), lookSpeed*Time.deltaTime);
					limit = 90;
				}
				// Local yaw is kept in 0–360, so these two checks clamp it to plus or minus limit.
				// Example: with limit 80, a yaw of 100 becomes 80 and a yaw of 300 becomes 280.
				if (rotationHelper.localEulerAngles.y > limit && rotationHelper.localEulerAngles.y < 180)
				{
					rotationHelper.localEulerAngles = new Vector3(rotationHelper.localEulerAngles.x, limit, rotationHelper.localEulerAngles.z);
				}
				if (rotationHelper.localEulerAngles.y < (360f - limit) && rotationHelper.localEulerAngles.y > 180)
				{
					rotationHelper.localEulerAngles = new Vector3(rotationHelper.localEulerAngles.x, (360f - limit), rotationHelper.localEulerAngles.z);
				}
				// A negative x scale mirrors the model, so the bone rotation is flipped to match.
				int facing = 1;
				if (myTransform.localScale.x < 0) facing = -1;
				// The turn is split 30% to the chest and 70% to the head. Example: a yaw of 280
				// becomes -80, so the chest turns -24 and the head -56, times facing.
				if (myHead && myChest)
				{
					if (rotationHelper.localEulerAngles.y > 0 && rotationHelper.localEulerAngles.y < 180)
					{
						myChest.Rotate(0, (rotationHelper.localEulerAngles.y*0.3f)*facing, 0, Space.Self);
						myHead.Rotate(0, (rotationHelper.localEulerAngles.y*0.7f)*facing, 0, Space.Self);
					}
					else if (rotationHelper.localEulerAngles.y < 360 && rotationHelper.localEulerAngles.y > 180)
					{
						myChest.Rotate(0, ((rotationHelper.localEulerAngles.y - 360)*0.3f)*facing, 0, Space.Self);
						myHead.Rotate(0, ((rotationHelper.localEulerAngles.y - 360)*0.7f)*facing, 0, Space.Self);
					}
				}
				else if (myHead)
				{
					if (rotationHelper.localEulerAngles.y > 0 && rotationHelper.localEulerAngles.y < 180)
					{
						myHead.Rotate(0, rotationHelper.localEulerAngles.y, 0, Space.Self);
					}
					else if (rotationHelper.localEulerAngles.y < 360 && rotationHelper.localEulerAngles.y > 180)
					{
						myHead.Rotate(0, (rotationHelper.localEulerAngles.y - 360), 0, Space.Self);
					}
				}
			}
		}
		if (auras[57].auraDuration <= 0 && health > 0)
		{
			// Renderer 2 follows showMainhand and renderer 4 follows showArrow, but only while
			// myRHand's x scale is at least 0.9. Below that both are hidden.
			if (myRHand && autoAttackProjectile.myTransform && myRenderer[0] && myRenderer[0].enabled && !disarmed)
			{
				if (myRHand.localScale.x < 0.9f)
				{
					if (myRenderer[4]) myRenderer[4].enabled = false;
					if (myRenderer[2]) myRenderer[2].enabled = false;
				}
				else if (myRHand.localScale.x >= 0.9f)
				{
					if (showArrow && myRenderer[4] && !myRenderer[4].enabled) myRenderer[4].enabled = true;
					else if (!showArrow && myRenderer[4] && myRenderer[4].enabled) myRenderer[4].enabled = false;
					if (showMainhand && myRenderer[2] && !myRenderer[2].enabled) myRenderer[2].enabled = true;
					else if (!showMainhand && myRenderer[2] && myRenderer[2].enabled) myRenderer[2].enabled = false;
				}
				if (myRenderer[3] && !myRenderer[3].enabled) myRenderer[3].enabled = true;
			}
			// Disarmed targets, and silenced staff users, lose renderers 2, 3 and 4 every frame,
			// overriding the block above.
			if (disarmed || (silenced && usingStaff))
			{
				if (myRenderer[2] && myRenderer[2].enabled) myRenderer[2].enabled = false;
				if (myRenderer[3] && myRenderer[3].enabled) myRenderer[3].enabled = false;
				if (myRenderer[4] && myRenderer[4].enabled) myRenderer[4].enabled = false;
			}
			else if (!disarmed && !hidden && !autoAttackProjectile.myTransform)
			{
				if (myRenderer[2] && !myRenderer[2].enabled) myRenderer[2].enabled = true;
				if (myRenderer[3] && !myRenderer[3].enabled) myRenderer[3].enabled = true;
			}
		}
		else if (auras[57].auraDuration > 0 && myRenderer[0] && myRenderer[0].enabled == true)
		{
			int i = 0;
			while (i < Extensions.get_length(myRenderer))
			{
				if (myRenderer[i]) myRenderer[i].enabled = false;
				++i;
			}
		}
		if (!corpseConsumed)
		{
			// After death, bodyDespawnDelay counts down before renderers 0, 1 and 5 are hidden.
			// Weapons hide at once when hideWeaponsOnDeath is set.
			if (health <= 0 && hideBodyOnDeath && myRenderer[0] && myRenderer[0].enabled == true)
			{
				bodyDespawnDelay -= Time.deltaTime;
				if (bodyDespawnDelay <= 0)
				{
					if (myRenderer[0]) myRenderer[0].enabled = false;
					if (myRenderer[1]) myRenderer[1].enabled = false;
					if (myRenderer[5]) myRenderer[5].enabled = false;
				}
			}
			if (health <= 0 && hideShadowOnDeath && !shadowFadeOut)
			{
				shadowDespawnDelay -= Time.deltaTime;
				if (shadowDespawnDelay <= 0) shadowFadeOut = true;
			}
			if (health <= 0 && hideWeaponsOnDeath && myRenderer[2] && myRenderer[2].enabled)
			{
				myRenderer[2].enabled = false;
				if (myRenderer[3]) myRenderer[3].enabled = false;
				if (myRenderer[4]) myRenderer[4].enabled = false;
				if (myRenderer[5]) myRenderer[5].enabled = false;
			}
		}
		// This runs last, so a sheathed weapon stays hidden even if an earlier branch enabled it
		// this frame.
		if (weaponSheathed)
		{
			if (myRenderer[2] && myRenderer[2].enabled) myRenderer[2].enabled = false;
			if (myRenderer[3] && myRenderer[3].enabled) myRenderer[3].enabled = false;
		}
	}

	/// <summary>
	/// Puts the target in its concealed sentry form. It clears every aura, moves it to layer 17,
	/// resets the ambush and visibility timers, and turns off its collider, renderers, shadow and
	/// nav agent.
	/// </summary>
	public void hide()
	{
		int i = 0;
		while (i < Extensions.get_length(auras))
		{
			auras[i].auraDuration = 0;
			auras[i].auraStacks = 0;
			++i;
		}
		gameObject.layer = 17;
		hidden = true;
		ambushDelay = initialAmbushDelay;
		visibilityDelay = initialVisibilityDelay;
		myState = TargetState.sentry;
		myCollider.enabled = false;
		i = 0;
		while (i < Extensions.get_length(myRenderer))
		{
			if (myRenderer[i]) myRenderer[i].enabled = false;
			++i;
		}
		shadowFadeOut = true;
		Color shadowColor = myShadowRend.material.color;
		shadowColor.a = 0;
		myShadowRend.material.color = shadowColor;
		myShadowRend.enabled = false;
		myAgent.enabled = false;
	}

	/// <summary>
	/// Container targets are simply revealed at the new position on layer 12. All others are reset
	/// hidden at the new position and start aggro after a random delay.
	/// </summary>
	public void summon(Vector3 where, float delayX, float delayY, bool resetHealth)
	{
		if (!enabled) enabled = true;
		if (container)
		{
			// The spawn effect fires at the old position before the container is moved.
			if (spawnEffect) spawnEffect.activate(myTransform.position, myTransform.rotation, myTransform, true, string.Empty);
			myTransform.position = where;
			gameObject.layer = 12;
			hidden = false;
			int i = 0;
			while (i < Extensions.get_length(myRenderer))
			{
				if (myRenderer[i]) myRenderer[i].enabled = true;
				++i;
			}
			shadowFadeOut = false;
			myObstacle.enabled = true;
		}
		else
		{
			if (Extensions.get_length(smokeFeet) > 0)
			{
				int f = 0;
				while (f < Extensions.get_length(smokeFeet))
				{
					smokeFeet[f].Play();
					++f;
				}
			}
			hidden = true;
			ambushDelay = initialAmbushDelay;
			visibilityDelay = initialVisibilityDelay;
			myTarget = null;
			myTargetTransform = null;
			if (deathEffect) deathEffect.deactivate();
			if (resetHealth) health = maxHealth;
			corpseConsumed = false;
			myState = TargetState.sentry;
			myCollider.enabled = true;
			int i = 0;
			while (i < Extensions.get_length(myRenderer))
			{
				if (myRenderer[i]) myRenderer[i].enabled = false;
				++i;
			}
			shadowFadeOut = true;
			Color shadowColor = myShadowRend.material.color;
			shadowColor.a = 0;
			myShadowRend.material.color = shadowColor;
			myShadowRend.enabled = false;
			gameObject.layer = 17;
			// The agent is turned off while the transform jumps to the new point, then turned back
			// on. This way it starts from the new position rather than the old one.
			myAgent.enabled = false;
			myTransform.position = where;
			myAgent.enabled = true;
			myAgent.updatePosition = true;
			myAgent.SetDestination(where);
			myAgent.updateRotation = false;
			Vector3 angles = myTransform.localEulerAngles;
			// Each summoned target faces a random yaw from 0 to 360 degrees.
			angles.y = Random.Range(0f, 360f);
			myTransform.localEulerAngles = angles;
			// aggro runs as a coroutine after a delay drawn from the range delayX to delayY.
			StartCoroutine(aggro(Random.Range(delayX, delayY)));
		}
	}

	/// <summary>
	/// Claims the first free health bar from the shared pool on motherBrain and stores its index in
	/// activeHealthBar. Pets and ally-mode targets use the green pool, so the index refers to
	/// whichever pool was searched. If no bar is free, it stays -1.
	/// </summary>
	public void acquireHealthBar()
	{
		if (activeHealthBar == -1)
		{
			if (!pet && !allyMode)
			{
				int i = 0;
				while (i < Extensions.get_length(motherBrain.healthBars))
				{
					if (motherBrain.healthBars[i].myTarget == null)
					{
						activeHealthBar = i;
						motherBrain.healthBars[i].myTarget = this;
						motherBrain.healthBarAnimation.Stop(motherBrain.healthBars[i].showAnimation);
						motherBrain.healthBarAnimation.Stop(motherBrain.healthBars[i].hideAnimation);
						motherBrain.healthBarAnimation.Play(motherBrain.healthBars[i].showAnimation);
						// The bar spans 1.3 local units. Full health gives x = -0.65, half gives
						// 0, and empty gives 0.65. The red bar starts at the same x as the yellow
						// one.
						float yellowPos = 0.65f - 1.3f*health/maxHealth;
						Vector3 yellowLocal = motherBrain.healthBars[i].yellowBar.localPosition;
						yellowLocal.x = yellowPos;
						motherBrain.healthBars[i].yellowBar.localPosition = yellowLocal;
						float redPos = motherBrain.healthBars[i].yellowBar.localPosition.x;
						Vector3 redLocal = motherBrain.healthBars[i].redBar.localPosition;
						redLocal.x = redPos;
						motherBrain.healthBars[i].redBar.localPosition = redLocal;
						motherBrain.healthBars[i].animationRoot.position = myTransform.position + new Vector3(0, myHeight + healthBarOffset, 0);
						// Setting i to the length makes the ++i below end the loop after the first
						// claimed bar.
						i = Extensions.get_length(motherBrain.healthBars);
					}
					++i;
				}
			}
			else
			{
				int i = 0;
				while (i < Extensions.get_length(motherBrain.healthBarsGreen))
				{
					if (motherBrain.healthBarsGreen[i].myTarget == null)
					{
						activeHealthBar = i;
						motherBrain.healthBarsGreen[i].myTarget = this;
						motherBrain.healthBarAnimationGreen.Stop(motherBrain.healthBarsGreen[i].showAnimation);
						motherBrain.healthBarAnimationGreen.Stop(motherBrain.healthBarsGreen[i].hideAnimation);
						motherBrain.healthBarAnimationGreen.Play(motherBrain.healthBarsGreen[i].showAnimation);
						float yellowPos = 0.65f - 1.3f*health/maxHealth;
						Vector3 yellowLocal = motherBrain.healthBarsGreen[i].yellowBar.localPosition;
						yellowLocal.x = yellowPos;
						motherBrain.healthBarsGreen[i].yellowBar.localPosition = yellowLocal;
						float redPos = motherBrain.healthBarsGreen[i].yellowBar.localPosition.x;
						Vector3 redLocal = motherBrain.healthBarsGreen[i].redBar.localPosition;
						redLocal.x = redPos;
						motherBrain.healthBarsGreen[i].redBar.localPosition = redLocal;
						motherBrain.healthBarsGreen[i].animationRoot.position = myTransform.position + new Vector3(0, myHeight + healthBarOffset, 0);
						i = Extensions.get_length(motherBrain.healthBarsGreen);
					}
					++i;
				}
			}
		}
	}

	/// <summary>
	/// Applies and damps knockback sliding, and keeps the body upright.
	/// </summary>
	public void slidingAnimation()
	{
		bool enabledHack = true;
		if (slideVector != new Vector3(0, 0, 0))
		{
			// Auras 19 and 35 cancel any slide at once.
			if (auras[19].auraDuration > 0 || auras[35].auraDuration > 0)
			{
				slideVector = new Vector3(0, 0, 0);
			}
			if (slideVector.y != 0) slideVector.y = 0;
			myTransform.position += slideVector * Time.deltaTime * myWeight;
			// The slide decays toward zero by a share of Time.deltaTime*10 each frame, about 17%
			// per frame at 60 fps. Components under 0.002 snap to exactly zero, so the vector can
			// reach zero and let the capsule be disabled.
			slideVector = Vector3.Lerp(slideVector, new Vector3(0, 0, 0), Time.deltaTime * 10f);
			if (Mathf.Abs(slideVector.x) <= 0.002f) slideVector.x = 0;
			if (Mathf.Abs(slideVector.y) <= 0.002f) slideVector.y = 0;
			if (Mathf.Abs(slideVector.z) <= 0.002f) slideVector.z = 0;
		}
		else if (myCapsule && myCapsule.enabled == enabledHack)
		{
			myCapsule.enabled = false;
		}
		// Only yaw is kept. Any x or z tilt is zeroed every frame.
		if (myTransform.localEulerAngles.x != 0)
		{
			Vector3 angles = myTransform.localEulerAngles;
			angles.x = 0;
			myTransform.localEulerAngles = angles;
		}
		if (myTransform.localEulerAngles.z != 0)
		{
			Vector3 angles = myTransform.localEulerAngles;
			angles.z = 0;
			myTransform.localEulerAngles = angles;
		}
		if (Vector3.Distance(myTransform.position, motherBrain.playerTransform.position) <= 0.25f) myTransform.position += (motherBrain.playerTransform.position - myTransform.position).normalized*0.1f;
	}

	/// <summary>
	/// Tints every renderer to the neutral 0.25 grey plus theColor, and tints the death and spawn
	/// effects when they mirror the parent colour. It does nothing while shaderAnimationOverride is
	/// set.
	/// </summary>
	public void setMyColor(float theSpeed, Color theColor)
	{
		if (!shaderAnimationOverride)
		{
			colorSpeed = theSpeed;
			animateColor = true;
			for (int i = 0; i < Extensions.get_length(myRenderer); i++) { if (myRenderer[i]) myRenderer[i].material.color = new Color(0.25f, 0.25f, 0.25f) + theColor; }
			if (deathEffect && deathEffect.mimicParentColor && deathEffect.myGeo[0].rend) deathEffect.myGeo[0].rend.material.color = new Color(0.25f, 0.25f, 0.25f) + theColor;
			if (spawnEffect && spawnEffect.mimicParentColor && spawnEffect.myGeo[0].rend) spawnEffect.myGeo[0].rend.material.color = new Color(0.25f, 0.25f, 0.25f) + theColor;
		}
	}

	/// <summary>
	/// Mace users and disarmed targets play one of clips 6–10. Other weapons play a slash chosen
	/// from clips 1–4 or 21, with 5 remapped to 21. sword2 and axe2 add clip 20. Pitch varies from
	/// 0.8 to 1.2.
	/// </summary>
	public void basicMeleeSound()
	{
		if (myMeleeWeaponSound == ItemType.mace || disarmed)
		{
			motherBrain.PlaySound(motherBrain.globalAudioClips[Random.Range(6, 11)], 1f, Random.Range(0.8f, 1.2f));
		}
		else if (myMeleeWeaponSound == ItemType.sword2 || myMeleeWeaponSound == ItemType.axe2)
		{
			int slashSound = Random.Range(1, 6);
			if (slashSound == 5) slashSound = 21;
			motherBrain.PlaySound(motherBrain.globalAudioClips[slashSound], 1f, Random.Range(0.8f, 1.2f));
			motherBrain.PlaySound(motherBrain.globalAudioClips[20], 1f, Random.Range(0.8f, 1.2f));
		}
		else
		{
			int slashSound = Random.Range(1, 6);
			if (slashSound == 5) slashSound = 21;
			motherBrain.PlaySound(motherBrain.globalAudioClips[slashSound], 1f, Random.Range(0.8f, 1.2f));
		}
	}

	/// <summary>
	/// Staff users play sound 1 from their staff sound machine, and piercing projectiles use the
	/// random slash clip. Any other projectile plays nothing.
	/// </summary>
	public void basicProjectileSound()
	{
		if (usingStaff) staffSoundMachine.playSound(1);
		else if (autoAttackProjectile.damageType == DamageType.piercing)
		{
			int slashSound = Random.Range(1, 6);
			if (slashSound == 5) slashSound = 21;
			motherBrain.PlaySound(motherBrain.globalAudioClips[slashSound], 1f, Random.Range(0.8f, 1.2f));
		}
	}

	/// <summary>
	/// Bosses and mergingAdd targets cannot be charmed. howLong goes in as the aura's power, which
	/// applyAura uses as the duration only when the DB duration for whichVersion is -1.
	/// </summary>
	public void getCharmed(float howLong, int whichVersion)
	{
		if (!boss && !mergingAdd)
		{
			charmed = true;
			// Resetting targetReassess to 0 here leaves no wait on targetReassess.
			targetReassess = 0;
			applyAura(whichVersion, howLong, 0);
		}
	}

	/// <summary>
	/// Disarm cancels any attack in progress, killing its effect and resetting the swing state, and
	/// drops the target back to pursuit.
	/// </summary>
	public void getDisarmed(float howLong)
	{
		if (!disarmImmune)
		{
			disarmed = true;
			applyAura(17, howLong, 0);
			myState = TargetState.pursuit;
			if (currentAttack != -1 && myAttacks[currentAttack].effect) myAttacks[currentAttack].effect.kill();
			swingTimer = 0;
			currentAttack = -1;
			currentAttackState = 0;
		}
	}

	public void getSilenced(float howLong)
	{
		if (!silenceImmune)
		{
			silenced = true;
			// Silence also applies aura 24 with a power from 0.2 to 0.4 alongside aura 50. Bosses
			// ignore aura 24 but still receive aura 50.
			applyAura(24, Random.Range(0.2f, 0.4f), 0);
			applyAura(50, howLong, 0);
			myState = TargetState.pursuit;
			if (currentAttack != -1 && myAttacks[currentAttack].effect) myAttacks[currentAttack].effect.kill();
			swingTimer = 0;
			currentAttack = -1;
			currentAttackState = 0;
		}
	}

	public void sleep(float howLong)
	{
		// The sentry wake-up here happens before applyAura. Bosses, for which applyAura returns
		// early on aura 16, are therefore still turned toward the player.
		if (myState == TargetState.sentry)
		{
			myTargetTransform = motherBrain.playerTransform;
			lookAt = lookAtType.myTarget;
			aggroPulse(null);
		}
		applyAura(16, howLong, 0);
	}

	public void timeStop(float howLong)
	{
		if (myState == TargetState.sentry)
		{
			myTargetTransform = motherBrain.playerTransform;
			lookAt = lookAtType.myTarget;
			aggroPulse(null);
		}
		// Time stop is reapplied only when howLong exceeds the remaining duration. The grey flash
		// plays even when it is not.
		if (auras[19].auraDuration < howLong) applyAura(19, howLong, 0);
		setMyColor(2.3f, new Color(0.5f, 0.5f, 0.5f));
	}

	/// <summary>
	/// newSpeed is converted to float, so any value convertible to float works. Each non-null state
	/// in timeScalableAnimations gets that playback speed.
	/// </summary>
	public void scaleAllAttackAnims(object newSpeed)
	{
		for (int i = 0; i < Extensions.get_length(timeScalableAnimations); i++) { if (timeScalableAnimations[i]) timeScalableAnimations[i].speed = (float)System.Convert.ChangeType(newSpeed, typeof(float)); }
	}
}
