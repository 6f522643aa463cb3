/*
 * Runs the player-side flow around talking, looting, menus, dying and leaving a scene. forceDialog
 * sets playerTarget. showResponse, executeResponse and openMerchant read that target, and
 * terminateDialog clears it. openInventory and openMerchant hand DB to inventoryBrain and swap
 * cameras, and closeInventory takes DB back and starts any dialog that forceDialog queued
 * meanwhile. Per-frame routines such as Pickups, activateNearbyFoes, ArenaDeathSequence and
 * DeathScreen keep their own timers (pickupPulse, awakenPulse, deathScreenProgress).
 * finalTransition either loads another level through the "middleman" scene or teleports the player
 * and pets to an exit.
 */
using UnityEngine;
using System.Collections;

public partial class MotherBrain_Ground : MonoBehaviour {
	
	/// <summary>
	/// Shrinks the top speech, prints the chosen response in the bottom speech and then pops in
	/// three thought bubbles at 1.8 times baseBubbleSize, 0.05 s apart. Each later bubble re-reads
	/// showThoughtBubbles after the wait, so clearing that flag during a pause stops the remaining
	/// bubbles.
	/// </summary>
	public virtual IEnumerator showResponse(int whichResponse) {
		shrinkTopSpeech=true;
		showBottomSpeech=true;
		// The text is looked up through playerTarget's dialog and currentExchange, so playerTarget
		// must already be set by forceDialog and whichResponse must be a valid index into that
		// exchange's responses.
		string tempString=DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[whichResponse].speech;
		tempString=extractSpecialCharacters(tempString);
		printDialog(tempString, false);
		bottomSpeechArrowRend.enabled=false;
		forceCameraCenterOnTarget=false;
		forceCameraCenter=true;
		// All three are hidden first so they reappear strictly in order 0, 1, 2, whatever state a
		// previous response left them in.
		thoughtBubbleRend[0].enabled=false;
		thoughtBubbleRend[1].enabled=false;
		thoughtBubbleRend[2].enabled=false;
		showThoughtBubbles=true;
		if(showThoughtBubbles) {
			thoughtBubbleRend[0].enabled=true;
			thoughtBubble[0].localScale=new Vector3(baseBubbleSize*1.8f, baseBubbleSize*1.8f, baseBubbleSize*1.8f);
			yield return new WaitForSeconds(0.05f);
		}
		if(showThoughtBubbles) {
			thoughtBubbleRend[1].enabled=true;
			thoughtBubble[1].localScale=new Vector3(baseBubbleSize*1.8f, baseBubbleSize*1.8f, baseBubbleSize*1.8f);
			yield return new WaitForSeconds(0.05f);
		}
		if(showThoughtBubbles) {
			thoughtBubbleRend[2].enabled=true;
			thoughtBubble[2].localScale=new Vector3(baseBubbleSize*1.8f, baseBubbleSize*1.8f, baseBubbleSize*1.8f);
		}
		yield break;
	}
	
	/// <summary>
	/// Waits until the target has finished animating, then yields the generator's enumerator, which
	/// Unity runs as a nested coroutine before this one ends.
	/// </summary>
	public virtual IEnumerator executeResponse(int whichResponse) {
		while(playerTarget.animating) {
			yield return null;
		}
		yield return new ResponseActionsGenerator(whichResponse, this).GetEnumerator();
	}
	
	/// <summary>
	/// The target goes back to sentry unless dontResetState is set. In that case the state is left
	/// alone and the flag is consumed, so it only protects one dialog end. playerTarget is cleared
	/// last because the earlier lines read it.
	/// </summary>
	public virtual void terminateDialog() {
		if(!playerTarget.dontResetState) {
			playerTarget.myState=TargetState.sentry;
		} else {
			playerTarget.dontResetState=false;
		}
		playerState=CharacterState.idle;
		actionBarState=ActionBarState.friendly;
		showActionBar=true;
		ShowActionBar();
		bottomSpeechArrowRend.enabled=false;
		showTopSpeech=false;
		showBottomSpeech=false;
		forceCameraCenterOnTarget=false;
		forceCameraCenter=false;
		playerTarget=null;
	}
	
