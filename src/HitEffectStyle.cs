/// <summary>
/// Serializable enum of hit effect placements: normal = 0, centered = 1, orientedWithProjectile =
/// 2.
/// </summary>
[System.Serializable]
public enum HitEffectStyle
{
	normal,
	centered,
	orientedWithProjectile,
}
