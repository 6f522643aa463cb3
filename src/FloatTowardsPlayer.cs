/*
 * Each frame moves this object toward a point 3 units above the player, at a steady floatSpeed
 * units per second. The player is found through MotherBrain_Ground on the "**MOTHERBRAIN" object.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatTowardsPlayer : MonoBehaviour
{
	public MotherBrain_Ground motherBrain;

	public Transform myTransform;

	public float floatSpeed;

	public FloatTowardsPlayer()
	{
		floatSpeed = 1f;
	}

	public virtual void Start()
	{
		motherBrain = (MotherBrain_Ground)GameObject.Find("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Ground));
		myTransform = transform;
	}

	public virtual void Update()
	{
		// Normalizing keeps the speed the same at any distance; with floatSpeed 1 at 60 frames per
		// second, each step is about 0.017 units.
		myTransform.position += (motherBrain.playerTransform.position + new Vector3(0f, 3f, 0f) - myTransform.position).normalized * Time.deltaTime * floatSpeed;
	}

	public virtual void Main()
	{
	}
}