	/// <summary>
	/// Positive amounts are scaled by 1 + bonusGold and truncated: 10 gold with bonusGold 0.15
	/// gives 11.5, stored as 11. Losses are capped at the current gold: with 30 gold, -50 becomes
	/// -30, so gold stops at zero. A zero amount takes the GoldLost branch.
	/// </summary>
	public virtual void gainGold(int howMuch, bool stolen) {
		if(howMuch > 0) {
			howMuch=(int)(howMuch * (1 + DB.bonusGold));
		}
		if(howMuch < 0 && Mathf.Abs(howMuch) > DB.gold) {
			howMuch=-DB.gold;
		}
		DB.gold+=Mathf.RoundToInt(howMuch);
		if(howMuch > 0) {
			displayMessage(howMuch, DisplayType.Gold, stolen, string.Empty);
		} else {
			displayMessage(howMuch, DisplayType.GoldLost, stolen, string.Empty);
		}
	}
	
	/// <summary>
	/// Any amount, negative included, is scaled by 1 + bonusXP and truncated (20 XP at 0.25 gives
	/// 25). The popup appears only when XPannouncements is on, but the XP is always added.
	/// </summary>
	public virtual void gainXP(int howMuch) {
		howMuch=(int)(howMuch * (1 + DB.bonusXP));
		DB.XP+=Mathf.RoundToInt(howMuch);
		if(DB.XPannouncements) {
			displayMessage(howMuch, DisplayType.XP, false, string.Empty);
		}
	}
	
	/// <summary>
	/// While the player is in the special state the target is only stored in queuedForceDialog;
	/// closeInventory starts it later. Otherwise the queue is cleared, reticles are hidden,
	/// sustained movement stops, and the target is made to face the player if sitting and put into
	/// talking state before showDialog.
	/// </summary>
	public virtual void forceDialog(Target whichGuy) {
		if(playerState!=CharacterState.special) {
			queuedForceDialog=null;
			arrowReticleFade=true;
			arrowReticleRend.enabled=false;
			arrowReticleRend2.enabled=false;
			DB.sustainedMovement=false;
			simpleReticleRend.enabled=false;
			simpleReticleRend2.enabled=false;
			playerTarget=whichGuy;
			playerTarget.myTarget=null;
			if(playerTarget.sitting) {
				playerTarget.myTargetTransform=playerTransform;
				playerTarget.lookAt=lookAtType.ahead;
			}
			playerTarget.myState=TargetState.talking;
			PlaySound(globalAudioClips[12], 0.4f, 1.0f);
			showDialog();
		} else {
			queuedForceDialog=whichGuy;
		}
	}
	
