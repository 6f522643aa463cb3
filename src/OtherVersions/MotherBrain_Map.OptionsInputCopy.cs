// A near-copy of optionsInput under the name that the equipment menu's handler
// (MotherBrain_Map.EquipInput) takes, moved here unchanged and left out of the build (see README.md).
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MotherBrain_Map : MonoBehaviour {

/// <summary>
/// This mirrors optionsInput, except that here the drag branch also runs on any multi-touch frame
/// that is not a new single tap. Also, Hard and VeryHard recalculate stats without calling
/// updateMenu.
/// </summary>
public virtual IEnumerator equipInput () {

		var fingerWasDown = false;

		// HAS A FINGER BEEN DOWN ON THE SCREEN?
		if (TouchCount > 0) {

			fingerWasDown = true;

		}

		// STORE THE TOUCH COUNT OF THE PREVIOUS FRAME SO WE CAN COMPARE IT TO
		// THE CURRENT FRAME.
		previousFrameTouchCount = TouchCount;
		TouchCount = 0;

		// IF WE'RE IN THE UNITY EDITOR, USE THESE TO PROVIDE INPUT FALLBACK.
		if (Application.platform == RuntimePlatform.OSXEditor) {

			if (Input.GetMouseButton (0)) {

				TouchCount = 1;

			}

			if (Input.GetMouseButton (1)) {

				TouchCount = 2;

			}

			TouchPosition = Input.mousePosition;

		} else {

			// WE GET THE NUMBER OF FINGERS TOUCHING SCREEN FOR CURRENT FRAME.
			TouchCount = Input.touchCount;

		}

		// MAKE SURE A FINGER WAS DOWN, AND HAS JUST RELEASED FROM SCREEN.
		var fingerReleased = false;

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

				ray = optionsCamera.ScreenPointToRay(TouchPosition);

				// USE OUR RAY, AND CHECK WHICH OF OUR COLLIDERS WAS HIT.
				if (Physics.Raycast(ray, out hit, 2000, mainMenuMask)) {
				
					if (hit.transform.name == "exitButton") {
					
						optionButtons[0].localScale = new Vector3(1.4f, 1.4f, 1.4f);
						
						PlaySound(menuSound, 1, 1);
						
						fade = true;
						fadeSpeed = 2;
						
						controlMode = ControlMode.Transition;
						
						// DELAY STANDS IN FOR THE HIGHLIGHT ANIMATION, AND IT
						// GIVES THE PLAYER A BETTER UI EXPERIENCE.
						yield return new WaitForSeconds(0.5f);
							
						optionsCamera.enabled = false;
						cameraLens.enabled = true;
						cornerCameraLens.enabled = true;
		
						fade = false;
						TouchCount = 0;
						previousFrameTouchCount = 0;
						
						controlMode = ControlMode.Map;
					
					 
					
					} else if (hit.transform.name == "AutoTarget") {
					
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


			} else {
		
				// APPARENTLY IN THE UNITY EDITOR, TOUCH 1 IS ALSO TOUCH 0
				if (Application.platform != RuntimePlatform.OSXEditor) {

					TouchPosition = Input.GetTouch (0).position;

				}

				ray = optionsCamera.ScreenPointToRay(TouchPosition);

				// USE OUR RAY, AND CHECK WHICH OF OUR COLLIDERS WAS HIT.
				if (Physics.Raycast(ray, out hit, 2000, mainMenuMask)) {
				
					if (hit.transform.name == "volumeSliderBar") {

						var tempTargetPosition = hit.point.x;

						if (tempTargetPosition < -1089.403f) {

							tempTargetPosition = -1089.403f;

						} else if (tempTargetPosition > -1086.295f) {
		
							tempTargetPosition = -1086.295f;

						}
			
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

						if (DB.difficulty != 0) {
						
							DB.difficulty = 0;
							optionsText.text = ("Normal Mode - A worthy challenge!");
							
							DB.calculateDerivedStats();
							
							// REINCORPORATING UPDATE MENU HERE BECAUSE IF YOU HIT THE EASIER DIFFICULTY SETTINGS WE CAN
							// DECREASE YOUR DAMAGE AND STRENGTH TO BELOW THE REQUIRED LEVEL FOR EQUIPMENT.
							updateMenu();
							
						}
					
					} else if (hit.transform.name == "Hard") {

						if (DB.difficulty != 1) {
						
							DB.difficulty = 1;
							optionsText.text = ("Hard Mode - Enemies have increased health");
							
							// Unlike the other stops, this path and the VeryHard path leave the
							// menu unrefreshed until something else calls updateMenu.
							DB.calculateDerivedStats();
							
						}
					
					} else if (hit.transform.name == "VeryHard") {

						if (DB.difficulty != 2) {
						
							DB.difficulty = 2;
							optionsText.text = ("Insane Mode - Enemies have greatly increased\nhealth and deal additional damage");
							
							DB.calculateDerivedStats();
							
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

						var tempTargetPosition = hit.point.x;

						if (tempTargetPosition < -1089.403f) {

							tempTargetPosition = -1089.403f;

						} else if (tempTargetPosition > -1086.295f) {
		
							tempTargetPosition = -1086.295f;

						}
			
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

						mapMusic.volume = DB.masterVolume * DB.musicVolume * DB.musicManager.musicTracks[7].volumeAdjust;
					 	
					
					}

				}

			}


		}

}

}
