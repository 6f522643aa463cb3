/*
 * Stores serializable key records, each with a name, an icon string and an acquired flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Key {
	public string keyName;
	public string icon;
	public bool acquired;
	
}

[Serializable]
public class KeyData : MonoBehaviour {
	
	public Key[] Data;
}