	/// <summary>
	/// Checks run at most every 0.2 s. The pulse is reset to 0.2 rather than added to, so any
	/// overshoot is dropped.
	/// </summary>
	public virtual void Pickups() {
		pickupPulse-=Time.deltaTime;
		if(pickupArray != null && pickupPulse <= 0) {
			pickupPulse=0.2f;
			for(int i=0; i < pickupArray.Length; i++) {
				// Distance is measured on the XZ plane only, so height differences never block a
				// pickup. A pickup also needs alreadyAcquired false and activeCountdown at or
				// below zero.
				if(!(Vector3.Distance(new Vector3(playerTransform.position.x, 0, playerTransform.position.z), new Vector3(pickupArray[i].myTransform.position.x, 0, pickupArray[i].myTransform.position.z)) >= pickupArray[i].pickupRange) && !pickupArray[i].alreadyAcquired && pickupArray[i].activeCountdown <= 0) {
					if(pickupArray[i].pickupType==DropType.gold) {
						gainGold((int)pickupArray[i].pickupValue, false);
					} else if(pickupArray[i].pickupType==DropType.item) {
						DB.items[(int)pickupArray[i].pickupValue].quantity+=1;
						displayMessage((int)pickupArray[i].pickupValue, DisplayType.Item, false, string.Empty);
					} else if(pickupArray[i].pickupType==DropType.itemTier) {
						// Random.Range with ints excludes the upper bound, so the index always
						// lands inside the tier's member list, and the stored item id replaces it.
						int pickupInt=Random.Range(0, DB.itemTiers.tiers[(int)pickupArray[i].pickupValue].member.Length);
						pickupInt=DB.itemTiers.tiers[(int)pickupArray[i].pickupValue].member[pickupInt];
						DB.items[pickupInt].quantity+=1;
						displayMessage(pickupInt, DisplayType.Item, false, string.Empty);
					} else if(pickupArray[i].pickupType==DropType.levelAppropriateLoot) {
						// Loot tier is offset from the current drop tier: currentDropTier 3 with
						// pickupValue 1 picks from tier 4.
						float pickupFloat=DB.currentDropTier + pickupArray[i].pickupValue;
						int pickupInt=Random.Range(0, DB.itemTiers.tiers[(int)pickupFloat].member.Length);
						pickupInt=DB.itemTiers.tiers[(int)pickupFloat].member[pickupInt];
						DB.items[pickupInt].quantity+=1;
						displayMessage(pickupInt, DisplayType.Item, false, string.Empty);
					} else if(pickupArray[i].pickupType==DropType.levelAppropriateGold) {
						float pickupFloat=calculateAppropriateGold(pickupArray[i].pickupValue);
						gainGold((int)pickupFloat, false);
					} else if(pickupArray[i].pickupType==DropType.key) {
						DB.keyData.Data[(int)pickupArray[i].pickupValue].acquired=true;
						displayMessage((int)pickupArray[i].pickupValue, DisplayType.Key, false, string.Empty);
						evaluateDoors();
					}
					// A negative pickupData means the pickup has no slot in DB.pickupData.
					if(pickupArray[i].pickupData >= 0) {
						DB.pickupData.Data[pickupArray[i].pickupData]=false;
					}
					setPlayerColor(5.0f, new Color(0.75f, 0.75f, 0.75f), true, false, false);
					pickupArray[i].animate=true;
					pickupArray[i].playerTransform=playerTransform;
					pickupArray[i].enabled=true;
					// Marking it acquired, together with the animate flag, keeps later pulses from
					// granting it again while it flies to the player.
					pickupArray[i].alreadyAcquired=true;
					PlaySound(globalAudioClips[22], 1, 1);
				}
			}
		}
	}
	
	/// <summary>
	/// activeMerchant -1 marks a plain inventory, and closeInventory uses this to decide whether to
	/// fade back. Touch counts are handed to the menu and zeroed here so the touch that opened it
	/// is not processed again by this component.
	/// </summary>
	public virtual void openInventory() {
		inventoryBrain.activeMerchant=-1;
		inventoryBrain.TouchCount=TouchCount;
		inventoryBrain.previousFrameTouchCount=TouchCount;
		TouchCount=0;
		previousFrameTouchCount=0;
		inventoryBrain.goldField.text=DB.gold.ToString();
		// Keeps the coin icon 0.16 units right of the gold text's right edge, which moves as the
		// number of digits changes.
		if(inventoryBrain.goldCoin.position.x != inventoryBrain.goldFieldMesh.bounds.max.x + 0.16f) {
			float goldCoinXPos=inventoryBrain.goldFieldMesh.bounds.max.x + 0.16f;
			Vector3 tempCoinerPos=inventoryBrain.goldCoin.position;
			tempCoinerPos.x=goldCoinXPos;
			inventoryBrain.goldCoin.position=tempCoinerPos;
		}
		for(int i=0; i < 8; i++) {
			inventoryBrain.equippedSkills[i]=DB.equippedSkills[i];
		}
		PlaySound(globalAudioClips[23], 0.8f, 1.0f);
		inventoryBrain.DB=DB;
		// Setting the destination to the player's own position stops any walk in progress while
		// the menu is open.
		playerAgent.SetDestination(playerTransform.position);
		reticleFade=true;
		merchantActive=true;
		cameraLens.enabled=false;
		cameraLensOverlay.enabled=false;
		HUDCamera.enabled=false;
		inventoryBrain.highlight(null, string.Empty);
		inventoryBrain.printText(string.Empty);
		inventoryBrain.showPage(0);
		inventoryBrain.updateMenu();
		inventoryBrain.loadPlayerModel();
		inventoryBrain.enabled=true;
		inventoryBrain.fade=false;
		inventoryBrain.equipmentChange=false;
		// Main lens, overlay and HUD cameras are off and the three inventory cameras on.
		// closeInventory reverses exactly this set.
		inventoryCamera.enabled=true;
		inventoryCamera2.enabled=true;
		inventoryCamera3.enabled=true;
	}
	
