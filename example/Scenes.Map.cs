// The host's part of the world map scene ("map") and of the equipment menu that the map and the
// level share: MotherBrain_Map with its camera, player, input plane and prefabs.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The layer of the ground that taps are cast against.</summary>
	public const int InputPlaneLayer = 8;

	/// <summary>Inspector arrays of MotherBrain_Map that its code indexes by number.</summary>
	static readonly Dictionary<string, int> MenuSizes = new Dictionary<string, int>
	{
		{ "optionButtons", 6 }, { "optionCheckmarks", 5 }, { "optionSliders", 3 }, { "inventoryLabels", 3 },
		{ "pageRenderers", 3 }, { "topButtonRenderers", 6 }, { "topButtonTransforms", 6 }, { "requirementsRenderers", 6 },
		{ "requirementsFields", 6 }, { "statFields", 20 }, { "statColors", 20 }, { "powerFields", 3 }, { "powerFieldColors", 3 },
		{ "tinyIcons", 5 }, { "equipIcons", 5 }, { "equipLabelIcons", 7 }, { "skillIcons", 6 }, { "skillLockIcons", 6 },
		{ "skillIcons8", 8 }, { "skillLockIcons8", 8 }, { "speakers", 4 }, { "playerRenderer", 7 }, { "equippedSkills", 9 },
		{ "pathDots", 20 }, { "clouds", 4 },
	};

	/// <summary>A slot prefab of the equipment menu: an InventorySlot with its text and icon.</summary>
	static Transform SlotPrefab(string name, bool red)
	{
		return PlayerLoop.Asset(() =>
		{
			InventorySlot slot = Add<InventorySlot>(name);
			slot.myTransform = slot.transform;
			slot.redSlot = red;
			return slot.gameObject;
		}).transform;
	}

	/// <summary>MotherBrain_Map on the given object (onMapScreen for the map, off for the menu of a level), set up, then the rest blank.</summary>
	static MotherBrain_Map Menu(string name, bool onMapScreen, System.Action<MotherBrain_Map> setup)
	{
		MotherBrain_Map menu = new GameObject(name).AddComponent<MotherBrain_Map>();
		menu.onMapScreen = onMapScreen;
		setup(menu);
		menu.inventorySlotPrefab = SlotPrefab("inventorySlot", false);
		menu.inventorySlotRedPrefab = SlotPrefab("inventorySlotRed", true);
		menu.categorySlotPrefab = SlotPrefab("categorySlot", false);
		menu.zoneSlotPrefab = PlayerLoop.Asset(() => Add<ZoneSlot>("zoneSlot").gameObject).transform;
		menu.playerAnimations = new AnimationClip[0];
		return Blank.Fill(menu, MenuSizes, "DB", "motherBrain");
	}

	/// <summary>
	/// The world map: a camera high above the ground looking down, the player's marker walking on
	/// an input plane at height 0, and the map pins that MotherBrain_Map places for each zone.
	/// </summary>
	static void Map()
	{
		DatabaseObject();
		Camera cam = new GameObject("Map Camera").AddComponent<Camera>();
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.transform.position = new Vector3(0, 1300, 0);
		GameObject ground = new GameObject("InputPlane");
		ground.layer = InputPlaneLayer;
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.transform.localScale = new Vector3(4000, 1, 4000);
		ground.AddComponent<BoxCollider>();
		GameObject player = new GameObject("Player");
		NavMeshAgent agent = player.AddComponent<NavMeshAgent>();
		agent.speed = 60;
		Transform pin = PlayerLoop.Asset(() =>
		{
			MapPin mapPin = Blank.Fill(new GameObject("MapPin").AddComponent<MapPin>(),
				new Dictionary<string, int> { { "iconRenderers", 4 }, { "otherRenderers", 2 }, { "questGlowParticles", 1 } });
			mapPin.myTransform = mapPin.transform;
			return mapPin.gameObject;
		}).transform;
		Menu("**MOTHERBRAIN", true, map =>
		{
			map.cameraLens = cam;
			map.cameraTransform = cam.transform;
			map.playerTransform = player.transform;
			map.playerAgent = agent;
			map.inputPlaneMask = 1 << InputPlaneLayer;
			map.mapLocationPrefab = pin;
			map.topLeftBoundary = new GameObject("topLeftBoundary").transform;
			map.topLeftBoundary.position = new Vector3(-2000, 0, 2000);
			map.bottomRightBoundary = new GameObject("bottomRightBoundary").transform;
			map.bottomRightBoundary.position = new Vector3(2000, 0, -2000);
		});
	}
}
