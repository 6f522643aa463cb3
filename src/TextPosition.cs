/// <summary>
/// Serializable enum of text positions: middle = 0, rightside = 1, leftside = 2, hide = 3.
/// </summary>
[System.Serializable]
public enum TextPosition
{
	middle,
	rightside,
	leftside,
	hide,
}
