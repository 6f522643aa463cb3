/*
 * Each call picks a camera aim point from a priority chain of flags: cinematic camera, forced
 * point, player centering, target centering, or else a blend of player, target and navigation
 * destination. It then picks a field of view that widens with distance, pushes the point back out
 * of any CameraBound planes it has crossed, and moves the camera toward it, with the overlay lens
 * copying the main lens. CameraBound objects are found and shifted by screen aspect only while the
 * cached array is null. detachImbues clears four aura entries and, for each imbue slot that is
 * set, deactivates and unparents four of that slot's effects.
 */
using UnityEngine;
using System;


public partial class MotherBrain_Ground : MonoBehaviour
{

	public virtual void  CameraAnimation()
	{
		Vector3 commandPoint;
		
		float fieldOfViewNum;
		
		if (cinematicCamera) {
			commandPoint = cinematicCamera.position;
		} else if (forceCameraCenterOnPoint) {
			commandPoint = forcedCameraPoint;
		} else if (forceCameraCenter && playerState == CharacterState.talking) {
			float xOffset = 1.5f;
			// The offset shrinks only for the two exact 4:3 resolutions listed, and every other
			// screen size keeps 1.5.
			if ((Screen.width == 1024 && Screen.height == 768) || (Screen.width == 2048 && Screen.height == 1536)) {
				xOffset = 0.7f;
			}
			commandPoint = playerTransform.position - new Vector3(0, 0, xOffset);
		} else if (forceCameraCenter) {
			if (chestTracking) {
				commandPoint = playerChest.position;
			} else {
				commandPoint = playerTransform.position;
			}
		} else if (forceCameraCenterOnTarget && playerState == CharacterState.talking) {
			float talkingOffset = 2f;
			if ((Screen.width == 1024 && Screen.height == 768) || (Screen.width == 2048 && Screen.height == 1536)) {
				talkingOffset = 1.2f;
			}
			commandPoint = dialogCamPosition.position + new Vector3(0, 0, talkingOffset);
		} else if (forceCameraCenterOnTarget) {
			// storedPoint keeps the last target position, so the camera holds there after the
			// target is gone.
			if (playerTarget) {
				storedPoint = playerTarget.myTransform.position;
			}
			commandPoint = storedPoint;
		} else {
			if (playerTarget == null) {
				commandPoint = Vector3.Lerp(playerTransform.position, playerAgent.destination, 0.3f);
			} else {
				// Averages x and z of player, target and destination, with y set to zero; for
				// example x values 0, 6 and 3 give 3.
				commandPoint = new Vector3((playerTransform.position.x + playerTarget.myTransform.position.x + playerAgent.destination.x) / 3, 0, (playerTransform.position.z + playerTarget.myTransform.position.z + playerAgent.destination.z) / 3);
			}
		}
		if (forceCameraCenter || playerState == CharacterState.idle && playerTarget == null || playerState == CharacterState.special && playerTarget == null) {
			fieldOfViewNum = 11f;
		} else {
			if (playerTarget == null) {
				fieldOfViewNum = 11f;
				// Widens by 0.04 per unit of distance and is capped below, so from 32.5 units on
				// it stays at 12.3 (11 + 32.5 * 0.04).
				fieldOfViewNum = 11f + Vector3.Distance(playerTransform.position, playerAgent.destination) * 0.04f;
			} else {
				fieldOfViewNum = 11f + Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) * 0.04f;
			}
			if (fieldOfViewNum > 12.3f) {
				fieldOfViewNum = 12.3f;
			}
		}
		// The 3.5 shift along z happens before the bounds run, so the bounds clamp the shifted
		// point.
		commandPoint -= new Vector3(0, 0, 3.5f);
		if (cameraBounds == null) {
			cameraBounds = UnityEngine.Object.FindObjectsOfType(typeof(CameraBound)) as CameraBound[];
			float scrWidth = Screen.width;
			float scrHeight = Screen.height;
			// This is an exact float comparison, so only ratios that come out as exactly 1.5 move
			// the bounds back 5, while ratios near 16:9 move them back 3.
			if ((scrWidth / scrHeight) == (1.5f)) {
				for (int i = 0; i < cameraBounds.Length; i++) {
					cameraBounds[i].myTransform.position = cameraBounds[i].myTransform.position + (cameraBounds[i].myTransform.forward * -5f);
				}
			} else {
				if ((scrWidth / scrHeight) > (1.76f) && (scrWidth / scrHeight) < (1.78f)) {
					for (int i = 0; i < cameraBounds.Length; i++) {
						cameraBounds[i].myTransform.position = cameraBounds[i].myTransform.position + (cameraBounds[i].myTransform.forward * (-3));
					}
				}
			}
		}
		for (int i = 0; i < cameraBounds.Length; i++) {
			Vector3 lineToCam = (commandPoint - cameraBounds[i].myTransform.position);
			float dotProd = Vector3.Dot(cameraBounds[i].myTransform.forward, lineToCam);
			// A negative dot product means the point lies behind the bound's forward face, and
			// subtracting forward times dot returns it to the plane, but only within 50 along the
			// normal and 70 in distance; a dot of -4 moves the point 4 along forward.
			if (dotProd < 0 && dotProd > -(50) && Vector3.Distance(commandPoint, cameraBounds[i].myTransform.position) < (70f)) {
				commandPoint -= (cameraBounds[i].myTransform.forward * dotProd);
			}
		}
		float TrackingSpeed = 3f;
		if (fastTracking) {
			TrackingSpeed = 15f;
		}
		if (commandPoint.y != 0 && !chestTracking && !allowHeight) {
			commandPoint.y = 0;
		}
		// cameraSnap is a one-shot flag that jumps position and field of view this frame and then
		// clears itself.
		if (cameraSnap) {
			cameraSnap = false;
			cameraTransform.position = commandPoint;
			cameraLens.fieldOfView = fieldOfViewNum;
		} else {
			// Dividing by timeScale keeps the follow rate tied to real time when the game is
			// slowed or sped up.
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, commandPoint, TrackingSpeed * Time.deltaTime / Time.timeScale);
			cameraLens.fieldOfView = Mathf.Lerp(cameraLens.fieldOfView, fieldOfViewNum, (1f) * Time.deltaTime / Time.timeScale);
		}
		cameraLensOverlay.fieldOfView = cameraLens.fieldOfView;
	}

	public virtual void  detachImbues()
	{
		auras[39].auraDuration = 0;
		auras[39].auraStacks = 0;
		auras[40].auraDuration = 0;
		auras[40].auraStacks = 0;
		auras[41].auraDuration = 0;
		auras[41].auraStacks = 0;
		auras[42].auraDuration = 0;
		auras[42].auraStacks = 0;
		// A slot of -1 means no imbue, so there is nothing to deactivate or detach for it.
		if (flameWeaponSlot > -1) {
			for (int i = 0; i < 4; i++) {
				playerPowerEffects[flameWeaponSlot].effects[i].deactivate();
				playerPowerEffects[flameWeaponSlot].effects[i].myTransform.parent = null;
			}
		}
		if (arcticWeaponSlot > -1) {
			for (int i = 0; i < 4; i++) {
				playerPowerEffects[arcticWeaponSlot].effects[i].deactivate();
				playerPowerEffects[arcticWeaponSlot].effects[i].myTransform.parent = null;
			}
		}
		if (thunderingWeaponSlot > -1) {
			for (int i = 0; i < 4; i++) {
				playerPowerEffects[thunderingWeaponSlot].effects[i].deactivate();
				playerPowerEffects[thunderingWeaponSlot].effects[i].myTransform.parent = null;
			}
		}
		if (envenomSlot > -1) {
			for (int i = 0; i < 4; i++) {
				playerPowerEffects[envenomSlot].effects[i].deactivate();
				playerPowerEffects[envenomSlot].effects[i].myTransform.parent = null;
			}
		}
	}
}
