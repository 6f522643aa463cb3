/// <summary>
/// Serializable enum of mod types, implicitly numbered from spellpower = 0 through attackSpeed =
/// 23.
/// </summary>
[System.Serializable]
public enum ModType
{
	spellpower,
	meleeCrit,
	spellCrit,
	meleeCritMult,
	spellCritMult,
	moveSpeed,
	lifeSteal,
	cooldownReduction,
	armor,
	health,
	bonusGold,
	bonusXP,
	dodge,
	regen,
	fireD,
	iceD,
	lightningD,
	holyD,
	unholyD,
	poisonD,
	cooldownSpeed,
	noCooldown,
	weaponPower,
	attackSpeed,
}
