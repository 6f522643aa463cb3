/// <summary>
/// Serializable enum of named activation requirements, numbered implicitly from zero, so inserting
/// a member shifts every later value.
/// </summary>
[System.Serializable]
public enum ActivationRequirement
{
	meleeRange,
	anyMeleeWeapon,
	piercingWeapon,
	dagger,
	dualWield,
	shield,
	fist,
	hasTarget,
	bow,
	twohander,
	LOS,
	potions,
	minimumRange,
	lowHealth,
	outOfCombat,
	nearbyFoes,
	nostaff,
	haveDebuff,
	noBloodMagic,
	imbue,
	noMummy,
	corpseWithin30,
	corpseWithin30NoPet,
	damaged,
	noContainer,
	notDisarmed,
	notSilenced,
	notRooted,
	noSpecial,
}