	/// <summary>
	/// Same setup as openInventory, but it needs playerTarget for the merchant index and uses a
	/// different sound and prompt. When that index is 0 or more, closeInventory skips its
	/// fade-back.
	/// </summary>
	public virtual void openMerchant() {
		inventoryBrain.activeMerchant=playerTarget.myMerchant;
		inventoryBrain.TouchCount=TouchCount;
		inventoryBrain.previousFrameTouchCount=TouchCount;
		TouchCount=0;
		previousFrameTouchCount=0;
		inventoryBrain.goldField.text=DB.gold.ToString();
		if(inventoryBrain.goldCoin.position.x != inventoryBrain.goldFieldMesh.bounds.max.x + 0.16f) {
			float goldCoinXPos=inventoryBrain.goldFieldMesh.bounds.max.x + 0.16f;
			Vector3 tempCoinerPos=inventoryBrain.goldCoin.position;
			tempCoinerPos.x=goldCoinXPos;
			inventoryBrain.goldCoin.position=tempCoinerPos;
		}
		for(int i=0; i < 8; i++) {
			inventoryBrain.equippedSkills[i]=DB.equippedSkills[i];
		}
		PlaySound(globalAudioClips[12], 0.4f, 1.0f);
		inventoryBrain.DB=DB;
		playerAgent.SetDestination(playerTransform.position);
		reticleFade=true;
		merchantActive=true;
		cameraLens.enabled=false;
		cameraLensOverlay.enabled=false;
		HUDCamera.enabled=false;
		inventoryBrain.highlight(null, string.Empty);
		inventoryBrain.printText("Select an equipment slot to begin shopping.");
		inventoryBrain.showPage(0);
		inventoryBrain.updateMenu();
		inventoryBrain.loadPlayerModel();
		inventoryBrain.enabled=true;
		inventoryBrain.fade=false;
		inventoryBrain.equipmentChange=false;
		inventoryCamera.enabled=true;
		inventoryCamera2.enabled=true;
		inventoryCamera3.enabled=true;
	}
	
	public virtual IEnumerator closeInventory() {
		inventoryBrain.enabled=false;
		inventoryCamera.enabled=false;
		inventoryCamera2.enabled=false;
		inventoryCamera3.enabled=false;
		cameraLens.enabled=true;
		cameraLensOverlay.enabled=true;
		HUDCamera.enabled=true;
		// DB is taken back from the menu before loadPlayerModel so equipment changed in the menu
		// is what gets loaded.
		DB=inventoryBrain.DB;
		loadPlayerModel(true);
		arrowReticleFade=true;
		// The menu wrote the chosen skills to DB and kept those of the opening;
		// CloseInventoryGenerator rebuilds the changed ones, recalculates stats and ends merchant
		// mode.
		yield return new CloseInventoryGenerator(this).GetEnumerator();
		PlaySound(globalAudioClips[23], 0.8f, 1.0f);
		// A dialog queued while the player was busy starts now. Otherwise, if no merchant was
		// open, the view fades back after a short delay.
		if(queuedForceDialog != null) {
			setPlayerColor(1, Color.black, true, true, false);
			forceDialog(queuedForceDialog);
		} else if(inventoryBrain.activeMerchant < 0) {
			yield return new WaitForSeconds(0.01f);
			instantFade(new Color(0.5f, 0.5f, 0.5f, 0.0f), new Color(0.5f, 0.5f, 0.5f, 1.0f));
			merchantActive=false;
		}
		// Reset after the check above so the next opening starts as a plain inventory unless
		// openMerchant sets it.
		inventoryBrain.activeMerchant=-1;
	}
	
	/// <summary>
	/// Returns false if any valid, non-null target is aiming at the player's transform, targeting a
	/// charmed character or targeting one of the player's pets. An empty targetArray returns true.
	/// </summary>
	public virtual bool menuOkay() {
		bool menuOkay=true;
		for(int i=0; i < targetArray.Length; i++) {
			if(targetArray[i] && validTarget(targetArray[i])) {
				if(targetArray[i].myTargetTransform==playerTransform) {
					menuOkay=false;
				}
				if(targetArray[i].myTarget && targetArray[i].myTarget.charmed) {
					menuOkay=false;
				}
				for(int p=0; p < myPet.Length; p++) {
					if(myPet[p] && targetArray[i].myTarget==myPet[p]) {
						menuOkay=false;
					}
				}
			}
		}
		return menuOkay;
	}
	
