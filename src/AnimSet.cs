/// <summary>
/// Serializable enum of animation sets, implicitly numbered none = 0, onehander = 1, twohander = 2.
/// </summary>
[System.Serializable]
public enum AnimSet
{
	none,
	onehander,
	twohander,
}
