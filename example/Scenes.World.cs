// The host's part of the town level ("Millbrook", entered from the Millbrook pin on the map): an NPC
// to talk to, a trigger volume, a world event manager, gates, a switch, a second pair of exits, a
// locked door with its key; and the random dungeon level ("RandomDungeon") that door leads down to.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The town level, which the map's Millbrook Square entrance loads.</summary>
	public const string Town = "Millbrook";

	/// <summary>The level scene that holds a random dungeon.</summary>
	public const string DungeonLevel = "RandomDungeon";

	/// <summary>The layer of the HUD buttons that taps on the HUD camera hit.</summary>
	public const int HUDLayer = 5;

	/// <summary>
	/// The action bar: the nine HUD buttons sit on HUDBottom 1.562 apart, button 0 on the left, the
	/// bar turned to face the HUD camera (so its local x runs right to left), each with a box that
	/// taps hit on the HUD layer. The queue of items a dialog reply gives starts with its five
	/// slots empty (-1).
	/// </summary>
	static void HUDBar(MotherBrain_Ground ground)
	{
		ground.inputHUDMask = 1 << HUDLayer;
		ground.itemQueue = new[] { -1, -1, -1, -1, -1 };
		ground.HUDBottom.rotation = Quaternion.Euler(0, 180, 0);
		for (int i = 0; i < ground.HUDButtons.Length; i++)
		{
			Transform button = ground.HUDButtons[i];
			button.SetParent(ground.HUDBottom, false);
			button.localPosition = new Vector3(6.25f - 1.562f * i, 0.749f, 0);
			button.localScale = new Vector3(1.4f, 1.4f, 1);
			button.gameObject.layer = HUDLayer;
			button.gameObject.AddComponent<BoxCollider>();
		}
	}

	/// <summary>A friendly character who talks with the given dialog.</summary>
	static Target Npc(string name, Vector3 position, int dialog)
	{
		Target npc = Character(name, position, false);
		npc.hostile = false;
		npc.myDialog = dialog;
		return npc;
	}

	/// <summary>A trigger box of the given size on the ground.</summary>
	static BoxCollider TriggerBox(string name, Vector3 position, Vector3 size)
	{
		BoxCollider box = At<BoxCollider>(name, position, size);
		box.isTrigger = true;
		return box;
	}

	/// <summary>A gate: its effect plays "open" and "close" on the gate's model, and a blocker stands in the way while it is closed.</summary>
	static Gate Gate(string name, Vector3 position, bool startClosed)
	{
		Gate gate = At<Gate>(name, position, Vector3.one);
		gate.startClosed = startClosed;
		EffectScript effect = Child<EffectScript>("gateEffect", gate.transform, Vector3.zero);
		effect.gameObject.AddComponent<Animation>();
		Blank.Fill(effect, new System.Collections.Generic.Dictionary<string, int> { { "myParticleSystems", 1 } });
		gate.myEffect = effect;
		gate.myBlockers = new[] { Child<NavMeshObstacle>("blocker", gate.transform, Vector3.zero) };
		return Blank.Fill(gate, "motherBrain", "myTransform");
	}

	/// <summary>An exit facing out of the level along the given yaw (180 faces south, 0 north).</summary>
	static ExitVolume Exit(string name, Vector3 position, string loadLevel, float yaw)
	{
		ExitVolume exit = Exit(name, position, loadLevel);
		exit.transform.rotation = Quaternion.Euler(0, yaw, 0);
		return exit;
	}

	/// <summary>The town: what every level holds, and its world.</summary>
	static void Millbrook()
	{
		LevelBasics(new Vector3(0, 0, -30));
		World();
	}

	/// <summary>
	/// The town's world, around the main exit where the player arrives: Miller Hobb and his dialog; a
	/// trigger volume on the wolf tracks that shows a message, shuts the trap gate and has Miller
	/// call the player over; a switch that opens the mill gate (through the world event manager);
	/// the manager also gives the cellar key (1) and the forced encounter of the quest's place
	/// (entrance 0, the Old Mill Cellar on the Thornwood pin) while quest 1 is active, and takes
	/// both back once the quest is complete; the cellar door, locked with key 1, leads down into
	/// the random dungeon; and a pair of connected exits, west and east along the south edge.
	/// </summary>
	static void World()
	{
		Target miller = Npc("MillerHobb", new Vector3(8, 0, -20), DialogIndex("Miller Hobb"));

		Gate trapGate = Gate("TrapGate", new Vector3(-12, 0, -8), false);
		TriggerVolume tracks = TriggerBox("WolfTracks", new Vector3(-12, 0, -18), new Vector3(6, 2, 6)).gameObject.AddComponent<TriggerVolume>();
		tracks.eventList = new[] {
			new TriggerEvent { eventName = "tracks", eventType = EventTypes.textMessage, eventArguments = new[] { "Wolf tracks lead into the woods." } },
			new TriggerEvent { eventName = "trap", eventType = EventTypes.closeGate, eventObjects = new[] { trapGate.gameObject } },
			new TriggerEvent { eventName = "miller", eventDelay = 0.5f, eventType = EventTypes.forceDialog, eventObjects = new[] { miller.gameObject } },
		};
		Blank.Fill(tracks);

		Gate millGate = Gate("MillGate", new Vector3(14, 0, -12), true);
		Switch lever = TriggerBox("MillSwitch", new Vector3(14, 0, -22), new Vector3(3, 2, 3)).gameObject.AddComponent<Switch>();
		lever.gameObject.AddComponent<Animation>();

		ExitVolume cellar = Exit("Exit_Cellar", new Vector3(-8, 0, -12), DungeonLevel, 0);
		cellar.locked = true;
		cellar.myKey = 1;
		cellar.lockedWall = Child<NavMeshObstacle>("lockedWall", cellar.transform, Vector3.zero);

		WorldEventManager events = new GameObject("MillEvents").AddComponent<WorldEventManager>();
		events.events = new[] {
			new WorldEvent {
				eventName = "millGate",
				conditions = new[] { new WorldEventCondition { conditionType = WorldEventConditionType.switchFlipped, @object = lever.gameObject } },
				results = new[] {
					new WorldEventResult { resultType = WorldEventResultType.openGate, @object = millGate.gameObject },
					new WorldEventResult { resultType = WorldEventResultType.textMessage, argument = "The mill gate grinds open." },
				},
			},
			new WorldEvent {
				eventName = "cellarKey",
				conditions = new[] { new WorldEventCondition { conditionType = WorldEventConditionType.questActive, argument = "1" } },
				results = new[] {
					new WorldEventResult { resultType = WorldEventResultType.getKey, argument = "1" },
					new WorldEventResult { resultType = WorldEventResultType.addForcedEncounter, argument = "0" },
				},
			},
			new WorldEvent {
				eventName = "returnKey",
				conditions = new[] { new WorldEventCondition { conditionType = WorldEventConditionType.questComplete, argument = "1" } },
				results = new[] {
					new WorldEventResult { resultType = WorldEventResultType.discardKey, argument = "1" },
					new WorldEventResult { resultType = WorldEventResultType.removeForcedEncounter, argument = "0" },
				},
			},
		};
		Blank.Fill(events, "myCube");

		ExitVolume west = Exit("Exit_West", new Vector3(-20, 0, -30), "");
		ExitVolume east = Exit("Exit_East", new Vector3(20, 0, -30), "");
		west.connectedExit = east;
		east.connectedExit = west;
	}

	/// <summary>
	/// A random dungeon ("***RandomDungeon") of four rooms side by side north of the main exit.
	/// Each room is entered from the south through its entrance and left through a door in its
	/// north wall, which leads on to another room until roomsToClear rooms have been seen.
	/// </summary>
	static void RandomDungeonLevel()
	{
		LevelBasics(new Vector3(0, 0, -30));
		RandomDungeonDriver dungeon = new GameObject("***RandomDungeon").AddComponent<RandomDungeonDriver>();
		dungeon.roomsToClear = 2;
		dungeon.rooms = new DungeonRoom[4];
		ExitVolume[] doors = new ExitVolume[dungeon.rooms.Length];
		for (int i = 0; i < dungeon.rooms.Length; i++)
		{
			float x = -60 + 40 * i;
			dungeon.rooms[i] = new DungeonRoom { entrance = Exit("Room" + i + "_Entrance", new Vector3(x, 0, 30), "") };
			doors[i] = Exit("Room" + i + "_Door", new Vector3(x, 0, 50), "", 0);
		}
		for (int i = 0; i < doors.Length; i++) doors[i].connectedExit = dungeon.rooms[(i + 1) % doors.Length].entrance;
	}
}
