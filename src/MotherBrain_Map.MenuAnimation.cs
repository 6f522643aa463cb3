/*
 * Eases the map menu toward its target state each frame. menuAnimation runs the gold counter
 * toward DB.gold, raises the selected top tab and lowers the other two, and shrinks the highlights
 * back to size. It also clamps and scrolls the inventory and stat lists and slides the inventory
 * pages. highlight places one highlight frame over a target and parks the others at local y 10, a
 * value menuAnimation treats as hidden. printText and printCooldown reset the typing state that
 * printTextAnimation advances, and PlaySound cycles through a pool of audio sources or hands the
 * sound to motherBrain.
 */
using UnityEngine;

public partial class MotherBrain_Map : MonoBehaviour
{
public virtual void menuAnimation()
{
    // The counter only runs while a merchant is open; int.Parse throws if goldField holds anything
    // but an integer.
    if (activeMerchant != -1 && int.Parse(goldField.text) != DB.gold)
    {
        int increment = int.Parse(goldField.text);

        if (increment < DB.gold)
        {
            // Moves about 500 gold per second, with the cast truncating: at deltaTime 0.0167 the
            // step is 8.33, so 100 becomes 108.
            increment = (int)(increment + ((500f) * Time.deltaTime));
            increment = Mathf.RoundToInt(increment);
            // The clamp stops on DB.gold exactly instead of overshooting and swinging back next
            // frame.
            if (increment > DB.gold)
            {
                increment = DB.gold;
            }
        }

        else if (increment > DB.gold)
        {
            increment = (int)(increment - ((500f) * Time.deltaTime));
            increment = Mathf.RoundToInt(increment);
            if (increment < DB.gold)
            {
                increment = DB.gold;
            }
        }

      goldField.text = increment.ToString();
    }

  // Pins the coin 0.16 units past the right edge of the gold text, so it follows the text as the
  // digit count changes.
  if (goldCoin.position.x != (goldFieldMesh.bounds.max.x + .16f))
  {
    goldCoin.position = new Vector3(goldFieldMesh.bounds.max.x + .16f, goldCoin.position.y, goldCoin.position.z);
  }

  // c is the selected tab and d and e are the other two; a currentPage outside 0 to 2 leaves all
  // three at 0.
  int c = 0;
  int d = 0;
  int e = 0;
  
  
  if (currentPage == 0)
  {
    c = 0;
    d = 1;
    e = 2;
  }
  
  else if (currentPage == 1)
  {
    c = 1;
    d = 0;
    e = 2;
  }
  
  else if (currentPage == 2)
  {
    c = 2;
    d = 0;
    e = 1;
  }
  
  // Lerp with t = deltaTime * 12 covers a share of the remaining gap each frame, so the exact
  // value may never be reached and this runs every frame.
  if (topButtonTransforms[c].localPosition.y != 2.8f)
  {
    topButtonTransforms[c].localPosition = new Vector3(topButtonTransforms[c].localPosition.x, Mathf.Lerp(topButtonTransforms[c].localPosition.y, 2.8f, Time.deltaTime * 12), topButtonTransforms[c].localPosition.z);
  }
  
  
  // Lowered tabs ease toward 2.75 and settle just above it; a tab already at or below 2.73 is left
  // where it is.
  if (topButtonTransforms[d].localPosition.y <= 2.73f)
  {
//        nothing
  }
  
  else
  {
    topButtonTransforms[d].localPosition = new Vector3(topButtonTransforms[d].localPosition.x, Mathf.Lerp(topButtonTransforms[d].localPosition.y, 2.75f, Time.deltaTime * 12), topButtonTransforms[d].localPosition.z);
  }
  
  if (topButtonTransforms[e].localPosition.y <= 2.73f)
  {
//        nothing
  }
  
  else
  {
    topButtonTransforms[e].localPosition = new Vector3(topButtonTransforms[e].localPosition.x, Mathf.Lerp(topButtonTransforms[e].localPosition.y, 2.75f, Time.deltaTime * 12), topButtonTransforms[e].localPosition.z);
  }
  
  
  // Transforms 3 to 5 copy the heights of tabs 0 to 2, so each rises and falls with its tab.
  topButtonTransforms[3].localPosition = new Vector3(topButtonTransforms[3].localPosition.x, topButtonTransforms[0].localPosition.y, topButtonTransforms[3].localPosition.z);
  topButtonTransforms[4].localPosition = new Vector3(topButtonTransforms[4].localPosition.x, topButtonTransforms[1].localPosition.y, topButtonTransforms[4].localPosition.z);
  topButtonTransforms[5].localPosition = new Vector3(topButtonTransforms[5].localPosition.x, topButtonTransforms[2].localPosition.y, topButtonTransforms[5].localPosition.z);


  // highlight sets these to 1.3, and here they shrink back toward 1, giving a short pop; only the
  // x scale is read and the result is uniform.
  if (highlightSquare.localScale.x != 1)
  {
    highlightSquare.localScale =  Vector3.one * Mathf.Lerp(highlightSquare.localScale.x, 1, Time.deltaTime * 8);
  }
  
  if (highlightRectangle.localScale.x != 1)
  {
    highlightRectangle.localScale =  Vector3.one * Mathf.Lerp(highlightRectangle.localScale.x, 1, Time.deltaTime * 8);
  }
  
  if (highlightSquare2.localScale.x != 1)
  {
    highlightSquare2.localScale =  Vector3.one * Mathf.Lerp(highlightSquare2.localScale.x, 1, Time.deltaTime * 8);
  }

  if (exitButton.localScale.x != 1)
  {
    exitButton.localScale =  Vector3.one * Mathf.Lerp(exitButton.localScale.x, 1, Time.deltaTime * 8);
  }
  
playerModel.rotation =  Quaternion.Lerp(playerModel.rotation, rotationTarget.rotation, Time.deltaTime * 16);
  
  
  
  
  
  // The scroll target's upper limit is 1999.63 plus the distance from the group to its bottom
  // marker, applied only when inventoryPresent; a height of 4 gives 2003.63.
  if (inventoryPositionTarget.position.y > 1999.63f + (inventoryGroup.position.y - inventoryBottom.position.y) && inventoryPresent == true)
  {
    inventoryPositionTarget.position =  new Vector3 (inventoryPositionTarget.position.x, 1999.63f + (inventoryGroup.position.y - inventoryBottom.position.y), inventoryPositionTarget.position.z);
  }
  
  // Applied second, so the floor of 2002.65 wins when a short list makes the upper limit lower.
  if (inventoryPositionTarget.position.y < 2002.65f)
  {
    inventoryPositionTarget.position =  new Vector3 (inventoryPositionTarget.position.x, 2002.65f, inventoryPositionTarget.position.z);
  }
  
  inventoryGroup.position = new Vector3(inventoryGroup.position.x, Mathf.Lerp(inventoryGroup.position.y, inventoryPositionTarget.position.y, Time.deltaTime * 20), inventoryGroup.position.z) ;
  
  
  // Same clamp and easing for the second inventory column.
  if (inventoryPositionTarget2.position.y > 1999.63f + (inventoryGroup2.position.y - inventoryBottom2.position.y) && inventoryPresent == true)
  {
    inventoryPositionTarget2.position =  new Vector3 (inventoryPositionTarget2.position.x, 1999.63f + (inventoryGroup2.position.y - inventoryBottom2.position.y), inventoryPositionTarget2.position.z);
  }
  
  if (inventoryPositionTarget2.position.y < 2002.65f)
  {
    inventoryPositionTarget2.position =  new Vector3 (inventoryPositionTarget2.position.x, 2002.65f, inventoryPositionTarget2.position.z) ;
  }
  
  inventoryGroup2.position = new Vector3(inventoryGroup2.position.x, Mathf.Lerp(inventoryGroup2.position.y, inventoryPositionTarget2.position.y, Time.deltaTime * 20), inventoryGroup2.position.z) ;
  
  
  
  // The stat scroll range is 2000 to 2000 + 0.469 per field beyond six, so 10 fields allow up to
  // 2001.876. With fewer than six fields the upper clamp runs last and pulls the target below
  // 2000, so 4 fields give 1999.062.
  if (statPositionTarget.position.y < 2000)
  {
    statPositionTarget.position = new Vector3(statPositionTarget.position.x, 2000, statPositionTarget.position.z);
  }
  
  if (statPositionTarget.position.y > 2000 + .469f * (statFields.Length - 6))
  {
    statPositionTarget.position = new Vector3(statPositionTarget.position.x, 2000 + .469f * (statFields.Length - 6), statPositionTarget.position.z);
  }
  
  statGroup.position = new Vector3(statGroup.position.x, Mathf.Lerp(statGroup.position.y, statPositionTarget.position.y, Time.deltaTime * 20), statGroup.position.z) ;
  
  // Keeps a visible highlight on highlightParent as lists move; local y 10 marks a parked
  // highlight. Because of the else, only one of square2 or the rectangle is corrected per frame,
  // and highlightSquare is not followed.
  if (highlightParent && highlightSquare2.position != highlightParent.position + new Vector3(0, 0, 0.1f) && highlightSquare2.localPosition.y != 10)
  {
    highlightSquare2.position = highlightParent.position + new Vector3(0, 0, 0.1f);
  }
  
  else if (highlightParent && highlightRectangle.position != highlightParent.position + new Vector3(0, 0, 3.1f) && highlightRectangle.localPosition.y != 10)
  {
    highlightRectangle.position =  highlightParent.position + new Vector3(0, 0, 3.1f);
  }
  
  
  // inventoryPage 1 slides the column to x 1.663 and page 0 to -1.077; other values leave it
  // still.
  if (inventoryPage == 1 && inventoryGroup.position.x != 1.663f)
  {
    inventoryGroup.position =  new Vector3 (Mathf.Lerp(inventoryGroup.position.x, 1.663f, Time.deltaTime * 20),  inventoryGroup.position.y, inventoryGroup.position.z);
  }
  
  else if (inventoryPage == 0 && inventoryGroup.position.x != -1.077f)
  {
    inventoryGroup.position =  new Vector3 (Mathf.Lerp(inventoryGroup.position.x, -1.077f, Time.deltaTime * 20),  inventoryGroup.position.y, inventoryGroup.position.z);
  }
  
  
  // The second column stays 2.74 left of the first, and the divider 0.07 right of that; the
  // divider only moves when the column was out of place.
  if (inventoryGroup2.position.x !=  inventoryGroup.position.x - 2.74f)
  {
    inventoryGroup2.position =  new Vector3(inventoryGroup.position.x - 2.74f, inventoryGroup2.position.y, inventoryGroup2.position.z);
    divider.position = new Vector3(inventoryGroup2.position.x + .07f, divider.position.y, divider.position.z);
  }

}

public virtual void PlaySound(AudioClip whichClip, float Volume, float Pitch)
{

  // Setting pitch on a source also changes any clip still playing on it, so each sound takes the
  // next source in turn. Volume is scaled by the master and SFX settings.
  if (onMapScreen == true)
  {
    speakers[nextSpeaker].pitch = Pitch;
    speakers[nextSpeaker].PlayOneShot(whichClip, Volume * DB.masterVolume * DB.SFXVolume);

    nextSpeaker ++;

    if (nextSpeaker >= speakers.Length)
    {
      nextSpeaker = 0;
    }
  }

  else
  {
    // Off the map screen the unscaled arguments go to motherBrain.PlaySound.
    motherBrain.PlaySound( whichClip,  Volume,  Pitch);
  }
}

/// <summary>
/// A null target parks all three frames. An unknown shape only records highlightParent and leaves
/// the frames where they are.
/// </summary>
public virtual void highlight(Transform whichTran, string shape)
{
  highlightParent = whichTran;

  if (whichTran == null)
  {
    highlightSquare.localPosition = new Vector3(highlightSquare.localPosition.x, 10, highlightSquare.localPosition.z) ;
    highlightRectangle.localPosition = new Vector3(highlightRectangle.localPosition.x, 10, highlightRectangle.localPosition.z) ;
    highlightSquare2.localPosition = new Vector3(highlightSquare2.localPosition.x, 10, highlightSquare2.localPosition.z) ;
  }

  else if (shape == "rectangle")
  {
      highlightSquare.localPosition = new Vector3(highlightSquare.localPosition.x, 10, highlightSquare.localPosition.z) ;
      highlightSquare2.localPosition = new Vector3(highlightSquare2.localPosition.x, 10, highlightSquare2.localPosition.z) ;
      // The frame starts at scale 1.3 and menuAnimation shrinks it back to 1.
      highlightRectangle.position = whichTran.position + new Vector3(0, 0, highlightDistance);
      highlightRectangle.localScale = new Vector3(1.3f, 1.3f, 1.3f);
  }

  else if (shape == "square")
  {
    highlightRectangle.localPosition = new Vector3(highlightRectangle.localPosition.x, 10, highlightRectangle.localPosition.z) ;
    highlightSquare2.localPosition = new Vector3(highlightSquare2.localPosition.x, 10, highlightSquare2.localPosition.z) ;
    highlightSquare.position = whichTran.position + new Vector3(0, 0, highlightDistance);
    highlightSquare.localScale = new Vector3(1.3f, 1.3f, 1.3f);
  }
  
  else if (shape == "square2")
  {
    // highlightSquare is not parked here, so square and square2 can show at once.
    highlightRectangle.localPosition = new Vector3(highlightRectangle.localPosition.x, 10, highlightRectangle.localPosition.z) ;
    highlightSquare2.position = whichTran.position + new Vector3(0, 0, .1f);
    highlightSquare2.localScale = new Vector3(1.3f, 1.3f, 1.3f);
  }
  
}

public virtual void printText(string theString)
{
  // Restarts typing from the first character. An empty string also clears the cooldown line, while
  // a non-empty one leaves it as it is.
  targetString = theString;

  currentChar = 0;
  internalTimer = 0;

  descriptionTextMesh.text = string.Empty;
  descriptionDummyText.text = string.Empty;

  if (theString == string.Empty)
  {
    printCooldown(string.Empty);
  }
}

public virtual void printCooldown(string theString)
{
  cooldownTargetString = theString;
  cooldownChar = 0;
  internalTimerCool = 0;
  cooldownText.text = string.Empty;
}

/// <summary>
/// Types the description and the cooldown line that printText and printCooldown set, one
/// character every characterDelay.
/// </summary>
public virtual void printTextAnimation()
{
  internalTimer += Time.deltaTime;
  // Several characters can appear in one long frame, and leftover time carries over: with delay
  // 0.02 and deltaTime 0.05, two characters appear and 0.01 remains.
  while (internalTimer >= characterDelay && currentChar < targetString.Length)
  {
    internalTimer -= characterDelay;
    currentChar++;
    descriptionTextMesh.text = targetString.Substring(0, currentChar);
    // The dummy text mirrors every step of the visible description.
    descriptionDummyText.text = descriptionTextMesh.text;
  }
  internalTimerCool += Time.deltaTime;
  while (internalTimerCool >= characterDelay && cooldownChar < cooldownTargetString.Length)
  {
    internalTimerCool -= characterDelay;
    cooldownChar++;
    cooldownText.text = cooldownTargetString.Substring(0, cooldownChar);
  }
}

/// <summary>
/// The whole number a stat field starts with: "12%" gives "12", "5.7%" gives "5".
/// </summary>
public virtual string extractNumber(string theString)
{
  // A leading minus is kept, and a bare "-", an empty string or a non-digit start all give "0";
  // "-12%" gives "-12".
  int end = theString.StartsWith("-") ? 1 : 0;
  while (end < theString.Length && char.IsDigit(theString[end])) end++;
  return end == 0 || theString.Substring(0, end) == "-" ? "0" : theString.Substring(0, end);
}
}
