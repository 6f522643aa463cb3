/// <summary>
/// Serializable enum of response action kinds, implicitly numbered from exit = 0, so inserting or
/// moving a member shifts the stored value of every later action.
/// </summary>
[System.Serializable]
public enum ResponseActionType
{
	exit,
	turnSpeakerHostile,
	QuestUnavailable,
	QuestAvailable,
	QuestActive, 
	QuestComplete,
	getItem,
	getGold,
	changeSpeakersFaction,
	speakerInvulnerable,
	getKey,
	getXP,
	hardExit,
	escapeAvailable,
	turnAlly,
	turnFactionHostile,
	changeBuddyFaction,
	autoPilotOn,
	autoPilotOff,	
	cinematicCameraOnMe,
	setPower,
	cinematicCameraOnBuddy,
	buddyInvulnerable,
	turnIntoPet,
	becomeUntargetable,
	becomeTargetable,
	completeAchievo,
	arenaReward,
	markKeeps,
}
