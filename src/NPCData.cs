using System;
using UnityEngine;

/// <summary>
/// Saved state of one named NPC: alive is -1 until first met, then 1 alive or 0 dead;
/// canBeRobbed is 1 while it still has something to steal.
/// </summary>
[Serializable]
public class NPC
{
	public int alive = -1;
	public int canBeRobbed;
}

[Serializable]
public class NPCData : MonoBehaviour
{
	public NPC[] Data;
}
