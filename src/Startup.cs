/*
 * Loads the scene named in levelToLoad on the first frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Startup : MonoBehaviour
{
	public string levelToLoad;
	public void Start ()
	{
		Application.LoadLevel (levelToLoad);
	}
}
