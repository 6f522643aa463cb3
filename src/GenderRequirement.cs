/// <summary>
/// Serializable enum of gender requirements: any = 0, male = 1, female = 2.
/// </summary>
[System.Serializable]
public enum GenderRequirement
{
	any,
	male,
	female,
}
