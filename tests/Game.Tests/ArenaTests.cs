using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The arena, the scripted waves and the tutorial, each played in its own level.</summary>
public class ArenaTests : World
{
	/// <summary>A new game, then into the level through its pin on the map.</summary>
	static MotherBrain_Ground EnterLevel(string level)
	{
		StartOnMap();
		return EnterZoneOf(level, 150);
	}

	/// <summary>Walks the player in two taps (the camera follows) to a point of the ground.</summary>
	static void WalkTo(MotherBrain_Ground mb, Vector3 point)
	{
		Tap(Scenes.ScreenPoint((point + mb.playerTransform.position) / 2));
		PlayerLoop.Run(120);
		Tap(Scenes.ScreenPoint(point));
		PlayerLoop.Run(120);
	}

	static void TapButton(MotherBrain_Ground mb, int button)
	{
		TapHUD(mb, mb.HUDButtons[button]);
	}

	/// <summary>A dialog reply, once the choices are up: the first tap on its button lights it, the second picks it.</summary>
	static void Reply(MotherBrain_Ground mb, int button)
	{
		PlayerLoop.Run(60);
		TapButton(mb, button);
		PlayerLoop.Run(30);
		TapButton(mb, button);
		PlayerLoop.Run(60);
	}

	[Fact]
	public void ArenaSpawnsWavesUntilThePlayerFallsAndTheMasterPaysOut()
	{
		MotherBrain_Ground mb = EnterLevel("Arena");
		ArenaManager arena = GameObject.Find("***ArenaManager").GetComponent<ArenaManager>();
		Target master = arena.arenaMasterGuy;
		Database db = mb.DB;
		int[] common = db.itemTiers.tiers[0].member;
		int commonOwned = common.Sum(i => db.items[i].quantity);

		// Walking into the ring starts the arena: the master leaves, the first wave appears.
		WalkTo(mb, Vector3.zero);
		Assert.True(arena.enabled);
		Assert.Equal(2, arena.currentWave);
		Assert.False(master.myRenderer[0].enabled);
		Target[] first = arena.activeEnemies.ToArray();
		Assert.All(first, t => Assert.False(t.hidden));
		// Each spawn of the wave takes its own spawn effect, to where the fighter was summoned
		// (11 or more from the player, who stepped into the ring 3 from its middle).
		Assert.True(Vector3.Distance(arena.spawnEffects[0].transform.position, Vector3.zero) >= 8);
		Assert.True(Vector3.Distance(arena.spawnEffects[1].transform.position, Vector3.zero) >= 8);

		// Clearing the wave brings the next, tougher one.
		RunUntil(() => arena.currentWave == 3, 3000);
		Assert.True(arena.totalKills >= 2);
		for (int i = 0; i < 2; i++)
		{
			Assert.True(arena.activeEnemies[i].health > 0);
			Assert.Equal(arena.pools[i].startingHealth + arena.pools[i].healthIncrement, arena.activeEnemies[i].maxHealth);
		}

		// The player falls; the master comes back, revives the player and pays by kills.
		RunUntil(() => mb.playerState == CharacterState.talking && mb.playerTarget == master, 6000);
		Assert.Equal(0, master.currentExchange);
		Assert.Equal(db.maxHealth, db.health);
		Assert.Equal(arena.totalKills, db.arenaRecord);
		Reply(mb, 0);
		Assert.Equal(commonOwned + 1, common.Sum(i => db.items[i].quantity));
		// A moment later he asks the player back into the ring.
		RunUntil(() => master.currentExchange == 2 && mb.playerState == CharacterState.talking, 300);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void ScriptedWavesReleaseTheirMembersInTurnAndReportComplete()
	{
		MotherBrain_Ground mb = EnterLevel("Waves");
		WaveManager waves = GameObject.Find("Waves").GetComponent<WaveManager>();
		WorldEventManager events = GameObject.Find("WavesStart").GetComponent<WorldEventManager>();
		Target last = waves.waves[1].members[0].theTarget;

		// Walking into the middle activates the waves: the first appears, the second waits.
		WalkTo(mb, Vector3.zero);
		Assert.True(waves.enabled);
		Assert.Equal(0, waves.currentWave);
		Assert.All(waves.waves[0].members, m => Assert.False(m.theTarget.hidden));
		Assert.True(last.hidden);

		// The first wave's leader rends the player with Rending Claws: the Deep Wound aura bleeds.
		RunUntil(() => mb.auras[1].auraStacks > 0, 1200);
		RunUntil(() => waves.currentWave == 1, 3000);
		RunUntil(() => !last.hidden, 60);
		// The second wave's leader casts Dark Bolt.
		RunUntil(() => last.myState == TargetState.special, 1500);
		RunUntil(() => waves.complete, 3000);
		Assert.False(waves.enabled);
		Assert.All(waves.waves.SelectMany(w => w.members), m => Assert.True(m.theTarget.health <= 0));
		// The world event waiting on the waves fires.
		RunUntil(() => events.events[1].fired, 10);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TutorialWalksThePlayerFromTheFirstStepToTheOpenExits()
	{
		MotherBrain_Ground mb = EnterLevel("Tutorial");
		TutorialManager tutorial = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
		Assert.False(tutorial.exitVolume1.enabled);

		// Step 1: the old soldier talks; "Teach me", then "Got it".
		Assert.Equal(1, tutorial.tutorialState);
		Reply(mb, 0);
		Reply(mb, 0);
		// Steps 2-4: follow the arrow through three points.
		for (int i = 0; i < 3; i++) WalkTo(mb, tutorial.arrow.transform.position);
		Assert.Equal(5, tutorial.tutorialState);
		Reply(mb, 0);
		Reply(mb, 0);
		// Steps 6-9: select the first dummy, then strike it down.
		Assert.False(tutorial.dummy1.hidden);
		Tap(Scenes.ScreenPoint(tutorial.dummy1.transform.position + new Vector3(0, 2, 0)));
		RunUntil(() => tutorial.tutorialState == 7, 60);
		Reply(mb, 0);
		RunUntil(() => tutorial.tutorialState == 10, 1200);
		Reply(mb, 0);
		Reply(mb, 0);
		// Steps 11-12: select the second dummy and use the first skill; it blows up.
		Tap(Scenes.ScreenPoint(tutorial.dummy2.transform.position + new Vector3(0, 2, 0)));
		PlayerLoop.Run(30);
		TapButton(mb, 0);
		RunUntil(() => tutorial.tutorialState == 13, 1200);
		Assert.True(mb.DB.health < mb.DB.maxHealth);
		Reply(mb, 0);
		Reply(mb, 0);
		// Steps 14-15: drink a potion, then the last words open the way out.
		TapButton(mb, 8);
		RunUntil(() => tutorial.tutorialState == 15, 300);
		Reply(mb, 0);
		Reply(mb, 0);
		Reply(mb, 0);
		RunUntil(() => tutorial.tutorialState == 16, 60);
		Assert.True(tutorial.exitVolume1.enabled && tutorial.exitVolume2.enabled);
		Assert.False(tutorial.blocker.enabled);
		Assert.Equal(QuestStatus.complete, mb.DB.quests.quests[0].status);
		Assert.Empty(PlayerLoop.Errors);
	}
}
