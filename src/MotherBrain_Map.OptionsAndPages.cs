using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MotherBrain_Map : MonoBehaviour {

/// <summary>
/// This is stepped once per frame while the options screen is open. A tap acts only on the frame
/// its single touch begins, because previousFrameTouchCount must be 0. Holding one touch drives the
/// sliders and difficulty stops on every later frame. Two touches (or the right mouse button in the
/// editor) do nothing.
/// </summary>
public virtual IEnumerator optionsInput () {

		bool fingerWasDown = false;

		// HAS A FINGER BEEN DOWN ON THE SCREEN?
		if (TouchCount > 0) {

			fingerWasDown = true;

		}

		// STORE THE TOUCH COUNT OF THE PREVIOUS FRAME SO WE CAN COMPARE IT TO
		// THE CURRENT FRAME.
		previousFrameTouchCount = TouchCount;
		// TouchCount is reset before the new count is read. Without the mouse fallback in the
		// editor it stays 0 whenever no button is held, which is what ends a press.
		TouchCount = 0;

		// IF WE'RE IN THE UNITY EDITOR, USE THESE TO PROVIDE INPUT FALLBACK.
		if (Application.platform == RuntimePlatform.OSXEditor) {

			if (Input.GetMouseButton (0)) {

				TouchCount = 1;

			}

			if (Input.GetMouseButton (1)) {

				// Checked after the left button, so holding both buttons reports two touches and
				// matches neither the tap branch nor the drag branch.
				TouchCount = 2;

			}

			TouchPosition = Input.mousePosition;

		} else {

			// WE GET THE NUMBER OF FINGERS TOUCHING SCREEN FOR CURRENT FRAME.
			TouchCount = Input.touchCount;

		}

		// MAKE SURE A FINGER WAS DOWN, AND HAS JUST RELEASED FROM SCREEN.
		bool fingerReleased = false;

		if (fingerWasDown && TouchCount == 0) {
		
			fingerReleased = true;
		
		}

		// BEGIN THE FOLLOWING ONLY IF A FINGER IS TOUCHING THE SCREEN.
		if (TouchCount > 0) {

			// ON THE FIRST FINGER TAP DOWN, BEGIN CHECKING RAYCAST POSITION.
			if (TouchCount == 1 && previousFrameTouchCount == 0) {

				// APPARENTLY IN THE UNITY EDITOR, TOUCH 1 IS ALSO TOUCH 0
				if (Application.platform != RuntimePlatform.OSXEditor) {

					TouchPosition = Input.GetTouch (0).position;

				}

				// Only colliders on mainMenuMask within 2000 units of the options camera can
				// react. Buttons are told apart purely by their GameObject name, so renaming one
				// in the scene silently disables it.
				ray = optionsCamera.ScreenPointToRay(TouchPosition);

				// USE OUR RAY, AND CHECK WHICH OF OUR COLLIDERS WAS HIT.
				if (Physics.Raycast(ray, out hit, 2000, mainMenuMask)) {
				
					if (hit.transform.name == "exitButton") {
					
						// The exit button always scales optionButtons[0] rather than the hit
						// transform, so the exit button must stay first in that array.
						optionButtons[0].localScale = new Vector3(1.4f, 1.4f, 1.4f);
						
						PlaySound(menuSound, 1, 1);
						
						fade = true;
						fadeSpeed = 2;
						
						// Switching to Transition before the wait keeps further taps from reaching
						// this handler while the fade plays, assuming the caller dispatches on
						// controlMode.
						controlMode = ControlMode.Transition;
						
						// DELAY STANDS IN FOR THE HIGHLIGHT ANIMATION, AND IT
						// GIVES THE PLAYER A BETTER UI EXPERIENCE.
						yield return new WaitForSeconds(0.5f);
							
						optionsCamera.enabled = false;
						cameraLens.enabled = true;
						cornerCameraLens.enabled = true;
		
						fade = false;
						// Both counts are cleared so the finger still down at the moment of exit
						// does not register as a fresh tap on the map.
						TouchCount = 0;
						previousFrameTouchCount = 0;
						
						controlMode = ControlMode.Map;
					
					 
					
					} else if (hit.transform.name == "AutoTarget") {
					
						// The 1.4 scale is undone gradually by optionsMenuAnimation, which only
						// touches transforms in optionButtons. A toggle outside that array would
						// stay enlarged.
						hit.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
						
						PlaySound(menuSound, 1, 1);
						
						if (DB.automaticTargeting) {
						
							DB.automaticTargeting = false;
						
						} else {
						
							DB.automaticTargeting = true;
						
						}
						
						optionsText.text = ("Auto Targeting - your character will\nautomatically target foes when struck, or when\ntheir current target dies.");
					
					} else if (hit.transform.name == "AutoMove") {
					
						hit.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
						
						PlaySound(menuSound, 1, 1);
						
						if (DB.automaticPursuit) {
						
							DB.automaticPursuit = false;
						
						} else {
						
							DB.automaticPursuit = true;
						
						}
						
						optionsText.text = ("Auto Movement - your character will move into\nmelee range of your target automatically, if you\ndon't have a ranged weapon equipped.");
					
					} else if (hit.transform.name == "ShowHelm") {
					
						hit.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
						
						PlaySound(menuSound, 1, 1);
						
						if (DB.showHelm) {
						
							DB.showHelm = false;
						
						} else {
						
							DB.showHelm = true;
						
						}
						
						optionsText.text = ("Toggles the visibility of your armor's helmet/hood,\nif applicable.");
					
					} else if (hit.transform.name == "DamageNumbers") {
					
						hit.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
						
						PlaySound(menuSound, 1, 1);
						
						if (DB.damageNumbers) {
						
							DB.damageNumbers = false;
						
						} else {
						
							DB.damageNumbers = true;
						
						}
						
						optionsText.text = ("Toggles the visibility of damage numbers in\ncombat.");
					
					} else if (hit.transform.name == "CrazyMode") {
					
						hit.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
						
						PlaySound(menuSound, 1, 1);
						
						if (DB.crazyModeAllowed) {
						
							DB.crazyModeAllowed = false;
						
						} else {
						
							DB.crazyModeAllowed = true;
						
						}
						
						optionsText.text = ("Crazy Mode - allows you to attack any NPC,\nincluding friendly NPC's, quest givers and trainers.\nEnable at your own risk!");
					
					}  
					
				
				}


			} else if (TouchCount == 1) {

				// IF WE'RE IN THE UNITY EDITOR, APPARENTLY THEN TOUCH IS TOUCH 0
				// NOT TOUCH 1 LIKE IT IS ON THE ACTUAL GADGET.
				if (Application.platform != RuntimePlatform.OSXEditor) {

					TouchPosition = Input.GetTouch (0).position;

				}

				ray = optionsCamera.ScreenPointToRay(TouchPosition);

				// USE OUR RAY, AND CHECK WHICH OF OUR COLLIDERS WAS HIT.
				if (Physics.Raycast(ray, out hit, 2000, mainMenuMask)) {
				
					if (hit.transform.name == "volumeSliderBar") {

						float tempTargetPosition = hit.point.x;

						if (tempTargetPosition < -1089.403f) {

							tempTargetPosition = -1089.403f;

						} else if (tempTargetPosition > -1086.295f) {
		
							tempTargetPosition = -1086.295f;

						}
			
						// The knob eases toward the clamped hit point at a rate of 16 per second
						// of frame time, so one frame moves it only part of the way. The stored
						// volume follows the knob, not the finger, and keeps changing only while
						// the finger stays on the bar.
						optionSliders[1].position = new Vector3(Mathf.Lerp(optionSliders[1].position.x, tempTargetPosition, 16 * Time.deltaTime), optionSliders[1].position.y, optionSliders[1].position.z);
						
						// CONVERT THE PERCENTAGE INTO A VOLUME.
						DB.SFXVolume = ((optionSliders[1].localPosition.x - 777 * 0.001f) / (-1554 * 0.001f));
						
						// IF WE USE THE OFFICIAL BOUNDARIES OF THE SLIDER ON THE PHONE, SOME PHONES WILL MAKE IT IMPOSSIBLE
						// TO SET THE SOUND VOLUME TO 100% OR 0% VOLUME DUE TO THE WAY THE LERP CALCULATE THIS OVER MANY FRAMES.
						// TO OVERCOME THIS WE ARE NOT ALLOWING THE SLIDER TO REACH 100% VOLUME UNLESS A USER HAS HIT THE VERY
						// END OF THE SLIDER UNIT ITSELF. ANYTHING LOWER THAN THIS 97% ADJUSTMENT WILL MAKE IT FAIRLY DIFFICULT
						// TO ACHIEVE THIS IF THE PLAYER IS TRYING TO STAY WITHIN THE BOUNDARIES OF THE SLIDER.
						if (DB.SFXVolume > 0.97f) {

							DB.SFXVolume = 1;

						}
						
						// IF WE USE THE OFFICIAL BOUNDARIES OF THE SLIDER ON THE PHONE, SOME PHONES WILL MAKE IT IMPOSSIBLE
						// TO SET THE SOUND VOLUME TO 100% OR 0% VOLUME DUE TO THE WAY THE LERP CALCULATE THIS OVER MANY FRAMES.
						// TO OVERCOME THIS WE ARE NOT ALLOWING THE SLIDER TO REACH 0% VOLUME UNLESS A USER HAS HIT THE VERY
						// END OF THE SLIDER UNIT ITSELF. ANYTHING LOWER THAN THIS 97% ADJUSTMENT WILL MAKE IT FAIRLY DIFFICULT
						// TO ACHIEVE THIS IF THE PLAYER IS TRYING TO STAY WITHIN THE BOUNDARIES OF THE SLIDER.
						if (DB.SFXVolume < 0.03f) {

							DB.SFXVolume = 0;

						}

					
					} else if (hit.transform.name == "Normal") {

						// The guard keeps a held finger from recalculating stats every frame while
						// it rests on the same difficulty stop.
						if (DB.difficulty != 0) {
						
							DB.difficulty = 0;
							optionsText.text = ("Normal Mode - A worthy challenge!");
							
							// Derived stats must be recalculated before updateMenu, since the menu
							// reads them to colour equipment requirements.
							DB.calculateDerivedStats();
							
							// REINCORPORATING UPDATE MENU HERE BECAUSE IF YOU HIT THE EASIER DIFFICULTY SETTINGS WE CAN
							// DECREASE YOUR DAMAGE AND STRENGTH TO BELOW THE REQUIRED LEVEL FOR EQUIPMENT.
							updateMenu();
							
						}
					
					} else if (hit.transform.name == "Hard") {

						if (DB.difficulty != 1) {
						
							DB.difficulty = 1;
							optionsText.text = ("Hard Mode - Enemies have increased health");
							
							DB.calculateDerivedStats();
							updateMenu();
							
						}
					
					} else if (hit.transform.name == "VeryHard") {

						if (DB.difficulty != 2) {
						
							DB.difficulty = 2;
							optionsText.text = ("Insane Mode - Enemies have greatly increased\nhealth and deal additional damage");
							
							DB.calculateDerivedStats();
							updateMenu();
							
						}
					
					} else if (hit.transform.name == "Easy") {

						if (DB.difficulty != -1) {
						
							DB.difficulty = -1;
							optionsText.text = ("Easy Mode - Your total health is higher than normal");
							
							DB.calculateDerivedStats();
							
							// REINCORPORATING UPDATE MENU HERE BECAUSE IF YOU HIT THE EASIER DIFFICULTY SETTINGS WE CAN
							// DECREASE YOUR DAMAGE AND STRENGTH TO BELOW THE REQUIRED LEVEL FOR EQUIPMENT.
							updateMenu();
							
						}
					
					} else if (hit.transform.name == "VeryEasy") {

						if (DB.difficulty != -2) {
						
							DB.difficulty = -2;
							optionsText.text = ("Casual Mode - Your health is greatly increased, and\nyour potion has unlimited charges");
							
							DB.calculateDerivedStats();
							
							// REINCORPORATING UPDATE MENU HERE BECAUSE IF YOU HIT THE EASIER DIFFICULTY SETTINGS WE CAN
							// DECREASE YOUR DAMAGE AND STRENGTH TO BELOW THE REQUIRED LEVEL FOR EQUIPMENT.
							updateMenu();
							
						}
					
					} else if (hit.transform.name == "musicvolumeSliderBar") {

						float tempTargetPosition = hit.point.x;

						if (tempTargetPosition < -1089.403f) {

							tempTargetPosition = -1089.403f;

						} else if (tempTargetPosition > -1086.295f) {
		
							tempTargetPosition = -1086.295f;

						}
			
						// Lerping rather than snapping means the volume read below lags the finger
						// by a few frames. That lag is what the 0.97 and 0.03 snaps make up for.
						optionSliders[2].position = new Vector3(Mathf.Lerp(optionSliders[2].position.x, tempTargetPosition, 16 * Time.deltaTime), optionSliders[2].position.y, optionSliders[2].position.z);
						
						// CONVERT THE PERCENTAGE INTO A VOLUME.
						DB.musicVolume = ((optionSliders[2].localPosition.x - 777 * 0.001f) / (-1554 * 0.001f));
						
						// IF WE USE THE OFFICIAL BOUNDARIES OF THE SLIDER ON THE PHONE, SOME PHONES WILL MAKE IT IMPOSSIBLE
						// TO SET THE SOUND VOLUME TO 100% OR 0% VOLUME DUE TO THE WAY THE LERP CALCULATE THIS OVER MANY FRAMES.
						// TO OVERCOME THIS WE ARE NOT ALLOWING THE SLIDER TO REACH 100% VOLUME UNLESS A USER HAS HIT THE VERY
						// END OF THE SLIDER UNIT ITSELF. ANYTHING LOWER THAN THIS 97% ADJUSTMENT WILL MAKE IT FAIRLY DIFFICULT
						// TO ACHIEVE THIS IF THE PLAYER IS TRYING TO STAY WITHIN THE BOUNDARIES OF THE SLIDER.
						if (DB.musicVolume > 0.97f) {

							DB.musicVolume = 1;

						}
						
						// IF WE USE THE OFFICIAL BOUNDARIES OF THE SLIDER ON THE PHONE, SOME PHONES WILL MAKE IT IMPOSSIBLE
						// TO SET THE SOUND VOLUME TO 100% OR 0% VOLUME DUE TO THE WAY THE LERP CALCULATE THIS OVER MANY FRAMES.
						// TO OVERCOME THIS WE ARE NOT ALLOWING THE SLIDER TO REACH 0% VOLUME UNLESS A USER HAS HIT THE VERY
						// END OF THE SLIDER UNIT ITSELF. ANYTHING LOWER THAN THIS 97% ADJUSTMENT WILL MAKE IT FAIRLY DIFFICULT
						// TO ACHIEVE THIS IF THE PLAYER IS TRYING TO STAY WITHIN THE BOUNDARIES OF THE SLIDER.
						if (DB.musicVolume < 0.03f) {

							DB.musicVolume = 0;

						}

						// Only the music source is reset here; effect volume is read from
						// DB.SFXVolume wherever sounds are played. Master volume and the per-track
						// adjustment of track 7 scale the slider value, so a slider at 1 is not
						// always full output.
						mapMusic.volume = DB.masterVolume * DB.musicVolume * DB.musicManager.musicTracks[7].volumeAdjust;
					 	
					
					}

				}

			}


		}


}

public virtual void optionsMenuAnimation () {

	// TRUE MEANS THE PLAYER CAN ALWAYS DOUBLE-CHECK / DOUBLE-CONFIRM WHETHER
	// A TOGGLE IS HIGHLIGHTED DUE TO AN ERROR.
	bool canDoubleCheck = true;

	// ANIMATE THE BUTTONS BY RETURNING THEM SLOWLY INTO THEIR ORIGINAL POSITION / SIZE.
	for (int i = 0; i < optionButtons.Length; i++) {
	
		// The exact comparison with 1 works because the lerp eventually lands on 1 in floating
		// point. Until then the scale is written every frame. A pressed button set to 1.4 shrinks
		// back by a factor tied to 5 times the frame time.
		if (optionButtons[i].localScale.x != 1) {
		
			Vector3 buttonScale = optionButtons[i].localScale;
			buttonScale.x = Mathf.Lerp(buttonScale.x, 1, 5 * Time.deltaTime);
			buttonScale.y = buttonScale.x;
			buttonScale.z = buttonScale.x;
			optionButtons[i].localScale = buttonScale;
					
		
		}
	
	}
	
	// PROVIDE SOME MINIMAL GRAPHICS THAT INDICATE THE STATUS OF EACH TOGGLE.
	if (DB.automaticTargeting && !optionCheckmarks[0].enabled) {

		optionCheckmarks[0].enabled = true;

	} else if (!DB.automaticTargeting && optionCheckmarks[0].enabled == canDoubleCheck) {

		optionCheckmarks[0].enabled = false;

	}
	
	if (DB.automaticPursuit && !optionCheckmarks[1].enabled) {

		optionCheckmarks[1].enabled = true;

	} else if (!DB.automaticPursuit && optionCheckmarks[1].enabled == canDoubleCheck) {

		optionCheckmarks[1].enabled = false;

	}
	
	if (DB.showHelm && !optionCheckmarks[2].enabled) {

		optionCheckmarks[2].enabled = true;

	} else if (!DB.showHelm && optionCheckmarks[2].enabled == canDoubleCheck) {

		optionCheckmarks[2].enabled = false;

	}
	
	if (DB.damageNumbers && !optionCheckmarks[3].enabled) {

		optionCheckmarks[3].enabled = true;

	} else if (!DB.damageNumbers && optionCheckmarks[3].enabled == canDoubleCheck) {

		optionCheckmarks[3].enabled = false;

	}
	
	if (DB.crazyModeAllowed && !optionCheckmarks[4].enabled) {

		optionCheckmarks[4].enabled = true;

	} else if (!DB.crazyModeAllowed && optionCheckmarks[4].enabled == canDoubleCheck) {

		optionCheckmarks[4].enabled = false;

	}
	
	if (DB.difficulty == 0) {
	
		// Difficulty maps to five evenly spaced stops on the slider's local x: 0 is centre, easier
		// settings move toward +0.777 and harder ones toward -0.777, in steps of 0.3885. A new
		// difficulty value needs its own branch here, or the knob stays where it last was.
		optionSliders[0].localPosition = new Vector3(Mathf.Lerp(optionSliders[0].localPosition.x, 0, 16 * Time.deltaTime), optionSliders[0].localPosition.y, optionSliders[0].localPosition.z);
	
	} else if (DB.difficulty == -1) {
	
		optionSliders[0].localPosition = new Vector3(Mathf.Lerp(optionSliders[0].localPosition.x, 0.3885f, 16 * Time.deltaTime), optionSliders[0].localPosition.y, optionSliders[0].localPosition.z);
	
	} else if (DB.difficulty == -2) {
	
		optionSliders[0].localPosition = new Vector3(Mathf.Lerp(optionSliders[0].localPosition.x, 0.777f, 16 * Time.deltaTime), optionSliders[0].localPosition.y, optionSliders[0].localPosition.z);
	
	} else if (DB.difficulty == 1) {
	
		optionSliders[0].localPosition = new Vector3(Mathf.Lerp(optionSliders[0].localPosition.x, -0.3885f, 16 * Time.deltaTime), optionSliders[0].localPosition.y, optionSliders[0].localPosition.z);
	
	} else if (DB.difficulty == 2) {
	
		optionSliders[0].localPosition = new Vector3(Mathf.Lerp(optionSliders[0].localPosition.x, -0.777f, 16 * Time.deltaTime), optionSliders[0].localPosition.y, optionSliders[0].localPosition.z);
	
	}

}

// USED FOR CROPPING THE UI AND ITS ANIMATIONS INTO THE SCREEN BOUNDARIES WHERE NEEDED.
public virtual void checkStatCropping (float thePosition) {
	
	float theCropping;
	float newPositionTarget;
	
	// IF IT'S OUT OF BOUNDS IN THE UP DIRECTION...
	if (thePosition > 2001.8523f) {
	
		// FIGURE OUT THE DISTANCE OUTSIDE THE BORDERLINE
		theCropping = (thePosition - 2001.8523f);
		
		// FIGURE OUT THE NEW LIMIT
		newPositionTarget = (statPositionTarget.position.y - theCropping);
		
		statPositionTarget.position = new Vector3(statPositionTarget.position.x, newPositionTarget, statPositionTarget.position.z);
		
	}
	
	// IF IT'S OUT OF BOUNDS IN THE DOWN DIRECTION...
	if (thePosition < 1999.507f) {
	
		// FIGURE OUT THE DISTANCE OUTSIDE THE BORDERLINE
		theCropping = (1999.507f - thePosition);
		
		// FIGURE OUT THE NEW LIMIT
		newPositionTarget = (statPositionTarget.position.y + theCropping);
		
		statPositionTarget.position = new Vector3(statPositionTarget.position.x, newPositionTarget, statPositionTarget.position.z);
		
	}

}

// USED TO DISPLAY THE LABELS FOR ANY REQUIREMENTS FOR AN ITEM OR POWER.
public virtual void showItemRequirements (int whichItem) {

	// IF THERE ARE LEVEL / STAT REDUCER PASSIVES INVOLVED WE FIRST SET THE VALUE OF THAT REDUCTION
	// TO 1.0, AND THEN REMOVE THE VALUE OF THE PASSIVE'S SKILL RANK, OTHERWISE IF THERE'S NO
	// PASSIVE, WE LEAVE IT AT 1.0.
	float requirementReducer = 1.0f;

	if (DB.passiveEquipped((int)PassiveName.Generalist)) {
	
		requirementReducer -= DB.passiveRank((int)PassiveName.Generalist);
	
	}

	// IF AN ITEM HAS NO PREREQUISITES, THEN KILL ALL THE REQUIREMENTS STAT FIELDS.
	if (DB.items[whichItem].prereqs.LVL == 0 && DB.items[whichItem].prereqs.STR == 0 &&
		DB.items[whichItem].prereqs.DEX == 0 && DB.items[whichItem].prereqs.INT == 0 &&
		DB.items[whichItem].prereqs.END == 0 && DB.items[whichItem].prereqs.CHA == 0 &&
		DB.items[whichItem].prereqs.SKL == 0) {
	
		for (var i = 0; i < requirementsRenderers.Length; i++) {
	
			requirementsRenderers[i].enabled = false;
	
		}
	
	} else {
	
		// COUNTS HOW MANY REQUIREMENT FIELDS HAVE BEEN FILLED SO FAR.
		var counter = 0;
	
		// LOAD THE APPROPRIATE PREREQUISITE.
		if (DB.items[whichItem].prereqs.LVL > 0 && counter < requirementsFields.Length) {
	
			requirementsRenderers[counter].enabled = true;
			requirementsFields[counter].text = ("LVL ") + Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.LVL);
			
			// CHECK WHETHER THE PLAYER QUALIFIES.
			if (Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.LVL) <= DB.LVL) {
			
				requirementsRenderers[counter].material = brownText;
			
			} else {
			
				requirementsRenderers[counter].material = redText;
			
			}
	
			counter++;
	
		}
		
		if (DB.items[whichItem].prereqs.STR > 0 && counter < requirementsFields.Length) {
	
			requirementsRenderers[counter].enabled = true;
			requirementsFields[counter].text = ("STR ") + Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.STR);
			
			// CHECK WHETHER THE PLAYER QUALIFIES.
			if (Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.STR) <= DB.STR) {
			
				requirementsRenderers[counter].material = brownText;
			
			} else {
			
				requirementsRenderers[counter].material = redText;
			
			}
	
			counter++;
	
		}
		
		if (DB.items[whichItem].prereqs.DEX > 0 && counter < requirementsFields.Length) {
	
			requirementsRenderers[counter].enabled = true;
			requirementsFields[counter].text = ("DEX ") + Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.DEX);
			
			// CHECK WHETHER THE PLAYER QUALIFIES.
			if (Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.DEX) <= DB.DEX) {
			
				requirementsRenderers[counter].material = brownText;
			
			} else {
			
				requirementsRenderers[counter].material = redText;
			
			}
	
			counter++;
	
		}
		
		if (DB.items[whichItem].prereqs.INT > 0 && counter < requirementsFields.Length) {
	
			requirementsRenderers[counter].enabled = true;
			requirementsFields[counter].text = ("INT ") + Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.INT);
			
			// CHECK WHETHER THE PLAYER QUALIFIES.
			if (Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.INT) <= DB.INT) {
			
				requirementsRenderers[counter].material = brownText;
			
			} else {
			
				requirementsRenderers[counter].material = redText;
			
			}
	
			counter++;
	
		}
		
		if (DB.items[whichItem].prereqs.SKL > 0 && counter < requirementsFields.Length) {
	
			requirementsRenderers[counter].enabled = true;
			requirementsFields[counter].text = ("SKL ") + Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.SKL);
			
			// CHECK WHETHER THE PLAYER QUALIFIES.
			if (Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.SKL) <= DB.SKL) {
			
				requirementsRenderers[counter].material = brownText;
			
			} else {
			
				requirementsRenderers[counter].material = redText;
			
			}
	
			counter++;
	
		}
		
		if (DB.items[whichItem].prereqs.END > 0 && counter < requirementsFields.Length) {
	
			requirementsRenderers[counter].enabled = true;
			requirementsFields[counter].text = ("END ") + Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.END);
			
			// CHECK WHETHER THE PLAYER QUALIFIES.
			if (Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.END) <= DB.END) {
			
				requirementsRenderers[counter].material = brownText;
			
			} else {
			
				requirementsRenderers[counter].material = redText;
			
			}
	
			counter++;
	
		}
		
		if (DB.items[whichItem].prereqs.CHA > 0 && counter < requirementsFields.Length) {
	
			requirementsRenderers[counter].enabled = true;
			requirementsFields[counter].text = ("CHA ") + Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.CHA);
			
			// CHECK WHETHER THE PLAYER QUALIFIES.
			if (Mathf.RoundToInt(requirementReducer * DB.items[whichItem].prereqs.CHA) <= DB.CHA) {
			
				requirementsRenderers[counter].material = brownText;
			
			} else {
			
				requirementsRenderers[counter].material = redText;
			
			}
	
			counter++;
	
		}
		
		// THIS FORMERLY REMOVED THE TOP REQUIREMENT LABEL, BUT AS WE STOPPED SHIFTING POSITIONS FOR THESE SO THAT WE CAN WEED PREREQUISITE
		// LABELS FROM DIFFERENT SIZES, THIS IS NO LONGER NEEDED.
		requirementsRenderers[4].enabled = true;
	
	}

}

