/// <summary>
/// Serializable enum of helm styles, implicitly numbered from none = 0 to hood = 6.
/// </summary>
[System.Serializable]
public enum HelmType
{
	none,
	full,
	hat,
	ninjamask,
	mask,
	pikeman,
	hood,
}
