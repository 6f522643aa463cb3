/// <summary>
/// Serializable enum of drop kinds, gold = 0 through levelAppropriateGold = 5.
/// </summary>
[System.Serializable]
public enum DropType
{
	gold,
	itemTier,
	item,
	key,
	levelAppropriateLoot,
	levelAppropriateGold,
}
