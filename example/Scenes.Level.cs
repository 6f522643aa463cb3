// The host's part of a level: "gameCore" (MotherBrain_Ground with the player, cameras, HUD and
// the equipment menu), loaded on top of a level scene ("Level1").
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public const string Level = "Level1";
	/// <summary>The layer of targets that taps select: the one the game puts a target on when it appears or becomes targetable.</summary>
	public const int TargetLayer = 12;

	/// <summary>Inspector arrays of MotherBrain_Ground that its code indexes by number.</summary>
	static readonly Dictionary<string, int> GroundSizes = new Dictionary<string, int>
	{
		{ "HUDButtons", 9 }, { "borderGlow", 9 }, { "buttonAnimationNames", 9 }, { "dialogFunctions", 4 },
		{ "friendlyFunctions", 4 }, { "friendlyIcons", 4 }, { "friendlyIconsRed", 4 }, { "globalAudioClips", 26 },
		{ "globalHealEffects", 5 }, { "greyBorders", 9 }, { "redBorders", 9 }, { "normalIcons", 9 }, { "redIcons", 9 },
		{ "iconShade", 9 }, { "levelUpStatFields", 7 }, { "levelUpStatFieldRends", 6 }, { "minuses", 6 }, { "pluses", 6 },
		{ "tempStats", 7 }, { "statStrings", 6 }, { "myPet", 5 }, 
		{ "thoughtBubble", 3 }, { "thoughtBubbleRend", 3 }, { "topSpeechArrow", 2 }, { "bottomSpeechArrow", 2 },
		{ "damageNumbers", 8 }, { "hitEffects", 8 }, { "deathEffects", 3 }, { "speakers", 6 }, { "itemQueue", 5 },
		{ "textMessages", 4 }, { "healthBars", 4 }, { "healthBarsGreen", 4 }, { "playerPowerEffects", 9 },
		{ "playerPowerSounds", 9 }, { "enemySpecialSoundCollection", 4 }, { "droppedItemArray", 6 }, { "soulMassTargets", 4 },
		{ "soulMassPositions", 4 }, { "barrageVictims", 4 }, { "blizzardData", 8 }, { "blizzardVector", 8 }, { "blizzardConnect", 8 },
		{ "tornadoData", 8 }, { "tornadoVector", 8 }, { "tornadoConnect", 8 }, { "incendiaryData", 8 }, { "bearTrapData", 8 },
		{ "caltropData", 8 }, { "playerAttacks", 13 },
	};

	static T At<T>(string name, Vector3 position, Vector3 scale) where T : Component
	{
		GameObject g = new GameObject(name);
		g.transform.position = position;
		g.transform.localScale = scale;
		return g.AddComponent<T>();
	}

	/// <summary>
	/// What every level scene holds: flat ground on the input layer, the environment materials
	/// MotherBrain_Ground tints and the main exit, which leads back to the map. The player arrives
	/// through the main exit. LevelDebugger lets the level be started on its own.
	/// </summary>
	static ExitVolume LevelBasics(Vector3 mainExit)
	{
		GameObject ground = new GameObject("Ground");
		ground.layer = InputPlaneLayer;
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.transform.localScale = new Vector3(200, 1, 200);
		ground.AddComponent<BoxCollider>();
		At<Renderer>("EnvironmentMaterial", Vector3.zero, Vector3.one).enabled = false;
		At<Renderer>("EnvironmentMaterial_Props", Vector3.zero, Vector3.one).enabled = false;
		Add<LevelDebugger>("LevelDebugger");
		return Exit("Exit_Main", mainExit, "map");
	}

	/// <summary>The level of the Thornwood pin: its fights, a merchant and a trainer.</summary>
	static void Level1()
	{
		LevelBasics(new Vector3(0, 0, -30));
		Combat();
		Shops();
	}

	/// <summary>An exit whose trigger box faces out of the level along its forward axis.</summary>
	static ExitVolume Exit(string name, Vector3 position, string loadLevel)
	{
		BoxCollider box = At<BoxCollider>(name, position, new Vector3(6, 2, 1));
		box.isTrigger = true;
		box.transform.rotation = Quaternion.Euler(0, 180, 0);
		ExitVolume exit = box.gameObject.AddComponent<ExitVolume>();
		exit.myTransform = exit.transform;
		exit.loadLevel = loadLevel;
		return Blank.Fill(exit, "connectedExit", "myDoor", "lockedWall", "doorSound");
	}

	/// <summary>
	/// The game's core: MotherBrain_Ground on "**MOTHERBRAIN", the player, a camera rig on the
	/// ground whose lens looks down on it from far away at a narrow angle, the HUD camera, and the equipment menu on "**MOTHERBRAIN_Menu".
	/// </summary>
	static void GameCore()
	{
		Transform rig = new GameObject("CameraRig").transform;
		Camera cam = Child<Camera>("Main Camera", rig, new Vector3(0, 150, -110));
		cam.tag = "MainCamera";
		cam.fieldOfView = 11;
		cam.transform.LookAt(rig.position);
		Camera hud = MainCameraLess("HUD Camera");
		GameObject player = new GameObject("Player");
		NavMeshAgent agent = player.AddComponent<NavMeshAgent>();
		agent.speed = 11.2f;
		CapsuleCollider body = player.AddComponent<CapsuleCollider>();
		Animation playerAnimation = player.AddComponent<Animation>();
		Add<TestScript>("DestinationMarker").playerAgent = agent;
		MotherBrain_Ground ground = new GameObject("**MOTHERBRAIN").AddComponent<MotherBrain_Ground>();
		ground.testEnvironment = Level;
		ground.cameraLens = cam;
		ground.cameraTransform = rig;
		ground.HUDCamera = hud;
		ground.playerTransform = player.transform;
		ground.playerAgent = agent;
		ground.playerCollider = body;
		ground.playerAnimation = playerAnimation;
		ground.inputPlaneMask = 1 << InputPlaneLayer;
		ground.inputTargetMask = 1 << TargetLayer;
		ground.playerAnimations = new AnimationClip[0];
		ground.playerRenderer = new Renderer[7];
		ground.cloneRenderer = new Renderer[7];
		ground.playerMaterials = new Material[7];
		ground.merchantUI = new GameObject("MerchantUI").AddComponent<MotherBrain_Merchants>();
		ground.inventoryBrain = Menu("**MOTHERBRAIN_Menu", false, menu => { menu.motherBrain = ground; });
		ground.inventoryBrain.enabled = false;
		ground.droppedItemArray = new Pickup[6];
		for (int i = 0; i < ground.droppedItemArray.Length; i++)
		{
			Pickup drop = Add<Pickup>("droppedItem" + i, "playerTransform");
			drop.alreadyAcquired = true;
			drop.enabled = false;
			ground.droppedItemArray[i] = drop;
		}
		ground.loadingIndicator = Add<LoadingIndicator>("LoadingIndicator");
		Blank.Fill(ground, GroundSizes, "DB", "playerTarget", "projectileVictim", "randomDungeon", "arenaManager", "rasmusEvent",
			"exitToJumpTo", "cinematicCamera", "silentAssassinEffect1", "silentAssassinEffect2", "silentAssassinSounds");
		HUDBar(ground);
		CombatHUD(ground);
		HUDPaths(ground);
		HUDPortrait(ground);
		TrainerScreen(ground);
		HealthBarClips(ground.healthBars, ground.healthBarAnimation);
		HealthBarClips(ground.healthBarsGreen, ground.healthBarAnimationGreen);
	}

	/// <summary>
	/// Each health bar's own show and hide clips; a hide clip holds its last frame (ClampForever),
	/// so the bar is let go once it has played.
	/// </summary>
	static void HealthBarClips(HealthBar[] bars, Animation clips)
	{
		for (int i = 0; i < bars.Length; i++)
		{
			bars[i].showAnimation = "show" + i;
			bars[i].hideAnimation = "hide" + i;
			clips[bars[i].hideAnimation].wrapMode = WrapMode.ClampForever;
		}
	}

	static Camera MainCameraLess(string name)
	{
		Camera cam = new GameObject(name).AddComponent<Camera>();
		cam.orthographic = true;
		cam.transform.position = new Vector3(0, 0, -500);
		return cam;
	}
}
