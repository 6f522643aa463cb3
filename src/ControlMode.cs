/// <summary>
/// Serializable enum of control modes: Map = 0, Equip = 1, Transition = 2, Options = 3.
/// </summary>
[System.Serializable]
public enum ControlMode
{
	Map,
	Equip,
	Transition,
	Options,
}
