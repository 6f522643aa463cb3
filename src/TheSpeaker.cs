/// <summary>
/// Serializable enum of speakers, NPC = 0 through Nobody = 5; SpeakerFacing puts PC first, so
/// casting between them by integer swaps PC and NPC.
/// </summary>
[System.Serializable]
public enum TheSpeaker
{
	NPC,
	PC,
	Inventory,
	Buddy,
	Buddy2,
	Nobody,
}
