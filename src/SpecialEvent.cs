using UnityEngine;

[System.Serializable]
public class SpecialEvent
{
	public string eventName;
	public float eventTime;
	/// <summary>
	/// Prefixed with @ because event is a C# keyword.
	/// </summary>
	public SpecialEventType @event;
	public string argument;
	public string argument2;
	/// <summary>
	/// Any other value is taken as an index into the events array.
	/// </summary>
	public int nextEvent; //allows the event to set what is the next event to be triggered, used in branching specials. -1 means whatever the next event is in order, useful for looping.
}
