// Another version's code, moved here unchanged: it uses members that exist nowhere in this game,
// so the build leaves this file out (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Random = UnityEngine.Random;

public partial class MotherBrain_Ground : MonoBehaviour
{
public virtual IEnumerator completePetSummon (int  currentSpecial , Vector3  thePosition , bool  skeleton , Target  targetReference ){
// The pet only appears after the power's cast time has elapsed.
yield return new WaitForSeconds( powerList[currentSpecial].castTime );
if( powerList[currentSpecial].powerEffects[1].gameObjects.Length > 0 ) { // if the second white part of the spell effect has a prefab
// go ahead and handle it with the same procedures the GUItoGUI script will use
powerList[currentSpecial].powerEffects[1].activate( thePosition, Quaternion.identity,playerTransform,true,string.Empty );
if( DB.damageText == true ){ powerList[currentSpecial].powerSounds[1].playSound( 0 ); }
}
GameObject tempVar = (GameObject)(Instantiate(DB.petList[(int)powerList[currentSpecial].petGUID], thePosition, playerTransform.rotation));
// in this object, MotherBrain will have a large number of the given pet object
for(var a=0;a<petArray.Length;a++){
// The pet goes into the first empty slot of petArray.
if( petArray[a] == null ){ // then let this pet be the one at this index
Target nextPet;
nextPet = tempVar.GetComponent<Target>();
nextPet.name=powerList[currentSpecial].petType + (a+1);
nextPet.actionCombo=false;
nextPet.myAnimations[20]=1;
// For skeletons the magnitude is added on top of the prefab's health, and the sum becomes the new
// base health.
if( skeleton ){ nextPet.health+=powerList[currentSpecial].magnitude; nextPet.baseHealth=nextPet.health; } 
nextPet.livingTimer=powerList[currentSpecial].duration;
// if this spell grants 1 or two special pet powers, then the pet needs to be informed
// to record the buttonnumber this was cast on, if it dies prematurely before its owner,
// then this GUIitem should be blanked out

nextPet.currentTarget=targetReference; // used for general pets and totems

if(a>petSlots){
nextPet.buttonNumber = 3;
} else {
nextPet.buttonNumber = a;
}

petArray[a]=nextPet;
// Setting the index past the end stops the loop after the first empty slot is filled.
a=petArray.Length+1; // get out of the loop, job is done
}
}

} // end completePetSummon()
}
