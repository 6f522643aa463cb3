using System;
using UnityEngine;

/// <summary>
/// A scripted event linked to a target, which reports the damage it takes.
/// </summary>
[Serializable]
public class PelderiaEvent : MonoBehaviour
{
	public int damageTaken;

	public virtual void reportDamage(int amount, DamageType damageType)
	{
		damageTaken += amount;
	}
}
