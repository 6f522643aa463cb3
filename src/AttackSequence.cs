/*
 * Serializable attack data: name, hit count, animation and effect names, and its events.
 */
using UnityEngine;

[System.Serializable]
public class AttackSequence
{
	public string attackName;
	public int hitCount;
	public string animationName;
	public string effectName;
	public AttackEvent[] events;
}
