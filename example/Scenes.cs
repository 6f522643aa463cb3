// The host's part of the scenes: Unity would load these from scene files, which are not written
// here. Each builder makes the objects that the game's scripts look up in that scene, with blank
// placeholders for their inspector references.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The first scene the program loads: it holds Startup, which loads the splash screen.</summary>
	public const string First = "startup";

	public static void Register()
	{
		Blank.Fillable.Add(typeof(EffectScript));
		Blank.Fillable.Add(typeof(SoundMachine));
		PlayerLoop.RegisterScene(First, () => Add<Startup>("Startup").levelToLoad = "splash");
		PlayerLoop.RegisterScene("splash", Splash);
		PlayerLoop.RegisterScene("BOOT", Boot);
		PlayerLoop.RegisterScene("title", TitleScene);
		PlayerLoop.RegisterScene("fileIO", FileSelect);
		PlayerLoop.RegisterScene("middleman", () => Add<Middleman>("Middleman"));
		PlayerLoop.RegisterScene("map", Map);
		PlayerLoop.RegisterScene("gameCore", GameCore);
		PlayerLoop.RegisterScene(Level, Level1);
		PlayerLoop.RegisterScene("Credits", Credits);
		PlayerLoop.RegisterScene("Epilogue", Epilogue);
		PlayerLoop.RegisterScene("Epilogue2", Epilogue);
		PlayerLoop.RegisterScene("Conclusion", Conclusion);
		PlayerLoop.RegisterScene(Grove, GroveLevel);
		PlayerLoop.RegisterScene("Arena", Arena);
		PlayerLoop.RegisterScene("Waves", WaveLevel);
		PlayerLoop.RegisterScene(Town, Millbrook);
		PlayerLoop.RegisterScene(DungeonLevel, RandomDungeonLevel);
		PlayerLoop.RegisterScene("Tutorial", Tutorial);
	}

	public static T Add<T>(string name, params string[] keepNull) where T : Component
	{
		return Blank.Fill(new GameObject(name).AddComponent<T>(), keepNull);
	}

	static T Child<T>(string name, Transform parent, Vector3 localPosition) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent, false);
		g.transform.localPosition = localPosition;
		return g.AddComponent<T>();
	}

	/// <summary>An orthographic camera tagged MainCamera, looking down +z at the origin.</summary>
	static Camera MainCamera(float size)
	{
		Camera cam = new GameObject("Main Camera").AddComponent<Camera>();
		cam.tag = "MainCamera";
		cam.orthographic = true;
		cam.orthographicSize = size;
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	/// <summary>Where a point of the world shows on the screen, for taps.</summary>
	public static Vector2 ScreenPoint(Vector3 world)
	{
		return Camera.main.WorldToScreenPoint(world);
	}

	/// <summary>The game's data prefab, as the first scene that needs it holds it.</summary>
	static void DatabaseObject()
	{
		if (GameObject.Find("**DATABASE")) return;
		GameObject db = (GameObject)Object.Instantiate(Resources.Load("DATABASE"));
		db.name = "**DATABASE";
	}

	/// <summary>The splash screen with its fader and camera.</summary>
	static void Splash()
	{
		SplashScreen splash = Add<SplashScreen>("SplashScreen");
		splash.theCam.tag = "MainCamera";
	}

	static void Boot()
	{
		Add<BOOT>("BOOT");
	}

	static void TitleScene()
	{
		DatabaseObject();
		Add<Title>("Title", "DB");
	}

	/// <summary>
	/// Three save slot cards side by side. On each card the cog is above, copy, delete and close
	/// in a row below it and plus under them; an open card slides right by its slidePosition.
	/// </summary>
	static void FileSelect()
	{
		DatabaseObject();
		MainCamera(8);
		FileIO fileIO = new GameObject("FileIO").AddComponent<FileIO>();
		fileIO.slots = new SaveSlot[3];
		for (int i = 0; i < 3; i++)
		{
			Transform holder = new GameObject("Slot" + (i + 1)).transform;
			holder.position = new Vector3(-6 + 6 * i, 0, 0);
			SaveSlot slot = Child<SaveSlot>("card", holder, Vector3.zero);
			slot.mySlot = i + 1;
			slot.myTransform = slot.transform;
			Vector3[] places = { new Vector3(0, 2, 0), new Vector3(-2, -2, 0), new Vector3(0, -8, 0), new Vector3(0, -2, 0), new Vector3(2, -2, 0), new Vector3(0, -5, 0) };
			slot.myButtonColliders = new Collider[6];
			Renderer[] buttons = new Renderer[6];
			for (int b = 0; b < 6; b++)
			{
				buttons[b] = Child<Renderer>(new[] { "cog", "copy", "cloud", "delete", "close", "plus" }[b], slot.transform, places[b]);
				buttons[b].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
				slot.myButtonColliders[b] = buttons[b].gameObject.AddComponent<BoxCollider>();
				slot.myButtonColliders[b].enabled = b == 0;
				buttons[b].enabled = b == 0;
			}
			slot.myCog = buttons[0]; slot.myCopy = buttons[1]; slot.myDelete = buttons[3]; slot.myClose = buttons[4]; slot.myPlus = buttons[5];
			Blank.Fill(slot, "myCloud");
			fileIO.slots[i] = slot;
		}
	}
}
