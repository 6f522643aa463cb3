/// <summary>
/// Serialized by position; append new states at the end.
/// </summary>
[System.Serializable]
public enum CharacterState
{
	idle,
	moving,
	attacking,
	special,
	talking,
	opening,
	dead,
	/// <summary>The default state, idle.</summary>
	def = idle,
}
