/// <summary>
/// Serializable enum of text colors: White = 0, Yellow = 1, Green = 2.
/// </summary>
[System.Serializable]
public enum TextColor
{
	White,
	Yellow,
	Green,
}
