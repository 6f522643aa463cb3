/*
 * Runs the level-up screen each frame, lets the player leave the area, and moves the player by
 * teleport. LevelUpScreen animates the confirm and +/- buttons, reads mouse or touch input, and
 * acts only when a touch is released: it raycasts at the spot last touched and either adjusts the
 * working values in tempStats or confirms. Confirming writes tempStats to DB when any points were
 * spent, then starts finishLevelingUp, which locks input for 0.4s before closing the screen.
 * escape puts the current random entrance on cooldown and loads the "middleman" scene, while
 * teleport cancels the current attack, snaps a clone, and moves the player through the
 * NavMeshAgent.
 */
using UnityEngine;

public partial class MotherBrain_Ground : MonoBehaviour
{
	public void LevelUpScreen()
	{
		int a;
		bool wasTouching;
		bool released;
		Renderer touchedRend;
		float scale;
		float shade;
		Color glowColor;
		Color buttonColor;
		// After a confirm press sets the scale to 1.3, it eases back to 1 by closing 8*deltaTime
		// of the gap each frame, about 13% per frame at 60fps.
		if (levelConfirmTran.localScale.x != 1f)
		{
			scale = Mathf.Lerp(levelConfirmTran.localScale.x, 1f, 8f * Time.deltaTime);
			levelConfirmTran.localScale = new Vector3(scale, scale, scale);
		}
		// Glow alpha fades at 3 per second, so a full glow of 1 is gone in about a third of a
		// second, and its renderer is then disabled.
		if (levelConfirmGlow.material.color.a > 0f)
		{
			glowColor = levelConfirmGlow.material.color;
			glowColor.a = glowColor.a - Time.deltaTime * 3f;
			levelConfirmGlow.material.color = glowColor;
			if (!(levelConfirmGlow.material.color.a > 0f))
			{
				levelConfirmGlow.enabled = false;
			}
		}
		// tempStats[6] holds the unspent points, so the plus buttons show only while any remain.
		if (tempStats[6] > 0)
		{
			for (a = 0; a < pluses.Length; a++)
			{
				if (!pluses[a].rend.enabled)
				{
					pluses[a].rend.enabled = true;
				}
			}
		}
		else
		{
			for (a = 0; a < pluses.Length; a++)
			{
				if (pluses[a].rend.enabled)
				{
					pluses[a].rend.enabled = false;
				}
			}
		}
		// A minus button shows only while the working value is above the saved DB value, so a stat
		// can never be lowered below what was committed. Blue text marks a pending raise. Checking
		// before setting avoids reassigning materials every frame.
		if (tempStats[0] > DB.STR)
		{
			if (!minuses[0].rend.enabled)
			{
				minuses[0].rend.enabled = true;
				levelUpStatFieldRends[0].material = blueTextMat;
			}
		}
		else if (minuses[0].rend.enabled)
		{
			minuses[0].rend.enabled = false;
			levelUpStatFieldRends[0].material = whiteTextMat;
		}
		if (tempStats[1] > DB.DEX)
		{
			if (!minuses[1].rend.enabled)
			{
				minuses[1].rend.enabled = true;
				levelUpStatFieldRends[1].material = blueTextMat;
			}
		}
		else if (minuses[1].rend.enabled)
		{
			minuses[1].rend.enabled = false;
			levelUpStatFieldRends[1].material = whiteTextMat;
		}
		if (tempStats[2] > DB.INT)
		{
			if (!minuses[2].rend.enabled)
			{
				minuses[2].rend.enabled = true;
				levelUpStatFieldRends[2].material = blueTextMat;
			}
		}
		else if (minuses[2].rend.enabled)
		{
			minuses[2].rend.enabled = false;
			levelUpStatFieldRends[2].material = whiteTextMat;
		}
		if (tempStats[3] > DB.SKL)
		{
			if (!minuses[3].rend.enabled)
			{
				minuses[3].rend.enabled = true;
				levelUpStatFieldRends[3].material = blueTextMat;
			}
		}
		else if (minuses[3].rend.enabled)
		{
			minuses[3].rend.enabled = false;
			levelUpStatFieldRends[3].material = whiteTextMat;
		}
		if (tempStats[4] > DB.END)
		{
			if (!minuses[4].rend.enabled)
			{
				minuses[4].rend.enabled = true;
				levelUpStatFieldRends[4].material = blueTextMat;
			}
		}
		else if (minuses[4].rend.enabled)
		{
			minuses[4].rend.enabled = false;
			levelUpStatFieldRends[4].material = whiteTextMat;
		}
		if (tempStats[5] > DB.CHA)
		{
			if (!minuses[5].rend.enabled)
			{
				minuses[5].rend.enabled = true;
				levelUpStatFieldRends[5].material = blueTextMat;
			}
		}
		else if (minuses[5].rend.enabled)
		{
			minuses[5].rend.enabled = false;
			levelUpStatFieldRends[5].material = whiteTextMat;
		}
		// Touched buttons are set to white. Here they darken at 4.5 per second down to a floor of
		// 0.25, so full white settles in about 0.17s. This loop uses pluses.Length to index
		// minuses, so both arrays need matching lengths.
		for (a = 0; a < pluses.Length; a++)
		{
			if (pluses[a].rend.material.color.r != 0.25f)
			{
				buttonColor = pluses[a].rend.material.color;
				shade = buttonColor.r - Time.deltaTime * 4.5f;
				if (!(shade > 0.25f))
				{
					shade = 0.25f;
				}
				pluses[a].rend.material.color = new Color(shade, shade, shade, buttonColor.a);
			}
			if (minuses[a].rend.material.color.r != 0.25f)
			{
				buttonColor = minuses[a].rend.material.color;
				shade = buttonColor.r - Time.deltaTime * 4.5f;
				if (!(shade > 0.25f))
				{
					shade = 0.25f;
				}
				minuses[a].rend.material.color = new Color(shade, shade, shade, buttonColor.a);
			}
		}
		// Buttons enlarged to 0.28 on release ease back to their resting scale of 0.18.
		for (a = 0; a < pluses.Length; a++)
		{
			if (pluses[a].tran.localScale.x != 0.18f)
			{
				scale = Mathf.Lerp(pluses[a].tran.localScale.x, 0.18f, 8f * Time.deltaTime);
				pluses[a].tran.localScale = new Vector3(scale, scale, scale);
			}
			if (minuses[a].tran.localScale.x != 0.18f)
			{
				scale = Mathf.Lerp(minuses[a].tran.localScale.x, 0.18f, 8f * Time.deltaTime);
				minuses[a].tran.localScale = new Vector3(scale, scale, scale);
			}
		}
		// While finishLevelingUp holds the lock, the animations above keep running but input is
		// ignored.
		if (levelUpInputLock)
		{
			return;
		}
		// wasTouching keeps the previous frame's count before TouchCount is overwritten. A release
		// is a frame with no touches right after a frame with some.
		wasTouching = false;
		if (TouchCount > 0)
		{
			wasTouching = true;
		}
		previousFrameTouchCount = TouchCount;
		TouchCount = 0;
		// In the macOS editor, mouse buttons act as touches: left gives 1 and right gives 2, with
		// right winning. The position comes from the mouse.
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			if (Input.GetMouseButton(0))
			{
				TouchCount = 1;
			}
			if (Input.GetMouseButton(1))
			{
				TouchCount = 2;
			}
			TouchPosition = Input.mousePosition;
		}
		else
		{
			TouchCount = Input.touchCount;
		}
		released = false;
		if (wasTouching && TouchCount == 0)
		{
			released = true;
		}
		// While touches are held, the raycast only highlights what is under them. No stat changes
		// until release.
		if (TouchCount > 0)
		{
			for (a = 0; a < TouchCount; a++)
			{
				if (Application.platform != RuntimePlatform.OSXEditor)
				{
					TouchPosition = Input.GetTouch(a).position;
				}
				ray = HUDCamera.ScreenPointToRay(TouchPosition);
				if (Physics.Raycast(ray, out hit, 200f, levelUpMask))
				{
					tempTransform = hit.transform;
					if (tempTransform.name == "levelUp_confirmButton")
					{
						glowColor = levelConfirmGlow.material.color;
						glowColor.a = 1f;
						levelConfirmGlow.material.color = glowColor;
						levelConfirmGlow.enabled = true;
					}
					else
					{
						touchedRend = tempTransform.GetComponent<Renderer>();
						touchedRend.material.color = new Color(1f, 1f, 1f);
					}
				}
			}
		}
		else if (TouchCount == 0)
		{
			// On release, no touch remains to aim with, so this raycast reuses the ray stored on
			// the last touching frame. The action applies to whatever was under the finger when it
			// lifted.
			if (released && Physics.Raycast(ray, out hit, 200f, levelUpMask))
			{
				tempTransform = hit.transform;
				if (tempTransform.name == "levelUp_confirmButton")
				{
					PlaySound(globalAudioClips[12], 0.6f, 1f);
					levelConfirmTran.localScale = new Vector3(1.3f, 1.3f, 1.3f);
					// DB is written only when points were spent. Otherwise confirm acts as Cancel
					// and just closes the screen.
					if (levelUpPointsSpent > 0)
					{
						DB.STR = tempStats[0];
						DB.DEX = tempStats[1];
						DB.INT = tempStats[2];
						DB.SKL = tempStats[3];
						DB.END = tempStats[4];
						DB.CHA = tempStats[5];
						DB.pointsToSpend = tempStats[6];
						StartCoroutine(finishLevelingUp());
					}
					else
					{
						StartCoroutine(finishLevelingUp());
					}
				}
				else
				{
					// The hit transform is compared with each of the six plus/minus pairs, and
					// hidden buttons are ignored. For example, with STR saved at 10 and
					// tempStats[0] at 10, pressing plus makes it 11, lowers the points by one,
					// sets the spent count to 1 and the label to "Okay", and the STR minus appears
					// next frame.
					tempTransform.localScale = new Vector3(0.28f, 0.28f, 0.28f);
					for (a = 0; a < 6; a++)
					{
						if (tempTransform == pluses[a].tran && pluses[a].rend.enabled)
						{
							levelUpPointsSpent++;
							tempStats[a]++;
							tempStats[6]--;
							statInfo.text = statStrings[a];
							PlaySound(globalAudioClips[23], 0.8f, 1f);
							if (levelUpPointsSpent > 0)
							{
								levelConfirmGlow.enabled = true;
								glowColor = levelConfirmGlow.material.color;
								glowColor.a = 1f;
								levelConfirmGlow.material.color = glowColor;
								levelConfirmText.text = "Okay";
							}
						}
						else if (tempTransform == minuses[a].tran && minuses[a].rend.enabled)
						{
							levelUpPointsSpent--;
							tempStats[a]--;
							tempStats[6]++;
							statInfo.text = statStrings[a];
							PlaySound(globalAudioClips[23], 0.8f, 1f);
							if (levelUpPointsSpent == 0)
							{
								levelConfirmText.text = "Cancel";
							}
						}
					}
					// Refreshes every field, including the remaining points at index 6.
					updateLevelUpFields();
				}
			}
		}
	}

	/// <summary>
	/// activeZone.x indexes the zone and activeZone.y the entrance. The cooldown applies only when
	/// escapeAvailable is set and the entrance is random, and it spreads to the entrance named by
	/// mustClearPrereq. The fade, the 1s wait and the scene load happen in every case.
	/// </summary>
	public System.Collections.IEnumerator escape()
	{
		if (escapeAvailable)
		{
			if (DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].random)
			{
				DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].cooldown = DB.zoneCooldown;
				if (DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].mustClearPrereq != -1)
				{
					DB.zones.zones[(int)DB.activeZone.x].entrances[DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].mustClearPrereq].cooldown = DB.zoneCooldown;
				}
			}
		}
		autoPilot = true;
		fade = true;
		musicFade = true;
		playerInvincible = true;
		playerTarget = null;
		yield return new WaitForSeconds(1f);
		DB.levelToLoad = "map";
		DB.skillSwapAllowed = true;
		Application.LoadLevel("middleman");
	}

	/// <summary>
	/// Derived stats are recalculated inside the lock, and the screen closes only after the 0.4s
	/// wait.
	/// </summary>
	public System.Collections.IEnumerator finishLevelingUp()
	{
		levelUpInputLock = true;
		DB.calculateDerivedStats();
		yield return new WaitForSeconds(0.4f);
		levelUpInputLock = false;
		levelingUp = false;
	}

	/// <summary>
	/// Needs levelUpStatFields to be at least as long as tempStats.
	/// </summary>
	public void updateLevelUpFields()
	{
		for (int x = 0; x < tempStats.Length; x++)
		{
			levelUpStatFields[x].text = tempStats[x].ToString();
		}
	}

	/// <summary>
	/// A target more than 60 units away is replaced by the current position, so the teleport
	/// happens in place but still uses a charge. The collider stays disabled from before the move
	/// until the end.
	/// </summary>
	public void teleport(Vector3 targetSpot, bool shadowstep = false)
	{
		int teleportSlot = -1;
		int i;

		if (Vector3.Distance(targetSpot, playerTransform.position) > 60f)
		{
			targetSpot = playerTransform.position;
		}
		teleportCharges--;
		teleporting = true;
		if (playerState != CharacterState.special)
		{
			playerState = CharacterState.idle;
		}
		movementCommandInProgress = false;
		if (currentAttack != -1 && playerAttacks[currentAttack].effect != null)
		{
			playerAttacks[currentAttack].effect.kill();
		}
		activeAttackAnimation = string.Empty;
		swingTimer = 0f;
		currentAttack = -1;
		currentAttackState = 0;
		playerCollider.enabled = false;
		// A normal teleport finds the equippedSkills slot holding Teleport to pick its sound and
		// effects, and plays none if it isn't equipped. A shadowstep uses the silent-assassin
		// effects, clears silentAssassin and tints the clone black.
		if (!shadowstep)
		{
			teleportSlot = -1;
			i = 0;
			while (i < DB.equippedSkills.Length)
			{
				if (DB.equippedSkills[i] == SkillName.Teleport)
				{
					teleportSlot = i;
					break;
				}
				i++;
			}
			if (teleportSlot != -1)
			{
				playerPowerSounds[teleportSlot].playSound(0);
				playerPowerEffects[teleportSlot].effects[0].activate(playerTransform.position, Quaternion.identity, null, false, string.Empty);
			}
			// cloneColor is set before cloneSnap so the snapshot takes this tint.
			cloneColor = new Color(1f, 1f, 1f);
		}
		else
		{
			silentAssassin = false;
			silentAssassinSounds.playSound(0);
			silentAssassinEffect1.activate(playerTransform.position, Quaternion.identity, null, false, string.Empty);
			cloneColor = new Color(0f, 0f, 0f);
		}
		cloneSnap();
		playerAgent.ResetPath();
		playerAgent.SetDestination(targetSpot);
		// The new position is read back from the agent's destination, and the agent is re-enabled
		// only after the player is placed.
		playerAgent.enabled = false;
		if (playerTarget != null)
		{
			// With a target, the player faces from the landing spot toward the target. Without
			// one, it faces along the direction of travel.
			playerTransform.rotation = Quaternion.LookRotation(playerTarget.myTransform.position - targetSpot);
		}
		else
		{
			playerTransform.rotation = Quaternion.LookRotation(targetSpot - playerTransform.position);
		}
		// Renderers are hidden for the jump, and unhideNextFrame is set so they can be shown again
		// on the next frame.
		for (i = 0; i < playerRenderer.Length; i++)
		{
			if (playerRenderer[i] != null)
			{
				playerRenderer[i].enabled = false;
			}
			unhideNextFrame = true;
		}
		playerTransform.position = playerAgent.destination;
		playerAgent.enabled = true;
		if (!shadowstep)
		{
			if (teleportSlot != -1)
			{
				playerPowerEffects[teleportSlot].effects[1].activate(playerTransform.position, Quaternion.identity, null, false, string.Empty);
			}
			setPlayerColor(1.5f, new Color(0.75f, 0.75f, 0.75f), true, false, false);
		}
		else
		{
			silentAssassinEffect2.activate(playerTransform.position, Quaternion.identity, null, false, string.Empty);
			setPlayerColor(1.5f, new Color(0f, 0f, 0f), true, false, false);
		}
		teleporting = false;
		playerCollider.enabled = true;
	}

	public void PCInput()
	{
	}
}
