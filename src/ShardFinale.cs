/*
 * Runs a timed finale for one shard. On its first frame it shows the renderer, starts two particle
 * systems and plays sound 1, then eases toward myMovementTarget each frame. After four accumulated
 * seconds it shatters and disables itself, so Update stops.
 */
using System;
using UnityEngine;

[Serializable]
public class ShardFinale : MonoBehaviour
{
	public Renderer myRenderer;
	public ParticleSystem[] myParticle;
	public Transform myMovementTarget;
	public Transform myTransform;
	public EffectScript[] shatterEffect;
	public SoundMachine shatterSound;
	/// <summary>
	/// Public, so a nonzero starting value shortens the wait; starting at 1, for example, shatters
	/// after 3 seconds.
	/// </summary>
	public float timeToShatter;
	public void Update ()
	{
		if (!myRenderer.enabled)
		{
			myRenderer.enabled = true;
			myParticle[0].Play ();
			myParticle[1].Play ();
			if (shatterSound) shatterSound.playSound (1);
		}
		myTransform.position = UnityEngine.Vector3.Lerp (myTransform.position, myMovementTarget.position, Time.deltaTime*2);
		timeToShatter = timeToShatter + Time.deltaTime;
		if (timeToShatter >= 4)
		{
			shatter ();
			enabled = false;
		}
	}
	/// <summary>
	/// Hides the shard, stops both particles, fires two effects at its current position and plays
	/// sound 0.
	/// </summary>
	public void shatter ()
	{
		myRenderer.enabled = false;
		myParticle[0].Stop ();
		myParticle[1].Stop ();
		shatterEffect[0].activate (myTransform.position, Quaternion.identity, null, false, global::System.String.Empty);
		shatterEffect[1].activate (myTransform.position, Quaternion.identity, null, false, global::System.String.Empty);
		if (shatterSound) shatterSound.playSound (0);
	}
}
