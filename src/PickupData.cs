using System;
using UnityEngine;

/// <summary>
/// One flag a placed pickup: true while it is still there to be picked up.
/// </summary>
[Serializable]
public class PickupData : MonoBehaviour
{
	public bool[] Data;
}
