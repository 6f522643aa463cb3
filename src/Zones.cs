/*
 * Unity component that only holds a serialized array of Zone entries.
 */
using UnityEngine;

[System.Serializable]
public class Zones : MonoBehaviour {
	public Zone[] zones;
}
