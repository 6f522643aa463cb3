using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class MotherBrain_Ground : MonoBehaviour 
{
public virtual void autoTarget ( Target forceTarget  ){
						
crazyMode = false; // clear just in case

// Targeting is skipped entirely while the player is dead or has automatic targeting turned off.
// crazyMode is cleared before that check, so it is reset on every call.
if( DB.health <= 0 || DB.automaticTargeting == false ){ return; } // don't autotarget when dead or autotargeting is off

// A new target is picked only when none is held, target switching is not locked, and no special is
// running. Otherwise the current target stays.
if( playerTarget == null &&
lockTargetSwitching == false &&
playerState != CharacterState.special ){
if( forceTarget ){
// A forced target is refused if it is dead, not hostile, waiting or hidden. An empty branch means
// the call does nothing, and no scan runs as a fallback.
if( forceTarget.health <= 0 || forceTarget.hostile == false ||
forceTarget.myState == TargetState.waiting || forceTarget.hidden ){}
else if( Vector3.Distance( forceTarget.myTransform.position, playerTransform.position ) > 35 ){}
else {
playerTarget=forceTarget;
PlaySound(globalAudioClips[13], 0.6f, 1);

if( playerState==CharacterState.def && playerTarget.hostile || playerState==CharacterState.def && crazyMode ) { playerAnimation.Play(idle2CombatAnim); }
movementLocked=false;
if(playerTarget.hostile || crazyMode){ playerTarget.acquireHealthBar(); }
checkLOS();
playerTarget.lightUp();
lookAt=lookAtType.myTarget;
attackReticleAnim.Play("start"); attackReticleRend.enabled=true;
}// end else okay to target this enemy 
} else {
// Each candidate closer than the current pick replaces it, so the last pick is the nearest valid
// non-sentry within 35 units. Every replacement replays the sound, health bar, highlight and
// reticle setup.
for(var a=0;a<targetArray.Length;a++){
if(targetArray[a] && validTarget(targetArray[a]) && targetArray[a].myState != TargetState.sentry ){
if( Vector3.Distance(targetArray[a].myTransform.position, playerTransform.position) > 35 ){}
else if(playerTarget && Vector3.Distance(targetArray[a].myTransform.position, playerTransform.position) >= Vector3.Distance(playerTarget.myTransform.position, playerTransform.position) ){}
else { // begin else valid target
playerTarget=targetArray[a];
PlaySound(globalAudioClips[13], 0.6f, 1);

if( playerState==CharacterState.def && playerTarget.hostile || playerState==CharacterState.def && crazyMode ) { playerAnimation.Play(idle2CombatAnim); }
movementLocked=false;
if(playerTarget.hostile || crazyMode){ playerTarget.acquireHealthBar(); }
checkLOS();
playerTarget.lightUp();
lookAt=lookAtType.myTarget;
attackReticleAnim.Play("start"); attackReticleRend.enabled=true;
}
} // end if valid target 
} // end for loop
}	
}
} // end autoTarget()
public virtual void scaleAttackAnimations (){
for(var a=0;a<playerAttacks.Length;a++){
// Attacks with no animation name are skipped, since indexing playerAnimation by an empty name has
// nothing to scale.
if( playerAttacks[a].animationName != string.Empty ){
// While the haste aura (index 30) has time left, every attack plays at a fixed 1.75 and
// DB.attackSpeed is ignored. Otherwise the speed is 1 + attackSpeed, e.g. 0.25 gives 1.25.
if( auras[30].auraDuration > 0 ) { // if haste active
AnimationState AnimState;
AnimState=playerAnimation[playerAttacks[a].animationName];AnimState.speed=1.75f;
if( playerAttacks[a].effect ){ playerAttacks[a].effect.myAnimation["Take 001"].speed = 1.75f; }
} else {
AnimationState AnimState;
AnimState=playerAnimation[playerAttacks[a].animationName];AnimState.speed=1.0f+DB.attackSpeed;
if( playerAttacks[a].effect ){ playerAttacks[a].effect.myAnimation["Take 001"].speed = 1.0f+DB.attackSpeed; }
}	
}
}
} // end of scaleAttackAnimations()
public virtual void displayMessage ( int  theValue , DisplayType  messageType , bool  stolen , string  customString  ){
 // first find if an empty slot exists
 var emptySlot=-1;
 var slotsEmpty=0;
 // A slot is free when its life is 0 or less. emptySlot ends on the last free slot found, and
 // slotsEmpty actually counts the live slots.
 for( var a=0; a<textMessages.Length; a++ ){
  if( textMessages[a].life <= 0 ){
  emptySlot=a;
  } else {
  slotsEmpty++; 
  }
 }
 // if all spots are filled, manipulate the message that's closest to finishing in one more second
 if( slotsEmpty >= 4 ){// if none were free
  var winner=-1; 
   for( var b=0; b<textMessages.Length; b++ ){
   if( b != emptySlot && textMessages[b].life > 0 ){
   // New messages are stacked below the lowest live one, so the highest Y is the oldest message.
   if( winner==-1 || ( winner != -1 && textMessages[b].tran.position.y > textMessages[winner].tran.position.y ) ){ winner=b; }
   }
   }
    if( textMessages[winner].life > 0.3f ){ textMessages[winner].life=0.3f; }
 } // end if none were free
 Vector3 emptyPos;
 if( emptySlot!=-1 ){
  // A new message starts with 3 seconds of life and is placed 20 units right of the top-right HUD
  // anchor, at its height.
  textMessages[emptySlot].life=3;
  emptyPos = textMessages[emptySlot].tran.position;
  emptyPos.x = HUDTopRight.position.x+20;
  textMessages[emptySlot].tran.position = emptyPos;
  emptyPos = textMessages[emptySlot].tran.position;
  emptyPos.y = HUDTopRight.position.y;
  textMessages[emptySlot].tran.position = emptyPos;
  // now, if there are currently filled slots, this message needs to record the lowest animation value to inform it's Y position
      var winner=-1;
      for( var c=0; c<textMessages.Length; c++ ){
  	    if( c != emptySlot && textMessages[c].life > 0 ){
  		    // The new message is placed under the lowest live message so lines stack downward.
  		    if( winner == -1 || ( winner != -1 && textMessages[c].tran.position.y < textMessages[winner].tran.position.y ) ){ winner = c; }
  		    // Each live message with more than 1.7 life left extends the new one by up to 0.3. For
  		    // example, a neighbour at 2.9 adds 0.3 and one at 1.8 adds 0.1. This keeps a freshly
  		    // stacked line from expiring before the lines above it.
  		    if( textMessages[c].life > 1.7f ){ textMessages[emptySlot].life = textMessages[emptySlot].life + Mathf.Clamp(textMessages[c].life - 1.7f,0,0.3f); }
  	    }
      } // end for loop
      if( winner != -1 ){
      // special case: if the winner message was for an item, set a different lowest Y
       if( textMessages[winner].icon.enabled ){
        emptyPos = textMessages[emptySlot].tran.position;
        // Item rows are taller because of the icon frame, so the gap is 1.51 × messageScale
        // instead of the 0.9284 × messageScale used for text rows.
        emptyPos.y = textMessages[winner].tran.position.y - 1.510f*messageScale;
        textMessages[emptySlot].tran.position = emptyPos;
       } else { // normal case
        emptyPos = textMessages[emptySlot].tran.position;
        emptyPos.y = textMessages[winner].tran.position.y - 0.92840f*messageScale;
        textMessages[emptySlot].tran.position = emptyPos;
       }

      }
      
   if( messageType == DisplayType.Gold ){
   if( stolen ){ textMessages[emptySlot].textMesh.text = "Stole " + theValue; } else { textMessages[emptySlot].textMesh.text = "Acquired " + theValue; }
   textMessages[emptySlot].iconFrame.enabled=false;
   textMessages[emptySlot].icon.enabled=false;
   textMessages[emptySlot].XP.enabled = false;
   textMessages[emptySlot].coin.enabled = true;
   emptyPos = textMessages[emptySlot].textTransform.localPosition;
   emptyPos.x = 0.8327274f;
   textMessages[emptySlot].textTransform.localPosition = emptyPos;
   } else if( messageType == DisplayType.GoldLost ){
   // GoldLost is given a negative amount, and negating it shows "Lost 25" rather than "Lost -25".
   theValue*=-1;//negate the number, since it is existing
   textMessages[emptySlot].textMesh.text = "Lost " + theValue;
   textMessages[emptySlot].iconFrame.enabled=false;
   textMessages[emptySlot].icon.enabled=false;
   textMessages[emptySlot].XP.enabled = false;
   textMessages[emptySlot].coin.enabled = true;
   emptyPos = textMessages[emptySlot].textTransform.localPosition;
   emptyPos.x = 0.8327274f;
   textMessages[emptySlot].textTransform.localPosition = emptyPos;
   } else if( messageType == DisplayType.XP ){
   textMessages[emptySlot].textMesh.text = "Earned " + theValue;
   textMessages[emptySlot].iconFrame.enabled=false;
   textMessages[emptySlot].icon.enabled=false;
   textMessages[emptySlot].XP.enabled = true;
   textMessages[emptySlot].coin.enabled = false;
   emptyPos = textMessages[emptySlot].textTransform.localPosition;
   emptyPos.x = 1.03747f;
   textMessages[emptySlot].textTransform.localPosition = emptyPos;
   } else if( messageType == DisplayType.Item ){
   if( stolen ){ textMessages[emptySlot].textMesh.text = "Stole " + DB.items[theValue].itemName; } else { textMessages[emptySlot].textMesh.text = DB.items[theValue].itemName; }
   textMessages[emptySlot].iconFrame.enabled=true;
   textMessages[emptySlot].icon.enabled=true;
   textMessages[emptySlot].icon.material.mainTexture = (Texture)Resources.Load(DB.items[theValue].icon);
   textMessages[emptySlot].XP.enabled = false;
   textMessages[emptySlot].coin.enabled = false;
   emptyPos = textMessages[emptySlot].textTransform.localPosition;
   emptyPos.x = 1.53126f;
   textMessages[emptySlot].textTransform.localPosition = emptyPos;
   } else if( messageType == DisplayType.Key ){
		string keyname = DB.keyData.Data[theValue].keyName;
		string keyicon = DB.keyData.Data[theValue].icon;
		// Empty key names or icons fall back to defaults, so the message never shows blank text or
		// loads an empty resource path.
		if( keyname == string.Empty ){ keyname = "Simple Key"; } // in case db wasn't handled properly
		if( keyicon == string.Empty ){ keyicon = "Icons/key"; } // in case db wasn't handled properly
		if( customString == "Used" ){ textMessages[emptySlot].textMesh.text = "Used " + keyname; }
		else if( stolen ){ textMessages[emptySlot].textMesh.text = "Stole " + keyname; }
		else { textMessages[emptySlot].textMesh.text = "Acquired " + keyname; }
   textMessages[emptySlot].iconFrame.enabled=true;
   textMessages[emptySlot].icon.enabled=true;
   textMessages[emptySlot].icon.material.mainTexture = (Texture)Resources.Load(keyicon);
   textMessages[emptySlot].XP.enabled = false;
   textMessages[emptySlot].coin.enabled = false;
   emptyPos = textMessages[emptySlot].textTransform.localPosition;
   emptyPos.x = 1.53126f;
   textMessages[emptySlot].textTransform.localPosition = emptyPos;
   } else if( messageType == DisplayType.String ){
   textMessages[emptySlot].textMesh.text = customString;
   textMessages[emptySlot].iconFrame.enabled=false;
   textMessages[emptySlot].icon.enabled=false;
   textMessages[emptySlot].XP.enabled = false;
   textMessages[emptySlot].coin.enabled = false;
   emptyPos = textMessages[emptySlot].textTransform.localPosition;
   emptyPos.x = 0.2489147f;
   textMessages[emptySlot].textTransform.localPosition = emptyPos;
   }
 }
} // end displayMessage()
public virtual void levelUp (){
// The message is shown before the level number changes.
displayMessage( 0, DisplayType.String, false, "Level Up!" );
DB.LVL++;
// XP is reduced by the old threshold before the threshold grows, so surplus XP carries into the
// new level. For example, 130 XP against a threshold of 100 leaves 30.
DB.XP-=DB.nextLevel;
// The threshold grows by 50 per level through level 5, by 100 at levels 6–7, by 130 at levels 8–10
// and by 140 after that.
if(DB.LVL <= 5){ DB.nextLevel+=50; } else if(DB.LVL <=7){ DB.nextLevel+=100; } else if(DB.LVL <=10){ DB.nextLevel+=130;  } else { DB.nextLevel+=140;  }
// Reaching level 5 adds a further 350, so that step totals 400.
if(DB.LVL == 5){ DB.nextLevel+=350;  }
DB.pointsToSpend+=3;
PlaySound(globalAudioClips[24],1.0f,1.0f); // main level up sound


// Skill slots rise to 4, 6 and 8 at levels 2, 5 and 10. The < checks mean the count is only ever
// raised, never lowered.
if( DB.LVL == 2 && DB.skillCount < 4 ){
DB.skillCount=4; ShowActionBar(); // anticipate regular call to ShowActionBar()
// show the new action bar backdrop to reflect the increase in power
} else if( DB.LVL == 5 && DB.skillCount < 6 ){
DB.skillCount=6; ShowActionBar(); // anticipate regular call to ShowActionBar()
// show the new action bar backdrop to reflect the increase in power
} else if( DB.LVL == 10 && DB.skillCount < 8 ){
DB.skillCount=8; ShowActionBar(); // anticipate regular call to ShowActionBar()
// show the new action bar backdrop to reflect the increase in power
}
if(DB.LVL == 10){ DB.achievo("12"); } else if(DB.LVL == 20){ DB.achievo("13"); } else if(DB.LVL == 30){ DB.achievo("14"); } // achievement
} // end levelup


public virtual bool validTarget ( Target  targetToTest  ){
// A target is valid only if it is visible, not a pet, alive and not waiting. It must also be
// hostile, unless crazyMode lets friendly characters be attacked.
return (!targetToTest.hidden && !targetToTest.pet && targetToTest.health > 0 && targetToTest.myState != TargetState.waiting && (targetToTest.hostile || crazyMode));
} // end validTarget()
public virtual void SlidingAnimation (){// used by movement, attacking, and healing functions to make the player slide
// The slide decays toward zero at a rate of Time.deltaTime × 10. Components at or below 0.002 are
// snapped to 0 so the vector reaches exactly zero and the block stops running.
if(slideVector != new Vector3(0,0,0)){
// Vertical slide is discarded so sliding never lifts or sinks the player.
if(slideVector.y!=0){slideVector.y=0;}
playerTransform.position+=slideVector*Time.deltaTime;
slideVector=Vector3.Lerp( slideVector, new Vector3(0,0,0), Time.deltaTime*10 );
if(Mathf.Abs(slideVector.x) <= 0.002f ){slideVector.x=0;}
if(Mathf.Abs(slideVector.y) <= 0.002f ){slideVector.y=0;}
if(Mathf.Abs(slideVector.z) <= 0.002f ){slideVector.z=0;}
if( playerAgent.enabled && movementCommandInProgress == false ){ // außer, when character was just teleported, and ignore if quickMove is being used
playerAgent.updatePosition=true; 
playerAgent.SetDestination( playerTransform.position ); // so the navagent doesn't drag you back
}
}
} // end SlidingAnimation()
/// <summary>
/// A running cooldown for the mana strike slot is cut to 0.01 so it expires almost at once. A slot
/// below 0 means the skill is not equipped.
/// </summary>
public virtual void resetManaStrike (){if(manaStrikeSlot >= 0){if(DB.remainingCooldowns[manaStrikeSlot] > 0){DB.remainingCooldowns[manaStrikeSlot]=0.01f;}}}
/// <summary>
/// This resets the typing state for one bubble. The text itself is filled in later from
/// targetString, starting at character 0.
/// </summary>
public virtual void printDialog ( string  theString , bool  Top  ){
if( Top == true ){
targetStringTop = theString;
currentCharTop = 0;
internalTimerTop = 0;
dialogTextTop.text = string.Empty;
dialogDummyTextTop.text = string.Empty;
} else { // for Bottom
targetStringBottom = theString;
currentCharBottom = 0;
internalTimerBottom = 0;
dialogTextBottom.text = string.Empty;
dialogDummyTextBottom.text = string.Empty;
}
} // end printDialog()
/// <summary>
/// Types each bubble's targetString into its text one character every characterDelay; the
/// dummy text behind it follows.
/// </summary>
public virtual void PrintDialogAnimation (){
internalTimerTop += Time.deltaTime;
while( internalTimerTop >= characterDelay && currentCharTop < targetStringTop.Length ){
internalTimerTop -= characterDelay; currentCharTop++;
dialogTextTop.text = targetStringTop.Substring(0, currentCharTop); dialogDummyTextTop.text = dialogTextTop.text;
}
internalTimerBottom += Time.deltaTime;
while( internalTimerBottom >= characterDelay && currentCharBottom < targetStringBottom.Length ){
internalTimerBottom -= characterDelay; currentCharBottom++;
dialogTextBottom.text = targetStringBottom.Substring(0, currentCharBottom); dialogDummyTextBottom.text = dialogTextBottom.text;
}
} // end PrintDialogAnimation()
public virtual string extractSpecialCharacters ( string  theString  ){ return DB.extractSpecialCharacters(theString); }
/// <summary>
/// Rebuilds the player's model from the database, only when the menu changed equipment if
/// onlyIfChanged is set; the change is then applied, so the close routine
/// (CloseInventoryGenerator) need not load it again.
/// </summary>
public virtual void loadPlayerModel ( bool  onlyIfChanged  ){
if( !onlyIfChanged || inventoryBrain.equipmentChange ){ loadEquipment(); inventoryBrain.equipmentChange = false; }
}
/// <summary>
/// Covers the view with toColor at once; FaderAnimation then eases it back to fromColor's alpha.
/// </summary>
public virtual void instantFade ( Color  fromColor , Color  toColor  ){
fader.material.color = toColor; fader.enabled = true;
fade = fromColor.a >= 1;
}
public virtual void executeFriendlyCommand ( int  whichSlot  ){
//whichSlot is the # (0,1,2,3) of the friendlyButtons that were interacted with
// take appropriate action given the function configured for that button

if( friendlyFunctions[whichSlot]==FriendlyFunction.thievery ){
// Thievery only starts when a skill sits in the thievery slot. It enters the special state and
// clears any attack in progress, killing that attack's effect.
if( DB.equippedSkills[thieverySlot] != SkillName.Empty ){
playerState=CharacterState.special;  playerAgent.updatePosition = false;
playerAgent.updateRotation = false;
if(playerTarget){ startedSpecialWithTarget = true; } else{ startedSpecialWithTarget = false; }
specialTimer=0; currentSpecialState=0; didDamageWithASpecial=false; currentSpecial=thieverySlot;
slideVector=new Vector3(0,0,0);
if( currentAttack != -1 && playerAttacks[currentAttack].effect ){ playerAttacks[currentAttack].effect.kill(); }

activeAttackAnimation=string.Empty; swingTimer=0;
currentAttack=-1; currentAttackState=0;
if(showMainhand==false){altRunCycle(true);showMainhand=true;}
showArrow=false;
}
}
else if( friendlyFunctions[whichSlot]==FriendlyFunction.talk && playerTarget ){
playerTarget.myTarget=null;
if( playerTarget.sitting ){ playerTarget.myTargetTransform=playerTransform; playerTarget.lookAt=lookAtType.myTarget; }
playerTarget.myState=TargetState.talking;
PlaySound(globalAudioClips[12],0.4f,1.0f); // talk UI sound
showDialog();
}
else if( friendlyFunctions[whichSlot]==FriendlyFunction.train && playerTarget ){
PlaySound(globalAudioClips[12],0.4f,1.0f);
merchantUI.activeUI=0;
merchantUI.activeTrainer=playerTarget.myTrainer;
merchantActive=true;
showActionBar=false;
merchantUI.show();
}
else if( friendlyFunctions[whichSlot]==FriendlyFunction.buy && playerTarget ){ openMerchant(); }
else if( friendlyFunctions[whichSlot]==FriendlyFunction.attack ){
crazyMode=true;
PlaySound(globalAudioClips[23],0.8f,1.0f); // commandSFX
}
else if( friendlyFunctions[whichSlot]==FriendlyFunction.open && playerTarget ){
	
	// The target stays shut if it is locked with no key assigned (-1), or if its key has not been
	// acquired. An unlocked target, or a locked one whose key is held, opens.
	if( ( playerTarget.locked && playerTarget.myKey == -1 )
	||( playerTarget.locked && playerTarget.myKey > -1 && DB.keyData.Data[playerTarget.myKey].acquired == false ) ){
	playerAgent.SetDestination(playerTransform.position); // stop the player face-to-face with the target 
	PlaySound(globalAudioClips[22],1.0f,1.0f); // play learned item sound
	openTimer=0.5f;
	playerState=CharacterState.opening;
	lockTargetSwitching=true;
	reticleFade=true;
	displayMessage( 0, DisplayType.String, false, "Locked..." );
	} else {
		
		if( playerTarget.myKey > -1 ){ displayMessage( playerTarget.myKey, DisplayType.Key, false, "Used" ); }
		playerAgent.SetDestination(playerTransform.position); // stop the player face-to-face with the target 
		playerTarget.myAnimation.Play("open");
		if(playerTarget.myTwinkles){playerTarget.myTwinkles.Play();}
		PlaySound(globalAudioClips[22],1.0f,1.0f); // play learned item sound
		openTimer=0.5f;
		playerState=CharacterState.opening;
		lockTargetSwitching=true;
		reticleFade=true;
		// The NPC record is marked dead and the lock is cleared before loot is rolled, so the
		// container is recorded as opened.
		if( playerTarget.myNPCData > -1 ){ DB.NPCData.Data[playerTarget.myNPCData].alive=0; }
		playerTarget.gameObject.layer = 0; playerTarget.locked=false; playerTarget.opened=true;
		var randomDrop = -1;
		for ( var i=0; i<playerTarget.drops.Length; i++ ){
			// Random.Range(0, 101) yields 0–100, so a chance of 100 always drops. Every entry is
			// rolled on its own, so several drops can come from one chest.
			if( Random.Range( 0, 101 ) <= playerTarget.drops[i].chance ){

				randomDrop = i;
				var goldDrop = 0;
				if( playerTarget.drops[ randomDrop ].dropType == DropType.gold ){
				// The integer upper bound is exclusive, hence the +1. Contents (5, 10) gives 5 to
				// 10 gold inclusive.
				goldDrop = Random.Range( Mathf.RoundToInt(playerTarget.drops[ randomDrop ].contents.x), Mathf.RoundToInt(playerTarget.drops[ randomDrop ].contents.y ) + 1 );
				goldDrop = Mathf.RoundToInt(goldDrop);
				gainGold(goldDrop,false);
				} else if( playerTarget.drops[ randomDrop ].dropType == DropType.item ){
				DB.items[ Mathf.RoundToInt(playerTarget.drops[ randomDrop ].contents.x) ].quantity++;
				displayMessage(Mathf.RoundToInt(playerTarget.drops[ randomDrop ].contents.x),DisplayType.Item,false,"");
				} else if( playerTarget.drops[ randomDrop ].dropType == DropType.itemTier ){
				var itemDrop = Random.Range( 0, DB.itemTiers.tiers[ (int)playerTarget.drops[ randomDrop ].contents.x ].member.Length ); itemDrop = DB.itemTiers.tiers[ (int)playerTarget.drops[ randomDrop ].contents.x ].member[itemDrop]; DB.items[ itemDrop ].quantity++;
				displayMessage(itemDrop,DisplayType.Item,false,"");
				} else if( playerTarget.drops[ randomDrop ].dropType == DropType.levelAppropriateLoot ){
				int tempLevel = DB.currentDropTier;
				// First contents.y is rolled as the percent chance to go up a tier. Only if that
				// fails is contents.x rolled as the chance to go down. Both stay within the tier
				// array bounds.
				if( Random.Range( 1, 101 ) <= playerTarget.drops[ randomDrop ].contents.y && tempLevel < DB.itemTiers.tiers.Length-1 ){
				tempLevel++;
				} else if( Random.Range( 1, 101 ) <= playerTarget.drops[ randomDrop ].contents.x && tempLevel > 0 ){
				tempLevel--;
				} // end calculate what the level of the loot drop will be
				var itemDrop2 = Random.Range( 0, DB.itemTiers.tiers[tempLevel].member.Length ); itemDrop2 = DB.itemTiers.tiers[tempLevel].member[itemDrop2]; DB.items[ itemDrop2 ].quantity++;
				displayMessage(itemDrop2,DisplayType.Item,false,"");
				} else if( playerTarget.drops[ randomDrop ].dropType == DropType.levelAppropriateGold ){
				goldDrop = (int)calculateAppropriateGold( playerTarget.drops[ randomDrop ].contents.x );
				gainGold(goldDrop,false);
				} else if( playerTarget.drops[ randomDrop ].dropType == DropType.key ){
					DB.keyData.Data[ (int)playerTarget.drops[randomDrop].contents.x ].acquired=true;
					displayMessage( (int)playerTarget.drops[randomDrop].contents.x, DisplayType.Key, false, "" );
					evaluateDoors();
				} // end else this drop is an item

			}
		} // end check for randomDrops
		

	} // end else not locked
} // end open
// The queued ability is cleared after every friendly command, whichever branch ran.
queuedAbility=-1;
} // end executeFriendlyCommand
public virtual float calculateAppropriateGold ( float suppliedFraction ){
float goldDrop;
//return a value that is a fraction of the base price%, adjusted by the delta between current loot level (l) & target level (l2)
goldDrop = DB.priceTiers[DB.currentDropTier]*suppliedFraction;
// randomize the base copper value here:
var randomization = 0.2f*goldDrop;
// Gold is randomised by ±20% of the base. For example, priceTiers 200 × fraction 0.5 gives 100,
// which becomes 80–120.
goldDrop=Random.Range(goldDrop-randomization,goldDrop+randomization);
// Tier 0 keeps the full amount, and higher tiers shrink it. For example, at tier 2 the 80–120
// range becomes 44–66 before rounding.
if( DB.currentDropTier == 0 ){ // don't drop any low level junk for level 1 to 3 characters, so use this named tier

} else if( DB.currentDropTier == 1 ){// wretched items
goldDrop*=0.90f;
} else if( DB.currentDropTier == 2 ){// ragged items
goldDrop*=0.55f;
} else if( DB.currentDropTier == 3 ){// rustic items
goldDrop*=0.35f;
} else if( DB.currentDropTier == 4 ){// plain items
goldDrop*=0.25f;
} else if( DB.currentDropTier == 5 ){// common items
goldDrop*=0.20f;
} else if( DB.currentDropTier == 6 ){// standard items
goldDrop*=0.15f;
} else if( DB.currentDropTier >= 7 ){// genuine items (and above)
goldDrop*=0.10f;
}
// The amount is rounded to a whole number so callers can cast it to int without losing value.
goldDrop = Mathf.RoundToInt(goldDrop);
return goldDrop;
} // end calculateAppropriateGold()
public virtual void showDialog (){
if(stealth || stealthVisual){
stealth=false; stealthVisual=false;
if(stealthSlot > -1){
playerPowerEffects[stealthSlot].effects[0].activate(playerTransform.position,Quaternion.identity,null,false,string.Empty);
playerPowerSounds[stealthSlot].playSound(0); // sneak sound
}
}
playerState = CharacterState.talking;

// currentExchange of -1 means the conversation has not been placed yet. The first starting
// exchange whose quest status matches wins, and if none match it stays at 0.
if( playerTarget.currentExchange == -1 ){ // find out where to start the conversation, which may be somewhere down the list
playerTarget.currentExchange = 0;
for( var q=0; q < DB.dialog.dialog[playerTarget.myDialog].startingExchange.Length; q++ ){
int theirQuest = DB.dialog.dialog[playerTarget.myDialog].startingExchange[q].whichQuest;
QuestStatus theirStatus = DB.dialog.dialog[playerTarget.myDialog].startingExchange[q].status;
int theirExchange = DB.dialog.dialog[playerTarget.myDialog].startingExchange[q].whichExchange;
if( DB.quests.quests[theirQuest].status == theirStatus ){
playerTarget.currentExchange=theirExchange;
// Pushing q to the length ends the loop at the first match.
q = DB.dialog.dialog[playerTarget.myDialog].startingExchange.Length; // break out of loop
} 
} // end iteration
}


// The camera and speech arrow follow whoever speaks. Buddies are also turned to face the
// configured listener.
if(DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].speaker == TheSpeaker.Inventory){ // inventory
dialogCamPosition = playerTransform; // player
topSpeechArrowTarget = playerTransform; // player
} else if(DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].speaker == TheSpeaker.Buddy){ 
dialogCamPosition = playerTarget.dialogBuddy.myTransform;
topSpeechArrowTarget = playerTarget.dialogBuddy.myTransform;
playerTarget.dialogBuddy.myState = TargetState.talking; // set state to talking, for animation purposes
if( DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].facingWho == SpeakerFacing.NPC ){ playerTarget.dialogBuddy.dialogRotation = Quaternion.LookRotation( playerTarget.myTransform.position - playerTarget.dialogBuddy.myTransform.position ); }
else if( DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].facingWho == SpeakerFacing.PC ){ playerTarget.dialogBuddy.dialogRotation = Quaternion.LookRotation( playerTransform.position - playerTarget.dialogBuddy.myTransform.position ); }
else if( DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].facingWho == SpeakerFacing.Buddy2 ){ playerTarget.dialogBuddy.dialogRotation = Quaternion.LookRotation( playerTarget.dialogBuddy2.myTransform.position - playerTarget.dialogBuddy.myTransform.position ); }
} else if(DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].speaker == TheSpeaker.Buddy2){ 
dialogCamPosition = playerTarget.dialogBuddy2.myTransform;
topSpeechArrowTarget = playerTarget.dialogBuddy2.myTransform;
playerTarget.dialogBuddy2.myState  = TargetState.talking;
if( DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].facingWho == SpeakerFacing.NPC ){ playerTarget.dialogBuddy2.dialogRotation = Quaternion.LookRotation( playerTarget.myTransform.position - playerTarget.dialogBuddy2.myTransform.position ); }
else if( DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].facingWho == SpeakerFacing.PC ){ playerTarget.dialogBuddy2.dialogRotation = Quaternion.LookRotation( playerTransform.position - playerTarget.dialogBuddy2.myTransform.position ); }
else if( DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].facingWho == SpeakerFacing.Buddy ){ playerTarget.dialogBuddy2.dialogRotation = Quaternion.LookRotation( playerTarget.dialogBuddy.myTransform.position - playerTarget.dialogBuddy2.myTransform.position ); }
} else if(DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].speaker == TheSpeaker.NPC){ 
dialogCamPosition = playerTarget.myTransform;
topSpeechArrowTarget = playerTarget.myTransform;
if( DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].facingWho == SpeakerFacing.Buddy ){ if( playerTarget.dialogBuddy ){ playerTarget.dialogRotation = Quaternion.LookRotation( playerTarget.dialogBuddy.myTransform.position - playerTarget.myTransform.position ); } else { playerTarget.dialogRotation = playerTarget.myTransform.rotation; } }
else if( DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].facingWho == SpeakerFacing.Buddy2 ){ if( playerTarget.dialogBuddy2 ){ playerTarget.dialogRotation = Quaternion.LookRotation( playerTarget.dialogBuddy2.myTransform.position - playerTarget.myTransform.position ); } else { playerTarget.dialogRotation = playerTarget.myTransform.rotation; } }
else if( DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].facingWho == SpeakerFacing.PC ){ playerTarget.dialogRotation = Quaternion.LookRotation( playerTransform.position - playerTarget.myTransform.position ); }
} else if(DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].speaker == TheSpeaker.Nobody){ 
dialogCamPosition = playerTarget.myTransform;
topSpeechArrowTarget = HUDTop;
}

