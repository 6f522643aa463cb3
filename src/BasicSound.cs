/// <summary>
/// Serializable enum of basic sound names, implicitly numbered from zero with empty as 0.
/// </summary>
[System.Serializable]
public enum BasicSound
{
	empty,
	slash,
	blunt,
	swoosh,
	drawArrow,
	fireArrow,
	showArrow,
	staffCast,
}
