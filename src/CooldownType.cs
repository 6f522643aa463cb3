/// <summary>
/// Serializable enum of cooldown kinds, implicitly numbered from zero with traditional as 0.
/// </summary>
[System.Serializable]
public enum CooldownType {
	traditional, 
	afterXSwings,
	melee,
	ranged,
	always,
	continuesThroughSpecials,
	nuclearDeath,
	rangedSlim,
	mercifulAdds,
	rangeIsShort,
	rangeIsLong
}
