/*
 * Handles stealing from a target, dropping its loot, running enemy special skills and checking
 * whether other targets are allies or can be targeted. steal rolls DEX plus CHA against
 * theftResistance. A container awards every drop entry that passes its own roll, while a
 * pickpocket awards only the first entry that passes. dropItems places passing entries into
 * motherBrain's reusable dropped-item slots instead of granting them directly. startSpecial saves
 * state and locks movement before executeSpecialSequence starts the skill's timed events.
 */
using UnityEngine;

public partial class Target : MonoBehaviour
{
// steal
public virtual  void  steal (){
// A theft attempt is allowed only once and never inside an arena; canBeRobbed is cleared before
// any roll, so a failed attempt also uses it up. When myNPCData is a valid index, the cleared flag
// is stored in the NPC record too.
if ((canBeRobbed && dropsAllowed) && motherBrain.arenaManager == null)
{
canBeRobbed = false;
if (myNPCData > -1)
{
DB.NPCData.Data[myNPCData].canBeRobbed = 0;
}
if (container)
{
var chanceContainer = Random.Range(0, 101);
// Random.Range with ints excludes the upper bound, so the roll is 0 to 100. With DEX 5, CHA 5 and
// theftResistance 20 the threshold is 40, so rolls 0 to 39 succeed.
if ((chanceContainer < (50 + (DB.DEX + DB.CHA)) - theftResistance) )
{
locked = false;
opened = true;
if (myNPCData > -1)
{
DB.NPCData.Data[myNPCData].alive = 0;
}
myAnimation.Play("open");
motherBrain.displayMessage(0, DisplayType.String, false, "Success!");
for(var j= 0;j<drops.Length;j++ ){
var newChance = Random.Range(0, 101);
// An entry passes when the roll is at most its chance, so chance 100 always passes and chance 0
// still passes on a roll of 0.
if (! (newChance > drops[j].chance) )
{
var i = j;
if (drops[i].dropType == DropType.gold)
{
// The +1 makes contents.y inclusive, so x=10 and y=20 gives 10 to 20 gold.
var newGold = Random.Range(Mathf.RoundToInt(drops[i].contents.x), Mathf.RoundToInt(drops[i].contents.y) + 1);
newGold = Mathf.RoundToInt(newGold);
motherBrain.gainGold(newGold, true);
}
else if (drops[i].dropType == DropType.item)
{
DB.items[Mathf.RoundToInt(drops[i].contents.x)].quantity += 1;
motherBrain.displayMessage(Mathf.RoundToInt(drops[i].contents.x), DisplayType.Item, true, string.Empty);
}
else if (drops[i].dropType == DropType.itemTier)
{
// contents.x selects a tier, and one of its member item indices is picked at random.
var tier = Random.Range(0, DB.itemTiers.tiers[(int)drops[i].contents.x].member.Length);
tier = DB.itemTiers.tiers[(int)drops[i].contents.x].member[tier];
DB.items[tier].quantity += 1;
motherBrain.displayMessage(tier, DisplayType.Item, true, string.Empty);
}
else if (drops[i].dropType == DropType.levelAppropriateLoot)
{
var tierNumber = DB.currentDropTier;
// contents.y is the percent chance to step up one tier and contents.x the chance to step down. The
// down roll happens only when stepping up fails or the top tier is already reached. For example,
// with currentDropTier 2 and y=25, a roll of 1 to 25 uses tier 3 if it exists.
if ((Random.Range(1, 101) <= drops[i].contents.y) && (tierNumber < DB.itemTiers.tiers.Length - 1) )
{
tierNumber += 1;
}
else if ((Random.Range(1, 101) <= drops[i].contents.x) && (tierNumber > 0) )
{
tierNumber -= 1;
}
var tier = Random.Range(0, DB.itemTiers.tiers[tierNumber].member.Length);
tier = DB.itemTiers.tiers[tierNumber].member[tier];
DB.items[tier].quantity += 1;
motherBrain.displayMessage(tier, DisplayType.Item, true, string.Empty);
}
else if (drops[i].dropType == DropType.levelAppropriateGold)
{
var newGold = motherBrain.calculateAppropriateGold(drops[i].contents.x);
motherBrain.gainGold((int)newGold, true);
}
else if (drops[i].dropType == DropType.key)
{
DB.keyData.Data[(int)drops[i].contents.x].acquired = true;
motherBrain.displayMessage((int)drops[i].contents.x, DisplayType.Key, true, string.Empty);
// Doors are re-evaluated so that any door needing the newly acquired key reflects it.
motherBrain.evaluateDoors();
}
}
}
}
else
{
motherBrain.displayMessage(0, DisplayType.String, false, "Lockpick failed...");
}
}
else if ((drops.Length > 0) && (Random.Range(0, 101) < (50 + (DB.DEX + DB.CHA)) - theftResistance) )
{
var j = - 1;
for(var k= 0;k<drops.Length;k++ ){
var someChance = Random.Range(0, 101);
if (! (someChance > drops[k].chance) )
{
var i = k;
j = i;
// Setting k past the end stops the loop, so earlier entries take priority and at most one is
// awarded.
k = drops.Length;
}
}
if (j != - 1)
{
if (drops[j].dropType == DropType.gold)
{
var newGold = Random.Range(Mathf.RoundToInt(drops[j].contents.x), Mathf.RoundToInt(drops[j].contents.y) + 1);
newGold = Mathf.RoundToInt(newGold);
motherBrain.gainGold(newGold, true);
}
else if (drops[j].dropType == DropType.item)
{
DB.items[Mathf.RoundToInt(drops[j].contents.x)].quantity += 1;
motherBrain.displayMessage(Mathf.RoundToInt(drops[j].contents.x), DisplayType.Item, true, string.Empty);
}
else if (drops[j].dropType == DropType.itemTier)
{
var tier = Random.Range(0, DB.itemTiers.tiers[(int)drops[j].contents.x].member.Length);
tier = DB.itemTiers.tiers[(int)drops[j].contents.x].member[tier];
DB.items[tier].quantity += 1;
motherBrain.displayMessage(tier, DisplayType.Item, true, string.Empty);
}
else if (drops[j].dropType == DropType.levelAppropriateLoot)
{
var tierNumber = DB.currentDropTier;
if ((Random.Range(1, 101) <= drops[j].contents.y) && (tierNumber < DB.itemTiers.tiers.Length - 1) )
{
tierNumber += 1;
}
else if ((Random.Range(1, 101) <= drops[j].contents.x) && (tierNumber > 0) )
{
tierNumber -= 1;
}
var tier = Random.Range(0, DB.itemTiers.tiers[tierNumber].member.Length);
tier = DB.itemTiers.tiers[tierNumber].member[tier];
DB.items[tier].quantity += 1;
motherBrain.displayMessage(tier, DisplayType.Item, true, string.Empty);
}
else if (drops[j].dropType == DropType.levelAppropriateGold)
{
var newGold = motherBrain.calculateAppropriateGold(drops[j].contents.x);
motherBrain.gainGold((int)newGold, true);
}
else if (drops[j].dropType == DropType.key)
{
DB.keyData.Data[(int)drops[j].contents.x].acquired = true;
motherBrain.displayMessage((int)drops[j].contents.x, DisplayType.Key, true, string.Empty);
motherBrain.evaluateDoors();
}
}
else
{
// The skill check passed here, but no entry passed its roll, which is still reported as a failure.
motherBrain.displayMessage(0, DisplayType.String, false, "Pickpocket failed...");
}
}
else
{
motherBrain.displayMessage(0, DisplayType.String, false, "Pickpocket failed...");
}
}
else if (container)
{
motherBrain.displayMessage(0, DisplayType.String, false, "Can't pick now...");
}
else
{
motherBrain.displayMessage(0, DisplayType.String, false, "Can't steal now...");
}
} 
// drop items
public virtual  void  dropItems (){
if ((drops.Length > 0) && dropsAllowed && motherBrain.arenaManager == null)
{
// Containers get a 50 point bonus, so an entry with chance 30 drops on rolls up to 80, and one with
// chance 50 or more always drops.
var allowedBonus = 0;
if (container)
{
allowedBonus = 50 ;
}
var j = - 1;
for(var k= 0;k<drops.Length;k++ ){
var chance = Random.Range(0, 101);
if (! (chance > drops[k].chance + allowedBonus) )
{
var i = k;
j = i;
// Drops are written into the slot at availableDrop. That index wraps to 0 at the end of the array,
// so slots are reused in order and old contents are overwritten.
motherBrain.droppedItemArray[motherBrain.availableDrop].pickupType = drops[i].dropType;
if (drops[i].dropType == DropType.gold)
{
var newGold = Random.Range(Mathf.RoundToInt(drops[i].contents.x), Mathf.RoundToInt(drops[i].contents.y) + 1);
motherBrain.droppedItemArray[motherBrain.availableDrop].pickupValue = newGold;
}
else if (drops[i].dropType == DropType.levelAppropriateLoot)
{
// For this type pickupValue holds a tier offset of -1, 0 or +1 relative to DB.currentDropTier, not
// an absolute tier.
motherBrain.droppedItemArray[motherBrain.availableDrop].pickupValue = 0;
if ((Random.Range(1, 101) <= drops[i].contents.y) && (DB.currentDropTier < DB.itemTiers.tiers.Length - 1) )
{
motherBrain.droppedItemArray[motherBrain.availableDrop].pickupValue += 1;
}
else if ((Random.Range(1, 101) <= drops[i].contents.x) && (DB.currentDropTier > 0) )
{
motherBrain.droppedItemArray[motherBrain.availableDrop].pickupValue -= 1;
}
}
//pickupValue can be a tier or a references to a specific gold count
else if (drops[i].dropType == DropType.levelAppropriateGold)
{
// The gold amount is not calculated here; the contents.x argument is stored for later.
motherBrain.droppedItemArray[motherBrain.availableDrop].pickupValue = drops[i].contents.x;
}
else
{
motherBrain.droppedItemArray[motherBrain.availableDrop].pickupValue = drops[i].contents.x;
}
// The pickup appears at half the target's height above its position.
motherBrain.droppedItemArray[motherBrain.availableDrop].myTransform.position = myTransform.position + new Vector3(0, myHeight * 0.5f, 0);
motherBrain.droppedItemArray[motherBrain.availableDrop].Drop();
motherBrain.availableDrop += 1;
if (motherBrain.availableDrop >= motherBrain.droppedItemArray.Length)
{
motherBrain.availableDrop = 0;
}
}
}
}
}
// special skill
public virtual  void  startSpecial (int whichSpecial){
// When skillRepeat.y is positive, a count from x to y inclusive is rolled and reduced by one, so
// min 2 and max 4 leave 1 to 3 further repeats; otherwise no repeats are stored.
if (DB.enemySkills.skills[mySpecials[whichSpecial].whichSkill].skillRepeat.y > 0)
{
var min = (int)DB.enemySkills.skills[mySpecials[whichSpecial].whichSkill].skillRepeat.x;
var max = (int)DB.enemySkills.skills[mySpecials[whichSpecial].whichSkill].skillRepeat.y;
skillRepeat = Random.Range(min, max + 1);
skillRepeat -= 1;
}
else
{
skillRepeat = 0;
}
specialConditionMet = false;
specialTimer = 0;
currentSpecial = whichSpecial;
currentSpecialState = 0;
movementLocked = true;
// The current rotation is kept and agent steering of rotation is turned off, so facing stays fixed
// during the special. The previous state is saved so it can be restored later.
lockedInRotation = myTransform.rotation;
myAgent.updateRotation = false;
storedState = myState;
myState = TargetState.special;
}
public virtual  void  executeSpecialSequence (){
if (currentSpecial != - 1)
{
specialTimer += Time.deltaTime;
// Every event whose time has passed is started in one frame; this loop relies on
// doSpecial advancing currentSpecialState or clearing currentSpecial before it yields,
// otherwise it never ends.
while ((currentSpecial != - 1) && ((currentSpecialState < DB.enemySkills.skills[mySpecials[currentSpecial].whichSkill].events.Length) && (specialTimer >= DB.enemySkills.skills[mySpecials[currentSpecial].whichSkill].events[currentSpecialState].eventTime)) )
{
// StartCoroutine runs doSpecial immediately up to its first yield, which is what lets the loop
// condition change.
StartCoroutine(doSpecial());
}
}
}

/// <summary>
/// A pet counts as an ally only to a target that is both hostile and charmed. Any other target must
/// match in hostility, charm and faction.
/// </summary>
public virtual  bool allyOfMine ( Target whichTarget  ){
if (whichTarget.pet)
{
if (hostile && charmed)
{
return true;
}
}
else if (whichTarget.hostile == hostile && whichTarget.charmed == charmed  && myFaction == whichTarget.myFaction)
{
return true;
}
return false;
}
// is this a valid target?
public virtual  bool validTarget ( Target targetToTest  ){
// Hidden targets, dead targets (health at or below zero) and targets in the waiting state cannot
// be targeted.
if (targetToTest.hidden || targetToTest.health <= 0 || targetToTest.myState == TargetState.waiting)
{
return false;
}
return true;
}

}
