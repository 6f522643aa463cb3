using System;
using UnityEngine;

/// <summary>
/// Gold, an item or a key on the ground. MotherBrain_Ground collects it once the player is within
/// pickupRange and activeCountdown has run out; it then flies to the player. pickupData is its
/// PickupData index, or -1 when its state isn't saved.
/// </summary>
[Serializable]
public class Pickup : MonoBehaviour
{
	public Transform myTransform;
	public Transform playerTransform;
	public ParticleSystem[] myParticles;
	public float pickupRange = 2;
	public float activeCountdown;
	public float pickupValue;
	public bool alreadyAcquired;
	public bool animate;
	public DropType pickupType;
	public int pickupData = -1;

	public virtual void Awake()
	{
		if (!myTransform) myTransform = transform;
	}

	/// <summary>
	/// Called when a target drops this pickup where it stands: it can be collected after half a
	/// second, so it is seen to land first.
	/// </summary>
	public virtual void Drop()
	{
		alreadyAcquired = false;
		animate = false;
		activeCountdown = 0.5f;
		for (int i = 0; i < myParticles.Length; i++) myParticles[i].Play();
		enabled = true;
	}

	public virtual void Update()
	{
		if (activeCountdown > 0) activeCountdown -= Time.deltaTime;
		if (animate)
		{
			myTransform.position = Vector3.MoveTowards(myTransform.position, playerTransform.position, Time.deltaTime * 20);
			if (Vector3.Distance(myTransform.position, playerTransform.position) < 0.5f)
			{
				animate = false;
				for (int i = 0; i < myParticles.Length; i++) myParticles[i].Stop();
			}
		}
		else if (activeCountdown <= 0) enabled = false;
	}
}
