using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world with its own PlayerPrefs folder, run one at a time.</summary>
public abstract class World : IDisposable
{
	/// <summary>What the engine and the game logged.</summary>
	protected readonly List<string> log = new List<string>();

	protected World()
	{
		PlayerLoop.Reset();
		PlayerLoop.Log = log.Add;
		PlayerPrefs.folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		UnityEngine.Random.InitState(1);
		Scenes.Register();
	}

	/// <summary>Runs frames until the scene is loaded, failing after the limit.</summary>
	protected static void RunUntilScene(string name, int limit = 2000)
	{
		for (int i = 0; i < limit && Application.loadedLevelName != name; i++) PlayerLoop.Step();
		Xunit.Assert.Equal(name, Application.loadedLevelName);
	}

	/// <summary>A touch at the screen point for one frame, then lifted, as a finger tap.</summary>
	protected static void Tap(Vector2 point)
	{
		Input.SetTouches(point);
		Input.SetMouse(point, 0, true);
		PlayerLoop.Step();
		Input.SetTouches();
		Input.SetMouse(point, 0, false);
		PlayerLoop.Step();
	}

	/// <summary>A new game in slot 1, started from the file select screen, standing on the map.</summary>
	protected static void StartOnMap()
	{
		PlayerLoop.LoadScene("fileIO");
		PlayerLoop.Step();
		((FileIO)UnityEngine.Object.FindObjectOfType(typeof(FileIO))).play(1);
		RunUntilScene("map", 10);
		PlayerLoop.Step();
	}

	public void Dispose()
	{
		if (Directory.Exists(PlayerPrefs.folder)) Directory.Delete(PlayerPrefs.folder, true);
	}
}
