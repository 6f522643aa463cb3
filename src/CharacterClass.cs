/// <summary>
/// Serializable enum of character classes, implicitly numbered from zero starting at Knight.
/// </summary>
[System.Serializable]
public enum CharacterClass
{
	Knight,
	Rogue,
	Monk,
	Barbarian,
	Paladin,
	Wizard,
	Bard,
	Ninja,
	Witch,
	Ranger,
	Necromancer,
	Battlemage,
}
