using System;
using UnityEngine;

/// <summary>
/// The scripted event on "**RASMUS": counts the shadow magic the player casts near it.
/// </summary>
[Serializable]
public class RasmusEvent : MonoBehaviour
{
	public int shadowMagicCounter;
}
