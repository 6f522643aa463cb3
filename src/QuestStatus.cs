/// <summary>
/// Serializable enum of quest states: unavailable = 0, available = 1, active = 2, complete = 3.
/// </summary>
[System.Serializable]
public enum QuestStatus
{
	unavailable,
	available,
	active,
	complete,
}
