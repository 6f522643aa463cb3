using UnityEngine;

[System.Serializable]
public class SpecialSequence
{
	public string animationName;
	/// <summary>
	/// Indexed per step, so its length should match the number of steps.
	/// </summary>
	public string[] effectName; //An effect for each step in multi-part specials
	public AttackEvent[] events;
}
