/*
 * Requests a target of 60 frames per second as soon as the component wakes.
 */
using System;
using UnityEngine;

[Serializable]
public class SetFramerate : MonoBehaviour
{
	public void Awake ()
	{
		Application.targetFrameRate = 60;
	}
}
