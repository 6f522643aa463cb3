/*
 * Serializable step run by TriggerVolume: a delay, an event type, string arguments and object
 * targets.
 */
using System;
using UnityEngine;
[Serializable]
public class TriggerEvent
{
    public string eventName;
    public float eventDelay;
    public EventTypes eventType;
    public string[] eventArguments;
    public GameObject[] eventObjects;
    public TriggerEvent() {
    }
}
