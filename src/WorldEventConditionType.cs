/// <summary>
/// Serializable enum of world event condition kinds, implicitly numbered from targetHealth = 0 to
/// notInCombat = 24, so reordering changes every later value.
/// </summary>
[System.Serializable]
public enum WorldEventConditionType
{
	targetHealth,
	questUnavailable,
	questAvailable,
	questActive,
	questComplete,
	containerOpened,
	haveKey,
	leavingZone,
	isAlly,
	playerLevel,
	playerLevelLessThan,
	haveUnarmedWeapon,
	targetExchange,
	enemyAggro,
	notMidSpecial,
	switchFlipped,
	NPCalive,
	corpseConsumed,
	NPCdead,
	wavesComplete,
	triggerEntered,
	targetCloseToObject,
	crystalCloseToPlayer,
	noKey,
	notInCombat,
}
