/*
 * Holds serializable tier records, each pairing a name and level range with integer members.
 */
using System;
using UnityEngine;

[Serializable]
public class Tier {
	public string tierName;
	public Vector2 levelRange;
	public int memberSize;
	public int[] member;
}

[Serializable]
public class ItemTiers : MonoBehaviour {
	public int totalTiers;
	public Tier[] tiers;
}
