/// <summary>
/// Serializable enum of enemy categories, human = 0 through goblinoid = 5.
/// </summary>
[System.Serializable]
public enum EnemyType
{
	human,
	undead,
	construct,
	beast,
	elemental,
	goblinoid,
}
