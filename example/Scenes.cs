// The host's part of the scenes: Unity would load these from scene files, which are not written
// here. Each builder makes the objects that the game's scripts look up in that scene, with blank
// placeholders for their inspector references.
using UnityEngine;

public static class Scenes
{
	public const string First = "splash";

	public static void Register()
	{
		PlayerLoop.RegisterScene(First, Splash);
		PlayerLoop.RegisterScene("BOOT", Boot);
	}

	static T Add<T>(string name, params string[] keepNull) where T : Component
	{
		return Blank.Fill(new GameObject(name).AddComponent<T>(), keepNull);
	}

	/// <summary>The first scene: the splash screen with its fader and camera.</summary>
	static void Splash()
	{
		SplashScreen splash = Add<SplashScreen>("SplashScreen");
		splash.theCam.tag = "MainCamera";
	}

	static void Boot()
	{
		Add<BOOT>("BOOT");
	}
}
