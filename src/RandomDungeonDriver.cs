using System;
using UnityEngine;

/// <summary>
/// A room of a random dungeon, entered through its entrance; usedAlready once it has been seen.
/// </summary>
[Serializable]
public class DungeonRoom
{
	public ExitVolume entrance;
	public bool usedAlready;
}

/// <summary>
/// Found as "***RandomDungeon" in a level: exits lead to random unused rooms until
/// totalRoomsSeen reaches roomsToClear, then the dungeon is cleared.
/// </summary>
[Serializable]
public class RandomDungeonDriver : MonoBehaviour
{
	public DungeonRoom[] rooms;
	public int roomsToClear;
	public int totalRoomsSeen;
	public bool cleared;
}
