// The host's part of the world map scene ("map") and of the equipment menu that the map and the
// level share: MotherBrain_Map with its camera, player, input plane, prefabs and the screens
// (equipment, options) whose buttons its rays hit.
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

	/// <summary>The layer of the menus' buttons: the rays of the equipment, options and trainer screens and the map's buttons hit it.</summary>
	public const int MenuLayer = 13;

	/// <summary>
	/// A slot prefab of the equipment menu: an InventorySlot with its text and icon, and a box as
	/// wide as the list and a little less tall than its 0.75 rows, which a tap on the list hits.
	/// </summary>
	static Transform SlotPrefab(string name, bool red, bool category)
	{
		return PlayerLoop.Asset(() =>
		{
			InventorySlot slot = Add<InventorySlot>(name);
			slot.myTransform = slot.transform;
			slot.redSlot = red;
			slot.category = category;
			slot.gameObject.layer = MenuLayer;
			slot.gameObject.AddComponent<BoxCollider>().size = new Vector3(2.4f, 0.7f, 0.2f);
			return slot.gameObject;
		}).transform;
	}

	/// <summary>A button that a menu's ray finds by name: a box of the given size on the menu layer.</summary>
	static Transform Button(string name, Transform parent, Vector3 localPosition, Vector3 size)
	{
		GameObject g = new GameObject(name);
		g.layer = MenuLayer;
		g.transform.SetParent(parent, false);
		g.transform.localPosition = localPosition;
		g.AddComponent<BoxCollider>().size = size;
		return g.transform;
	}

	/// <summary>A group of a menu that its code slides in and out by its local position.</summary>
	static Transform Group(string name, Transform parent, Vector3 localPosition)
	{
		Transform group = new GameObject(name).transform;
		group.SetParent(parent, false);
		group.localPosition = localPosition;
		return group;
	}

	/// <summary>An orthographic camera looking down +z at a screen, off until its screen opens.</summary>
	static Camera ScreenCamera(string name, Vector3 lookAt, float size)
	{
		Camera cam = new GameObject(name).AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = size;
		cam.transform.position = lookAt + new Vector3(0, 0, -10);
		cam.enabled = false;
		return cam;
	}

	/// <summary>
	/// The equipment screen, around (0, 2000, 0) where the menu's code keeps its lists (the list
	/// window spans y 1999.65 to 2002.65, the list at x -1.077, the category list slides to 1.663):
	/// the page buttons at the top right, the equipment frames and the skill frames to the right
	/// of the lists in groups that showPage slides in (y 0) and out (y 6), Buy and Sell in a group
	/// shown at y 0 and hidden at y 5, and the exit button at the top left.
	/// </summary>
	static void EquipScreen(MotherBrain_Map menu)
	{
		Transform root = Group("EquipScreen", menu.transform, new Vector3(0, 2000, 0));
		menu.equipMenuCamera = ScreenCamera("equipMenuCamera", root.position, 4);
		menu.mainMenuMask = 1 << MenuLayer;
		menu.inventoryGroup = Group("inventoryGroup", root, new Vector3(-1.077f, 2.649595f, 0));
		menu.inventoryBottom = Group("inventoryBottom", menu.inventoryGroup, Vector3.zero);
		menu.inventoryGroup2 = Group("inventoryGroup2", root, new Vector3(-3.817f, 2.649595f, 0));
		menu.inventoryBottom2 = Group("inventoryBottom2", menu.inventoryGroup2, Vector3.zero);
		string[] pages = { "equipButton", "skillsButton", "passiveButton" };
		menu.topButtonTransforms = new Transform[6];
		for (int i = 0; i < 6; i++)
			menu.topButtonTransforms[i] = i < 3 ? Button(pages[i], root, new Vector3(3.4f + 0.8f * i, 2.75f, 0), new Vector3(0.7f, 0.4f, 0.2f)) : Group("tab" + i, root, new Vector3(3.4f + 0.8f * (i - 3), 2.75f, 0));
		menu.exitButton = Button("exitButton", root, new Vector3(-4.8f, 3.4f, 0), new Vector3(0.6f, 0.6f, 0.2f));
		menu.equipSlotGroup = Group("equipSlotGroup", root, Vector3.zero);
		string[] frames = { "weaponFrame", "offhandFrame", "armorFrame", "trinketFrame1", "trinketFrame2" };
		for (int i = 0; i < frames.Length; i++)
			Button(frames[i], menu.equipSlotGroup, new Vector3(3.8f + (i % 2), 1.5f - (i / 2), 0), new Vector3(0.8f, 0.8f, 0.2f));
		menu.skillSlotGroup = Group("skillSlotGroup", root, new Vector3(0, 6, 0));
		for (int i = 0; i < 6; i++)
			Button("skillFrame" + (i + 1), menu.skillSlotGroup, new Vector3(3.8f + (i % 2), 1.5f - (i / 2), 0), new Vector3(0.8f, 0.8f, 0.2f));
		menu.buySellGroup = Group("buySellGroup", root, new Vector3(0, 5, 0));
		Button("Button_Buy", menu.buySellGroup, new Vector3(-1.077f, 1, 0), new Vector3(2, 0.8f, 0.2f));
		Button("Button_Sell", menu.buySellGroup, new Vector3(-1.077f, -1, 0), new Vector3(2, 0.8f, 0.2f));
	}

	/// <summary>
	/// The options screen, around x -1087.849 where optionsInput clamps its sliders: the exit
	/// button (optionButtons[0]) at the top right, the five toggles with their checkmarks down the
	/// left, the difficulty stops in a row and the two volume bars under it. Each slider knob sits
	/// on a holder turned about y and scaled by 2, so its local x runs from 0.777 at the bar's left
	/// end (volume 0, the easiest setting) to -0.777 at its right end, as the code converts it.
	/// </summary>
	static void OptionsScreen(MotherBrain_Map menu)
	{
		Transform root = Group("OptionsScreen", menu.transform, new Vector3(-1087.849f, 0, 0));
		menu.optionsCamera = ScreenCamera("optionsCamera", root.position, 4);
		string[] toggles = { "AutoTarget", "AutoMove", "ShowHelm", "DamageNumbers", "CrazyMode" };
		menu.optionButtons = new Transform[6];
		menu.optionCheckmarks = new Renderer[5];
		menu.optionButtons[0] = Button("exitButton", root, new Vector3(4.5f, 3.3f, 0), new Vector3(0.6f, 0.6f, 0.2f));
		for (int i = 0; i < toggles.Length; i++)
		{
			menu.optionButtons[i + 1] = Button(toggles[i], root, new Vector3(-4.2f, 3 - 0.9f * i, 0), new Vector3(0.6f, 0.6f, 0.2f));
			menu.optionCheckmarks[i] = Child<Renderer>("checkmark", menu.optionButtons[i + 1], Vector3.zero);
		}
		string[] stops = { "VeryEasy", "Easy", "Normal", "Hard", "VeryHard" };
		for (int i = 0; i < stops.Length; i++)
			Button(stops[i], root, new Vector3(-1.554f + 0.777f * i, -1.2f, 0), new Vector3(0.7f, 0.5f, 0.2f));
		Button("volumeSliderBar", root, new Vector3(0, -2.2f, 0), new Vector3(3.2f, 0.5f, 0.2f));
		Button("musicvolumeSliderBar", root, new Vector3(0, -3.2f, 0), new Vector3(3.2f, 0.5f, 0.2f));
		menu.optionSliders = new Transform[3];
		float[] rows = { -1.2f, -2.2f, -3.2f };
		for (int i = 0; i < 3; i++)
		{
			Transform holder = Group("slider" + i, root, new Vector3(0, rows[i], 0));
			holder.localRotation = Quaternion.Euler(0, 180, 0);
			holder.localScale = new Vector3(2, 1, 1);
			menu.optionSliders[i] = Group("knob", holder, new Vector3(i == 0 ? 0 : -0.777f, 0, 0));
		}
	}

	/// <summary>MotherBrain_Map on the given object (onMapScreen for the map, off for the menu of a level), set up, then the rest blank.</summary>
	static MotherBrain_Map Menu(string name, bool onMapScreen, System.Action<MotherBrain_Map> setup)
	{
		MotherBrain_Map menu = new GameObject(name).AddComponent<MotherBrain_Map>();
		menu.onMapScreen = onMapScreen;
		setup(menu);
		// Off the map the menu only ever shows the equipment screen.
		if (!onMapScreen) menu.controlMode = ControlMode.Equip;
		EquipScreen(menu);
		OptionsScreen(menu);
		menu.inventorySlotPrefab = SlotPrefab("inventorySlot", false, false);
		menu.inventorySlotRedPrefab = SlotPrefab("inventorySlotRed", true, false);
		menu.categorySlotPrefab = SlotPrefab("categorySlot", false, true);
		menu.zoneSlotPrefab = PlayerLoop.Asset(() => Add<ZoneSlot>("zoneSlot").gameObject).transform;
		menu.playerAnimations = new AnimationClip[0];
		return Blank.Fill(menu, MenuSizes, "DB", "motherBrain");
	}

	/// <summary>
	/// gameCore's HUD portrait at the top left, under HUDTop: a tap on it (found by its name on the
	/// HUD layer) opens the equipment menu.
	/// </summary>
	static void HUDPortrait(MotherBrain_Ground ground)
	{
		HUDBox(ground.healthBarPortrait.transform, "portrait", ground.HUDTop, new Vector3(1, -1, 0), 1.5f);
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
			// The portrait and the options button ride on the map camera (Awake puts them at its
			// top-left and bottom-left corners, 200 ahead); their boxes are what taps hit.
			map.portraitFrame = Button("portrait", cam.transform, Vector3.zero, new Vector3(40, 40, 40));
			map.portraitRenderer = map.portraitFrame.gameObject.AddComponent<Renderer>();
			map.bottomLeftButtons = Group("bottomLeftButtons", cam.transform, Vector3.zero);
			map.optionsButton = Button("optionsButton", map.bottomLeftButtons, new Vector3(25, 25, 0), new Vector3(40, 40, 40));
			map.topLeftBoundary = new GameObject("topLeftBoundary").transform;
			map.topLeftBoundary.position = new Vector3(-2000, 0, 2000);
			map.bottomRightBoundary = new GameObject("bottomRightBoundary").transform;
			map.bottomRightBoundary.position = new Vector3(2000, 0, -2000);
		});
	}
}
