/*
 * Drives the file select scene and the map with taps to check save slots: what save writes, what
 * load restores, the autosave on leaving a level, and copy and delete on the slot cards. DB and
 * Card look objects up by name on every call, so they find the new ones after a scene load or a
 * restart. Restart keeps the PlayerPrefs folder, so saved games outlive the reset world.
 */
using UnityEngine;
using Xunit;

/// <summary>Save slots: Database.save and load, the map's autosave, file select after a restart.</summary>
public class SaveTests : World
{
	static Database DB { get { return GameObject.Find("**DATABASE").GetComponent<Database>(); } }

	static SaveSlot Card(int slot) { return GameObject.Find("Slot" + slot).GetComponentInChildren<SaveSlot>(); }

	/// <summary>Opens the card with its cog and taps one of its buttons once it has faded in.</summary>
	static void PressOnCard(int slot, System.Func<SaveSlot, Renderer> button)
	{
		// The card is looked up again after the wait rather than reused.
		Tap(Scenes.ScreenPoint(Card(slot).myCog.transform.position));
		PlayerLoop.Run(90);
		Tap(Scenes.ScreenPoint(button(Card(slot)).transform.position));
	}

	/// <summary>The program starts again: a new world, the same PlayerPrefs folder, file select.</summary>
	void Restart()
	{
		// The folder is read before the reset and set again after it, so the new world reads the
		// same saved files.
		string folder = PlayerPrefs.folder;
		PlayerLoop.Reset();
		PlayerLoop.Log = log.Add;
		PlayerPrefs.folder = folder;
		Scenes.Register();
		PlayerLoop.LoadScene("fileIO");
		PlayerLoop.Step();
	}

	[Fact]
	public void LoadRestoresWhatSaveWrote()
	{
		PlayerLoop.LoadScene("fileIO");
		PlayerLoop.Step();
		Database db = DB;
		db.forceEncounter = new[] { 3, -1, 7, -1 };
		db.difficulty = -1;
		db.arenaRecord = 12;
		db.gold = 345;
		db.save(2);
		// Loading slot 0 puts difficulty back to 0, which shows that a load overwrites the fields.
		db.load(0);
		Assert.Equal(0, db.difficulty);
		db.load(2);
		Assert.Equal(new[] { 3, -1, 7, -1 }, db.forceEncounter);
		Assert.Equal(-1, db.difficulty);
		Assert.Equal(12, db.arenaRecord);
		Assert.Equal(345, db.gold);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheMapAutosavesAndSlotOneContinuesAfterARestart()
	{
		PlayerLoop.LoadScene("fileIO");
		PlayerLoop.Step();
		PressOnCard(1, card => card.myPlus);
		RunUntilScene("map", 10);
		PlayerLoop.Step();
		Assert.True(PlayerPrefs.HasKey("Data1"));

		// Play: equip a dagger and change an option on the map, gain gold and XP in a level, back to the map.
		MotherBrain_Map map = GameObject.Find("**MOTHERBRAIN").GetComponent<MotherBrain_Map>();
		// Weapon item 1, the dagger, is checked as primaryWeapon after the restart.
		map.equip(1);
		DB.difficulty = -1;
		Zone zone = map.DB.zones.zones[0];
		Tap(Scenes.ScreenPoint(new Vector3(zone.location.x, 0, zone.location.y)));
		RunUntilScene(Scenes.Level, 600);
		PlayerLoop.Run(120);
		MotherBrain_Ground ground = GameObject.Find("**MOTHERBRAIN").GetComponent<MotherBrain_Ground>();
		ground.gainGold(50, false);
		ground.gainXP(30);
		// Gold and XP are read after the gains, before the exit that autosaves them.
		int gold = DB.gold;
		float xp = DB.XP;
		LeaveByMainExit();
		Assert.Empty(PlayerLoop.Errors);

		Restart();
		Assert.Equal("Hero", Card(1).myName.text);
		Assert.Equal(gold.ToString(), Card(1).myGold.text);
		PressOnCard(1, card => card.myPlus);
		RunUntilScene("map", 10);
		Assert.Equal(1, DB.activeSaveSlot);
		Assert.Equal(gold, DB.gold);
		Assert.Equal(xp, DB.XP);
		Assert.Equal(-1, DB.difficulty);
		Assert.Equal(1, DB.primaryWeapon);
		Assert.True(DB.zones.zones[0].entered);
		PlayerLoop.Step();
		// Entering the zone again checks that its entered flag came back.
		ReenterZone(0, Scenes.Level, 10);
		Assert.Empty(PlayerLoop.Errors);

		Restart();
		PressOnCard(1, card => card.myDelete);
		Assert.False(PlayerPrefs.HasKey("Data1"));
		Assert.Equal("Empty", Card(1).myName.text);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void CopyPutsASavedGameInTheFirstEmptySlotWhichThenContinues()
	{
		PlayerLoop.LoadScene("fileIO");
		PlayerLoop.Step();
		DB.gold = 345;
		DB.save(1);
		// Copy fills slot 2, the first empty one, so slot 3 stays empty.
		Restart();
		PressOnCard(1, card => card.myCopy);
		Assert.Equal("345", Card(2).myGold.text);
		Assert.Equal("Empty", Card(3).myName.text);
		PressOnCard(2, card => card.myPlus);
		RunUntilScene("map", 10);
		Assert.Equal(2, DB.activeSaveSlot);
		Assert.Equal(345, DB.gold);
		Assert.Empty(PlayerLoop.Errors);
	}
}
