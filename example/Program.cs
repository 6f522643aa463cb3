// The start: loads the first scene and runs the game's frames at 1/60 s, as the engine would.
// Usage: Example [frames] [scene=NAME] [tap@FRAME=X,Y] [key@FRAME=NAME] ...
//   scene=Millbrook  starts at that scene instead of the first, as playing a scene in Unity does
//   tap@600=512,384  touches the screen at (512, 384) on frame 600 and lifts on the next frame
//   key@900=escape   holds a key for one frame
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 600;
		string start = Scenes.First;
		Dictionary<int, List<Action>> inputs = new Dictionary<int, List<Action>>();
		foreach (string arg in args)
		{
			int at = arg.IndexOf('@'), eq = arg.IndexOf('=');
			if (arg.StartsWith("scene=")) { start = arg.Substring(6); continue; }
			if (at < 0) { frames = int.Parse(arg, CultureInfo.InvariantCulture); continue; }
			int frame = int.Parse(arg.Substring(at + 1, eq - at - 1), CultureInfo.InvariantCulture);
			string kind = arg.Substring(0, at), value = arg.Substring(eq + 1);
			if (kind == "tap")
			{
				string[] xy = value.Split(',');
				Vector2 point = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
				Schedule(inputs, frame, () => { Input.SetTouches(point); Input.SetMouse(point, 0, true); });
				Schedule(inputs, frame + 1, () => { Input.SetTouches(); Input.SetMouse(point, 0, false); });
			}
			else if (kind == "key")
			{
				Schedule(inputs, frame, () => Input.SetKey(value, true));
				Schedule(inputs, frame + 1, () => Input.SetKey(value, false));
			}
			else { Console.Error.WriteLine("unknown argument: " + arg); return 2; }
		}
		Scenes.Register();
		PlayerLoop.LoadScene(start);
		for (int frame = 0; frame < frames; frame++)
		{
			List<Action> due;
			if (inputs.TryGetValue(frame, out due)) foreach (Action a in due) a();
			PlayerLoop.Step(1f / 60f);
		}
		Application.Quit();
		Console.WriteLine("[end] " + frames + " frames, scene " + Application.loadedLevelName + ", " + PlayerLoop.Errors.Count + " script errors");
		return PlayerLoop.Errors.Count == 0 ? 0 : 1;
	}

	static void Schedule(Dictionary<int, List<Action>> inputs, int frame, Action a)
	{
		if (!inputs.ContainsKey(frame)) inputs[frame] = new List<Action>();
		inputs[frame].Add(a);
	}
}