showBottomSpeech=false; showTopSpeech=true;
speechBalloonTop.localScale=Vector3.one;

topSpeechArrowRend.enabled=true;
// The anchor is 2.4 units above the speaker, projected to screen space.
Vector2 camPosition2d = cameraLens.WorldToScreenPoint( topSpeechArrowTarget.position+new Vector3(0,2.4f,0) );
Vector3 arrowVector = topSpeechArrow[0].localScale;
arrowVector.x = 3;
topSpeechArrow[0].localScale = arrowVector;
arrowVector = topSpeechArrow[0].localPosition;
// The arrow's x follows the speaker's screen position. The left edge maps to 1, the centre to
// -1.45 and the right edge to -3.9, eased by deltaTime × 10.
arrowVector.x = Mathf.Lerp( topSpeechArrow[0].localPosition.x, 1-(4.9f*(camPosition2d.x/Screen.width)), Time.deltaTime*10 );
topSpeechArrow[0].localPosition = arrowVector;

Vector3 temp = HUDCamera.ScreenToWorldPoint( new Vector3(camPosition2d.x, camPosition2d.y, 5 ) );
topSpeechArrow[1].position = temp;
Color arrowColor = topSpeechArrowRend.material.color;
// The arrow fades out at 2 per second when its tip rises within 0.8 of the bubble, or when it
// slides past -3.3. Otherwise it fades back in.
if( ( topSpeechArrow[1].position.y > topSpeechArrow[0].position.y-0.8f && arrowColor.a > 0 )  || topSpeechArrow[0].localPosition.x < -3.3f ){ arrowColor.a -= Time.deltaTime*2; topSpeechArrowRend.material.color = arrowColor; }
else if( arrowColor.a < 1 ) {  arrowColor.a += Time.deltaTime*2; topSpeechArrowRend.material.color = arrowColor; }



