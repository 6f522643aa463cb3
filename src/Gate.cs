/*
 * Toggles a gate between open and closed by playing an effect animation, switching its NavMesh
 * obstacles and playing two sounds through the MotherBrain_Ground found by name at start. close
 * and open act only on a change of state, so repeated calls do nothing. With autoOpen set, Update
 * checks once per second and opens the gate when no nearby live hostile or unopened container
 * remains.
 */
using System;
using UnityEngine;

[Serializable]
public class Gate : MonoBehaviour
{
	public bool startClosed;
	public NavMeshObstacle[] myBlockers;
	public EffectScript myEffect;
	public MotherBrain_Ground motherBrain;
	public AudioClip sound;
	public AudioClip sound2;
	public bool closed;
	public bool autoOpen;
	public Transform myTransform;
	private float autoOpenCheck = 1f;

	public void Start()
	{
		myTransform = transform;
		// Blockers and effect begin switched off; a gate set to start closed turns them back on
		// below.
		myEffect.deactivate();
		motherBrain = GameObject.Find("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Ground)) as MotherBrain_Ground;

		for(var i = 0; i < myBlockers.Length; i++)
			myBlockers[i].enabled = false;

		if(startClosed)
		{
			closed = true;
			myEffect.activate(myEffect.myTransform.position, myEffect.myTransform.rotation, null, false, "close");
			// Jumping to the clip's end and clearing the particles shows the gate already shut
			// instead of playing the closing.
			myEffect.myAnimation["close"].normalizedTime = 1;
			myEffect.myParticleSystems[0].Stop();
			myEffect.myParticleSystems[0].Clear();

			for(var j = 0; j < myBlockers.Length; j++)
			{
				myBlockers[j].enabled = true;
			}
		}
		else closed = false;
	}

	public void close()
	{
		if(!closed)
		{
			closed = true;
			myEffect.activate(myEffect.myTransform.position, myEffect.myTransform.rotation, null, false, "close");

			for(var i = 0; i < myBlockers.Length; i++)
			{
				myBlockers[i].enabled = true;
			}

			motherBrain.PlaySound(sound, 1f, 1f);
			motherBrain.PlaySound(sound2, 0.6f, 1f);
		}
	}

	public void open()
	{
		if(closed)
		{
			closed = false;
			myEffect.activate(myEffect.myTransform.position, myEffect.myTransform.rotation, null, false, "open");

			for(var i = 0; i < myBlockers.Length; i++)
			{
				myBlockers[i].enabled = false;
			}

			motherBrain.PlaySound(sound, 1f, 0.8f);
			motherBrain.PlaySound(sound2, 0.6f, 1f);
		}
	}

	public void Update()
	{
		if(autoOpen)
		{
			autoOpenCheck -= Time.deltaTime;

			if(autoOpenCheck <= 0)
			{
				autoOpenCheck = 1f;
				var targetless = true;

				for(var i = 0; i < motherBrain.targetArray.Length; i++)
				{
					// Only targets within 80 units count, and entries that are null or lack a
					// transform are skipped.
					if(motherBrain.targetArray[i] && motherBrain.targetArray[i].myTransform && !(Vector3.Distance(motherBrain.targetArray[i].myTransform.position, myTransform.position) >= 80))
					{
						if(motherBrain.targetArray[i].hostile && motherBrain.targetArray[i].health > 0 && !motherBrain.targetArray[i].add)
						{
							targetless = false;
							// Setting i beyond any array length ends the loop at the first target
							// that keeps the gate shut.
							i = 100000;
						}
						
						else if(motherBrain.targetArray[i].container && motherBrain.targetArray[i].health > 0 && !motherBrain.targetArray[i].opened)
						{
							targetless = false;
							i = 100000;
						}
					}
				}

				if(targetless)
				{
					open();
					// Disabling the component stops further checks once the gate opens; a gate
					// without autoOpen disables itself on its first Update.
					enabled = false;
				}
			}
		}
		else enabled = false;
	}

}
