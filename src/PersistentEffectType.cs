/// <summary>
/// Serializable enum of persistent effect kinds, none = 0 through explosiveProjectileZone = 5.
/// </summary>
[System.Serializable]
public enum PersistentEffectType
{
	none,
	projectile,
	zone,
	explosiveProjectile,
	clusterBomb,
	explosiveProjectileZone,
}
