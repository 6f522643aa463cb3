using System;
using UnityEngine;

/// <summary>
/// Holds all quests in one serialized array; a quest's index is its id.
/// </summary>
[Serializable]
public class Quests : MonoBehaviour
{
	public Quest[] quests;
}
