/// <summary>
/// The @ prefix lets the C# keyword lock be used as a member name.
/// </summary>
[System.Serializable]
public enum LockType
{
	empty,
	@lock,
	unlock,	
	idle,
}
