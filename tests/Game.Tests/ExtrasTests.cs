/*
 * Each test starts a new game on the map through the World helpers, enters a zone, runs PlayerLoop
 * frames, and then checks the Database, the ground controller and scene objects found by name. The
 * tests cover an achievement kept across a restart, the Grove shard's ending chain of scenes and
 * its saved result, the music and sound volumes, and the level helper scripts. Each test ends by
 * requiring that PlayerLoop recorded no errors.
 */
using UnityEngine;
using Xunit;

/// <summary>Achievements, the ending crawl, music and sound, and the scene helper scripts.</summary>
public class ExtrasTests : World
{
	/// <summary>
	/// Looked up by name on every access instead of cached, so after a reset or a scene load it
	/// resolves to whichever object has that name at that moment.
	/// </summary>
	static Database DB { get { return GameObject.Find("**DATABASE").GetComponent<Database>(); } }

	static MotherBrain_Ground Ground { get { return GameObject.Find("**MOTHERBRAIN").GetComponent<MotherBrain_Ground>(); } }

	[Fact]
	public void AnAchievementEarnedInALevelIsKeptAfterARestart()
	{
		StartOnMap();
		EnterZoneOf(Scenes.Level, 60);
		// Starting from level 9 and granting exactly nextLevel experience should give one level-up
		// to 10, which sets achievos[11] to "1".
		DB.LVL = 9;
		Ground.gainXP((int)DB.nextLevel);
		PlayerLoop.Run(5);
		Assert.Equal(10, DB.LVL);
		Assert.Equal("1", DB.achievos[11]);
		// The achievement report is expected to fail and be logged, but not raised as an error,
		// since Errors must still be empty.
		Assert.Contains(log, line => line.Contains("Failed to report achievement"));
		Assert.Empty(PlayerLoop.Errors);

		// The PlayerPrefs folder is kept across Reset, so fileIO reads what the first run stored.
		// Scenes are registered again, as in the World constructor.
		string folder = PlayerPrefs.folder;
		PlayerLoop.Reset();
		PlayerPrefs.folder = folder;
		Scenes.Register();
		PlayerLoop.LoadScene("fileIO");
		PlayerLoop.Step();
		Assert.Equal("1", DB.achievos[11]);
		// achievos[12] staying "0" shows that only the earned entry came back.
		Assert.Equal("0", DB.achievos[12]);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>From the map into the Grove, two taps up the clearing to the shard's altar, the camera following.</summary>
	static ShardFinale WalkToTheAltar()
	{
		EnterZoneOf(Scenes.Grove, 60);
		// The first tap goes to a fixed world point, and the 90 frames let the camera follow, so
		// the altar's screen point is computed from the moved view.
		Tap(Scenes.ScreenPoint(new Vector3(0, 0, -15)));
		PlayerLoop.Run(90);
		Tap(Scenes.ScreenPoint(GameObject.Find("ShardAltar").transform.position));
		return GameObject.Find("SolarShard").GetComponent<ShardFinale>();
	}

	[Fact]
	public void TheGrovesShardLeadsThroughTheCreditsAndAnEpilogueToTheConclusionAndTheMapForNewGamePlus()
	{
		StartOnMap();
		ShardFinale shard = WalkToTheAltar();
		// The shard first becomes visible, then disables its own component, and by then its
		// renderer is expected to be off again.
		RunUntil(() => shard.myRenderer.enabled, 200);
		RunUntil(() => !shard.enabled, 300);
		Assert.False(shard.myRenderer.enabled);
		// The shatter sound's volume must equal SFXVolume exactly.
		Assert.Contains(Ground.speakers, speaker => speaker.lastPlayed == shard.shatterSound.mySounds[0].theAudio && speaker.lastVolume == DB.SFXVolume);
		RunUntilScene("Credits", 200);
		// One more frame after Credits loads, so the crawl's text is set.
		PlayerLoop.Step();
		TextCrawl crawl = GameObject.Find("TextCrawl").GetComponent<TextCrawl>();
		Assert.Equal("And so Hero came home, and his name was sung in every hall.\nBut the road goes on.", crawl.myText.text);
		RunUntilScene("Epilogue2", 6000);
		PlayerLoop.Run(60);
		Assert.NotNull(GameObject.Find("**MOTHERBRAIN"));
		LeaveByMainExit("Conclusion");
		// Quest 76 is still incomplete when Conclusion loads and is complete once the map loads.
		Assert.NotEqual(QuestStatus.complete, DB.quests.quests[76].status);
		RunUntilScene("map", 6000);
		Assert.Equal(QuestStatus.complete, DB.quests.quests[76].status);
		Assert.Equal(1, PlayerPrefs.GetInt("NG+"));
		// In the saved Data1 string, the field at index 6 (split on '~') is split on '|', and
		// entry 76 holds the quest status as its integer written as text.
		Assert.Equal(((int)QuestStatus.complete).ToString(), PlayerPrefs.GetString("Data1").Split('~')[6].Split('|')[76]);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheCreditsLeadToTheFirstEpilogueWhileQuest42IsActive()
	{
		StartOnMap();
		// With quest 42 active, the credits are expected to lead to Epilogue instead of Epilogue2.
		DB.quests.quests[42].status = QuestStatus.active;
		WalkToTheAltar();
		RunUntilScene("Credits", 800);
		RunUntilScene("Epilogue", 6000);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AZonesTrackStartsAndASkillsSoundPlaysAtTheSetVolume()
	{
		StartOnMap();
		// The volumes are set before entering, so the zone's track starts with them.
		DB.musicVolume = 0.5f;
		DB.SFXVolume = 0.4f;
		EnterZone(0, Scenes.Level, 30);
		Zone zone = DB.zones.zones[0];
		MusicTrack track = DB.musicManager.musicTracks[(int)DB.musicManager.activeTrack];
		Assert.Equal(zone.entrances[0].music, DB.musicManager.activeTrack);
		Assert.Equal(track.trackName, Ground.musicTrack.clip.name);
		Assert.True(Ground.musicTrack.isPlaying);
		// The track's volume is the music volume times its volumeAdjust. For example, 0.5 × 0.8
		// gives 0.4, compared to 4 decimal places.
		Assert.Equal(0.5f * track.volumeAdjust, Ground.musicTrack.volume, 4);

		// The potion, tapped on the action bar when hurt, plays its sound as it heals.
		MotherBrain_Ground ground = Ground;
		// Losing 200 health gives the potion on HUDButtons[8] something to heal, and the 90 frames
		// let it restore health to maxHealth.
		DB.health -= 200;
		PlayerLoop.Run(10);
		Tap(ground.HUDCamera.WorldToScreenPoint(ground.HUDButtons[8].position));
		PlayerLoop.Run(90);
		Assert.Equal(DB.maxHealth, DB.health);
		soundDetails drink = ground.playerPowerSounds[8].mySounds[0];
		// The drink's volume is its own theVolume times SFXVolume. For example, 0.5 × 0.4 gives
		// 0.2.
		Assert.Contains(ground.speakers, speaker => speaker.lastPlayed == drink.theAudio && speaker.lastVolume == drink.theVolume * 0.4f);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheSceneHelpersRunInALevel()
	{
		StartOnMap();
		// Set to -1 so that the later check for 60 shows that a scene script set it.
		Application.targetFrameRate = -1;
		EnterZoneOf(Scenes.Grove, 60);
		MotherBrain_Ground ground = Ground;
		Transform wisp = GameObject.Find("Wisp").transform;
		// The wisp's starting distance is recorded; after 300 frames it must have closed by more
		// than 4 units.
		float wispDistance = Vector3.Distance(wisp.position, ground.playerTransform.position);
		ground.showDamageNumber(42, ground.playerTransform.position, false, TextColor.White);
		Target villager = GameObject.Find("Villager").GetComponent<Target>();
		// The index of the acquired bar is kept so that its yellow bar can be checked after health
		// is halved.
		villager.acquireHealthBar();
		int bar = villager.activeHealthBar;
		villager.health = villager.maxHealth / 2;
		PlayerLoop.Run(300);

		Assert.Equal(60, Application.targetFrameRate);
		GrassAnimation grass = GameObject.Find("Grass").GetComponent<GrassAnimation>();
		// Grass vertex 1 must have moved away from its rest position.
		Assert.NotEqual(grass.vertexRoots[1], grass.myMesh.vertices[1]);
		Assert.NotNull(GameObject.Find("Signpost").GetComponent<Renderer>().material.mainTexture);
		Transform watcher = GameObject.Find("Watcher").transform;
		// The Watcher must face the player within 1 degree.
		Assert.True(Vector3.Angle(watcher.forward, ground.playerTransform.position - watcher.position) < 1);
		Assert.True(Vector3.Angle(GameObject.Find("Banner").transform.forward, Vector3.back) < 1);
		Assert.False(GameObject.Find("CameraBound").GetComponent<CameraBound>().visualMarker);
		Assert.Equal(-70, GameObject.Find("CutsceneCamera").transform.position.z, 3);
		Assert.True(GameObject.Find("Torch").GetComponent<LinkEffectToRenderer>().particle.isPlaying);
		Assert.True(GameObject.Find("Campfire").GetComponent<EffectScript>().myParticleSystems[0].isPlaying);
		Assert.True(Vector3.Distance(wisp.position, ground.playerTransform.position) < wispDistance - 4);
		Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 1), GameObject.Find("CornerArrow").GetComponent<Renderer>().material.color);
		Assert.Equal(ground.playerAgent.destination, GameObject.Find("DestinationMarker").transform.position);
		AmbientSound stream = GameObject.Find("Stream").GetComponent<AmbientSound>();
		Assert.True(stream.myAudio.isPlaying);
		Assert.Equal(stream.myVolume * DB.SFXVolume, stream.myAudio.volume, 4);
		Assert.False(ground.damageNumbers[0].isActive);
		Assert.Equal(0, ground.healthBars[bar].yellowBar.localPosition.x, 3);
		Assert.Empty(PlayerLoop.Errors);
	}
}
