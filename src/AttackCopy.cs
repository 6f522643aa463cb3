using UnityEngine;

[System.Serializable]
public class AttackCopy
{
	/// <summary>
	/// Index stands in for a reference so peers can agree on the attack.
	/// </summary>
	public int whichAttack; //used for networking because we cannot pass/sync a reference through networking
	public bool disarmed; //check alternate attacks on disarmed
	public int hitCount;
	public string animationName;
	public EffectScript effect;
	public AttackEvent[] events;
}
