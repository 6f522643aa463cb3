/// <summary>
/// Serializable enum of location icons: town = 0, dungeon = 1, quest = 2, question = 3.
/// </summary>
[System.Serializable]
public enum LocationIcon
{
	town,
	dungeon,
	quest,
	question,
}
