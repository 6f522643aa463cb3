// The host's part of the arena, the scripted waves and the tutorial: a level scene for each
// ("Arena", "Waves", "Tutorial"), each holding what Level1 holds (ground, environment materials,
// the main exit) and the managers with the enemies they spawn.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The layer of targets that are hidden until they appear (Target.Start sets it too).</summary>
	const int HiddenLayer = 17;

	/// <summary>
	/// A character as Target.Start finds it: its model ("MayaFile", with the Animation), its
	/// shadow ("characterShadow"), the head's turning aid ("RotationHelper"), a body renderer
	/// (the weapon slots empty), agent and capsule; hidden ones start unseen and appear when
	/// aggroed or summoned.
	/// </summary>
	static Target Character(string name, Vector3 position, bool hidden)
	{
		GameObject g = new GameObject(name);
		g.layer = hidden ? HiddenLayer : TargetLayer;
		g.transform.position = position;
		g.AddComponent<NavMeshAgent>();
		CapsuleCollider body = g.AddComponent<CapsuleCollider>();
		body.center = new Vector3(0, 2.5f, 0);
		body.radius = 1;
		body.height = 5;
		Child<Animation>("MayaFile", g.transform, Vector3.zero);
		Child<Renderer>("characterShadow", g.transform, Vector3.zero);
		Child<Transform>("RotationHelper", g.transform, Vector3.zero);
		Target target = g.AddComponent<Target>();
		target.hidden = hidden;
		// Renderer slots as the code reads them: 0 the body, 2 the main hand, 3 the off hand, 4 the arrow.
		target.myRenderer = new Renderer[5];
		target.myRenderer[0] = Child<Renderer>("body", g.transform, Vector3.zero);
		return Blank.Fill(target, "myTransform", "spawnEffect", "deathEffect", "spawnSounds", "aggroSounds", "deathSounds",
			"myLoopingSound", "frogEffect", "wanderingPlagueEffect", "shadowPositionOverride", "cinematicWalkingTarget", "myTargetTransform", "projectileTargetTransform");
	}

	/// <summary>
	/// The HUD under the names the tutorial finds it by: the action bar (HUDBottom) is
	/// "HUD/actionBar" and its buttons "button1" to "button9", HUDButtons[0] to [8].
	/// </summary>
	static void HUDPaths(MotherBrain_Ground ground)
	{
		ground.HUDBottom.name = "actionBar";
		ground.HUDBottom.SetParent(new GameObject("HUD").transform, false);
		for (int i = 0; i < ground.HUDButtons.Length; i++) ground.HUDButtons[i].name = "button" + (i + 1);
	}

	/// <summary>A sound machine with one blank sound.</summary>
	static SoundMachine Sounds(string name)
	{
		SoundMachine sounds = Add<SoundMachine>(name);
		sounds.mySounds = new[] { new soundDetails { pitchRange = Vector2.one, theVolume = 1 } };
		return sounds;
	}

	/// <summary>
	/// The arena: the arena master in the ring, the ring ("***ArenaManager") with two pools of
	/// hidden fighters and a pull of one from each, and a trigger in its middle whose world event
	/// starts the arena when the player walks in.
	/// </summary>
	static void Arena()
	{
		LevelBasics(new Vector3(0, 0, -30));
		ArenaManager arena = new GameObject("***ArenaManager").AddComponent<ArenaManager>();
		arena.arenaMasterGuy = Character("ARENAMASTER", new Vector3(0, 0, 12), false);
		arena.arenaMasterGuy.hostile = false;
		// ArenaDeathSequence has him cast his first special over the fallen player: Mend Allies.
		arena.arenaMasterGuy.mySpecials = new[] { new SpecialTrigger { whichSkill = 3, cooldown = 10 } };
		arena.arenaMasterGuy.myDialog = DialogIndex("Arena Master");
		// Before any fight he invites the player into the ring (ArenaDeathSequence uses 0, 1, 2 and 5).
		arena.arenaMasterGuy.currentExchange = 2;
		arena.arenaMasterSound = Sounds("arenaMasterSound");
		arena.spawnSound = Sounds("spawnSound");
		arena.pools = new EnemyPool[2];
		for (int p = 0; p < arena.pools.Length; p++)
		{
			arena.pools[p] = new EnemyPool { name = ((enemyType)p).ToString(), startingHealth = 5 + 5 * p, healthIncrement = 5, startingPower = 30, powerIncrement = 10 };
			arena.pools[p].enemies = new Target[2];
			for (int e = 0; e < 2; e++)
			{
				Target fighter = Character("Fighter" + p + e, new Vector3(60 + 5 * e, 0, 60 + 5 * p), true);
				fighter.myAttacks = new[] { new AttackCopy { whichAttack = 0 } };
				arena.pools[p].enemies[e] = fighter;
			}
		}
		arena.pulls = new[] { new Pull { member = new[] { enemyType.Heavies, enemyType.Basic } } };
		arena.activeEnemies = new Target[2];
		arena.spawnEffects = new EffectScript[3];
		for (int i = 0; i < arena.spawnEffects.Length; i++) arena.spawnEffects[i] = Add<EffectScript>("spawnEffect" + i);
		arena.rewardTiers = new[] { new RewardTier { threshold = 2, dropTier = 1 }, new RewardTier { threshold = 6, dropTier = 2 } };
		Blank.Fill(arena, "arenaMaster");
		arena.enabled = false;

		BoxCollider ring = At<BoxCollider>("ArenaStart", Vector3.zero, new Vector3(6, 2, 6));
		ring.isTrigger = true;
		WorldEventManager events = ring.gameObject.AddComponent<WorldEventManager>();
		events.events = new[] { new WorldEvent {
			eventName = "startArena",
			conditions = new[] { new WorldEventCondition { conditionType = WorldEventConditionType.triggerEntered } },
			results = new[] { new WorldEventResult { resultType = WorldEventResultType.startArena, @object = arena.gameObject } },
		} };
		Blank.Fill(events, "myCube");
	}

	/// <summary>
	/// The scripted waves: a WaveManager ("Waves", off until the world event activateWaves turns it
	/// on) with two waves of hidden fighters around a trigger in the middle of the level; walking
	/// in activates the waves, and once they report complete a second event says so.
	/// </summary>
	static void WaveLevel()
	{
		LevelBasics(new Vector3(0, 0, -30));
		WaveManager waves = new GameObject("Waves").AddComponent<WaveManager>();
		waves.waves = new Wave[2];
		Vector3[][] places = { new[] { new Vector3(-8, 0, 8), new Vector3(8, 0, 8) }, new[] { new Vector3(0, 0, 12) } };
		for (int w = 0; w < waves.waves.Length; w++)
		{
			waves.waves[w] = new Wave { description = "Wave " + (w + 1), conditionToAdvance = AdvanceCondition.allTargetsDead };
			waves.waves[w].members = new WaveMember[places[w].Length];
			for (int m = 0; m < places[w].Length; m++)
			{
				Target raider = Character("Raider" + w + m, places[w][m], true);
				raider.maxHealth = 8;
				raider.health = 8;
				raider.power = 5;
				raider.myAttacks = new[] { new AttackCopy { whichAttack = 0 } };
				// The first raider of each wave leads it: tougher, with a special, Rending Claws
				// (enemy skill 1, which leaves the Deep Wound aura), then Dark Bolt (enemy skill 2).
				if (m == 0)
				{
					raider.maxHealth = 24;
					raider.health = 24;
					raider.mySpecials = new[] { new SpecialTrigger { whichSkill = 1 + w } };
				}
				waves.waves[w].members[m] = new WaveMember { theTarget = raider, timeDelay = m };
			}
		}
		waves.enabled = false;

		BoxCollider middle = At<BoxCollider>("WavesStart", Vector3.zero, new Vector3(6, 2, 6));
		middle.isTrigger = true;
		WorldEventManager events = middle.gameObject.AddComponent<WorldEventManager>();
		events.events = new[] {
			new WorldEvent {
				eventName = "activateWaves",
				conditions = new[] { new WorldEventCondition { conditionType = WorldEventConditionType.triggerEntered } },
				results = new[] { new WorldEventResult { resultType = WorldEventResultType.activateWaves, @object = waves.gameObject } },
			},
			new WorldEvent {
				eventName = "wavesComplete",
				conditions = new[] { new WorldEventCondition { conditionType = WorldEventConditionType.wavesComplete, @object = waves.gameObject } },
				results = new[] { new WorldEventResult { resultType = WorldEventResultType.textMessage, argument = "The raiders are beaten." } },
			},
		};
		Blank.Fill(events, "myCube");
	}

	/// <summary>
	/// The tutorial: the old soldier who teaches (TutorialManager.tutorialGuy, talked to through
	/// the "Tutorial" dialog), the waypoints the arrows lead through, two hidden dummies (the first
	/// to attack, the second to use a skill on), the arrows and the explosion, and the two exits
	/// that stay shut (and a blocker that stays in the way) until the tutorial ends.
	/// </summary>
	static void Tutorial()
	{
		ExitVolume main = LevelBasics(new Vector3(18, 0, -6));
		ExitVolume road = Exit("Exit_Road", new Vector3(18, 0, 40), "map");
		road.transform.rotation = Quaternion.identity;
		TutorialManager tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
		tutorial.tutorialGuy = Character("OldSoldier", new Vector3(20, 0, 10), false);
		tutorial.tutorialGuy.gameObject.layer = 0;
		tutorial.tutorialGuy.hostile = false;
		tutorial.tutorialGuy.myDialog = DialogIndex("Tutorial");
		tutorial.dummy1 = Character("Dummy1", new Vector3(25, 0, 24), true);
		tutorial.dummy2 = Character("Dummy2", new Vector3(8, 0, 23), true);
		foreach (Target dummy in new[] { tutorial.dummy1, tutorial.dummy2 })
		{
			dummy.dummy = true;
			dummy.maxHealth = 10;
			dummy.health = 10;
		}
		tutorial.explosionSound = Sounds("explosionSound");
		tutorial.exitVolume1 = main.GetComponent<Collider>();
		tutorial.exitVolume2 = road.GetComponent<Collider>();
		tutorial.exitVolume1.enabled = false;
		tutorial.exitVolume2.enabled = false;
		tutorial.blocker = At<NavMeshObstacle>("Blocker", new Vector3(18, 0, 36), Vector3.one);
		Blank.Fill(tutorial, "motherBrain", "DB", "slot1", "slot2", "slot3", "slotFinal");
		// The arrows are off until the tutorial points with them, and then stay until it takes them down.
		foreach (EffectScript arrow in new[] { tutorial.arrow, tutorial.arrow2, tutorial.skillArrow, tutorial.skillArrow2, tutorial.skillArrow3 })
		{
			arrow.enabled = false;
			arrow.maxLife = -1;
		}
	}

	/// <summary>The index of a dialog in the game's data (the DATABASE prefab), by its name.</summary>
	static int DialogIndex(string dialogName)
	{
		Database db = ((GameObject)Resources.Load("DATABASE")).GetComponent<Database>();
		return System.Array.FindIndex(db.dialog.dialog, d => d.dialogName == dialogName);
	}
}
