using System;
using UnityEngine;

/// <summary>
/// A music track: the clip under Resources/Music and its volume relative to the music volume.
/// </summary>
[Serializable]
public class MusicTrack
{
	public string trackName;
	public float volumeAdjust = 1;
}

/// <summary>
/// musicTracks is indexed by MusicName; activeTrack is the one a level starts.
/// </summary>
[Serializable]
public class MusicManager : MonoBehaviour
{
	public MusicName activeTrack;
	public MusicTrack[] musicTracks;
}
