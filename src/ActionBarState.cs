/// <summary>
/// Serializable set of action bar modes with explicit values 0 through 2.
/// </summary>
[System.Serializable]
public enum ActionBarState
{
	combat = 0,
	friendly = 1,
	talk = 2,
}