// SHOWPAGE SHOWS THE INVENTORY, POWERS, OR PASSIVES DEPENDING ON THE CURRENT PAGE.
public virtual void showPage (int whichPage) {
	
	var itHasntBeenInitialized = false;
	
	if (!inventoryLabels[0].enabled && !inventoryLabels[1].enabled && !inventoryLabels[2].enabled) {
	
		itHasntBeenInitialized = true;
	
	}
	
	// The page is rebuilt only when it changes or has never been shown. A repeat call for the same
	// page skips updateSkillIcons and updatePassiveIcons, so icons refreshed from elsewhere are
	// not redrawn here.
	if (currentPage != whichPage || itHasntBeenInitialized) {

		currentPage = whichPage;
			
			if (whichPage == 0) {

				inventoryLabels[0].enabled = true;
				inventoryLabels[1].enabled = false;
				inventoryLabels[2].enabled = false;
			
				pageRenderers[0].enabled = true;
				pageRenderers[1].enabled = false;
				pageRenderers[2].enabled = false;
			
				topButtonRenderers[0].enabled = false;
				topButtonRenderers[1].enabled = true;
				topButtonRenderers[2].enabled = true;
				topButtonRenderers[3].enabled = true;
				topButtonRenderers[4].enabled = false;
				topButtonRenderers[5].enabled = false;
			
				// RESET THE EQUIP SLOT HOLDER
				equipSlotGroup.localPosition = new Vector3(equipSlotGroup.localPosition.x, 0, equipSlotGroup.localPosition.z);
			
				// HIDE THE SKILL SLOTS
				skillSlotGroup.localPosition = new Vector3(skillSlotGroup.localPosition.x, 6, skillSlotGroup.localPosition.z);
				
				// HIDE THE 9TH, 10TH AND 11TH SLOTS
				skillSlotGroup8.localPosition = new Vector3(skillSlotGroup8.localPosition.x, 6, skillSlotGroup8.localPosition.z);
			
			} else if (whichPage == 1) {
			
				// IF WE CHANGED TO THE SKILLS PAGE FROM A PAGE THAT WASN'T
				// SKILLS, WE SHOULD RUN THE DEFAULT REGARDLESS OF WHERE WE ARE.
				if ((lastPowerSlotShown == 1 && DB.offhand == -1) || 
					((lastPowerSlotShown == 1 && DB.offhand != -1) && DB.items[DB.offhand].itemType == ItemType.shield)) {
				
					// KEEP THIS ON 0, AS IT EQUALS PRIMARY POWER SLOT. IF IT'S 1 THAT EQUALS THE SECONDARY POWER SLOT.
					// THERE IS NO CURRENT PATH TO USE THE SECOND POWER SLOT IF USING A SHIELD.
					lastPowerSlotShown = 0;
					activeSlot = 0;
				
				}
				
				inventoryLabels[0].enabled = false;
				inventoryLabels[1].enabled = true;
				inventoryLabels[2].enabled = false;
			
				// Icons are refreshed before the page renderer appears, so the first visible frame
				// already shows the current skills.
				updateSkillIcons();
				
				pageRenderers[0].enabled = false;
				pageRenderers[1].enabled = true;
				pageRenderers[2].enabled = false;
			
				topButtonRenderers[0].enabled = true;
				topButtonRenderers[1].enabled = false;
				topButtonRenderers[2].enabled = true;
				topButtonRenderers[3].enabled = false;
				topButtonRenderers[4].enabled = true;
				topButtonRenderers[5].enabled = false;
			
				// HIDE THE EQUIP SLOT
				equipSlotGroup.localPosition = new Vector3(equipSlotGroup.localPosition.x, 6, equipSlotGroup.localPosition.z);
			
				// BECAUSE WE DON'T WANT TO DRAW THAT MANY SKILL BOXES UNLESS WE NEED IT, AND JUST POINT TO WHAT WE USE, WE
				// NEED TO DECIDE WHETHER WE HAVE 8 OR 9, 10 OR 11 SLOTS TO USE, AND WE ALREADY HAVE A SEPARATE SLOT SET
				// IF WE HAVE MORE THAN SIX - 0 MEANS TRUE, IT'S ON. 6 MEANS IT'S OFF.
				if (DB.skillCount > 6) {
					
					skillSlotGroup8.localPosition = new Vector3(skillSlotGroup8.localPosition.x, 0, skillSlotGroup8.localPosition.z);
					skillSlotGroup.localPosition = new Vector3(skillSlotGroup.localPosition.x, 6, skillSlotGroup.localPosition.z);
				
				} else {
				
					skillSlotGroup.localPosition = new Vector3(skillSlotGroup.localPosition.x, 0, skillSlotGroup.localPosition.z);
					skillSlotGroup8.localPosition = new Vector3(skillSlotGroup8.localPosition.x, 6, skillSlotGroup8.localPosition.z);
				
				}
				
			} else if (whichPage == 2) {
			
				// IF WE CHANGED TO THE SKILLS PAGE FROM A PAGE THAT WASN'T
				// SKILLS, WE SHOULD RUN THE DEFAULT REGARDLESS OF WHERE WE ARE.
				if ((lastPowerSlotShown == 1 && DB.offhand == -1) || 
					((lastPowerSlotShown == 1 && DB.offhand != -1) && DB.items[DB.offhand].itemType == ItemType.shield)) {
				
					lastPowerSlotShown = 0;
					activeSlot = 0;
				
				}
				
				inventoryLabels[0].enabled = false;
				inventoryLabels[1].enabled = false;
				inventoryLabels[2].enabled = true;
				
				updatePassiveIcons();
				
				pageRenderers[0].enabled = false;
				pageRenderers[1].enabled = false;
				pageRenderers[2].enabled = true;
			
				topButtonRenderers[0].enabled = true;
				topButtonRenderers[1].enabled = true;
				topButtonRenderers[2].enabled = false;
				topButtonRenderers[3].enabled = false;
				topButtonRenderers[4].enabled = false;
				topButtonRenderers[5].enabled = true;
			
				// HIDE THE EQUIP SLOT
				equipSlotGroup.localPosition = new Vector3(equipSlotGroup.localPosition.x, 6, equipSlotGroup.localPosition.z);
			
				// SKILL GROUPS ARE MOVED OUT CLEANLY BECAUSE THEY HAVE TO BE.
				skillSlotGroup.localPosition = new Vector3(skillSlotGroup.localPosition.x, 0, skillSlotGroup.localPosition.z);
				skillSlotGroup8.localPosition = new Vector3(skillSlotGroup8.localPosition.x, 6, skillSlotGroup8.localPosition.z);
				
			}

	}
	
	// IF A MERCHANT IS VISIBLE, HIDE ALL THE TOP BUTTONS
	if (activeMerchant != -1) {
	
		inventoryLabels[0].enabled = false;
		inventoryLabels[1].enabled = false;
		inventoryLabels[2].enabled = false;
			
		topButtonRenderers[0].enabled = false;
		topButtonRenderers[1].enabled = false;
		topButtonRenderers[2].enabled = false;
		topButtonRenderers[3].enabled = false;
		topButtonRenderers[4].enabled = false;
		topButtonRenderers[5].enabled = false;
		
	}

}

}
