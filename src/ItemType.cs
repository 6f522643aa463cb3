/// <summary>
/// Serializable enum of item types, implicitly numbered from sword = 0 to lightArmor = 13.
/// </summary>
[System.Serializable]
public enum ItemType
{
	sword,
	axe,
	mace,
	sword2,
	axe2,
	mace2,
	dagger,
	fist,
	shield,
	heavyArmor,
	trinket,
	bow,
	staff,
	lightArmor,
}
