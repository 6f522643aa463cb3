/*
 * Acts as a one-shot trigger: the first object named Player to enter it sets switched, plays this
 * animation and sounds a global clip.
 */
using System;
using UnityEngine;

[Serializable]
public class Switch : MonoBehaviour
{
	public bool switched;
	public MotherBrain_Ground motherBrain;
	public Animation myAnimation;
	public void Start ()
	{
		motherBrain = (MotherBrain_Ground) GameObject.Find ("**MOTHERBRAIN").GetComponent (typeof(MotherBrain_Ground));
		myAnimation = animation;
	}
	public void OnTriggerEnter (Collider other)
	{
		if (!switched && ((other.transform.name ==  "Player")))
		{
			switched = true;
			myAnimation.Play ();
			motherBrain.PlaySound (motherBrain.globalAudioClips[22], 1, 1);
		}
	}
}
