// Another version's code, moved here unchanged: it uses members that exist nowhere in this game,
// so the build leaves this file out (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

public partial class MotherBrain_Map : MonoBehaviour
{
	/// <summary>
	/// Counts the timer down only while the player arrow is visible, so it stops once the coroutine
	/// hides the arrow. StartCoroutine runs the body up to its first yield at once, so the reset
	/// timer is already in place on the next frame. An encounter starts only when DB.LVL is 2 or
	/// more.
	/// </summary>
	public virtual IEnumerator startEncounter()
	{
		if (DB.sfx)
		{
			speakers[nextSpeaker].volume = DB.masterVolume * DB.sfxVolume;
			speakers[nextSpeaker].PlayOneShot(encounterSound);
		}
		// Speakers are used in turn and wrap to 0 at the array's length. The index advances even
		// when DB.sfx is off.
		nextSpeaker++;
		if (nextSpeaker >= UnityScript.Lang.Extensions.get_length(speakers))
		{
			nextSpeaker = 0;
		}
		// Float Range, so the next encounter comes after 15 to 53 seconds.
		randomEncounterTimer = UnityEngine.Random.Range(15f, 53f);
		encounterAnimation.myGameObject.SetActive(true);
		encounterAnimation.myTransform.position = playerTransform.position + new Vector3(0f, 1.5f, 0f);
		encounterAnimation.myTransform.localScale = new Vector3(80f, 80f, 80f);
		encounterAnimation.myRenderer.material.color = new UnityEngine.Color(0.1f, 0.5f, 1f, 0f);
		encounterAnimation.myRenderer.material.mainTexture = (Texture)Resources.Load("MapSprites/encounterEffect");
		encounter = true;
		yield return new WaitForSeconds(0.1f);
		playerArrowRenderer.enabled = false;
		playerCircleRenderer.enabled = false;
		destinationX.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.3f);
		// Snapshot of the sprite's scale. The loop below shrinks it toward 75% of this.
		Vector3 local = encounterAnimation.myTransform.transform.localScale;
		yield return new WaitForSeconds(0.65f);
		encounterAnimation.myRenderer.material.color = new UnityEngine.Color(0.1f, 0.5f, 1f, 1f);
		yield return new WaitForSeconds(0.4f);
		while (true)
		{
			// Each pass closes a deltaTime*15 share of the gap to 75%, which is 0.3 at a deltaTime
			// of 0.02. From a scale of 80 it heads for 60 and stops once x is 61.6 (77%) or less.
			// The 75% target lies below that threshold, so the loop ends.
			encounterAnimation.myTransform.transform.localScale = Vector3.Lerp(encounterAnimation.myTransform.transform.localScale, local * 0.75f, Time.deltaTime * 15f);
			yield return new WaitForSeconds(0.02f);
			if (!((encounterAnimation.myTransform.transform.localScale.x > local.x * 0.77f)))
			{
				break;
			}
		}
		yield return new WaitForSeconds(0.2f);
		string s = "Level5";
		// In tutorial mode without the "Tutorial_Nepetune" pref the destination is Level1.
		// Otherwise it is one of four maps, since the int Range(0, 4) never returns 4.
		if (tutorialMode)
		{
			if (!string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_Nepetune")))
			{
				string[] options = new string[] { "NeonPark", "GermaniumPort", "NyanGardens", "MegaKustomCoaster" };
				s = options[(UnityEngine.Random.Range(0, 4))];
			}
			else
			{
				s = "Level1";
			}
		}
		else
		{
			string[] options2 = new string[] { "NeonPark", "GermaniumPort", "NyanGardens", "MegaKustomCoaster" };
			s = options2[(UnityEngine.Random.Range(0, 4))];
		}
		if (Application.platform != RuntimePlatform.Android)
		{
			Application.LoadLevelAsync("LoadingScreen");
		}
		else
		{
			Application.LoadLevel("LoadingScreen");
		}
		DB.controlMode = ControlMode.Combat;
		DB.comingFromMap = true;
		// The player's x and z form the map position to return to.
		DB.returnLocation = new UnityEngine.Vector2(playerTransform.position.x, playerTransform.position.z);
		DB.destinationMap = s;
		// This save request is made only after every DB field above has been set.
		DB.requestSave();
		yield break;
	}

	// From mapAnimation: the random-encounter timer that starts startEncounter.
	public virtual void encounterTimer()
	{
		if (playerArrowRenderer.enabled)
		{
			randomEncounterTimer -= Time.deltaTime;
			if ((randomEncounterTimer <= 0f) && (DB.LVL >= 2))
			{
				StartCoroutine(startEncounter());
			}
		}
	}
}