	/// <summary>
	/// Death effects are used as a ring: with four effects the index runs 0, 1, 2, 3, 0. With a
	/// victim the effect spawns at half its height; without one it spawns 3 units above the player.
	/// </summary>
	public virtual void genericDeath(Target myVictim) {
		if(myVictim) {
			deathEffects[nextDeathEffect].activate(myVictim.myTransform.position + new Vector3(0, myVictim.myHeight * 0.5f, 0), Quaternion.identity, null, false, string.Empty);
		} else {
			deathEffects[nextDeathEffect].activate(playerTransform.position + new Vector3(0, 3, 0), Quaternion.identity, null, false, string.Empty);
		}
		PlaySound(globalAudioClips[25], 1, Random.Range(0.88f, 1.12f));
		nextDeathEffect+=1;
		if(nextDeathEffect >= deathEffects.Length) {
			nextDeathEffect=0;
		}
	}
	
	/// <summary>
	/// Clears duration and stacks of every active aura whose DB.auras entry is not a buff, so buffs
	/// survive. auras and DB.auras must line up by index.
	/// </summary>
	public virtual void cleanse() {
		for(int i=0; i < auras.Length; i++) {
			if(auras[i].auraDuration > 0 || auras[i].auraStacks > 0) {
				if(!DB.auras[i].buff) {
					auras[i].auraDuration=0;
					auras[i].auraStacks=0;
				}
			}
		}
	}
	
	/// <summary>
	/// Restores full health, sets potions to 5, zeroes cooldowns for each equipped skill slot and
	/// removes debuffs. The camera follows the player under autopilot.
	/// </summary>
	public virtual void revive() {
		DB.health=DB.maxHealth;
		DB.potionCount=5;
		playerAnimation.Play(idleAnim);
		playerState=CharacterState.idle;
		cinematicCamera=playerTransform;
		autoPilot=true;
		for(int i=0; i < DB.equippedSkills.Length; i++) {
			DB.remainingCooldowns[i]=0;
		}
		cleanse();
	}
	
	/// <summary>
	/// deathScreenProgress is both a timer and a stage marker. It counts up while below 50, and
	/// each stage fires once when its threshold passes, then jumps to the next band's floor so it
	/// never repeats. Timeline: at 1.5 s foes are purged (jump to 10), at 12 the arena master
	/// appears (20), at 21 its special starts (30), at 30.8 the player revives (40), at 41.2 the
	/// dialog opens (50).
	/// </summary>
	public virtual void ArenaDeathSequence() {
		if(musicTrack.isPlaying) {
			musicTrack.Stop();
		}
		if(!(deathScreenProgress >= 50)) {
			deathScreenProgress+=Time.deltaTime;
		}
		if(!(deathScreenProgress < 1.5f) && !(deathScreenProgress >= 10)) {
			arenaPurge();
			deathScreenProgress=10;
			arenaManager.enabled=false;
		}
		if(!(deathScreenProgress < 12) && !(deathScreenProgress >= 20)) {
			deathScreenProgress=20;
			cinematicCamera=arenaManager.arenaMasterGuy.myTransform;
			arenaManager.arenaMasterGuy.instantAppear();
			arenaManager.arenaMasterEffect.activate(arenaManager.arenaMasterGuy.myTransform.position, Quaternion.identity, null, false, string.Empty);
			arenaManager.arenaMasterSound.playSound(0);
		}
		if(!(deathScreenProgress < 21) && !(deathScreenProgress >= 30)) {
			deathScreenProgress=30;
			arenaManager.arenaMasterGuy.startSpecial(0);
		}
		if(!(deathScreenProgress < 30.8f) && !(deathScreenProgress >= 40)) {
			deathScreenProgress=40;
			revive();
		}
		if(!(deathScreenProgress < 41.2f) && !(deathScreenProgress >= 50)) {
			deathScreenProgress=50;
			autoPilot=false;
			// Exchange 0 is chosen when kills reach the first reward tier's threshold, otherwise
			// exchange 1.
			if(arenaManager.totalKills >= arenaManager.rewardTiers[0].threshold) {
				arenaManager.arenaMasterGuy.currentExchange=0;
			} else {
				arenaManager.arenaMasterGuy.currentExchange=1;
			}
			cinematicCamera=null;
			forceDialog(arenaManager.arenaMasterGuy);
		}
		// The guard above has stopped the timer at 50, so this block advances it on its own while
		// the dialog sits on exchange 5. After 2 s (at 52) exchange 2 opens, which also ends this
		// block.
		if(!(deathScreenProgress < 50) && arenaManager.arenaMasterGuy.currentExchange==5) {
			autoPilot=true;
			deathScreenProgress+=Time.deltaTime;
			if(!(deathScreenProgress < 52)) {
				autoPilot=false;
				arenaManager.arenaMasterGuy.currentExchange=2;
				forceDialog(arenaManager.arenaMasterGuy);
			}
		}
	}

