/*
 * Holds per-sound clip, volume and pitch settings and forwards them to the component on the scene
 * object named **MOTHERBRAIN, which is looked up in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class soundDetails
{
	public AudioClip theAudio;
	public Vector2 pitchRange;
	public float theVolume;
}
[Serializable]
public class SoundMachine : MonoBehaviour
{
	public MotherBrain_Ground motherBrain;
	public soundDetails[] mySounds;
	public void Start ()
	{
		motherBrain = (MotherBrain_Ground) GameObject.Find ("**MOTHERBRAIN").GetComponent (typeof(MotherBrain_Ground));
	}
	public void playSound (int whichSound)
	{
		// Picks a random pitch between pitchRange x and y; an index outside mySounds throws.
		motherBrain.PlaySound (mySounds[whichSound].theAudio, mySounds[whichSound].theVolume, UnityEngine.Random.Range(mySounds[whichSound].pitchRange.x,mySounds[whichSound].pitchRange.y));
	}
	public void playExclusiveSound (int whichSound)
	{
		motherBrain.PlayExclusiveSound (mySounds[whichSound].theAudio, mySounds[whichSound].theVolume, UnityEngine.Random.Range(mySounds[whichSound].pitchRange.x,mySounds[whichSound].pitchRange.y));
	}
}
