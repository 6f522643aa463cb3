/*
 * Builds the player's 3D model from the armor, head, helm and weapon choices stored in DB, and
 * fills the scrolling equipment list from either the player's own items or the active merchant's
 * stock. Each list build first calls clearInventory, then makes one slot per available copy and
 * inserts it into a chain of transforms named "slot", each the child of the one above it and drawn
 * 0.75 units lower. Normal slots come before red ones, and within each group compareItems orders
 * slots by descending price, while prereqCheck decides red or normal. The fields tempGO,
 * tempTransform, tempSlotScript, compareSlot and compareSlotScript are scratch values that each
 * step overwrites.
 */
using UnityEngine;

public partial class MotherBrain_Map : MonoBehaviour
{
	public virtual void loadPlayerModel(){
		
		if (playerModel.Find("mayaFile")){Destroy(playerModel.Find("mayaFile").gameObject);}
		
		// An armor index of -1 means no armor, and the body of item 10 is used instead; female
		// bodies load the same resource path with "_female" appended.
		if (DB.male){
			if (DB.playerArmor == -1){
				tempGO = (GameObject)Instantiate(Resources.Load(DB.items[10].inGameModel));
			}else{
				tempGO = (GameObject)Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel));
			}
		}else{
			if (DB.playerArmor == -1){
				tempGO = (GameObject)Instantiate(Resources.Load(DB.items[10].inGameModel+"_female"));
			}else{
				tempGO = (GameObject)Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel+"_female"));
			}
		}
		
		tempGO.transform.name = "mayaFile";
		tempGO.transform.parent = playerModel;
		tempGO.transform.localPosition = new Vector3(0,0,0);
		tempGO.transform.localEulerAngles = new Vector3(0,0,0);
		
		// The clips in playerAnimations are added under their own names so the Play calls by name
		// at the end of this method can find them on the new body.
		playerAnimation = tempGO.animation;
		
		for (var i = 0;i<playerAnimations.Length;i++){
			playerAnimation.AddClip(playerAnimations[i],playerAnimations[i].name);
		}
		
		// The bones are looked up now because tempGO is reused below for the head, helm and
		// weapons and will no longer point at the body.
		var weaponBone1 = tempGO.transform.Find("root/chest/r_shoulder/r_elbow/r_hand/grip_r");
		var weaponBone2 = tempGO.transform.Find("root/chest/l_shoulder/l_elbow/l_hand/grip_l");
		var chest = tempGO.transform.Find("root/chest");
		var head = tempGO.transform.Find("root/chest/head");
		var quiver = tempGO.transform.Find("root/chest/quiver");
		
		// Some bodies keep their renderer on "geo", others on "root".
		playerRenderer[0] = tempGO.transform.Find("geo") ? tempGO.transform.Find("geo").GetComponent<Renderer>() : null;
		// Bodies without a "geo" child fall back to the renderer on "root".
		if (playerRenderer[0] == null){
			playerRenderer[0] = tempGO.transform.Find("root").GetComponent<Renderer>();
		}
		
		// Renderer slots filled below: 0 body, 1 head, 2 primary weapon, 3 offhand, 5 quiver, 6
		// helm. A pikeman helm gets a bald head and no helm model, whatever showHelm says; the -1
		// test comes first so DB.items is never indexed with -1.
		if (DB.playerArmor != -1 && DB.items[DB.playerArmor].helmType == HelmType.pikeman){
			tempGO = (GameObject)Instantiate(Resources.Load("Heads/Bald"));
			tempGO.transform.name = "headModel";
			tempGO.transform.parent = head;
			tempGO.transform.localPosition = new Vector3(0,0,0);
			tempGO.transform.localEulerAngles = new Vector3(0,0,0);
			playerRenderer[1] = tempGO.GetComponent<Renderer>();

		}else{
			// A bare head is used when there is no armor, the armor has no helm, or the helm is
			// hidden, so every later branch runs only with valid armor and showHelm on. A helm
			// type matched by no branch leaves the head bone empty.
			if (DB.playerArmor == -1 || DB.items[DB.playerArmor].helmType == HelmType.none || !DB.showHelm){
				tempGO = (GameObject)Instantiate(Resources.Load(DB.heads[DB.playerHead].headModel));
				tempGO.transform.parent = head;
				tempGO.transform.localPosition = new Vector3(0,0,0);
				tempGO.transform.localEulerAngles = new Vector3(0,0,0);

				if (tempGO.transform.Find("geo")){
					playerRenderer[1] = tempGO.transform.Find("geo").GetComponent<Renderer>();
				}else{
					playerRenderer[1] = tempGO.GetComponent<Renderer>();
				}
				
				// Pushes the back hair along z by the armor's hairBias, for example z 0.10 with
				// hairBias 0.03 becomes 0.07. The -1 test guards the item lookup.
				if (tempGO.transform.Find("hair_back") && DB.playerArmor != -1){
					var offsetZ = tempGO.transform.Find("hair_back").localPosition.z - DB.items[DB.playerArmor].hairBias;
					var tempVector = tempGO.transform.Find("hair_back").localPosition;
					tempVector.z = offsetZ;
					tempGO.transform.Find("hair_back").localPosition = tempVector;
					
				}
				
						
			}else if (DB.items[DB.playerArmor].helmType == HelmType.full && DB.showHelm){
				// A full helm stands in for the whole head: no head model is made, and only
				// renderer slot 6 is assigned in this branch.
				tempGO = (GameObject)Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel+"_helm"));
				tempGO.transform.parent = head;
				tempGO.transform.localPosition = new Vector3(0,0,0);
				tempGO.transform.localEulerAngles = new Vector3(0,0,0);	
				
				playerRenderer[6] = tempGO.GetComponent<Renderer>();
			
			}else if ((DB.items[DB.playerArmor].helmType == HelmType.hat && DB.showHelm)
				|| (DB.items[DB.playerArmor].helmType == HelmType.mask && DB.showHelm)){
				
				// A hat uses the head variant with "_hat" appended, while a mask keeps the plain
				// head; both then get the armor's "_helm" model on top.
				if (DB.items[DB.playerArmor].helmType == HelmType.hat){
					tempGO = (GameObject)Instantiate(Resources.Load(DB.heads[DB.playerHead].headModel+"_hat"));
				}else{
					tempGO = (GameObject)Instantiate(Resources.Load(DB.heads[DB.playerHead].headModel));
				}
				
				tempGO.transform.parent = head;
				tempGO.transform.localPosition = new Vector3(0,0,0);
				tempGO.transform.localEulerAngles = new Vector3(0,0,0);
				
				if (tempGO.transform.Find("geo")){
					playerRenderer[1] = tempGO.transform.Find("geo").GetComponent<Renderer>();
				}else{
					playerRenderer[1] = tempGO.GetComponent<Renderer>();
				}
				
				if (tempGO.transform.Find("hair_back") && DB.playerArmor != -1){
					var offsetZ2 = tempGO.transform.Find("hair_back").localPosition.z - DB.items[DB.playerArmor].hairBias;
					var tempVector2 = tempGO.transform.Find("hair_back").localPosition;
					tempVector2.z = offsetZ2;
					tempGO.transform.Find("hair_back").localPosition = tempVector2;					
				}				
				
				
				// The head renderer is already stored in slot 1, so tempGO can be reused for the
				// helm.
				tempGO = (GameObject)Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel+"_helm"));
				tempGO.transform.parent = head;
				tempGO.transform.localPosition = new Vector3(0,0,0);
				tempGO.transform.localEulerAngles = new Vector3(0,0,0);	
				
				playerRenderer[6] = tempGO.GetComponent<Renderer>();
					
			}else if (DB.items[DB.playerArmor].helmType == HelmType.ninjamask &&DB.showHelm){
				// A ninja mask is a bald head plus a mask model named "ninjaMask"; the mask's
				// renderer sits on its "geo" child.
				tempGO = (GameObject)Instantiate(Resources.Load("Heads/Bald"));
				tempGO.transform.name = "headModel";
				tempGO.transform.parent = head;
				tempGO.transform.localPosition = new Vector3(0,0,0);
				tempGO.transform.localEulerAngles = new Vector3(0,0,0);
				playerRenderer[1] = tempGO.GetComponent<Renderer>();

				tempGO = (GameObject)Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel+"_helm"));
				tempGO.transform.name = "ninjaMask";
				tempGO.transform.parent = head;
				tempGO.transform.localPosition = new Vector3(0,0,0);
				tempGO.transform.localEulerAngles = new Vector3(0,0,0);	
				
				playerRenderer[6] = tempGO.transform.Find("geo").GetComponent<Renderer>();
				
			}else if (DB.items[DB.playerArmor].helmType == HelmType.hood && DB.showHelm){
				tempGO = (GameObject)Instantiate(Resources.Load("Heads/Bald"));
				tempGO.transform.name = "headModel";
				tempGO.transform.parent = head;
				tempGO.transform.localPosition = new Vector3(0,0,0);
				tempGO.transform.localEulerAngles = new Vector3(0,0,0);
				playerRenderer[1] = tempGO.GetComponent<Renderer>();

				tempGO = (GameObject)Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel+"_helm"));
				tempGO.transform.parent = head;
				tempGO.transform.localPosition = new Vector3(0,0,0);
				tempGO.transform.localEulerAngles = new Vector3(0,0,0);	
				
				playerRenderer[6] = tempGO.GetComponent<Renderer>();

			}
		}
		
		// The primary weapon hangs on the right-hand grip; an item with an empty inGameModel gets
		// no model.
		if (DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].inGameModel != ""){
			tempGO = (GameObject)Instantiate(Resources.Load(DB.items[DB.primaryWeapon].inGameModel));
			
			tempGO.transform.parent = weaponBone1;
			tempGO.transform.localPosition = new Vector3(0,0,0);
			tempGO.transform.localEulerAngles = new Vector3(0,0,0);
			
			playerRenderer[2] = tempGO.GetComponent<Renderer>();
		
		}

		// The offhand goes on the left-hand grip into renderer slot 3.
		if (DB.offhand != -1 && DB.items[DB.offhand].inGameModel != ""){
			tempGO = (GameObject)Instantiate(Resources.Load(DB.items[DB.offhand].inGameModel));
			
			tempGO.transform.parent = weaponBone2;
			tempGO.transform.localPosition = new Vector3(0,0,0);
			tempGO.transform.localEulerAngles = new Vector3(0,0,0);
			
			playerRenderer[3] = tempGO.GetComponent<Renderer>();
				
			// A bow is renamed "group1", takes its renderer from its "geo" child, and also adds a
			// quiver model on the chest's quiver bone in renderer slot 5.
			if (DB.items[DB.offhand].itemType == ItemType.bow){
				tempGO.transform.name = "group1";
				playerRenderer[3] = tempGO.transform.Find("geo").GetComponent<Renderer>();

				tempGO = (GameObject)Instantiate(Resources.Load("Weapons/Bow_quiver"));
				tempGO.transform.parent = quiver;
				tempGO.transform.localPosition = new Vector3(0,0,0);
				tempGO.transform.localEulerAngles = new Vector3(0,0,0);
				playerRenderer[5] = tempGO.GetComponent<Renderer>();				

				
			}
		}
		
		var w1 = DB.primaryWeapon;
		var w2 = DB.offhand;
		var gender = "";
		// Female models play "female_overlay" additively on layer 5, and normalizedTime is set to
		// 1 after Play so the overlay holds its final pose; the "_f" suffix picks the female idle
		// clips below.
		if (!DB.male){
			gender = "_f";
			playerAnimation["female_overlay"].layer = 5;
			playerAnimation["female_overlay"].blendMode = AnimationBlendMode.Additive;
			playerAnimation.Play("female_overlay");
			playerAnimation["female_overlay"].normalizedTime = 1;
		}

		// The branches are tested in order, so a one-hander with no offhand gets the sword idle
		// before the later pair checks. A one-hander with a bow gets the bow idle, and two
		// one-handers get the dual idle. Anything else, such as no primary weapon, falls to the
		// sword idle.
		if (w1 != -1 && DB.items[w1].animSet == AnimSet.onehander && w2 == -1){playerAnimation.Play("sword_idle"+gender);
		}else if (w1 != -1 && DB.items[w1].itemType == ItemType.staff){playerAnimation.Play("staff_idle"+gender);
		}else if (w1 != -1 && DB.items[w1].itemType == ItemType.fist){playerAnimation.Play("unarmed_idle"+gender);
		}else if (w1 != -1 && DB.items[w1].animSet == AnimSet.twohander){playerAnimation.Play("greatsword_idle"+gender);
		}else if (w1 != -1 && DB.items[w1].animSet == AnimSet.onehander && 
						w2 != -1 && DB.items[w2].itemType == ItemType.bow){playerAnimation.Play("bow_idle"+gender);
		}else if (w1 != -1 && DB.items[w1].animSet == AnimSet.onehander && 
						w2 != -1 && DB.items[w2].animSet == AnimSet.onehander){playerAnimation.Play("dual_idle"+gender);
		}else{
			
			playerAnimation.Play("sword_idle"+gender);
		}
			
	}

	/// <summary>
	/// Lists the active merchant's stock for one equipment slot. The loop index serves both as the
	/// position in the merchant's inventory array and as the item id in DB.items, and each stored
	/// count becomes that many rows.
	/// </summary>
	public virtual void generateMerchantInventory(int whichSlot){
		
		// Restocks when the timer has run out: the merchant's stock is randomized, then the timer
		// is reset to timeToRestock.
		if (DB.merchants.merchants[activeMerchant].timer <= 0){
			DB.randomizeMerchant(activeMerchant);
			DB.merchants.merchants[activeMerchant].timer = DB.merchants.merchants[activeMerchant].timeToRestock;
		}

		// clearInventory turns noChoicesWarning off, so it is turned back on only after clearing;
		// it then stays on unless at least one slot is placed.
		clearInventory();
		clearInventory2();
		inventoryBottom.localPosition = new Vector3(0,0,0);
		noChoicesWarning.enabled = true;
		
		for (var i = 0; i<DB.merchants.merchants[activeMerchant].inventory.Length; i++){
			if (DB.merchants.merchants[activeMerchant].inventory[i] <= 0){continue;}
			
			// Status 0 leaves the item out of the list.
			var status = 0; // 1 = red text, 2 = normal slot
			
			// Slot 0 takes everything except shields, armor, trinkets and bows. A listed item
			// shows red unless prereqs pass and it is a one-handed type, a two-hander with
			// ColossalWeapons, a staff with StaffMaster, or debug mode is on; other types stay red
			// even with prereqs met.
			if (whichSlot == 0){
				if (DB.items[i].itemType != ItemType.shield &&	
					DB.items[i].itemType != ItemType.heavyArmor &&	
					DB.items[i].itemType != ItemType.trinket &&	
					DB.items[i].itemType != ItemType.bow &&	
					DB.items[i].itemType != ItemType.lightArmor){
					
					status = 1;
					if (prereqCheck(i)){
						if (DB.items[i].itemType == ItemType.sword || 
							DB.items[i].itemType == ItemType.mace ||
							DB.items[i].itemType == ItemType.axe ||
							DB.items[i].itemType == ItemType.dagger ||
							DB.items[i].itemType == ItemType.fist){
							
							status = 2;
							
						}else if(((DB.items[i].itemType == ItemType.sword2 || 
								DB.items[i].itemType == ItemType.axe2 ||
								DB.items[i].itemType == ItemType.mace2) &&
								DB.passiveEquipped((int)PassiveName.ColossalWeapons)) ||				//39
								(DB.items[i].itemType == ItemType.staff && DB.passiveEquipped((int)PassiveName.StaffMaster)) ||				//49
								DB.debugMode){
							
							status = 2;	
						}						
					}
				}
			}else if(whichSlot == 1){
				// Slot 1 takes bows, shields and sword, mace, axe and dagger, each needing its
				// passive (Archery, ShieldTraining or DualWield) on top of prereqs to show as
				// normal.
				if (DB.items[i].itemType != ItemType.heavyArmor &&	
					DB.items[i].itemType != ItemType.trinket &&	
					DB.items[i].itemType != ItemType.lightArmor &&
					DB.items[i].itemType != ItemType.sword2 && 
					DB.items[i].itemType != ItemType.axe2 &&
					DB.items[i].itemType != ItemType.mace2 &&
					DB.items[i].itemType != ItemType.staff &&
					DB.items[i].itemType != ItemType.fist){
					
					
					status = 1;
					if (prereqCheck(i)){
						if ((DB.items[i].itemType == ItemType.bow && DB.passiveEquipped((int)PassiveName.Archery))||					//32
							DB.items[i].itemType == ItemType.shield && DB.passiveEquipped((int)PassiveName.ShieldTraining)||					//36
							DB.items[i].itemType == ItemType.sword && DB.passiveEquipped((int)PassiveName.DualWield)||					//40
							DB.items[i].itemType == ItemType.mace && DB.passiveEquipped((int)PassiveName.DualWield)||					//40
							DB.items[i].itemType == ItemType.axe && DB.passiveEquipped((int)PassiveName.DualWield)||					//40
							DB.items[i].itemType == ItemType.dagger && DB.passiveEquipped((int)PassiveName.DualWield) ||				//40
							DB.debugMode){
							
							status = 2;
							
						}						
					}					
				}				
				
			}else if (whichSlot == 2){
				// Slot 2 takes only heavy or light armor, normal whenever prereqs pass.
				if (DB.items[i].itemType == ItemType.heavyArmor || DB.items[i].itemType == ItemType.lightArmor){
					status = 1;
					if (prereqCheck(i)){
						status = 2;
					}
				}
				
			}else if (whichSlot == 3 || whichSlot == 4){
				// Slots 3 and 4 share the same trinket filter.
				if (DB.items[i].itemType == ItemType.trinket){
					status = 1;
					if (prereqCheck(i)){
						status = 2;
					}
				}
			}
			
			var xxx = DB.merchants.merchants[activeMerchant].inventory[i];
			
			if (xxx <= 0){
				status = 0;
			}
			
			if (status == 0){continue;}			
			
			// One slot row is made per copy, so a count of 3 inserts the same item three times.
			while(xxx > 0){
			
				//for each item
				
				inventoryPresent = true;
				if (noChoicesWarning.enabled){noChoicesWarning.enabled = false;}
				
				if (status == 1){
					tempTransform = (Transform)Instantiate(inventorySlotRedPrefab);
				}else if (status == 2){
					tempTransform = (Transform)Instantiate(inventorySlotPrefab);
				}
				
				tempSlotScript = tempTransform.GetComponent<InventorySlot>();
				
				// The temporary name keeps the new slot from being found by the Find("slot")
				// lookups while it moves down the chain; the inner loop ends once it is renamed
				// "slot".
				tempTransform.name = "activeslot";
				tempSlotScript.whichItem = i;
				
				
				tempSlotScript.assignText(DB.items[i].itemName);
				tempSlotScript.iconRenderer.material.mainTexture = (Texture)Resources.Load(DB.items[i].icon);
				
				// Every new slot starts at the top of the group before it is placed.
				tempTransform.parent = inventoryGroup;
				tempTransform.localPosition = new Vector3(0,0,0);
		
				// The bottom marker drops 0.75 per slot, so after 4 slots it sits at y = -3.
				var bottomPosition = inventoryBottom.localPosition;
				bottomPosition.y -= .75f;
				inventoryBottom.localPosition = bottomPosition;
				
				// Walks down the chain until the new slot has a place. Example with prices 50 then
				// 30 and a new 40: 40 >= 50 fails, so it moves below 50; 40 >= 30 holds, so it
				// takes 30's place and 30 shifts under it, giving 50, 40, 30.
				while(tempTransform.name != "slot"){
								
					// No "slot" child means the end of the chain has been reached, and the new
					// slot stays there.
					compareSlot = tempTransform.parent.Find("slot");
					
					if (compareSlot){
						//if no compareSlot then we're at the highest
						tempTransform.position = compareSlot.position;
						
						compareSlotScript = compareSlot.GetComponent<InventorySlot>();
				
						// Copying compareSlot's world position first means reparenting (which
						// keeps world position) leaves the new slot at local zero under it, so the
						// 0.75 drop lands exactly one row lower.
						if (tempSlotScript.redSlot && !compareSlotScript.redSlot){
							
							//always put red slot below normal slot
							
							tempTransform.parent = compareSlot;
							var slotPosition = tempTransform.localPosition;
							slotPosition.y -= .75f;
							tempTransform.localPosition = slotPosition; 
						
						}else if(compareItems(i,compareSlotScript.whichItem)
							|| (compareSlotScript.redSlot && !tempSlotScript.redSlot)
							){
							
							//if my item costs more than it compare item, then push it down 1
							
							tempTransform.name = "slot";
							// The new slot takes compareSlot's place in the chain, and compareSlot
							// with everything below it becomes its child, shifted down one row.
							// Because compareItems uses >=, an equal-priced new item goes above
							// the existing one.
							tempTransform.parent = compareSlot.parent;
							compareSlot.parent = tempTransform;
							var comparePosition = compareSlot.localPosition;
							comparePosition.y -= .75f;
							compareSlot.localPosition = comparePosition;
							
						}else{
							// Otherwise the new slot moves one row further down and the loop
							// compares it with the next slot.
							tempTransform.parent = compareSlot;
							var slotPosition = tempTransform.localPosition;
							slotPosition.y -= .75f;
							tempTransform.localPosition = slotPosition; 
						}
						
					}else{
						tempTransform.name = "slot";
					}
				
				}
				
				xxx = xxx - 1;
			
			}			
			
		}
		
		// The label shows only when activeMerchant is nonnegative: "Your Inventory" while selling,
		// "Merchant's Inventory" while buying; otherwise it is hidden. Both paths need
		// inventoryTextLabel to exist.
		if (activeMerchant >= 0 && sellMode && inventoryTextLabel){
			inventoryTextLabel.text = "Your Inventory";
			inventoryTextLabelRend.enabled = true;
		}else if (activeMerchant >= 0 && !sellMode && inventoryTextLabel){
			inventoryTextLabel.text = "Merchant's Inventory";
			inventoryTextLabelRend.enabled = true;
		}else if (inventoryTextLabel){
		
			inventoryTextLabelRend.enabled = false;
		}
		
	}
	
	/// <summary>
	/// Same list build as generateMerchantInventory, but it uses the player's item quantities, and
	/// the slot filters have no debug-mode override; prereqCheck still passes everything in debug
	/// mode.
	/// </summary>
	public virtual void generateInventory(int whichSlot){
		
		clearInventory();
		clearInventory2();
		inventoryBottom.localPosition = new Vector3(0,0,0);
		noChoicesWarning.enabled = true;
		
		for (var i = 0; i<DB.items.Length; i++){
			if (DB.items[i].quantity <= 0){continue;}
			
			var status = 0; // 1 = red text, 2 = normal slot
			
			if (whichSlot == 0){
				if (DB.items[i].itemType != ItemType.shield &&	
					DB.items[i].itemType != ItemType.heavyArmor &&	
					DB.items[i].itemType != ItemType.trinket &&	
					DB.items[i].itemType != ItemType.bow &&	
					DB.items[i].itemType != ItemType.lightArmor){
					
					status = 1;
					if (prereqCheck(i)){
						if (DB.items[i].itemType == ItemType.sword || 
							DB.items[i].itemType == ItemType.mace ||
							DB.items[i].itemType == ItemType.axe ||
							DB.items[i].itemType == ItemType.dagger ||
							DB.items[i].itemType == ItemType.fist){
							
							status = 2;
							
						}else if(((DB.items[i].itemType == ItemType.sword2 || 
								DB.items[i].itemType == ItemType.axe2 ||
								DB.items[i].itemType == ItemType.mace2) &&
								DB.passiveEquipped((int)PassiveName.ColossalWeapons)) ||				//39
								(DB.items[i].itemType == ItemType.staff && DB.passiveEquipped((int)PassiveName.StaffMaster))){				//49
							
							status = 2;	
						}						
					}
				}
			}else if(whichSlot == 1){
				if (DB.items[i].itemType != ItemType.heavyArmor &&	
					DB.items[i].itemType != ItemType.trinket &&	
					DB.items[i].itemType != ItemType.lightArmor &&
					DB.items[i].itemType != ItemType.sword2 && 
					DB.items[i].itemType != ItemType.axe2 &&
					DB.items[i].itemType != ItemType.mace2 &&
					DB.items[i].itemType != ItemType.staff &&
					DB.items[i].itemType != ItemType.fist){
					
					
					status = 1;
					if (prereqCheck(i)){
						if ((DB.items[i].itemType == ItemType.bow && DB.passiveEquipped((int)PassiveName.Archery))||					//32
							DB.items[i].itemType == ItemType.shield && DB.passiveEquipped((int)PassiveName.ShieldTraining)||					//36
							DB.items[i].itemType == ItemType.sword && DB.passiveEquipped((int)PassiveName.DualWield)||					//40
							DB.items[i].itemType == ItemType.mace && DB.passiveEquipped((int)PassiveName.DualWield)||					//40
							DB.items[i].itemType == ItemType.axe && DB.passiveEquipped((int)PassiveName.DualWield)||					//40
							DB.items[i].itemType == ItemType.dagger && DB.passiveEquipped((int)PassiveName.DualWield)){					//40
							
							status = 2;
							
						}						
					}					
				}				
				
			}else if (whichSlot == 2){
				if (DB.items[i].itemType == ItemType.heavyArmor || DB.items[i].itemType == ItemType.lightArmor){
					status = 1;
					if (prereqCheck(i)){
						status = 2;
					}
				}
				
			}else if (whichSlot == 3 || whichSlot == 4){
				if (DB.items[i].itemType == ItemType.trinket){
					status = 1;
					if (prereqCheck(i)){
						status = 2;
					}
				}
			}
			
			// Copies currently equipped do not show up in the list. For example, a quantity of 2
			// with one copy as the primary weapon gives one row, and the same item in both trinket
			// slots with a quantity of 2 gives none.
			var xxx = DB.items[i].quantity;
			
			//counter how many we have equipped
			if (DB.primaryWeapon == i){xxx -= 1;}
			if (DB.offhand == i){xxx -= 1;}
			if (DB.playerArmor == i){xxx -= 1;}
			if (DB.trinket1 == i){xxx -= 1;}
			if (DB.trinket2 == i){xxx -= 1;}
			
			if (xxx <= 0){
				status = 0;
			}
			
			if (status == 0){continue;}			
			
			while(xxx > 0){
			
				//for each item
				
				inventoryPresent = true;
				if (noChoicesWarning.enabled){noChoicesWarning.enabled = false;}
				
				if (status == 1){
					tempTransform = (Transform)Instantiate(inventorySlotRedPrefab);
				}else if (status == 2){
					tempTransform = (Transform)Instantiate(inventorySlotPrefab);
				}
				
				tempSlotScript = tempTransform.GetComponent<InventorySlot>();
				
				tempTransform.name = "activeslot";
				tempSlotScript.whichItem = i;
				
				
				tempSlotScript.assignText(DB.items[i].itemName);
				tempSlotScript.iconRenderer.material.mainTexture = (Texture)Resources.Load(DB.items[i].icon);
				
				tempTransform.parent = inventoryGroup;
				tempTransform.localPosition = new Vector3(0,0,0);
		
				var bottomPosition = inventoryBottom.localPosition;
				bottomPosition.y -= .75f;
				inventoryBottom.localPosition = bottomPosition;
				
				// The same chain insertion as in the merchant list: red slots go below normal
				// ones, and each group is sorted by descending price.
				while(tempTransform.name != "slot"){
								
					compareSlot = tempTransform.parent.Find("slot");
					
					if (compareSlot){
						//if no compareSlot then we're at the highest
						tempTransform.position = compareSlot.position;
						
						compareSlotScript = compareSlot.GetComponent<InventorySlot>();
				
						if (tempSlotScript.redSlot && !compareSlotScript.redSlot){
							
							//always put red slot below normal slot
							
							tempTransform.parent = compareSlot;
							var slotPosition = tempTransform.localPosition;
							slotPosition.y -= .75f;
							tempTransform.localPosition = slotPosition; 
						
						}else if(compareItems(i,compareSlotScript.whichItem)
							|| (compareSlotScript.redSlot && !tempSlotScript.redSlot)
							){
							
							//if my item costs more than it compare item, then push it down 1
							
							tempTransform.name = "slot";
							tempTransform.parent = compareSlot.parent;
							compareSlot.parent = tempTransform;
							var comparePosition = compareSlot.localPosition;
							comparePosition.y -= .75f;
							compareSlot.localPosition = comparePosition;
							
						}else{
							tempTransform.parent = compareSlot;
							var slotPosition = tempTransform.localPosition;
							slotPosition.y -= .75f;
							tempTransform.localPosition = slotPosition; 
						}
						
					}else{
						tempTransform.name = "slot";
					}
				
				}
				
				xxx = xxx - 1;
			
			}			
			
		}
		
		if (activeMerchant >= 0 && sellMode && inventoryTextLabel){
			inventoryTextLabel.text = "Your Inventory";
			inventoryTextLabelRend.enabled = true;
		}else if (activeMerchant >= 0 && !sellMode && inventoryTextLabel){
			inventoryTextLabel.text = "Merchant's Inventory";
			inventoryTextLabelRend.enabled = true;
		}else if (inventoryTextLabel){
		
			inventoryTextLabelRend.enabled = false;
		}
	}
	
	/// <summary>
	/// Every one of the seven stat requirements must be met after scaling. Generalist lowers the
	/// scale by its rank: with rank 0.2 the modifier is 0.8, so a STR requirement of 25 rounds to
	/// 20. Debug mode passes every item.
	/// </summary>
	public virtual bool prereqCheck(int i){
		
		var pass = false;
		
		float modifier = 1;
		
		if (DB.passiveEquipped((int)PassiveName.Generalist)){modifier -= DB.passiveRank((int)PassiveName.Generalist);}//54: minthanian insight
		
		if (Mathf.RoundToInt(modifier * DB.items[i].prereqs.LVL) <= DB.LVL
			&& Mathf.RoundToInt(modifier * DB.items[i].prereqs.STR) <= DB.STR
			&& Mathf.RoundToInt(modifier * DB.items[i].prereqs.DEX) <= DB.DEX
			&& Mathf.RoundToInt(modifier * DB.items[i].prereqs.INT) <= DB.INT
			&& Mathf.RoundToInt(modifier * DB.items[i].prereqs.SKL) <= DB.SKL
			&& Mathf.RoundToInt(modifier * DB.items[i].prereqs.END) <= DB.END
			&& Mathf.RoundToInt(modifier * DB.items[i].prereqs.CHA) <= DB.CHA){
		
			pass = true;
		}
	
		if (DB.debugMode){
			pass = true;
		}
		
		return pass;
	}
	
	/// <summary>
	/// Returns true when the first item's price is at least the second's, so ties count as true.
	/// </summary>
	public virtual bool compareItems(int firstItem, int secondItem){
		var returner = false;
		
		if (DB.priceCheck(firstItem) >= DB.priceCheck(secondItem)){
			returner = true;				
		}		
		
		return returner;
		
	}

	/// <summary>
	/// Resets the list view before a rebuild: the label, buy/sell group, skill warning, cooldown
	/// text, menu, selection and page are all reset.
	/// </summary>
	public virtual void clearInventory(){
		
		if (inventoryTextLabel){
			inventoryTextLabel.text = "";
			inventoryTextLabelRend.enabled = false;
		}
		
		if (buySellGroup){
			var yyy = 5;
			var groupPosition = buySellGroup.localPosition;
			groupPosition.y = yyy;
			buySellGroup.localPosition = groupPosition;
		}
		
		if (skillWarning){skillWarning.enabled = false;}
		
		printCooldown("");

 		updateMenu();
		
		selectedSlot = null;
		
		inventoryPage = 0;
		
		// The group's x is set in world space, and its y is then set in local space.
		var temp = 1.077f * -1;
		var groupWorldPosition = inventoryGroup.position;
		groupWorldPosition.x = temp;
		inventoryGroup.position = groupWorldPosition;
		
		noChoicesWarning.enabled = false;

		temp = 2.649595f;
		var groupLocalPosition = inventoryGroup.localPosition;
		groupLocalPosition.y = temp;
		inventoryGroup.localPosition = groupLocalPosition;
		
		// The scroll target copies the group position only after both axes are set, so it does not
		// animate the list back toward an old position.
		inventoryPositionTarget.position = inventoryGroup.position;
		inventoryPresent = false;
		// The bottom marker goes back under the group at its origin, so each new slot's 0.75 drop
		// counts from zero again.
		inventoryBottom.parent = inventoryGroup;
		
		inventoryBottom.localPosition = new Vector3(0,0,0);
		
		
		// The head of the old chain is renamed before Destroy because Unity destroys objects only
		// at the end of the frame; without the rename, the next build's Find("slot") would find
		// the dying chain. Destroying the head removes every slot, since each one is a child of
		// the slot above it.
		if (inventoryGroup.Find("slot")){
			inventoryGroup.Find("slot").name = "oldSlots";
			Destroy (inventoryGroup.Find("oldSlots").gameObject);		
		}
		
	}

}
