/// <summary>
/// Serializable enum of target states, implicitly numbered from sentry = 0 to animation = 18.
/// </summary>
[System.Serializable]
public enum TargetState
{
	sentry,
	aggro,
	pursuit,
	attacking,
	evade,
	dead,
	ambush,
	waiting,
	knockdown,
	readyToAttack,
	sleep,
	timeStop,
	feared,
	paralyzed,
	hexed,
	talking,
	special,
	merging,
	animation,
}
