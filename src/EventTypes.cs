/// <summary>
/// Serializable enum of event kinds, numbered implicitly from aggro = 0, so reordering members
/// changes the numeric value of every later member.
/// </summary>
[System.Serializable]
public enum EventTypes
{
	aggro,
	textMessage,
	grantXP,
	questUnavailable,
	questAvailable,
	questActive,
	questComplete,
	happySound,
	goHostile,
	goFriendly,
	forceDialog,
	closeGate,
	openGate,
	autoPilot,
	autoPilotOff,
	focusCamera,
	clearCameraFocus,
	cinematicWalk,
	startBossMusic,
	fadeMusic,
	moveObjectToPlayer,
}
