using System;
using UnityEngine;

/// <summary>
/// Fades out the music on its object once fade is set, then stops it.
/// </summary>
[Serializable]
public class MusicFader : MonoBehaviour
{
	public bool fade;

	public virtual void Update()
	{
		if (fade && audio.isPlaying)
		{
			audio.volume -= Time.deltaTime * 0.5f;
			if (audio.volume <= 0) audio.Stop();
		}
	}
}
