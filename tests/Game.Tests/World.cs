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

	/// <summary>Runs frames until the condition holds, failing after the limit.</summary>
	protected static void RunUntil(Func<bool> condition, int limit)
	{
		for (int i = 0; i < limit && !condition(); i++) PlayerLoop.Step();
		Xunit.Assert.True(condition());
	}

	/// <summary>A tap on a HUD element, through the HUD camera.</summary>
	protected static void TapHUD(MotherBrain_Ground ground, Transform element)
	{
		Tap(ground.HUDCamera.WorldToScreenPoint(element.position));
	}

	/// <summary>From the map, through the pin of the zone whose first entrance loads the level.</summary>
	protected static MotherBrain_Ground EnterZoneOf(string level, int frames)
	{
		Zone[] zones = GameObject.Find("**DATABASE").GetComponent<Database>().zones.zones;
		return EnterZone(Array.FindIndex(zones, z => z.entrances[0].levelName == level), level, frames);
	}

	/// <summary>A tap on a point of the equipment menu, then a few frames for it to settle.</summary>
	protected static void TapMenu(MotherBrain_Map menu, Vector3 world)
	{
		Tap(menu.equipMenuCamera.WorldToScreenPoint(world));
		PlayerLoop.Run(40);
	}

	/// <summary>A tap on the button of the menu's screen that has the name.</summary>
	protected static void TapMenu(MotherBrain_Map menu, string button)
	{
		TapMenu(menu, System.Array.Find(menu.GetComponentsInChildren<Transform>(), t => t.name == button).position);
	}

	/// <summary>The list's slots of an item or skill, top first.</summary>
	protected static InventorySlot Slot(MotherBrain_Map menu, int whichItem)
	{
		foreach (InventorySlot slot in menu.GetComponentsInChildren<InventorySlot>())
			if (slot.whichItem == whichItem && !slot.category) return slot;
		return null;
	}

	/// <summary>Selects a friendly character and taps the action bar's first button, the command it offers.</summary>
	protected static void Command(MotherBrain_Ground ground, string who, FriendlyFunction expected)
	{
		Tap(Scenes.ScreenPoint(GameObject.Find(who).transform.position + new Vector3(0, 2, 0)));
		PlayerLoop.Run(30);
		Xunit.Assert.Equal(expected, ground.friendlyFunctions[0]);
		Tap(ground.HUDCamera.WorldToScreenPoint(ground.HUDButtons[0].position));
		PlayerLoop.Run(30);
	}

	/// <summary>
	/// Learns a skill from a trainer (its row on the trainer screen tapped twice), then equips it
	/// in the first skill slot through the equipment menu that the portrait opens.
	/// </summary>
	protected static void LearnAndEquip(MotherBrain_Ground ground, string trainer, int row, SkillName skill)
	{
		Command(ground, trainer, FriendlyFunction.train);
		MotherBrain_Merchants screen = ground.merchantUI;
		for (int tap = 0; tap < 2; tap++)
		{
			Tap(screen.trainerCamera.WorldToScreenPoint(screen.skillButtons[row].position));
			PlayerLoop.Run(5);
		}
		Tap(screen.trainerCamera.WorldToScreenPoint(screen.exitButton.position));
		PlayerLoop.Run(10);
		Equip(ground, skill);
	}

	/// <summary>Equips a learned skill in the first skill slot through the equipment menu that the portrait opens.</summary>
	protected static void Equip(MotherBrain_Ground ground, SkillName skill)
	{
		TapHUD(ground, ground.healthBarPortrait.transform);
		PlayerLoop.Run(10);
		MotherBrain_Map menu = ground.inventoryBrain;
		TapMenu(menu, "skillsButton");
		TapMenu(menu, "skillFrame1");
		CharacterClass category = ground.DB.skills[(int)skill].category;
		TapMenu(menu, Array.Find(menu.GetComponentsInChildren<InventorySlot>(), s => s.category && s.whichItem == (int)category).transform.position);
		TapMenu(menu, Slot(menu, (int)skill).transform.position);
		TapMenu(menu, Slot(menu, (int)skill).transform.position);
		TapMenu(menu, menu.exitButton.position);
		PlayerLoop.Run(30);
	}

	/// <summary>From the map, a tap on a zone's pin walks there and enters its level; then frames to settle.</summary>
	protected static MotherBrain_Ground EnterZone(int zone, string level, int frames)
	{
		Zone pin = GameObject.Find("**DATABASE").GetComponent<Database>().zones.zones[zone];
		Tap(Scenes.ScreenPoint(new Vector3(pin.location.x, 0, pin.location.y)));
		RunUntilScene(level, 600);
		PlayerLoop.Run(frames);
		return GameObject.Find("**MOTHERBRAIN").GetComponent<MotherBrain_Ground>();
	}

	/// <summary>A tap on the level's main exit walks into it, to the scene it leads to (the map).</summary>
	protected static void LeaveByMainExit(string scene = "map")
	{
		Tap(Scenes.ScreenPoint(GameObject.Find("Exit_Main").transform.position));
		RunUntilScene(scene, 600);
		PlayerLoop.Step();
	}

	/// <summary>Back on the map by a pin: a walk away from it first, then its tap enters the zone again.</summary>
	protected static MotherBrain_Ground ReenterZone(int zone, string level, int frames)
	{
		Zone pin = GameObject.Find("**DATABASE").GetComponent<Database>().zones.zones[zone];
		Tap(Scenes.ScreenPoint(new Vector3(pin.location.x - 40, 0, pin.location.y)));
		PlayerLoop.Run(120);
		return EnterZone(zone, level, frames);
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
