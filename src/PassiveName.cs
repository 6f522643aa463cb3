/// <summary>
/// Serializable enum of passive names packed several to a line; every member but Empty takes an
/// implicit value from 0 in declaration order, so LethalEdge is 0 and Armsman is 1. Because Unity
/// stores enum fields as integers, inserting or reordering any member shifts the value of each one
/// after it and changes what previously saved integers map to.
/// </summary>
[System.Serializable]
public enum PassiveName {
	LethalEdge, Armsman, ThunderingBlows, Slaughter, Punishment, Flurry,
	Lethality, ArcanePotency, WildMagic, Chivalry, Pursuit, StudentOfTheMind,
	Stalwart, Might, DeathWish, SunderingStrikes, Grit, FavoredSoul, TimeWarp, ElementalWarding, TwistTheBlade, DeepWounds, Elementalist,
	DarkArts, Withering, TaintedBlood, ShadowInfusion, ToxicAffinity, LastingAffliction, Devout,
	Huntsman, CursedKnowledge, Archery, CounterStrike, Evasion, CripplingBlows, ShieldTraining, LifeLeech, WordOfRetribution, ColossalWeapons,
	DualWield, Concussion, AdrenalineRush, CoupDeGrace, TwinDisciplines, AuraOfDisease, MassDestruction, ImpendingDoom, DragonStyle, StaffMaster, SpellEater,
	SlyWink, Lucky, QuickStudy, Generalist, SuppressingFire,
	MortalWounds, Leader, SilentAssassin, ArmyOfDoom,
	/// <summary>
	/// The Pref_ members continue the same implicit numbering directly after ArmyOfDoom, so they do
	/// not form a separate value range.
	/// </summary>
	Pref_SellingsSword, Pref_ZipyBow, Pref_Fingkel, Pref_ShapeyBoots, Pref_MoneyPants, Pref_JustBrains, Pref_TimeyCloak, Pref_ConservingCap, Pref_SlashyBelt, Pref_HealthyGloves, Pref_MixedResistance, Pref_ConditionalResistance, Pref_ChemicalResistance, Pref_BonusHealthRegen, Pref_RunsInFamily, Pref_VampirismPref, Pref_RggedShirt, Pref_FlauntyDude, Pref_HunchyForearms, Pref_BlademasterPref, Pref_BlunderbussPref, Pref_FieryPassion, Pref_PoisonousDonny, Pref_CertainPiety, Pref_LightyBones,
	/// <summary>
	/// Empty is pinned at 999, outside the implicit range, so its value stays put when members are
	/// added above it.
	/// </summary>
	Empty = 999
}
