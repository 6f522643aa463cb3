/*
 * These tests start a new game, enter the town through zone 1, and check its scripted events: a
 * trigger volume, a switch and gate, quest-driven key and lock changes, linked exits, and a random
 * dungeon whose rooms chain until it is cleared. WalkTo taps the ground at a named object and
 * waits for the walk, and Shown checks only the on-screen messages that are still alive.
 */
using UnityEngine;
using Xunit;

public class WorldEventTests : World
{
	/// <summary>A new game from the map into the town, Millbrook, where the player arrives through the main exit.</summary>
	static MotherBrain_Ground EnterLevel()
	{
		StartOnMap();
		// Zone index 1 is the town's pin, and 120 frames let the arrival settle.
		return EnterZone(1, Scenes.Town, 120);
	}

	/// <summary>A tap on the ground where the named object stands, then the walk there.</summary>
	static void WalkTo(string name, int frames = 150)
	{
		Tap(Scenes.ScreenPoint(GameObject.Find(name).transform.position));
		PlayerLoop.Run(frames);
	}

	static bool Shown(MotherBrain_Ground ground, string message)
	{
		// A message counts only while its life is above 0, so an expired one with the same text
		// does not match.
		return System.Array.Exists(ground.textMessages, m => m.life > 0 && m.textMesh.text == message);
	}

	[Fact]
	public void WalkingOntoTheWolfTracksRunsTheTriggerVolumesEvents()
	{
		MotherBrain_Ground ground = EnterLevel();
		Assert.False(GameObject.Find("TrapGate").GetComponent<Gate>().closed);
		WalkTo("WolfTracks");
		Assert.True(Shown(ground, "Wolf tracks lead into the woods."));
		Assert.True(GameObject.Find("TrapGate").GetComponent<Gate>().closed);
		// Besides showing the message and closing the gate, the trigger starts a conversation with
		// the named character.
		Assert.Equal(CharacterState.talking, ground.playerState);
		Assert.Equal("MillerHobb", ground.playerTarget.name);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void SteppingOnTheSwitchOpensTheMillGate()
	{
		MotherBrain_Ground ground = EnterLevel();
		Assert.True(GameObject.Find("MillGate").GetComponent<Gate>().closed);
		WalkTo("MillSwitch");
		Assert.True(GameObject.Find("MillSwitch").GetComponent<Switch>().switched);
		Assert.False(GameObject.Find("MillGate").GetComponent<Gate>().closed);
		Assert.True(Shown(ground, "The mill gate grinds open."));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheActiveQuestGivesTheCellarKeyAndItsPlaceAndCompletingItTakesBothBack()
	{
		MotherBrain_Ground ground = EnterLevel();
		ExitVolume cellar = GameObject.Find("Exit_Cellar").GetComponent<ExitVolume>();
		Assert.True(cellar.locked);
		ground.DB.quests.quests[1].status = QuestStatus.active;
		// The quest status is set directly, and two frames let the level react: it grants key 1,
		// unlocks the cellar and adds encounter 0 to forceEncounter.
		PlayerLoop.Run(2);
		Assert.True(ground.DB.keyData.Data[1].acquired);
		Assert.True(Shown(ground, "Acquired Cavern Key"));
		Assert.False(cellar.locked);
		Assert.Contains(0, ground.DB.forceEncounter);
		// Key 2 is marked as acquired so that completion can be shown to take back key 1 only.
		ground.DB.keyData.Data[2].acquired = true;
		ground.DB.quests.quests[1].status = QuestStatus.complete;
		PlayerLoop.Run(2);
		Assert.False(ground.DB.keyData.Data[1].acquired);
		Assert.True(ground.DB.keyData.Data[2].acquired);
		Assert.DoesNotContain(0, ground.DB.forceEncounter);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void WalkingIntoTheWestExitComesOutOfTheConnectedEastExit()
	{
		MotherBrain_Ground ground = EnterLevel();
		WalkTo("Exit_West", 240);
		Vector3 east = GameObject.Find("Exit_East").transform.position;
		Assert.False(ground.transitioning);
		// The player must stand 2.5 units along +z from the east exit, within 0.1, with no
		// transition still running.
		Assert.True(Vector3.Distance(ground.playerTransform.position, east + new Vector3(0, 0, 2.5f)) < 0.1f);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheCellarLeadsIntoARandomDungeonWhoseRoomsChainUntilItIsClearedAndTheMapLoads()
	{
		StartOnMap();
		// Key 1 is set before the town loads, so Exit_Cellar can be used.
		GameObject.Find("**DATABASE").GetComponent<Database>().keyData.Data[1].acquired = true;
		Zone zone = GameObject.Find("**MOTHERBRAIN").GetComponent<MotherBrain_Map>().DB.zones.zones[1];
		Tap(Scenes.ScreenPoint(new Vector3(zone.location.x, 0, zone.location.y)));
		RunUntilScene(Scenes.Town, 600);
		PlayerLoop.Run(120);
		WalkTo("Exit_Cellar");
		RunUntilScene(Scenes.DungeonLevel, 600);
		RandomDungeonDriver dungeon = GameObject.Find("***RandomDungeon").GetComponent<RandomDungeonDriver>();
		Transform player = GameObject.Find("Player").transform;
		int rooms = 0;
		// The loop is capped at 10 rooms. Each pass waits 90 frames and stops once the dungeon
		// scene has been left.
		while (rooms < 10)
		{
			PlayerLoop.Run(90);
			if (Application.loadedLevelName != Scenes.DungeonLevel) break;
			rooms++;
			// The current room is the one whose entrance lies within 1 unit of the player's x, and
			// it must already be marked used.
			int room = System.Array.FindIndex(dungeon.rooms, r => Mathf.Abs(r.entrance.transform.position.x - player.position.x) < 1);
			Assert.True(dungeon.rooms[room].usedAlready);
			WalkTo("Room" + room + "_Door", 90);
		}
		RunUntilScene("map", 600);
		// The rooms walked through number roomsToClear + 1. For example, 3 rooms to clear gives 4
		// counted rooms, and the same number marked used.
		Assert.Equal(dungeon.roomsToClear + 1, rooms);
		Assert.Equal(dungeon.roomsToClear + 1, System.Array.FindAll(dungeon.rooms, r => r.usedAlready).Length);
		Assert.True(dungeon.cleared);
		Assert.Empty(PlayerLoop.Errors);
	}
}
