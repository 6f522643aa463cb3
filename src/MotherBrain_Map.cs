/*
 * Runs the world map screen: it walks the player across a navmesh, follows them with a clamped
 * top-down camera and opens the options and equipment screens. Awake finds the persistent database
 * object or loads one, starts the map music, pins UI pieces to the view's corners, picks a zoom
 * level from the screen size and puts the player back at the stored return location. Each frame
 * Update branches on controlMode: Map runs camera follow, input and the map animations; Equip,
 * Transition and Options run their own input or animations. Input sets zoomLevel, which
 * cameraAnimation turns into height, and the agent's destination, while the fade, fadeSpeed and
 * killInput fields are shared between input, openScreen and the fader.
 */
using System;
using System.Collections;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public partial class MotherBrain_Map : MonoBehaviour
{
	/// <summary>
	/// Gates Awake, Start and the map branch of the setup; when false, faderAnimation forces a fade
	/// speed of 3.
	/// </summary>
	public bool onMapScreen;
	public Transform[] clouds;
	/// <summary>
	/// Breadcrumb dots used as a ring: pathDotAnimation moves the next one under the player and
	/// fades the others. It must hold at least one dot, since it is indexed every frame.
	/// </summary>
	public pathDot[] pathDots;
	public LayerMask inputPlaneMask;
	public Camera cameraLens;
	public Transform cameraTransform;
	/// <summary>
	/// The two boundary markers bound the area the camera's view may show; cameraAnimation pushes
	/// the camera back when a view corner passes them.
	/// </summary>
	public Transform topLeftBoundary;
	public Transform bottomRightBoundary;
	public Transform playerTransform;
	public NavMeshAgent playerAgent;
	public Renderer fader;
	/// <summary>
	/// True drives the fader towards opaque, false towards clear, at fadeSpeed alpha per second.
	/// </summary>
	public bool fade;
	public Database DB;
	private GameObject tempGO;
	public TextMesh levelText;
	public Transform cornerMenuMaster;
	public Camera cornerCameraLens;
	public Transform zoneSlotPrefab;
	public TextMesh zoneNameField;
	public MeshRenderer zoneNameFieldMesh;
	/// <summary>
	/// World x of the corner menu when shown; it is hidden 2.8 units to the left of this.
	/// </summary>
	private float cornerAnchor;
	public AudioSource mapMusic;
	/// <summary>
	/// While true, Update lowers the music volume every frame.
	/// </summary>
	private bool musicFadeOut;
	public Transform bottomLeftButtons;
	public Transform mapExitButton;
	public Transform optionsButton;
	public Camera optionsCamera;
	public Transform[] optionButtons;
	public Renderer[] optionCheckmarks;
	public TextMesh optionsText;
	public Transform[] optionSliders;
	/// <summary>
	/// Selects which branch of Update runs each frame.
	/// </summary>
	public ControlMode controlMode;
	/// <summary>
	/// While true, map input is skipped, the agent is held in place and the arrow/circle swap is
	/// frozen.
	/// </summary>
	public bool encounter;
	/// <summary>
	/// Index of the most recently placed path dot.
	/// </summary>
	private int currentDot;
	public Transform portraitFrame;
	public Renderer portraitRenderer;
	public Transform playerCircle;
	public Transform playerArrow;
	public Renderer playerCircleRenderer;
	public Renderer playerArrowRenderer;
	public Transform destinationX;
	public Renderer destinationXRend;
	/// <summary>
	/// Awake sets this to a random value between 3 and 21 on the map screen.
	/// </summary>
	public float randomEncounterTimer;
	public EffectScript encounterAnimation;
	public AudioClip encounterSound;
	private bool showZoneName;
	private bool showZoneGroup;
	/// <summary>
	/// Alpha change per second used by faderAnimation.
	/// </summary>
	private float fadeSpeed;
	/// <summary>
	/// Camera height above the player, derived from zoomLevel by cameraAnimation.
	/// </summary>
	private int zoomHeight;
	private Ray ray;
	private RaycastHit hit;
	public int TouchCount;
	public int previousFrameTouchCount;
	private Vector2 TouchPosition;
	/// <summary>
	/// Zoom level when the current pinch began; the pinch moves zoomLevel at most one step either
	/// way from it.
	/// </summary>
	private int initialZoomLevel;
	/// <summary>
	/// Ranges from -1 to 1; playerInput clamps it to that range.
	/// </summary>
	private int zoomLevel;
	private Quaternion cachedRotation;
	/// <summary>
	/// True while a two-finger pinch is in progress.
	/// </summary>
	public bool zoomMode;
	/// <summary>
	/// Finger spacing in pixels when the pinch began.
	/// </summary>
	public float initialDistance;
	private Vector2 initialCursorPosition;
	private Vector2 initialTouchPosition;
	/// <summary>
	/// True from the first frame of a single-finger touch until all fingers lift; while set, the
	/// destination follows the finger.
	/// </summary>
	private bool scrollMode;
	public TextMesh areaNameDisplay;
	public Transform areaNameDisplayTran;
	public LayerMask mainMenuMask;
	public LayerMask scrollingMask;
	public Camera equipMenuCamera;
	public Camera equipMenuCamera2;
	public Camera playerPreviewCamera;
	private Transform tempTransform;
	public Transform inventoryPositionTarget;
	public Transform inventoryPositionTarget2;
	private Vector3 inventoryPositionCache;
	public Renderer[] inventoryLabels;
	public Transform statPositionTarget;
	private Vector3 statPositionCache;
	public Transform statGroup;
	/// <summary>
	/// When set, playerInput ignores new taps and clears its touch state every frame.
	/// </summary>
	public bool killInput;
	private int inventoryScrollMode;
	private int statScrollMode;
	private int activeSlot;
	private int activeSkillSlot;
	public InventorySlot selectedSlot;
	public InventorySlot selectedCategory;
	public Transform rotationTarget;
	private bool rotationMode;
	private float startingOrientation;
	private int currentPage = -1;
	private int inventoryPage;
	public Renderer[] pageRenderers;
	public Renderer[] topButtonRenderers;
	public Transform[] topButtonTransforms;
	public Transform equipSlotGroup;
	public Transform skillSlotGroup;
	public Transform skillSlotGroup8;
	public Renderer[] requirementsRenderers;
	public TextMesh[] requirementsFields;
	public TextMesh[] statFields;
	public Renderer[] statColors;
	public TextMesh[] powerFields;
	public Renderer[] powerFieldColors;
	public Material whiteText;
	public Material blueText;
	public Material redText;
	public Material brownText;
	public Transform xpBar;
	public int powerFieldMode;
	public Renderer[] tinyIcons;
	private int lastPowerSlotShown;
	public Renderer[] equipIcons;
	public Renderer[] equipLabelIcons;
	public Renderer[] skillIcons;
	public Renderer[] skillLockIcons;
	public Renderer[] skillIcons8;
	public Renderer[] skillLockIcons8;
	private bool inventoryPresent;
	public Transform exitButton;
	public AudioClip menuSound;
	public AudioClip equipSound;
	public AudioClip sellSound;
	public AudioClip errorSound;
	/// <summary>
	/// Pool of sources used round-robin through nextSpeaker, so a new click sound can start while
	/// the last one still plays.
	/// </summary>
	public AudioSource[] speakers;
	private int nextSpeaker;
	private float highlightDistance = 3.2f;
	public Transform highlightSquare;
	public Transform highlightSquare2;
	public Transform highlightRectangle;
	private Transform highlightParent;
	public MeshRenderer descriptionDummyMesh;
	public TextMesh descriptionDummyText;
	public TextMesh descriptionTextMesh;
	public string targetString;
	private float internalTimer = 0f;
	private float characterDelay = 0.015f;
	private int currentChar = 0;
	public TextMesh cooldownText;
	private string cooldownTargetString = string.Empty;
	private int cooldownChar = 0;
	private float internalTimerCool = 0f;
	public Transform playerModel;
	public Animation playerAnimation;
	public AnimationClip[] playerAnimations;
	public Renderer[] playerRenderer;
	public Transform inventoryGroup;
	public Transform inventoryBottom;
	public Transform inventorySlotPrefab;
	public Transform categorySlotPrefab;
	public Transform inventorySlotRedPrefab;
	private InventorySlot tempSlotScript;
	private Transform compareSlot;
	private InventorySlot compareSlotScript;
	public Renderer noChoicesWarning;
	public int[] categoriesToMake;
	public Transform inventoryGroup2;
	public Transform inventoryBottom2;
	public Transform divider;
	public Transform mapLocationPrefab;
	private MapPin tempLocationScript;
	public MapPin activeZone;
	public bool showCornerMenu;
	public Transform cornerMenuShadow;
	public Transform zoneGroup;
	public MotherBrain_Ground motherBrain;
	public SkillName[] equippedSkills;
	public bool equipmentChange;
	public TextMesh goldField;
	public MeshRenderer goldFieldMesh;
	public Transform goldCoin;
	public Renderer skillWarning;
	public int activeMerchant = -1;
	public Transform buySellGroup;
	public Renderer buyGlow;
	public Renderer sellGlow;
	public bool sellMode;
	public TextMesh inventoryTextLabel;
	public Renderer inventoryTextLabelRend;

	/// <summary>
	/// Defaults only; Awake replaces the zoom values based on the screen size.
	/// </summary>
	public MotherBrain_Map()
	{
		onMapScreen = true;
		randomEncounterTimer = 10f;
		fadeSpeed = 1f;
		zoomHeight = 865;
		initialZoomLevel = 1;
		zoomLevel = 1;
	}

	public virtual void Awake()
	{
		if (onMapScreen)
		{
			// Random.Range with floats can return either end, so the value lies from 3 to 21
			// inclusive.
			randomEncounterTimer = UnityEngine.Random.Range(3f, 21f);
			// The database object is looked up by name. When it is absent, one is instantiated
			// from Resources and renamed so the next lookup by that name finds it instead of
			// loading a second copy.
			if (GameObject.Find("**DATABASE"))
			{
				DB = (Database)GameObject.Find("**DATABASE").GetComponent(typeof(Database));
			}
			else
			{
				tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("DATABASE"));
				tempGO.transform.name = "**DATABASE";
				DB = (Database)tempGO.GetComponent(typeof(Database));
			}
			// Music is skipped when the sound option is off and when running in the macOS editor.
			if ((DB.music) && (Application.platform != RuntimePlatform.OSXEditor))
			{
				// Volume is the product of three factors; for example master 0.8, music 0.5 and a
				// track adjust of 1 give 0.4.
				mapMusic.volume = (DB.masterVolume * DB.musicVolume) * DB.musicManager.musicTracks[7].volumeAdjust;
				mapMusic.Play();
			}
			showPage(0);
			updateMenu();
			loadPlayerModel();
			// Viewport (0,1) at depth 200 is the top-left of the main view, so the portrait sticks
			// to that corner at any aspect ratio; the buttons below take the bottom-left.
			portraitFrame.position = cameraLens.ViewportToWorldPoint(new Vector3(0f, 1f, 200f));
			portraitRenderer.material.mainTexture = (UnityEngine.Texture)Resources.Load(DB.heads[DB.playerHead].portrait);
			bottomLeftButtons.position = cameraLens.ViewportToWorldPoint(new Vector3(0f, 0f, 200f));
			generateZones();
			// Only 1024x768 and 2048x1536 screens get the farther zoom level 1 and the larger
			// corner camera size; every other resolution starts at level 0.
			if ((Screen.width == 1024 && Screen.height == 768) || (Screen.width == 2048 && Screen.height == 1536))
			{
				zoomLevel = 1;
				initialZoomLevel = 1;
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.y = 1300;
				cameraTransform.position = cameraPosition;
				cornerCameraLens.orthographicSize = 3f;
			}
			else
			{
				zoomLevel = 0;
				initialZoomLevel = 0;
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.y = 840;
				cameraTransform.position = cameraPosition;
				cornerCameraLens.orthographicSize = 2.6f;
			}
			// The corner menu is anchored to the corner camera's top-right at depth 10. That x is
			// kept in cornerAnchor, then the menu is moved 2.8 units left into its hidden spot,
			// from which mapAnimation slides it.
			cornerMenuMaster.position = cornerCameraLens.ViewportToWorldPoint(new Vector3(1f, 1f, 10f));
			cornerAnchor = cornerMenuMaster.position.x;
			float hiddenCornerX = cornerMenuMaster.position.x - 2.8f;
			Vector3 cornerPosition = cornerMenuMaster.position;
			cornerPosition.x = hiddenCornerX;
			cornerMenuMaster.position = cornerPosition;
			// The agent is disabled while the transform is moved and enabled again afterwards, so
			// it starts from the new position.
			playerAgent.enabled = false;
			Vector3 playerPosition = playerTransform.position;
			// returnLocation is two-dimensional: its x becomes world x and its y becomes world z,
			// while the height is left unchanged.
			playerPosition.x = DB.returnLocation.x;
			playerTransform.position = playerPosition;
			Vector3 playerPositionWithZ = playerTransform.position;
			playerPositionWithZ.z = DB.returnLocation.y;
			playerTransform.position = playerPositionWithZ;
			playerAgent.enabled = true;
			// The camera is snapped above the player instead of easing there, then cameraAnimation
			// clamps it inside the boundaries.
			cameraTransform.position = playerTransform.position + new Vector3(0f, zoomHeight, 0f);
			cameraAnimation();
			// Aiming the agent at its own spot keeps it standing still until the first tap.
			playerAgent.SetDestination(playerTransform.position);
		}
	}

	public virtual void Start()
	{
		if (!onMapScreen)
		{
			return;
		}
		// Each arrival on the map asks for a save and refreshes derived stats before play
		// continues.
		DB.requestSave();
		DB.calculateDerivedStats();
		// Back from a zone the player stands by its pin, which counts as the active one: it is
		// entered again only once the player has left its range and come back.
		foreach (MapPin pin in (MapPin[])FindObjectsOfType(typeof(MapPin)))
		{
			// If several pins are in range, the last one found wins.
			if (Vector3.Distance(playerTransform.position, pin.myTransform.position) < pin.activationDistance) activeZone = pin;
		}
	}

	public virtual void Update()
	{
		// The fader runs in every mode, so fades started in one mode finish in the next.
		faderAnimation();
		if (controlMode == ControlMode.Map)
		{
			cameraAnimation();
			if (!encounter)
			{
				// A new coroutine starts every frame. playerInput does all its work before its
				// single yield, so each call acts within this frame.
				StartCoroutine(playerInput());
			}
			else
			{
				// During an encounter the agent is re-aimed at its own position every frame, which
				// stops any walk.
				playerAgent.SetDestination(playerTransform.position);
			}
			pathDotAnimation();
			mapAnimation();
		}
		else if (controlMode == ControlMode.Equip)
		{
			if (!killInput)
			{
				StartCoroutine(equipInput());
			}
			menuAnimation();
			printTextAnimation();
		}
		else if (controlMode == ControlMode.Transition)
		{
			menuAnimation();
			pathDotAnimation();
			mapAnimation();
			cameraAnimation();
			optionsMenuAnimation();
		}
		else if (controlMode == ControlMode.Options)
		{
			StartCoroutine(optionsInput());
			optionsMenuAnimation();
		}
		if (musicFadeOut)
		{
			// The volume falls each second by the full starting volume, so music reaches silence
			// in about one second; for example master 1, music 0.5 and adjust 1 start at 0.5 and
			// lose 0.5 per second.
			mapMusic.volume = mapMusic.volume - (Time.deltaTime * DB.masterVolume * DB.musicVolume * DB.musicManager.musicTracks[7].volumeAdjust);
		}
	}

	/// <summary>
	/// Blocks input for a tenth of a second, then sets the inventory page to 1.
	/// </summary>
	public virtual IEnumerator delayedPan()
	{
		killInput = true;
		yield return new WaitForSeconds(0.1f);
		inventoryPage = 1;
		killInput = false;
	}

	public virtual void pathDotAnimation()
	{
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(pathDots); i++)
		{
			// Each visible dot loses 0.4 alpha per second, so a fresh dot vanishes after 2.5
			// seconds and its renderer is then turned off.
			if ((pathDots[i].myRenderer.enabled) && (pathDots[i].myRenderer.material.color.a > 0f))
			{
				float alpha = pathDots[i].myRenderer.material.color.a - Time.deltaTime * 0.4f;
				Color dotColor = pathDots[i].myRenderer.material.color;
				dotColor.a = alpha;
				pathDots[i].myRenderer.material.color = dotColor;
				if (pathDots[i].myRenderer.material.color.a <= 0f)
				{
					pathDots[i].myRenderer.enabled = false;
				}
			}
		}
		// Once the player is more than 7.3 units from the last dot, the next dot in the ring is
		// laid 2 units below the player at full alpha. Wrapping to 0 reuses the oldest dot: with 8
		// dots, the ninth drop moves dot 0.
		if (Vector3.Distance(playerTransform.position, pathDots[currentDot].myTransform.position) > 7.3f)
		{
			currentDot++;
			if (currentDot >= UnityScript.Lang.Extensions.get_length(pathDots))
			{
				currentDot = 0;
			}
			pathDots[currentDot].myTransform.position = playerTransform.position + new Vector3(0f, -2f, 0f);
			pathDots[currentDot].myRenderer.enabled = true;
			Color dotColor = pathDots[currentDot].myRenderer.material.color;
			dotColor.a = 1f;
			pathDots[currentDot].myRenderer.material.color = dotColor;
		}
	}

	public virtual void mapAnimation()
	{
		// Slider 0 shows the difficulty: 0 is centred, -1 and -2 sit to the right at 0.3885 and
		// 0.777, and 1 and 2 sit to the left. Other values leave it where it is.
		if (DB.difficulty == 0)
		{
			// Lerping by 16 times the frame time covers that share of the remaining gap each
			// frame, about 27% at 60 frames per second.
			float sliderX = Mathf.Lerp(optionSliders[0].localPosition.x, 0f, 16 * Time.deltaTime);
			Vector3 localPosition = optionSliders[0].localPosition;
			localPosition.x = sliderX;
			optionSliders[0].localPosition = localPosition;
		}
		else if (DB.difficulty == -1)
		{
			float sliderX = Mathf.Lerp(optionSliders[0].localPosition.x, 0.3885f, 16 * Time.deltaTime);
			Vector3 localPosition = optionSliders[0].localPosition;
			localPosition.x = sliderX;
			optionSliders[0].localPosition = localPosition;
		}
		else if (DB.difficulty == -2)
		{
			float sliderX = Mathf.Lerp(optionSliders[0].localPosition.x, 0.777f, 16 * Time.deltaTime);
			Vector3 localPosition = optionSliders[0].localPosition;
			localPosition.x = sliderX;
			optionSliders[0].localPosition = localPosition;
		}
		else if (DB.difficulty == 1)
		{
			float sliderX = Mathf.Lerp(optionSliders[0].localPosition.x, -0.3885f, 16 * Time.deltaTime);
			Vector3 localPosition = optionSliders[0].localPosition;
			localPosition.x = sliderX;
			optionSliders[0].localPosition = localPosition;
		}
		else if (DB.difficulty == 2)
		{
			float sliderX = Mathf.Lerp(optionSliders[0].localPosition.x, -0.777f, 16 * Time.deltaTime);
			Vector3 localPosition = optionSliders[0].localPosition;
			localPosition.x = sliderX;
			optionSliders[0].localPosition = localPosition;
		}
		// openScreen pops the options button to 1.4; this eases it back to 1. Copying x into y and
		// z keeps the scale uniform.
		if (mapExitButton.localScale.x != 1)
		{
			float scaleX = Mathf.Lerp(mapExitButton.localScale.x, 1, 5 * Time.deltaTime);
			Vector3 localScale = mapExitButton.localScale;
			localScale.x = scaleX;
			mapExitButton.localScale = localScale;
			Vector3 localScaleWithY = mapExitButton.localScale;
			localScaleWithY.y = mapExitButton.localScale.x;
			mapExitButton.localScale = localScaleWithY;
			Vector3 localScaleWithZ = mapExitButton.localScale;
			localScaleWithZ.z = mapExitButton.localScale.x;
			mapExitButton.localScale = localScaleWithZ;
		}
		if (optionsButton.localScale.x != 1)
		{
			float scaleX = Mathf.Lerp(optionsButton.localScale.x, 1, 5 * Time.deltaTime);
			Vector3 localScale = optionsButton.localScale;
			localScale.x = scaleX;
			optionsButton.localScale = localScale;
			Vector3 localScaleWithY = optionsButton.localScale;
			localScaleWithY.y = optionsButton.localScale.x;
			optionsButton.localScale = localScaleWithY;
			Vector3 localScaleWithZ = optionsButton.localScale;
			localScaleWithZ.z = optionsButton.localScale.x;
			optionsButton.localScale = localScaleWithZ;
		}
		// Clouds drift at 5 world units per second along negative x. The wrap is tested on local
		// x: past 2.8 a cloud jumps 6 local units back.
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(clouds); i++)
		{
			float cloudX = clouds[i].position.x - Time.deltaTime * 5f;
			Vector3 position = clouds[i].position;
			position.x = cloudX;
			clouds[i].position = position;
			if (clouds[i].localPosition.x > 2.8f)
			{
				float wrappedX = clouds[i].localPosition.x - 6f;
				Vector3 localPosition = clouds[i].localPosition;
				localPosition.x = wrappedX;
				clouds[i].localPosition = localPosition;
			}
		}
		// openScreen sets the portrait white; here it darkens at 2 per second to a 0.25 grey,
		// which takes 0.375 seconds from 1. Green and blue copy red, so it stays grey.
		if (portraitRenderer.material.color.r != 0.25f)
		{
			float red = portraitRenderer.material.color.r - Time.deltaTime * 2f;
			Color portraitColor = portraitRenderer.material.color;
			portraitColor.r = red;
			portraitRenderer.material.color = portraitColor;
			if (!(portraitRenderer.material.color.r >= 0.25f))
			{
				Color flooredColor = portraitRenderer.material.color;
				flooredColor.r = 0.25f;
				portraitRenderer.material.color = flooredColor;
			}
			Color colorWithG = portraitRenderer.material.color;
			colorWithG.g = portraitRenderer.material.color.r;
			portraitRenderer.material.color = colorWithG;
			Color colorWithB = portraitRenderer.material.color;
			colorWithB.b = portraitRenderer.material.color.r;
			portraitRenderer.material.color = colorWithB;
		}
		// The circle follows the player at 1.5 units above.
		playerCircle.position = playerTransform.position + new Vector3(0f, 1.5f, 0f);
		if (!encounter)
		{
			// Within 1 unit of the goal, the arrow is swapped for the circle, which pops to 140
			// and shrinks to 80. Moving again shows the arrow, which pops to 22 and shrinks to
			// 11.71787. The enabled checks make each swap happen once per change.
			if (playerAgent.remainingDistance <= 1 && playerArrowRenderer.enabled)
			{
				playerArrowRenderer.enabled = false;
				playerCircleRenderer.enabled = true;
				playerCircle.localScale = new Vector3(140, 140, 140);
			}
			else if (playerAgent.remainingDistance > 1 && !playerArrowRenderer.enabled)
			{
				playerArrowRenderer.enabled = true;
				playerCircleRenderer.enabled = false;
				playerArrow.localScale = new Vector3(22, 22, 22);
			}
		}
		if (playerArrow.localScale.x > 11.71787f)
		{
			float scaleX = Mathf.Lerp(playerArrow.localScale.x, 11.71787f, Time.deltaTime * 15f);
			Vector3 localScale = playerArrow.localScale;
			localScale.x = scaleX;
			playerArrow.localScale = localScale;
			Vector3 localScaleWithY = playerArrow.localScale;
			localScaleWithY.y = playerArrow.localScale.x;
			playerArrow.localScale = localScaleWithY;
			Vector3 localScaleWithZ = playerArrow.localScale;
			localScaleWithZ.z = playerArrow.localScale.x;
			playerArrow.localScale = localScaleWithZ;
		}
		if (playerCircle.localScale.x > 80)
		{
			float scaleX = Mathf.Lerp(playerCircle.localScale.x, 80, Time.deltaTime * 15f);
			Vector3 localScale = playerCircle.localScale;
			localScale.x = scaleX;
			playerCircle.localScale = localScale;
			Vector3 localScaleWithY = playerCircle.localScale;
			localScaleWithY.y = playerCircle.localScale.x;
			playerCircle.localScale = localScaleWithY;
			Vector3 localScaleWithZ = playerCircle.localScale;
			localScaleWithZ.z = playerCircle.localScale.x;
			playerCircle.localScale = localScaleWithZ;
		}
		if (destinationX.localScale.x > 80)
		{
			float scaleX = Mathf.Lerp(destinationX.localScale.x, 80, Time.deltaTime * 15f);
			Vector3 localScale = destinationX.localScale;
			localScale.x = scaleX;
			destinationX.localScale = localScale;
			Vector3 localScaleWithY = destinationX.localScale;
			localScaleWithY.y = destinationX.localScale.x;
			destinationX.localScale = localScaleWithY;
			Vector3 localScaleWithZ = destinationX.localScale;
			localScaleWithZ.z = destinationX.localScale.x;
			destinationX.localScale = localScaleWithZ;
		}
		// A tap sets the marker's alpha to 1.5. Within 15 units of the goal it fades at 1.5 per
		// second, so it reaches 0 after one second in range.
		if ((playerAgent.remainingDistance <= 15) && destinationXRend.enabled)
		{
			float alpha = destinationXRend.material.color.a - Time.deltaTime * 1.5f;
			Color markerColor = destinationXRend.material.color;
			markerColor.a = alpha;
			destinationXRend.material.color = markerColor;
		}
		// The corner menu slides to cornerAnchor when shown and to 2.8 units left of it when
		// hidden.
		if (showCornerMenu)
		{
			if (cornerMenuMaster.position.x != cornerAnchor)
			{
				float cornerX = Mathf.Lerp(cornerMenuMaster.position.x, cornerAnchor, 16 * Time.deltaTime);
				Vector3 position = cornerMenuMaster.position;
				position.x = cornerX;
				cornerMenuMaster.position = position;
			}
		}
		if (!showCornerMenu && (cornerMenuMaster.position.x != cornerAnchor - 2.8f))
		{
			float cornerX = Mathf.Lerp(cornerMenuMaster.position.x, cornerAnchor - 2.8f, 16 * Time.deltaTime);
			Vector3 position = cornerMenuMaster.position;
			position.x = cornerX;
			cornerMenuMaster.position = position;
		}
		// This only eases the zone group to local y 0 while showZoneGroup is set; nothing here
		// moves it away again.
		if ((zoneGroup.localPosition.y != 0) && (showZoneGroup))
		{
			float zoneGroupY = Mathf.Lerp(zoneGroup.localPosition.y, 0f, 15 * Time.deltaTime);
			Vector3 localPosition = zoneGroup.localPosition;
			localPosition.y = zoneGroupY;
			zoneGroup.localPosition = localPosition;
		}
		if (showZoneName && (areaNameDisplayTran.localScale.x != 0.05674569f))
		{
			float scaleX = Mathf.Lerp(areaNameDisplayTran.localScale.x, 0.05674569f, 20f * Time.deltaTime);
			Vector3 localScale = areaNameDisplayTran.localScale;
			localScale.x = scaleX;
			areaNameDisplayTran.localScale = localScale;
			Vector3 localScaleWithY = areaNameDisplayTran.localScale;
			localScaleWithY.y = areaNameDisplayTran.localScale.x;
			areaNameDisplayTran.localScale = localScaleWithY;
			Vector3 localScaleWithZ = areaNameDisplayTran.localScale;
			localScaleWithZ.z = areaNameDisplayTran.localScale.x;
			areaNameDisplayTran.localScale = localScaleWithZ;
		}
	}

	public virtual void faderAnimation()
	{
		// Does nothing if no fader renderer is assigned.
		if (fader)
		{
			if (!onMapScreen)
			{
				fadeSpeed = 3f;
			}
			if (!fade)
			{
				// Fading out lowers alpha by fadeSpeed per second. At 0 the alpha is clamped and
				// the renderer is disabled, so a clear fader costs nothing to draw.
				if (!(fader.material.color.a <= 0))
				{
					float alpha = fader.material.color.a - (Time.deltaTime * fadeSpeed);
					Color faderColor = fader.material.color;
					faderColor.a = alpha;
					fader.material.color = faderColor;
					if (fader.material.color.a <= 0)
					{
						Color clearedColor = fader.material.color;
						clearedColor.a = 0;
						fader.material.color = clearedColor;
						fader.enabled = false;
					}
					return;
				}
			}
			if (fade)
			{
				// Fading in re-enables the renderer first and clamps alpha at 1. With openScreen's
				// speed of 2 it goes from 0 to 1 in half a second, the same as that method's wait.
				if (!(fader.material.color.a >= 1))
				{
					if (!fader.enabled)
					{
						fader.enabled = true;
					}
					float alpha = fader.material.color.a + (Time.deltaTime * fadeSpeed);
					Color faderColor = fader.material.color;
					faderColor.a = alpha;
					fader.material.color = faderColor;
					if (!(fader.material.color.a <= 1f))
					{
						Color opaqueColor = fader.material.color;
						opaqueColor.a = 1f;
						fader.material.color = opaqueColor;
					}
				}
			}
		}
	}

	public virtual void cameraAnimation()
	{
		// Here only the width is tested, so any 1024- or 2048-wide screen uses the 850/1300/400
		// heights; others use 840/1200/400.
		if ((Screen.width == 1024) || (Screen.width == 2048))
		{
			if (zoomLevel == 0)
			{
				zoomHeight = 850;
			}
			else if (zoomLevel == 1)
			{
				zoomHeight = 1300;
			}
			else if (zoomLevel == -1)
			{
				zoomHeight = 400;
			}
		}
		else if (zoomLevel == 0)
		{
			zoomHeight = 840;
		}
		else if (zoomLevel == 1)
		{
			zoomHeight = 1200;
		}
		else if (zoomLevel == -1)
		{
			zoomHeight = 400;
		}
		// The camera eases towards the point zoomHeight above the player by 7 times the frame time
		// per frame, so zoom changes and walking are both smoothed.
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, playerTransform.position + new Vector3(0f, zoomHeight, 0f), 7f * Time.deltaTime);
		// Projects the view's top-left corner at a depth equal to the camera's height. If that
		// corner passes the top-left boundary, the camera shifts by the overshoot. For example, a
		// corner x of -510 against a boundary at -500 moves the camera 10 units right.
		Vector3 corner = cameraLens.ViewportToWorldPoint(new Vector3(0, 1, cameraTransform.position.y));
		if (corner.x < topLeftBoundary.position.x)
		{
			float cameraX = cameraTransform.position.x + (topLeftBoundary.position.x - corner.x);
			Vector3 position = cameraTransform.position;
			position.x = cameraX;
			cameraTransform.position = position;
		}
		if (corner.z > topLeftBoundary.position.z)
		{
			float cameraZ = cameraTransform.position.z - (corner.z - topLeftBoundary.position.z);
			Vector3 position = cameraTransform.position;
			position.z = cameraZ;
			cameraTransform.position = position;
		}
		// The same test for the bottom-right corner against the other boundary.
		corner = cameraLens.ViewportToWorldPoint(new Vector3(1, 0, cameraTransform.position.y));
		if (corner.x > bottomRightBoundary.position.x)
		{
			float cameraX = cameraTransform.position.x - (corner.x - bottomRightBoundary.position.x);
			Vector3 position = cameraTransform.position;
			position.x = cameraX;
			cameraTransform.position = position;
		}
		// corner.z is below the boundary here, so subtracting the negative difference raises the
		// camera's z by the overshoot.
		if (corner.z < bottomRightBoundary.position.z)
		{
			float cameraZ = cameraTransform.position.z - (corner.z - bottomRightBoundary.position.z);
			Vector3 position = cameraTransform.position;
			position.z = cameraZ;
			cameraTransform.position = position;
		}
	}

	/// <summary>
	/// Ends any drag or pinch and forgets the touches, so the next touch starts fresh.
	/// </summary>
	public virtual void resetTouches()
	{
		scrollMode = false;
		zoomMode = false;
		TouchCount = 0;
		previousFrameTouchCount = 0;
	}

	/// <summary>
	/// Loads the current scene again.
	/// </summary>
	public virtual void reload()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// A tap on the options button opens the options screen and one on the portrait the equipment
	/// screen, instead of walking; true when the ray hit either.
	/// </summary>
	public virtual bool screenButton(Ray tapRay)
	{
		// A miss on the menu layers, or a hit on anything but these two, returns false so the
		// caller treats the tap as a walk.
		if (!Physics.Raycast(tapRay, out hit, Mathf.Infinity, mainMenuMask) || (hit.transform != optionsButton && hit.transform != portraitFrame))
		{
			return false;
		}
		// A hit on the options button opens options; a hit on the portrait opens the equipment
		// screen.
		StartCoroutine(openScreen(hit.transform == optionsButton));
		return true;
	}

	/// <summary>
	/// Opens the options or the equipment screen the way their exit buttons close them: the button
	/// pops (mapAnimation eases it back), the view fades for half a second while Transition keeps
	/// input away, then the map's cameras give way to the screen's and its control mode starts.
	/// </summary>
	public virtual IEnumerator openScreen(bool options)
	{
		if (options)
		{
			optionsButton.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		}
		else
		{
			// mapAnimation then darkens the portrait back to grey, which gives the press flash.
			portraitRenderer.material.color = Color.white;
		}
		PlaySound(menuSound, 1, 1);
		fade = true;
		// At speed 2 the fade reaches opaque in exactly the half second waited below, so the
		// cameras switch behind a black screen.
		fadeSpeed = 2;
		controlMode = ControlMode.Transition;
		yield return new WaitForSeconds(0.5f);
		cameraLens.enabled = false;
		cornerCameraLens.enabled = false;
		optionsCamera.enabled = options;
		equipMenuCamera.enabled = !options;
		equipMenuCamera2.enabled = !options;
		playerPreviewCamera.enabled = !options;
		// Clearing fade lets the new screen fade in. Touch state is reset so a finger still down
		// does not carry into the new mode.
		fade = false;
		resetTouches();
		controlMode = options ? ControlMode.Options : ControlMode.Equip;
	}

	public virtual IEnumerator playerInput()
	{
		// The touch count is read here each frame, as optionsInput and equipInput read theirs.
		TouchCount = Input.touchCount;
		if (TouchCount > 0)
		{
			// While time is stopped, touches are dropped and nothing else runs this frame.
			if (Time.timeScale == 0f)
			{
				scrollMode = false;
				previousFrameTouchCount = 0;
				TouchCount = 0;
				yield break;
			}
			// A second finger starts a pinch, unless a drag is already running. The starting
			// finger spacing and zoom level are stored for the offsets below.
			if ((TouchCount > 1 && !zoomMode && !scrollMode))
			{
				resetTouches();
				zoomMode = true;
				UnityEngine.Touch firstTouch = Input.touches[0];
				UnityEngine.Touch secondTouch = Input.touches[1];
				initialDistance = Vector2.Distance(firstTouch.position, secondTouch.position);
				initialCursorPosition = firstTouch.position;
				initialTouchPosition = secondTouch.position;
				initialZoomLevel = zoomLevel;
				zoomMode = true;
			}
			if (zoomMode)
			{
				UnityEngine.Touch firstTouch = Input.touches[0];
				UnityEngine.Touch secondTouch = Input.touches[1];
				float pinchDistance = (firstTouch.position - secondTouch.position).magnitude;
				// The spread change is clamped to ±300 px. Above +200 it zooms one level from the
				// start, within ±100 it returns to the start, and below -200 it goes one level
				// back. Between 100 and 200 either way the last level holds. For example,
				// spreading 250 px from level 0 gives level 1.
				float pinchChange = Mathf.Clamp(pinchDistance - initialDistance, -300f, 300f);
				if (pinchChange > 200f)
				{
					zoomLevel = initialZoomLevel + 1;
				}
				else if ((pinchChange > -100f) && (pinchChange < 100f))
				{
					zoomLevel = initialZoomLevel;
				}
				else if (pinchChange < -200f)
				{
					zoomLevel = initialZoomLevel - 1;
				}
				if (zoomLevel > 1)
				{
					zoomLevel = 1;
				}
				if (zoomLevel < -1)
				{
					zoomLevel = -1;
				}
			}
			else if (!scrollMode)
			{
				// First frame of a single finger: it counts as a tap, and the same frame enters
				// drag mode.
				UnityEngine.Touch touch = Input.GetTouch(0);
				TouchPosition = new Vector2(touch.position.x, touch.position.y);
				if (TouchCount > 0 && !zoomMode && !scrollMode && !killInput)
				{
					scrollMode = true;
					initialDistance = Vector2.Distance(touch.position, Vector2.zero);
					initialCursorPosition = touch.position;
					initialTouchPosition = TouchPosition;
					initialZoomLevel = zoomLevel;
					ray = cameraLens.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0));
					// Screen buttons take priority; only a tap that misses them and hits the input
					// plane sets a walk target.
					if (!screenButton(ray) && (Physics.Raycast(ray, out hit, Mathf.Infinity, inputPlaneMask)) && (true))
					{
						playerAgent.SetDestination(hit.point);
						// The marker is placed at height 30, popped to scale 80 and given alpha
						// 1.5, which mapAnimation then shrinks and fades.
						destinationX.position = new Vector3(hit.point.x, 30f, hit.point.z);
						destinationX.localScale = new Vector3(80, 80, 80);
						destinationXRend.material.color = new UnityEngine.Color(1f, 1f, 1f, 1.5f);
						destinationX.gameObject.SetActive(true);
						if (DB.sound)
						{
							// The pool advances even when sound is off, so the rotation stays in
							// step.
							speakers[nextSpeaker].Stop();
							speakers[nextSpeaker].volume = DB.masterVolume * DB.SFXVolume;
							speakers[nextSpeaker].clip = menuSound;
							speakers[nextSpeaker].Play();
						}
						nextSpeaker++;
						if (nextSpeaker >= UnityScript.Lang.Extensions.get_length(speakers))
						{
							nextSpeaker = 0;
						}
					}
				}
				if (((TouchCount > 1 && !zoomMode) && scrollMode) && !killInput)
				{
					resetTouches();
				}
			}
			else if (scrollMode)
			{
				// While dragging, the destination and marker follow the finger every frame,
				// without the pop or sound of a fresh tap.
				UnityEngine.Touch touch = Input.touches[0];
				float dragDistance = (touch.position - initialCursorPosition).magnitude;
				ray = cameraLens.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0));
				if ((Physics.Raycast(ray, out hit, Mathf.Infinity, inputPlaneMask)) && (true))
				{
					playerAgent.SetDestination(hit.point);
					destinationX.position = new Vector3(hit.point.x, 30f, hit.point.z);
				}
			}
		}
		else if (TouchCount == 0)
		{
			// The lifted finger's drag is over, so the next touch starts as a tap again.
			scrollMode = false;
			// Escape, the Android back key, reloads the current scene.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				reload();
			}
			// Mouse clicks are handled only for device 1. A click counts when the corner menu is
			// hidden or the pointer x is past the menu's x less 10.
			if (DB.device == 1)
			{
				if (Input.GetMouseButtonDown(0))
				{
					// If a pinch state is still set, the click only clears it; the next click
					// walks.
					if ((zoomMode && (Input.mousePosition.x > cornerMenuMaster.position.x - 10f || showCornerMenu == false)))
					{
						resetTouches();
					}
					else if (Input.mousePosition.x > cornerMenuMaster.position.x - 10f || showCornerMenu == false)
					{
						ray = cameraLens.ScreenPointToRay(Input.mousePosition);
						if (!screenButton(ray) && (Physics.Raycast(ray, out hit, Mathf.Infinity, inputPlaneMask)) && (true))
						{
							playerAgent.SetDestination(hit.point);
							destinationX.position = new Vector3(hit.point.x, 30f, hit.point.z);
							destinationX.localScale = new Vector3(80, 80, 80);
							destinationXRend.material.color = new UnityEngine.Color(1f, 1f, 1f, 1.5f);
							destinationX.gameObject.SetActive(true);
							if (DB.sound)
							{
								speakers[nextSpeaker].Stop();
								speakers[nextSpeaker].volume = DB.masterVolume * DB.SFXVolume;
								speakers[nextSpeaker].clip = menuSound;
								speakers[nextSpeaker].Play();
							}
							nextSpeaker++;
							if (nextSpeaker >= UnityScript.Lang.Extensions.get_length(speakers))
							{
								nextSpeaker = 0;
							}
						}
					}
				}
			}
		}
		// Kept so the next frame can compare against this frame's count.
		previousFrameTouchCount = TouchCount;
		// While input is blocked, all touch state is cleared each frame, so no drag or pinch
		// survives the block.
		if (killInput)
		{
			resetTouches();
		}
		// The only yield; everything above runs within the StartCoroutine call.
		yield return null;
	}
}
