/// <summary>
/// Serializable enum of facing targets: PC = 0, NPC = 1, Buddy = 2, Buddy2 = 3.
/// </summary>
[System.Serializable]
public enum SpeakerFacing
{
	PC,
	NPC,
	Buddy,
	Buddy2,
}
