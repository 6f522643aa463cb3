/// <summary>
/// Serializable enum of response icons; nextWithDialog's explicit 10 equals the next implicit value
/// after speech = 9.
/// </summary>
[System.Serializable]
public enum ResponseIcon
{
	next,
	yes,
	no,
	happy,
	joke,
	angry,
	question,
	attack,
	exit,
	speech,
	nextWithDialog = 10
}
