/// <summary>
/// Serializable enum of display kinds, XP = 0 through GoldLost = 5.
/// </summary>
[System.Serializable]
public enum DisplayType
{
	XP,
	Gold,
	Item,
	String,
	Key,
	GoldLost,
}
