/*
 * Handles one frame of touch or mouse input for the equipment, skills and passive menus, plus a
 * buy/sell mode when activeMerchant is zero or more. Each call reads the touch count and then
 * takes one of two branches. While one finger is held, it starts scrolls, model rotation and
 * button presses on the touch's first frame, and moves scroll targets or the preview model on
 * later frames. On the frame the touch ends, it acts on the tapped slot, stat frame or buy/sell
 * button. State carried between calls lives in fields: TouchCount and previousFrameTouchCount
 * detect touch start and end, initialTouchPosition anchors drags, and rotationMode,
 * inventoryScrollMode and statScrollMode record what the current touch is doing until release
 * clears them.
 */
using UnityEngine;
using System.Collections;

public partial class MotherBrain_Map : MonoBehaviour {

		/// <summary>
		/// equipInput runs as a coroutine so the exit branch can wait half a second in the middle of
		/// it. The rest of the method runs within a single frame.
		/// </summary>
		public IEnumerator equipInput(){

		// Scratch vector, because Transform.position and localPosition return copies: each edit
		// changes this copy and then assigns it back.
		Vector3 tempPosition;

// A glow fades at three alpha units per second, so at 60 fps each frame removes 0.05 and full
// alpha 1 is gone after about a third of a second. At zero the renderer is disabled, and the alpha
// test stops further fading.
if(buyGlow && buyGlow.material.color.a > 0){
			Color tempColor = buyGlow.material.color;
			tempColor.a = tempColor.a - Time.deltaTime * 3;
			buyGlow.material.color = tempColor;
			if(buyGlow.material.color.a <= 0)
				buyGlow.enabled = false;
}
			// The sell glow fades by the same rule on its own, so both glows can be fading at
			// once.
			if(sellGlow && sellGlow.material.color.a > 0){
			Color tempColor2 = sellGlow.material.color;
			tempColor2.a = tempColor2.a - Time.deltaTime * 3;
			sellGlow.material.color = tempColor2;
			if(sellGlow.material.color.a <= 0)
				sellGlow.enabled = false;
		}
		
			// isTouching comes from the count left by the previous call, read before TouchCount is
			// overwritten below.
			bool isTouching = false;
	if(TouchCount > 0)
		isTouching = true;

	    // Comparing this saved count with 1 later finds the first frame of a single touch.
	    previousFrameTouchCount = TouchCount;
	    
	TouchCount = 0;
	
	// In the macOS editor the mouse buttons set the count. The left button gives 1 and the right
	// button gives 2, which wins when both are held because it is checked second. The position
	// follows the mouse every frame, pressed or not.
	if (Application.platform == RuntimePlatform.OSXEditor) {
	
		if(Input.GetMouseButton(0))
			TouchCount = 1;
		   if(Input.GetMouseButton(1))
		   TouchCount = 2;
			TouchPosition = (Vector2)Input.mousePosition;
	} else {
		// On other platforms the real contact count is used, and the position is read only in the
		// single-touch branch.
		TouchCount = Input.touchCount;
	}
	
	bool isTouchEnding = false;
	
	// A touch ends on the first frame with no contact after a frame that had any. A press and
	// release inside one frame is never seen, because isTouching would be false.
	if(isTouching && TouchCount == 0)
		isTouchEnding = true;
	

	
		// Only exactly one contact drives this branch. With two contacts neither branch runs until
		// release.
		if(TouchCount == 1){
		
		// On devices the position is refreshed only while one finger is down. After release
		// TouchPosition still holds the last single-touch point, which the release raycast uses.
		if(Application.platform != RuntimePlatform.OSXEditor)
		TouchPosition = Input.GetTouch(0).position;
		
		// While a merchant is open, holding a finger on Buy or Sell keeps that glow at full alpha
		// every frame. Once the finger moves off, the fade above takes over.
		if(activeMerchant >= 0){
		ray = equipMenuCamera.ScreenPointToRay(TouchPosition);
			if (Physics.Raycast(ray, out hit, 2000, mainMenuMask)){
					tempTransform = hit.transform;
if(tempTransform.name == "Button_Buy"){
	Color tempColor = buyGlow.material.color;
			tempColor.a = 1;
			buyGlow.material.color = tempColor;
			buyGlow.enabled = true;
}else if(tempTransform.name == "Button_Sell"){
			Color tempColor2 = sellGlow.material.color;
			tempColor2.a = 1;
			sellGlow.material.color = tempColor2;
			sellGlow.enabled = true;
}
			}
		}


		
		// This runs on the first frame of a single touch, when the previous count was 0, or 2 when
		// dropping from two fingers. It records the drag anchor and hit-tests with two masks, so
		// one touch may both arm a scroll and press a button.
		if(previousFrameTouchCount != 1){
		initialTouchPosition = TouchPosition;
		 
		ray = equipMenuCamera.ScreenPointToRay(TouchPosition);
			if (Physics.Raycast(ray, out hit, 2000, scrollingMask)){
					// Arming mode 1 copies the visible group's position into its target and into
					// inventoryPositionCache, so later drag offsets start from where the list
					// already is. inventoryPage picks which of the two lists is armed.
					if(inventoryPresent && hit.transform.name == "InventoryScrollingHitbox"){
					inventoryScrollMode = 1;
					if(inventoryPage == 0){
						inventoryPositionTarget.position = inventoryGroup.position;
						inventoryPositionCache = inventoryPositionTarget.position;
					}else{
						inventoryPositionTarget2.position = inventoryGroup2.position;
						inventoryPositionCache = inventoryPositionTarget2.position;
					}
					}else if(hit.transform.name == "StatScrollingHitbox"){
						// The stat list is armed the same way through statPositionCache; unlike
						// the inventory it does not check inventoryPresent.
						statScrollMode = 1;
						statPositionTarget.position = statGroup.position;
						statPositionCache = statPositionTarget.position;
					}
			}

			if (Physics.Raycast(ray, out hit, 2000, mainMenuMask)){
					tempTransform = hit.transform;
					
					// Page buttons respond only when activeMerchant is -1. With a merchant open
					// these names match no branch and the hit does nothing.
					if(tempTransform.name == "equipButton" && activeMerchant == -1){
						PlaySound(menuSound,1,1);
					showPage(0);
					highlight(null,"");
					printText("Tap one of the slots surrounding your character to change your equipment.");
					clearInventory();
					}else if(tempTransform.name == "skillsButton" && activeMerchant == -1){
						PlaySound(menuSound,1,1);
					showPage(1);
					highlight(null,"");
					// The prompt shows DB.skillCount, the same limit that gates skill-slot taps
					// below.
					printText("Select up to " + DB.skillCount + " active skills to bring into battle by tapping the slots above.");
					clearInventory();
					}else if(tempTransform.name == "passiveButton" && activeMerchant == -1){
						PlaySound(menuSound,1,1);
					showPage(2);
					highlight(null,"");
					printText("Select up to " + DB.passiveCount + " passive skills by tapping the slots above.  Passive skills are always in effect, and do not need to be manually activated.");
					clearInventory();
					}else if(tempTransform.name == "Text_Level"){
					PlaySound(menuSound,1,1);
					highlight(null,"");
					printText("Your current character level.  The bar beneath it represents how close you are to gaining another level.");
					clearInventory();
					}else if(tempTransform.name == "magicFieldFrame"){
					PlaySound(menuSound,1,1);
					highlight(tempTransform,"rectangle");
					printText("This value represents your spellpower, which effects the potency of all magical skills.");
					clearInventory();
					}else if(tempTransform.name == "armorFieldFrame"){
					PlaySound(menuSound,1,1);
					highlight(tempTransform,"rectangle");
					printText("This is your current armor value, which reduces the damage you take from all attacks.");
					clearInventory();
					}else if(tempTransform.name == "powerFieldFrame"){
					PlaySound(menuSound,1,1);
					highlight(tempTransform,"rectangle");
					printText("This is your weapon's attack power, which includes both the base power of the weapon, as well as the bonus from your stats and any applicable passive skills.");
					clearInventory();
					}else if(tempTransform.name == "exitButton"){
						// Exit enlarges the button, starts a fade at speed 2, and before the wait
						// either switches controlMode to Transition on the map screen or sets
						// killInput.
						exitButton.localScale = new Vector3(1.6f, 1.6f, 1.6f);
						PlaySound(menuSound,1,1);
fade = true;
fadeSpeed = 2;
if(onMapScreen)
controlMode = ControlMode.Transition;
else
killInput = true;

			// The wait splits the exit. Everything above runs in the tapped frame, and the cleanup
			// below runs about half a second later.
			yield return new WaitForSeconds(0.5f);
			clearInventory();
				equipMenuCamera.enabled = false;
	equipMenuCamera2.enabled = false;
	playerPreviewCamera.enabled = false;
		fade = false;

	// Zeroing both counts makes the next call see no touch in progress, so this touch is not read
	// as a release tap afterwards.
	TouchCount = 0;
	previousFrameTouchCount = 0;

	// On the map screen the lens cameras come back and control returns to Map mode. Elsewhere
	// killInput is lifted and motherBrain's closeInventory coroutine is started.
	if(onMapScreen){
	cameraLens.enabled = true;
cornerCameraLens.enabled = true;
controlMode = ControlMode.Map;
	}else{
	killInput = false;
StartCoroutine(motherBrain.closeInventory());
	}
					}else if(tempTransform.name == "weaponFrame"){
					// Each equipment frame stores activeSlot: 0 weapon, 1 offhand, 2 armor, 3 and
					// 4 trinkets. Later inventory and buy/sell calls reuse it. lastPowerSlotShown
					// is 1 only for the offhand frame.
					lastPowerSlotShown = 0;
					activeSlot = 0;
						PlaySound(menuSound,1,1);
					highlight(tempTransform,"square");
						// With a merchant open, choosing a slot clears both lists and the text and
						// puts buySellGroup at local y 0. Buy or Sell must then be tapped to fill
						// a list, and those handlers move the group to y 5.
						if(activeMerchant >= 0){
								printText("");
								clearInventory();
							clearInventory2();
						tempPosition = buySellGroup.localPosition;
						tempPosition.y = 0;
						buySellGroup.localPosition = tempPosition;
						}else{
					// Without a merchant the slot's inventory is built and the equipped item
					// described. The index -1 marks an empty slot and is tested before DB.items is
					// indexed.
					generateInventory(0);
					if(DB.primaryWeapon == -1)
					printText("This is your primary weapon slot.");
					else
					printText(DB.items[DB.primaryWeapon].itemName + ": " + DB.items[DB.primaryWeapon].description);
						}
					}else if(tempTransform.name == "offhandFrame"){
					lastPowerSlotShown = 1;
					activeSlot = 1;
						PlaySound(menuSound,1,1);
					highlight(tempTransform,"square");
						if(activeMerchant >= 0){
								printText("");
								clearInventory();
							clearInventory2();
						tempPosition = buySellGroup.localPosition;
						tempPosition.y = 0;
						buySellGroup.localPosition = tempPosition;
						}else{
					generateInventory(1);
					// Whenever equipLabelIcons[4] is enabled, the passive-skill message wins over
					// both the empty and the item text.
					if(equipLabelIcons[4].enabled)
					printText("This is your secondary weapon slot.  It can only be used if you have certain passive skills equipped, for example, 'Shield Training' allows the use of shields.");
					else if(DB.offhand == -1)
					printText("This is your secondary weapon slot.");
					else
					printText(DB.items[DB.offhand].itemName + ": " + DB.items[DB.offhand].description);
						}
					}else if(tempTransform.name == "armorFrame"){
					lastPowerSlotShown = 0;
					activeSlot = 2;
						PlaySound(menuSound,1,1);
					highlight(tempTransform,"square");
						if(activeMerchant >= 0){
								printText("");
								clearInventory();
							clearInventory2();
						tempPosition = buySellGroup.localPosition;
						tempPosition.y = 0;
						buySellGroup.localPosition = tempPosition;
						}else{
					generateInventory(2);
					if(DB.playerArmor == -1)
					printText("This is your armor slot.");
					else
					printText(DB.items[DB.playerArmor].itemName + ": " + DB.items[DB.playerArmor].description);
						}
					}else if(tempTransform.name == "trinketFrame1"){
					lastPowerSlotShown = 0;
					activeSlot = 3;
						PlaySound(menuSound,1,1);
					highlight(tempTransform,"square");
						if(activeMerchant >= 0){
								printText("");
								clearInventory();
							clearInventory2();
						tempPosition = buySellGroup.localPosition;
						tempPosition.y = 0;
						buySellGroup.localPosition = tempPosition;
						}else{
					generateInventory(3);
					if(DB.trinket1 == -1)
					printText("This is one of your two accessory slots.");
					else
					printText(DB.items[DB.trinket1].itemName + ": " + DB.items[DB.trinket1].description);
						}
					}else if(tempTransform.name == "trinketFrame2"){
					lastPowerSlotShown = 0;
					activeSlot = 4;
						PlaySound(menuSound,1,1);
					highlight(tempTransform,"square");
						if(activeMerchant >= 0){
								printText("");
								clearInventory();
							clearInventory2();
						tempPosition = buySellGroup.localPosition;
						tempPosition.y = 0;
						buySellGroup.localPosition = tempPosition;
						}else{
					generateInventory(4);
					if(DB.trinket2 == -1)
					printText("This is one of your two accessory slots.");
					else
					printText(DB.items[DB.trinket2].itemName + ": " + DB.items[DB.trinket2].description);
						}
					}else if(tempTransform.name == "PlayerPreviewHitbox"){
// Starting a rotation stores the model's current yaw. Rotation below is always rebuilt from this
// start angle plus the whole drag, never added frame by frame.
rotationMode = true;
startingOrientation = playerModel.localEulerAngles.y;
					}else if(tempTransform.name == "skillFrame1" || tempTransform.name == "skillFrame2" || tempTransform.name == "skillFrame3" || tempTransform.name == "skillFrame4" || tempTransform.name == "skillFrame5" || tempTransform.name == "skillFrame6" || tempTransform.name == "skillFrame7" || tempTransform.name == "skillFrame8"){
						// The slot index is the eleventh character of the name, valid here because
						// the names above end in one digit from 1 to 8. For example "skillFrame3"
						// gives '3', parsed to 3, minus 1 gives slot 2.
						activeSkillSlot = int.Parse(tempTransform.name[10].ToString()) - 1;
						PlaySound(menuSound,1,1);
						highlight(tempTransform,"square");

						if(currentPage == 1){
							// Slot numbers at or above DB.skillCount only clear the list and print
							// a locked message.
							if(activeSkillSlot < DB.skillCount){
									// The category list is built only on the map screen or when
									// DB.skillSwapAllowed is set. Otherwise the list is cleared
									// and skillWarning shown, but the slot's description still
									// prints.
									if(DB.skillSwapAllowed || onMapScreen)
							generateCategoryInventory(0);
							else{
							clearInventory();
							skillWarning.enabled = true;
							}
								// SkillName.Empty marks an unfilled slot. Otherwise the enum value
								// is cast to an index into DB.skills, and the description and
								// cooldown are both read at that skill's currentRank.
								if(DB.equippedSkills[activeSkillSlot] == SkillName.Empty)
								printText("Choose a skill to occupy this slot.");
								else{
								printText(DB.skills[(int)DB.equippedSkills[activeSkillSlot]].skillName + ": " + DB.skills[(int)DB.equippedSkills[activeSkillSlot]].description[DB.skills[(int)DB.equippedSkills[activeSkillSlot]].currentRank]);
								printCooldown(DB.skills[(int)DB.equippedSkills[activeSkillSlot]].cooldown[DB.skills[(int)DB.equippedSkills[activeSkillSlot]].currentRank] + " Sec Cooldown");
								}
							}else{
								clearInventory();
								printText("This skill slot is not yet available.  Increase your character level to unlock more skill slots!");
							}
						}else if(currentPage == 2){
							// Passive slots use the same checks against DB.passiveCount, with
							// PassiveName.Empty for an unfilled slot. Their description prints
							// before the list is built, and no cooldown line is shown.
							if(activeSkillSlot < DB.passiveCount){
								if(DB.equippedPassives[activeSkillSlot] == PassiveName.Empty)
								printText("Choose a passive skill to occupy this slot.");
								else
								printText(DB.passives[(int)DB.equippedPassives[activeSkillSlot]].skillName + ": " + DB.passives[(int)DB.equippedPassives[activeSkillSlot]].description[DB.passives[(int)DB.equippedPassives[activeSkillSlot]].currentRank]);
								if(DB.skillSwapAllowed || onMapScreen)
							generateCategoryInventory(1);
							else{
							clearInventory();
							skillWarning.enabled = true;
							}
							}else{
								clearInventory();
								printText("This skill slot is not yet available.  Increase your character level to unlock more passive slots!");
							}
						}
					}
			}
		}

		if(rotationMode){
				// The turn is 450 degrees per full screen width of horizontal drag. Dragging left
				// by a quarter of the width gives xDif 0.25 and a turn of 112.5 degrees from the
				// start angle.
				float xDif = (initialTouchPosition.x - TouchPosition.x)/Screen.width;
				rotationTarget.localEulerAngles = new Vector3(0,startingOrientation,0);
				rotationTarget.Rotate(0,xDif * 450,0);
			}

			if(inventoryScrollMode == 1){
// Mode 1 becomes a drag only after vertical movement above 5% of the screen height, which is more
// than 50 pixels on a 1000-pixel-tall screen.
if(Mathf.Abs((initialTouchPosition.y - TouchPosition.y)/Screen.height) > 0.05f){

				inventoryScrollMode = 2;
// Starting a drag drops the selection and hides its price. If highlightSquare2 is not already at
// local y 10 it is moved there, the text is cleared and updateMenu runs.
if(selectedSlot && selectedSlot.showingPrice)
selectedSlot.priceToggle(false);
selectedSlot = null;

if(highlightSquare2.localPosition.y != 10){
				tempPosition = highlightSquare2.localPosition;
				tempPosition.y = 10;
				highlightSquare2.localPosition = tempPosition;
				printText("");
				updateMenu();
			}
			}else if(inventoryPage == 1 && (TouchPosition.x - initialTouchPosition.x)/Screen.height > 0.14f){
				selectedCategory = null;
							inventoryPage = 0;
							tempPosition = highlightSquare2.localPosition;
							tempPosition.y = 10;
							highlightSquare2.localPosition = tempPosition;
							printText("");
							// Mode 3 matches neither drag branch and fails the release test below,
							// so the rest of this touch does nothing further.
							inventoryScrollMode = 3;
										tempPosition = inventoryGroup.position;
										tempPosition.y = 2002.65f;
										inventoryGroup.position = tempPosition;
							tempPosition = inventoryPositionTarget.position;
							tempPosition.y = 2002.65f;
							inventoryPositionTarget.position = tempPosition;
			}
			}
			
			if(inventoryScrollMode == 2){
				// The target moves six world units per full screen height, always measured from
				// the cached start. Moving the finger up by 10% of the height gives yDif2 -0.1 and
				// raises the target by 0.6.
				float yDif2 = (initialTouchPosition.y - TouchPosition.y)/Screen.height;
				if(inventoryPage == 0){
				inventoryPositionTarget.position = inventoryPositionCache;
				tempPosition = inventoryPositionTarget.position;
				tempPosition.y = inventoryPositionTarget.position.y - (yDif2 * 6);
				inventoryPositionTarget.position = tempPosition;
				}else{
								inventoryPositionTarget2.position = inventoryPositionCache;
				tempPosition = inventoryPositionTarget2.position;
				tempPosition.y = inventoryPositionTarget2.position.y - (yDif2 * 6);
				inventoryPositionTarget2.position = tempPosition;
				// The same swipe-back check also runs while the second page is being dragged.
				if((TouchPosition.x - initialTouchPosition.x)/Screen.height > 0.14f){
				selectedCategory = null;
							inventoryPage = 0;
							tempPosition = highlightSquare2.localPosition;
							tempPosition.y = 10;
							highlightSquare2.localPosition = tempPosition;
							printText("");
							inventoryScrollMode = 3;
										tempPosition = inventoryGroup.position;
										tempPosition.y = 2002.65f;
										inventoryGroup.position = tempPosition;
							tempPosition = inventoryPositionTarget.position;
							tempPosition.y = 2002.65f;
							inventoryPositionTarget.position = tempPosition;
			}
				}
			}
			
						// The stat list uses the same 5% threshold. When its drag starts,
						// highlightRectangle is moved to y 10 only if it sits at local x above
						// 2.5.
						if(statScrollMode == 1 && Mathf.Abs((initialTouchPosition.y - TouchPosition.y)/Screen.height) > 0.05f){
				statScrollMode = 2;
				if(highlightRectangle.localPosition.y != 10){
				if(highlightRectangle.localPosition.x > 2.5f){
				tempPosition = highlightRectangle.localPosition;
				tempPosition.y = 10;
				highlightRectangle.localPosition = tempPosition;
					}
				}
			}
			
			if(statScrollMode == 2){
				// Stat dragging uses the same six-units-per-screen-height mapping, offset from
				// statPositionCache.
				float yDif3 = (initialTouchPosition.y - TouchPosition.y)/Screen.height;
				statPositionTarget.position = statPositionCache;
				tempPosition = statPositionTarget.position;
				tempPosition.y = statPositionTarget.position.y - (yDif3 * 6);
				statPositionTarget.position = tempPosition;
			}
				
	}else if(TouchCount == 0 && isTouchEnding){
	// On release, the last recorded TouchPosition is hit-tested. A tap counts only if the touch
	// neither rotated the model nor reached drag mode or mode 3 in a list.
	ray = equipMenuCamera.ScreenPointToRay(TouchPosition);
if(Physics.Raycast(ray, out hit, 2000, mainMenuMask)){
		if(!rotationMode && inventoryScrollMode < 2 && statScrollMode < 2){
		tempTransform = hit.transform;
		
		
		// Inventory slots act only on release. tempSlotScript is the hit object's InventorySlot
		// component, read by all four page cases below.
		if(tempTransform.name == "slot"){
		tempSlotScript = tempTransform.GetComponent<InventorySlot>();
		
						if(currentPage == 0){
						highlight(tempSlotScript.iconTransform,"square2");
						// A tapped slot is pulled so its world y lies between 1999.65 and 2002.65.
						// A slot at 2003.15 gives a difference of 0.5 and lowers the target by
						// 0.5; one at 1999.15 raises it by 0.5.
						if(tempSlotScript.myTransform.position.y > 2002.65f){
						float difference = tempSlotScript.myTransform.position.y - 2002.65f;
tempPosition = inventoryPositionTarget.position;
tempPosition.y = inventoryPositionTarget.position.y - difference;
inventoryPositionTarget.position = tempPosition;
}else if(tempSlotScript.myTransform.position.y < 1999.65f){
						float difference2 = 1999.65f - tempSlotScript.myTransform.position.y;
tempPosition = inventoryPositionTarget.position;
tempPosition.y = inventoryPositionTarget.position.y + difference2;
inventoryPositionTarget.position = tempPosition;
}
						// The first tap on a slot selects and describes it, runs gearTest and
						// showItemRequirements, and calls priceToggle(sellMode) when a merchant is
						// open. A second tap on the same slot commits the action.
						if(selectedSlot != tempSlotScript){
						if(selectedSlot && selectedSlot.showingPrice)
selectedSlot.priceToggle(false);
						PlaySound(menuSound,1,1);
						selectedSlot = tempSlotScript;
							printText(DB.items[selectedSlot.whichItem].description);
							gearTest(selectedSlot.whichItem,0);
							showItemRequirements(selectedSlot.whichItem);
							if(activeMerchant >= 0)
							selectedSlot.priceToggle(sellMode);
						}else if(selectedSlot == tempSlotScript){
							// Without a merchant, a slot flagged redSlot only plays the error
							// sound instead of equipping.
							if(activeMerchant == -1){
							if(!selectedSlot.redSlot)
							equip(selectedSlot.whichItem);
							else
							PlaySound(errorSound,1,1);
							}else if(sellMode){
								// Selling removes one unit and pays RoundToInt(priceCheck ×
								// (DB.sellValues + CHApriceAdjust(0))). For example, a price of
								// 100 with sellValues 0.5 and an adjustment of 0.05 pays 55 gold.
								highlight(null,"");
								PlaySound(sellSound,1,1);
								DB.items[selectedSlot.whichItem].quantity -= 1;
								int goldAdjust = Mathf.RoundToInt(DB.priceCheck(selectedSlot.whichItem) * (DB.sellValues + CHApriceAdjust(0)));
									DB.gold += goldAdjust;
									// The message is built while selectedSlot is still set,
									// because the selection is cleared after the list is rebuilt.
									string goldItemTextToShow = DB.items[selectedSlot.whichItem].itemName + " sold for " + goldAdjust + " gold.";
										generateInventory(activeSlot);
										printText(goldItemTextToShow);
									selectedSlot = null;
								}else if(!sellMode){
							// A purchase costs RoundToInt(priceCheck × CHApriceAdjust(1)) and
							// needs at least that much gold. For example, a price of 100 with an
							// adjustment of 0.9 costs 90.
							if(DB.gold >= Mathf.RoundToInt(DB.priceCheck(selectedSlot.whichItem) * CHApriceAdjust(1))){
								int goldAdjust2 = Mathf.RoundToInt(DB.priceCheck(selectedSlot.whichItem) * CHApriceAdjust(1));
								DB.gold -= goldAdjust2;
								highlight(null,"");
								PlaySound(sellSound,1,1);
								DB.items[selectedSlot.whichItem].quantity += 1;
string goldItemTextToShow2 = DB.items[selectedSlot.whichItem].itemName + " purchased for " + goldAdjust2 + " gold.";
	
								// The merchant's stock count for this item drops by one while the
								// player's quantity rises by one.
								DB.merchants.merchants[activeMerchant].inventory[selectedSlot.whichItem] -= 1;
								selectedSlot.priceToggle(false);
								// A slot not flagged redSlot is equipped at once; a flagged one
								// only refreshes the merchant list. selectedSlot is cleared in
								// both cases, which is why the message was composed first.
								if(!selectedSlot.redSlot)
	equip(selectedSlot.whichItem);
								else
									generateMerchantInventory(activeSlot);
									selectedSlot = null;
								printText(goldItemTextToShow2);
							}else{
							PlaySound(errorSound,1,1);
							printText("Not enough gold.");
							// When gold is short, every requirements renderer is hidden after the
							// message.
							for(int m = 0; m < requirementsRenderers.Length; m++){
							requirementsRenderers[m].enabled = false;
							}
							}
								}
						}
						}else if(currentPage == 1 && inventoryPage == 0 && tempSlotScript.category){
						// Skill category slots on the first list are pulled into the band using
						// inventoryPositionTarget. Then the category's skills are generated into
						// the second list, its group and target are set to y 2002.65, and
						// delayedPan is started.
						if(tempSlotScript.myTransform.position.y > 2002.65f){
									float difference = tempSlotScript.myTransform.position.y - 2002.65f;
tempPosition = inventoryPositionTarget.position;
tempPosition.y = inventoryPositionTarget.position.y - difference;
inventoryPositionTarget.position = tempPosition;
}else if(tempSlotScript.myTransform.position.y < 1999.65f){
									float difference2 = 1999.65f - tempSlotScript.myTransform.position.y;
tempPosition = inventoryPositionTarget.position;
tempPosition.y = inventoryPositionTarget.position.y + difference2;
inventoryPositionTarget.position = tempPosition;
}
						selectedCategory = tempSlotScript;
						generateSkillInventory(selectedCategory.whichItem,0);
						PlaySound(menuSound,1,1);
						tempPosition = inventoryGroup2.position;
						tempPosition.y = 2002.65f;
						inventoryGroup2.position = tempPosition;
						tempPosition = inventoryPositionTarget2.position;
						tempPosition.y = 2002.65f;
						inventoryPositionTarget2.position = tempPosition;
						StartCoroutine(delayedPan());
						}else if(currentPage == 1 && inventoryPage == 1 && !tempSlotScript.category){
										// Skills on the second list use the band check against
										// inventoryPositionTarget2. The first tap describes the
										// skill and its cooldown at currentRank, and a second tap
										// equips it with equipSkill(…, 0).
										if(tempSlotScript.myTransform.position.y > 2002.65f){
						float difference = tempSlotScript.myTransform.position.y - 2002.65f;
tempPosition = inventoryPositionTarget2.position;
tempPosition.y = inventoryPositionTarget2.position.y - difference;
inventoryPositionTarget2.position = tempPosition;
}else if(tempSlotScript.myTransform.position.y < 1999.65f){
						float difference2 = 1999.65f - tempSlotScript.myTransform.position.y;
tempPosition = inventoryPositionTarget2.position;
tempPosition.y = inventoryPositionTarget2.position.y + difference2;
inventoryPositionTarget2.position = tempPosition;
}
						if(selectedSlot != tempSlotScript){
						highlight(tempSlotScript.iconTransform,"square2");
						PlaySound(menuSound,1,1);
						selectedSlot = tempSlotScript;
							printText(DB.skills[selectedSlot.whichItem].skillName + ": " + DB.skills[selectedSlot.whichItem].description[DB.skills[selectedSlot.whichItem].currentRank]);
								printCooldown(DB.skills[selectedSlot.whichItem].cooldown[DB.skills[selectedSlot.whichItem].currentRank] + " Sec Cooldown");
						}else if(selectedSlot == tempSlotScript){
							equipSkill(selectedSlot.whichItem,0);
							}
						}else if(currentPage == 2 && inventoryPage == 0 && tempSlotScript.category){
						// Passive categories follow the skill-category steps with
						// generateSkillInventory(…, 1).
						if(tempSlotScript.myTransform.position.y > 2002.65f){
						float difference = tempSlotScript.myTransform.position.y - 2002.65f;
tempPosition = inventoryPositionTarget.position;
tempPosition.y = inventoryPositionTarget.position.y - difference;
inventoryPositionTarget.position = tempPosition;
}else if(tempSlotScript.myTransform.position.y < 1999.65f){
						float difference2 = 1999.65f - tempSlotScript.myTransform.position.y;
tempPosition = inventoryPositionTarget.position;
tempPosition.y = inventoryPositionTarget.position.y + difference2;
inventoryPositionTarget.position = tempPosition;
}
						selectedCategory = tempSlotScript;
						generateSkillInventory(selectedCategory.whichItem,1);
						PlaySound(menuSound,1,1);
						tempPosition = inventoryGroup2.position;
						tempPosition.y = 2002.65f;
						inventoryGroup2.position = tempPosition;
						tempPosition = inventoryPositionTarget2.position;
						tempPosition.y = 2002.65f;
						inventoryPositionTarget2.position = tempPosition;
						StartCoroutine(delayedPan());
						}else if(currentPage == 2 && inventoryPage == 1 && !tempSlotScript.category){
						// Passives on the second list are described on the first tap, with
						// gearTest(…, 1). A second tap calls equipSkill(…, 1).
						if(tempSlotScript.myTransform.position.y > 2002.65f){
						float difference = tempSlotScript.myTransform.position.y - 2002.65f;
tempPosition = inventoryPositionTarget2.position;
tempPosition.y = inventoryPositionTarget2.position.y - difference;
inventoryPositionTarget2.position = tempPosition;
}else if(tempSlotScript.myTransform.position.y < 1999.65f){
						float difference2 = 1999.65f - tempSlotScript.myTransform.position.y;
tempPosition = inventoryPositionTarget2.position;
tempPosition.y = inventoryPositionTarget2.position.y + difference2;
inventoryPositionTarget2.position = tempPosition;
}
						if(selectedSlot != tempSlotScript){
						highlight(tempSlotScript.iconTransform,"square2");
						PlaySound(menuSound,1,1);
						selectedSlot = tempSlotScript;
							printText(DB.passives[selectedSlot.whichItem].skillName + ": " + DB.passives[selectedSlot.whichItem].description[DB.passives[selectedSlot.whichItem].currentRank]);
						gearTest(selectedSlot.whichItem,1);
						}else if(selectedSlot == tempSlotScript){
						equipSkill(selectedSlot.whichItem,1);
							}
						}
		}else if(tempTransform.name == "STRframe"){
			
			// Every stat frame follows one pattern: the frame's world y goes to checkStatCropping,
			// then come the sound, the rectangle highlight, the description and a cleared
			// inventory.
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Strength - allows you to wield more powerful melee weapons, deal more damage with them, and utilize many hand-to-hand combat skills.");
						clearInventory();
		}else if(tempTransform.name == "DEXframe"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Dexterity - allows the use of bows and other light weapons, increases their effectiveness, and improves your ability to dodge attacks.");
						clearInventory();
		}else if(tempTransform.name == "INTframe"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Intelligence - the primary stat of spellcasters, increases the power of magical skills and allows you to wield staves and other arcane tools.");
						clearInventory();
		}else if(tempTransform.name == "SKLframe"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Skill - increases the critical hit chance of all attacks, and is key to wielding many diverse spells and abilities.");
						clearInventory();
		}else if(tempTransform.name == "ENDframe"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Endurance - effects your maximum health and allows the use of heavy armor, as well as many abilities demanding a rugged constitution.");
						clearInventory();
		}else if(tempTransform.name == "CHAframe"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						// Tapping this frame only explains it; nothing here reads the stat itself.
						printText("Charisma - improves the price of items you buy and sell, and is demanded by skills that require great leadership and willpower.");
						clearInventory();
		}else if(tempTransform.name == "critFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Critical Chance - your chance with each physical attack to deal extra damage.");
						clearInventory();
		}else if(tempTransform.name == "spellCritFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Spell Critical Chance - your chance with each magical attack to deal extra damage.");
						clearInventory();
		}else if(tempTransform.name == "critDamageFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Critical Effect - the multiplier for physical critical strikes.  For example, 2x would cause critical hits to deal double damage.");
						clearInventory();
		}else if(tempTransform.name == "spellCritDamageFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Spell Critical Effect - the multiplier for critical strikes with magic spells.");
						clearInventory();
		}else if(tempTransform.name == "lifeDrainFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Life Draining - each time you deal damage, you heal yourself for this percentage of the damage done.");
						clearInventory();
		}else if(tempTransform.name == "moveSpeedFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Movement Speed - how fast you run, expressed as a multiplier.  1x indicates 'normal' speed.");
						clearInventory();
		}else if(tempTransform.name == "healthFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Maximum Health - how much damage you can take before being defeated.");
						clearInventory();
		}else if(tempTransform.name == "bonusGoldFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Bonus Gold - how much extra gold you get from battle, treasure chests, etc.");
						clearInventory();
		}else if(tempTransform.name == "bonusXPFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Bonus XP - how much extra XP you gain from combat, helping you to level up faster.");
						clearInventory();
		}else if(tempTransform.name == "dodgeFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Dodge Chance - the percentage chance for most attacks to completely miss you.");
						clearInventory();
		}else if(tempTransform.name == "regenFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Health Regen - you constantly regenerate this much health per second.");
						clearInventory();
		}else if(tempTransform.name == "cooldownFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Cooldown Speed - the higher this value, the quicker your activated abilities become usable again.");
						clearInventory();
		}else if(tempTransform.name == "noCooldownFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Instant Cooldown Chance - this represents the chance that after using a skill in battle, it will instantly become usable again.");
						clearInventory();
		}else if(tempTransform.name == "attackSpeedFrame"){
			
			checkStatCropping(tempTransform.position.y);
			
						PlaySound(menuSound,1,1);
				highlight(tempTransform,"rectangle");
						printText("Attack Speed - indicates the speed at which you perform auto-attacks.");
						clearInventory();
		}else if(tempTransform.name == "Button_Buy"){
			// Buy and Sell raise buySellGroup to local y 5 and set sellMode. Then they fill the
			// list for the slot chosen earlier in activeSlot: generateMerchantInventory for
			// buying, generateInventory for selling.
			tempPosition = buySellGroup.localPosition;
			tempPosition.y = 5;
			buySellGroup.localPosition = tempPosition;
			PlaySound(menuSound,1,1);
			sellMode = false;
							generateMerchantInventory(activeSlot);
			printText("Choose an item to buy...");
		}else if(tempTransform.name == "Button_Sell"){
			tempPosition = buySellGroup.localPosition;
			tempPosition.y = 5;
			buySellGroup.localPosition = tempPosition;
			PlaySound(menuSound,1,1);
			sellMode = true;
				generateInventory(activeSlot);
				printText("Choose an item to sell...");
		}
		}
}
// These flags are cleared on the release frame whether or not anything was hit, after the tap test
// above has read them.
rotationMode = false;
inventoryScrollMode = 0;
statScrollMode = 0;
	}


	// Every path ends with this single yield, including the exit path after its wait.
	yield return null;
	}
}
