/// <summary>
/// Serializable enum of damage types numbered from zero; physical shares value 0 with empty.
/// </summary>
[System.Serializable]
public enum DamageType
{
	empty,
	slashing,
	crushing,
	piercing,
	fire,
	ice,
	lightning,
	holy,
	unholy,
	poison,
	bleed,
	astral,
	cold,
	/// <summary>Physical armor is defenses[0].</summary>
	physical = 0,
}
