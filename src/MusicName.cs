/// <summary>
/// Serializable enum of music names numbered from zero, with empty fixed at 999.
/// </summary>
[System.Serializable]
public enum MusicName
{
	spookyForest,
	cavern,
	desert,
	town,
	echoes,
	boss,
	originalTheme,
	mapMusic,
	oldTown,
	heroic,
	sadAtmosphere,
	tribal,
	victory,
	finalboss,
	empty = 999
}
