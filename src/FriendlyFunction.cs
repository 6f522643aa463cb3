/// <summary>
/// Serializable enum of friendly functions numbered from zero, with empty fixed apart at 999.
/// </summary>
[System.Serializable]
public enum FriendlyFunction
{
	thievery,
	talk,
	buy,
	train,
	open,
	attack,
	empty = 999
}