	/// <summary>
	/// Stages by elapsed time: background at 1 s, text between 1.8 and 2.4 s (starting fully
	/// transparent), fade requested at 5 s. Once past 5 s and the fader is fully opaque, the map is
	/// loaded through the "middleman" scene.
	/// </summary>
	public virtual void DeathScreen() {
		if(musicTrack.isPlaying) {
			musicTrack.Stop();
		}
		deathScreenProgress+=Time.deltaTime;
		if(!(deathScreenProgress < 1) && !deathScreenBG.enabled) {
				deathScreenBG.enabled=true;
		}
		if(!(deathScreenProgress < 1.8f) && !(deathScreenProgress > 2.4f) && !deathScreenText.enabled) {
				deathScreenText.enabled=true;			
				int alpha=0;
				Color deathScreenTextColor=deathScreenText.material.color;
				deathScreenTextColor.a=alpha;
				deathScreenText.material.color=deathScreenTextColor;
		}
		if(!(deathScreenProgress < 5) && !fade) {		
				fade=true;
		}
		if(!(deathScreenProgress <= 5)) {
			if(!(fader.material.color.a < 1)) {
				// activeZone.x indexes the zone and activeZone.y the entrance. For a random
				// entrance with escapeAvailable, that entrance gets the zone cooldown, and so does
				// its prerequisite entrance in the same zone when mustClearPrereq is not -1.
				if(escapeAvailable && DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].random) {
						DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].cooldown=DB.zoneCooldown;
						if(DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].mustClearPrereq != -1) {
							DB.zones.zones[(int)DB.activeZone.x].entrances[DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].mustClearPrereq].cooldown=DB.zoneCooldown;
						}
					}
					DB.levelToLoad="map";
					DB.skillSwapAllowed=true;
					Application.LoadLevel("middleman");
			}
		}
		if(deathScreenBG.enabled) {
			// Background alpha rises 0.4 per second and is clamped to 0.7, so from zero it takes
			// 1.75 s.
			if(!(deathScreenBG.material.color.a >= 0.7f)) {
				float newAlpha=deathScreenBG.material.color.a + 0.4f * Time.deltaTime;
				Color deathScreenBGColor=deathScreenBG.material.color;
				deathScreenBGColor.a=newAlpha;
				deathScreenBG.material.color=deathScreenBGColor;
				if(!(deathScreenBG.material.color.a <= 0.7f)) {
					float alpha=0.7f;
					Color tempDeathScreenBGColor=deathScreenBG.material.color;
					tempDeathScreenBGColor.a=alpha;
					deathScreenBG.material.color=tempDeathScreenBGColor;
				}
			}
		}
		if(deathScreenText.enabled) {
			// Text fades in at 1 alpha per second while sliding down 0.3 units per second; both
			// stop once alpha reaches 1.
			if(!(deathScreenText.material.color.a >= 1)) {
				float newAlpha=deathScreenText.material.color.a + Time.deltaTime;
				Color deathScreenTextColor=deathScreenText.material.color;
				deathScreenTextColor.a=newAlpha;
				deathScreenText.material.color=deathScreenTextColor;
				float newYPos=deathScreenText.transform.position.y - Time.deltaTime * 0.3f;
				Vector3 newTextTipPosition=deathScreenText.transform.position;
				newTextTipPosition.y=newYPos;
				deathScreenText.transform.position=newTextTipPosition;
			}
		}
	}
	
	/// <summary>
	/// Ends the wave and kills every living target except the one whose GameObject is named
	/// "ARENAMASTER", so the arena master stays for the death sequence.
	/// </summary>
	public virtual void arenaPurge() {
		arenaManager.waveIsActive=false;
		for(int i=0; i < targetArray.Length; i++) {
			if(targetArray[i] && targetArray[i].health > 0 && targetArray[i].gameObject.name != "ARENAMASTER") {
				targetArray[i].murder();
			}
		}
	}
	
	/// <summary>
	/// Only dead targets whose hideCorpseTimer is still positive are taken. Zeroing it first means
	/// a second call will not start consumeCorpse again for the same corpse.
	/// </summary>
	public virtual void corpsePurge() {
		for(int i=0; i < targetArray.Length; i++) {
			if(targetArray[i] && !(targetArray[i].health > 0) && !(targetArray[i].hideCorpseTimer <= 0)) {
				targetArray[i].hideCorpseTimer=0;
				StartCoroutine(targetArray[i].consumeCorpse());
			}
		}
	}
	
	/// <summary>
	/// Does nothing in arena scenes. Elsewhere, every 0.5 s it enables disabled targets within 100
	/// units. Adding 0.5 keeps the overshoot, so the cadence averages 0.5 s.
	/// </summary>
	public virtual void activateNearbyFoes() {
		if(arenaManager) {
			return ;
		}
		if(targetArray != null) {
			awakenPulse-=Time.deltaTime;
			if(!(awakenPulse > 0)) {
				awakenPulse+=0.5f;
				for(int i=0; i < targetArray.Length; i++) {
					if(targetArray[i] && !(Vector3.Distance(playerTransform.position, targetArray[i].myTransform.position) >= 100) && !targetArray[i].enabled) {
						targetArray[i].enabled=true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs only when DB.levelToLoad is non-empty. The 0.25 s wait after jumping to the entrance
	/// comes before the scene is scanned for targets, pickups and exits, which Pickups and other
	/// routines rely on being non-null.
	/// </summary>
	public virtual IEnumerator initializeTitle() {
		if(DB.levelToLoad != string.Empty) {
			fade=false;
			environmentDoneLoading=true;
			jumpToEntrance();
			startMusic();
			yield return new WaitForSeconds(0.25f);
			targetArray=FindObjectsOfType(typeof(Target)) as Target[];
			pickupArray=FindObjectsOfType(typeof(Pickup)) as Pickup[];
			exitArray=FindObjectsOfType(typeof(ExitVolume)) as ExitVolume[];
			if(GameObject.Find("**RASMUS")) {
				rasmusEvent=(RasmusEvent) GameObject.Find("**RASMUS").GetComponent(typeof(RasmusEvent));
			}
			initializePickups();
			evaluateDoors();
		}
		yield break;
	}
	
	/// <summary>
	/// Input is locked for 0.4 s after stats are recalculated, then both flags clear.
	/// </summary>
	public virtual IEnumerator levelUpAnimate() {
		levelUpInputLock=true;
		DB.calculateDerivedStats();
		yield return new WaitForSeconds(0.4f);
		levelUpInputLock=false;
		levelingUp=false;
		yield break;
	}

	/// <summary>
	/// Acts only while transitioning and once the player is within 0.8 units of the agent's
	/// destination. A set levelToLoad loads a level, a set exitToJumpTo teleports to that exit, and
	/// neither ends the transition.
	/// </summary>
	public virtual IEnumerator finalTransition() {
		if(transitioning && !(Vector3.Distance(playerTransform.position, playerAgent.destination) > 0.8f)) {
			if(levelToLoad != string.Empty) {
				yield return new WaitForSeconds(0.4f);
				DB.levelToLoad=levelToLoad;
				if(DB.levelToLoad=="map") {
					DB.skillSwapAllowed=true;
					if(escapeAvailable && DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].random) {
						DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].cooldown=DB.zoneCooldown;
						if(DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].mustClearPrereq != -1) {
							DB.zones.zones[(int)DB.activeZone.x].entrances[DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].mustClearPrereq].cooldown=DB.zoneCooldown;
						}
					}
				}
				Application.LoadLevel("middleman");
			} else if(exitToJumpTo) {
				bool noMoreRooms=false;
				if(randomDungeon != null) {
					// The dungeon ends when rooms seen equals roomsToClear. Here the entrance
					// cooldown is set without the escapeAvailable and random checks used in the
					// other paths.
					if(randomDungeon.totalRoomsSeen==randomDungeon.roomsToClear) {
						randomDungeon.cleared=true;
						noMoreRooms=true;
						DB.levelToLoad="map";
						yield return new WaitForSeconds(0.4f);
						DB.skillSwapAllowed=true;
						DB.zones.zones[(int)DB.activeZone.x].entrances[(int)DB.activeZone.y].cooldown=DB.zoneCooldown;
						Application.LoadLevel("middleman");
					} else {
						// Rerolls until it finds a room not yet used, then marks it so later jumps
						// skip it.
						int chosenRoom=Random.Range(0, randomDungeon.rooms.Length);
						while(randomDungeon.rooms[chosenRoom].usedAlready) {
							chosenRoom=Random.Range(0, randomDungeon.rooms.Length);
						}
						randomDungeon.totalRoomsSeen+=1;
						exitToJumpTo=randomDungeon.rooms[chosenRoom].entrance;
						randomDungeon.rooms[chosenRoom].usedAlready=true;
					}
				}
				if(!noMoreRooms) {
					// The agent is disabled while the transform is moved and re-enabled
					// afterwards, with its path cleared first.
					slideImmunity=2;
					playerAgent.ResetPath();
					playerAgent.enabled=false;
					// The player appears exitPoint units along the exit's forward axis, facing the
					// exit, then walks to entrancePoint units the other way. With exitPoint 4 and
					// entrancePoint 6, the walk crosses the exit's position.
					playerTransform.position=exitToJumpTo.myTransform.position + (exitToJumpTo.myTransform.forward * exitToJumpTo.exitPoint);
					playerTransform.rotation=Quaternion.LookRotation(exitToJumpTo.myTransform.position - playerTransform.position);
					playerAgent.enabled=true;
					playerAgent.updatePosition=true;
					playerAgent.updateRotation=true;
					playerAgent.SetDestination(exitToJumpTo.myTransform.position - (exitToJumpTo.myTransform.forward * exitToJumpTo.entrancePoint));
					cameraSnap=true;
					exitToJumpTo=null;
					blackCharacter=false;
					Vector3 newPetPos=Vector3.zero;
					// Living pets are placed in formation: 0 back-left, 1 back-right, 2 six units
					// behind, 3 front-left, 4 front-right. Higher indices reuse the last computed
					// position, or zero if none was set yet.
					for(int i=0; i < myPet.Length; i++) {
						if(myPet[i] && !(myPet[i].health <= 0)) {
							myPet[i].myAgent.enabled=false;
							if(i==0) {
								newPetPos=playerTransform.position - (playerTransform.forward * 2.1f) - (playerTransform.right * 3.2f);
							} else if(i==1) {
								newPetPos=playerTransform.position - (playerTransform.forward * 2.1f) + (playerTransform.right * 3.2f);
							} else if(i==2) {
								newPetPos=playerTransform.position - (playerTransform.forward * 6);
							} else if(i==3) { 
								newPetPos=playerTransform.position + (playerTransform.forward * 2.1f) - (playerTransform.right * 3.2f);
							} else if(i==4) {
								newPetPos=playerTransform.position + (playerTransform.forward * 2.1f) + (playerTransform.right * 3.2f);
							}
							myPet[i].myTransform.position=newPetPos;
							myPet[i].myTransform.rotation=playerTransform.rotation;
							myPet[i].myAgent.enabled=true;
						}
					}
				}
			} else {
				playerAgent.obstacleAvoidanceType=ObstacleAvoidanceType.HighQualityObstacleAvoidance;
				transitioning=false;
				autoPilot=false;
			}
		}
		yield break;
	}

}
