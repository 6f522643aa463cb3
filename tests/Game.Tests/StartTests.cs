/*
 * These tests load a scene directly through PlayerLoop and check the order of scenes reached in
 * LoadedScenes. They cover the boot chain, a level or gameCore started on its own, the title tap,
 * a new game from an empty slot, and a round trip from the map into a level and back.
 */
using UnityEngine;
using Xunit;

public class StartTests : World
{
	[Fact]
	public void TheStartRunsThroughSplashAndBootToTitle()
	{
		PlayerLoop.LoadScene(Scenes.First);
		RunUntilScene("title", 600);
		Assert.Equal(new[] { Scenes.First, "splash", "BOOT", "title" }, PlayerLoop.LoadedScenes.ToArray());
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>A level, or gameCore with its test level, started on its own as playing its scene does.</summary>
	[Theory]
	[InlineData(Scenes.Town, Scenes.Town)]
	[InlineData("gameCore", Scenes.Level)]
	public void ALevelStartedOnItsOwnMakesItsDatabaseAndComesBackWithGameCore(string scene, string level)
	{
		PlayerLoop.LoadScene(scene);
		// A limit of 1 means middleman must load on the very next frame.
		RunUntilScene("middleman", 1);
		// Its scripts throw in the frame before middleman, gameCore not being there yet.
		PlayerLoop.Errors.Clear();
		PlayerLoop.Run(60);
		// Started alone, the scene passes through middleman, reloads the level and then adds
		// gameCore. In the gameCore case, the level is the test level.
		Assert.Equal(new[] { scene, "middleman", level, "gameCore" }, PlayerLoop.LoadedScenes.ToArray());
		Assert.Equal(level, GameObject.Find("**DATABASE").GetComponent<Database>().levelToLoad);
		Assert.NotNull(GameObject.Find("**MOTHERBRAIN").GetComponent<MotherBrain_Ground>());
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TitleGoesToFileSelectOnATap()
	{
		PlayerLoop.LoadScene("title");
		PlayerLoop.Run(10);
		Tap(new Vector2(512, 384));
		RunUntilScene("fileIO", 300);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void NewGameInAnEmptySlotReachesTheMap()
	{
		PlayerLoop.LoadScene("fileIO");
		PlayerLoop.Step();
		SaveSlot card = GameObject.Find("Slot2").GetComponentInChildren<SaveSlot>();
		Assert.Equal("Empty", card.myName.text);
		// The slot's cog is tapped first, with 90 frames before the plus appears to start the new
		// game, which must reach the map within 10 frames.
		Tap(Scenes.ScreenPoint(card.myCog.transform.position));
		PlayerLoop.Run(90);
		Tap(Scenes.ScreenPoint(card.myPlus.transform.position));
		RunUntilScene("map", 10);
		Database db = GameObject.Find("**DATABASE").GetComponent<Database>();
		// The new game takes the tapped slot and the default player name.
		Assert.Equal(2, db.activeSaveSlot);
		Assert.Equal("Hero", db.playerName);
		Assert.Contains("middleman", PlayerLoop.LoadedScenes);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheMapEntersALevelThroughMiddlemanAndTheLevelExitLeadsBack()
	{
		StartOnMap();
		EnterZone(0, Scenes.Level, 120);
		// Only the last three loads are compared, since StartOnMap's scenes come before them.
		Assert.Equal(new[] { "middleman", Scenes.Level, "gameCore" }, PlayerLoop.LoadedScenes.GetRange(PlayerLoop.LoadedScenes.Count - 3, 3).ToArray());
		LeaveByMainExit();
		// A zone once visited is entered again.
		ReenterZone(0, Scenes.Level, 10);
		Assert.Empty(PlayerLoop.Errors);
	}
}
