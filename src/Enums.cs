/// <summary>
/// Three small serializable enums; enemyType and lookAtType fix their values explicitly, while
/// AdvanceCondition numbers implicitly.
/// </summary>
[System.Serializable]
public enum AdvanceCondition
{
	allTargetsDead,
	timeElapsed,
}
[System.Serializable]
public enum enemyType
{
	Heavies = 0,
	Basic = 1,
	Sprinters = 2,
	Archers = 3,
	Healers = 4
}
[System.Serializable]
public enum lookAtType
{
	ahead = 0,
	reticle = 1,
	myTarget = 2,
}
