/// <summary>
/// Serializable enum of pet types: wolf = 0, mummy = 1, skeleton = 2, NA = 3.
/// </summary>
[System.Serializable]
public enum PetType
{
	wolf,
	mummy,
	skeleton,
	NA,
}
