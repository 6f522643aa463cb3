/// <summary>
/// Serializable enum of skill names grouped several to a line. Every member before Empty is
/// numbered implicitly from PowerAttack = 0 in declaration order, so the line grouping carries no
/// meaning, and adding or moving a member renumbers every member after it.
/// </summary>
[System.Serializable]
public enum SkillName {
	PowerAttack, Cleave, Thrust, Disarm, ShieldWall, Riposte, Potion,
	HolyWord, MirrorShield, PowerInfusion, Cleanse, AuraOfLight, Radiance, DivineHammer, Wrath,
	SongOfVigor, SongOfWar, SongOfInspiration, Charm, Lullaby,
	ChainLightning, Thunderbolt, TimeStop, Silence, Meteor, Conflagrate, Teleport,
	Blizzard, Tornado, GlacialSpike,
	Intimidate, Revenge, VictoryBanner, ShieldRush, BladeRush,
	Defend, Aegis, Enrage, Frenzy, LastStand, Whirlwind,
	SavagePounce, Banish, RecklessBlow, QuakeStrike, ManaStrike,
	IncendiaryArrow, VileBolt, AimedShot, Barrage, ApolloStrike, BearTrap,
	SummonPet, SummonMummy, RaiseSkeleton,
	Premeditate, PoisonedKnife, ParalyticKnife,
	ExposeWeakness, SneakAttack, Shadowstep, Assassinate, Envenom, Stealth,
	Thievery, SpiritTrance, EmptyBody, KiBlast, Backlash, Palms, WindWalk, PressurePoint, KarmaKick, KiShot, TranqDart, Caltrops, TwinStrike, Shuriken, SmokeBomb,
	Lacerate, FlameWeapon, ArcticWeapon, ThunderingWeapon, BloodMagic,
	Plague, Horror, GhostHand, Debilitate, Hex, DrainLife, WanderingPlague, Calamity, MassHysteria, SlayLiving, CorpseExplosion, DarkHarvest, SoulMass,
	/// <summary>
	/// Empty is pinned at 999, so it keeps the same value however the skills above it are added or
	/// reordered.
	/// </summary>
	Empty = 999
}
