/// <summary>
/// Serializable enum of price tiers where tierN has the integer value N minus one.
/// </summary>
[System.Serializable]
public enum PriceTier
{
	tier1,
	tier2,
	tier3,
	tier4,
	tier5,
	tier6,
	tier7,
	tier8,
	tier9,
	tier10,
}