shrinkTopSpeech=false;
string tempS = DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].speech;
// Special characters are replaced before printing, so the typed length matches the final text.
tempS = extractSpecialCharacters(tempS); // add special characters like gender sensitive and ?target name
printDialog(tempS,true);

forceCameraCenterOnTarget=true; forceCameraCenter=false;
if( DB.dialog.dialog[playerTarget.myDialog].portrait != string.Empty ){
topSpeechPortraitRend.material.mainTexture = (Texture)Resources.Load( DB.dialog.dialog[playerTarget.myDialog].portrait );
topSpeechPortrait.localScale=new Vector3(1.4f,1.4f,1.4f);
Vector3 portraitPosition = topSpeechPortrait.localPosition;
portraitPosition.y=0.05611204f;
topSpeechPortrait.localPosition = portraitPosition;
topSpeechPortraitRend.material.color=new Color(0.5f,0.5f,0.5f);

// Text bounds are narrower when a portrait is shown (11.12 against 13.43), leaving room for it.
topSpeechTextBounds=11.12f;
} else {

Vector3 portraitPosition = topSpeechPortrait.localPosition;
// Without a portrait it is moved off to y = 5 rather than disabled.
portraitPosition.y=5f;
topSpeechPortrait.localPosition = portraitPosition;
topSpeechTextBounds=13.43f;
}
actionBarState = ActionBarState.talk; showActionBar = true;
ShowActionBar();
} // end showDialog()
}
