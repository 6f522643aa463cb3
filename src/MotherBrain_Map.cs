using System;
using System.Collections;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public partial class MotherBrain_Map : MonoBehaviour
{
	public bool onMapScreen;
	public Transform[] clouds;
	public pathDot[] pathDots;
	public LayerMask inputPlaneMask;
	public Camera cameraLens;
	public Transform cameraTransform;
	public Transform topLeftBoundary;
	public Transform bottomRightBoundary;
	public Transform playerTransform;
	public NavMeshAgent playerAgent;
	public Renderer fader;
	public bool fade;
	public Database DB;
	private GameObject tempGO;
	public TextMesh levelText;
	public Transform cornerMenuMaster;
	public Camera cornerCameraLens;
	public Transform zoneSlotPrefab;
	public TextMesh zoneNameField;
	public MeshRenderer zoneNameFieldMesh;
	private float cornerAnchor;
	public AudioSource mapMusic;
	private bool musicFadeOut;
	public Transform bottomLeftButtons;
	public Transform mapExitButton;
	public Transform optionsButton;
	public Camera optionsCamera;
	public Transform[] optionButtons;
	public Renderer[] optionCheckmarks;
	public TextMesh optionsText;
	public Transform[] optionSliders;
	public ControlMode controlMode;
	public bool encounter;
	private int currentDot;
	public Transform portraitFrame;
	public Renderer portraitRenderer;
	public Transform playerCircle;
	public Transform playerArrow;
	public Renderer playerCircleRenderer;
	public Renderer playerArrowRenderer;
	public Transform destinationX;
	public Renderer destinationXRend;
	public float randomEncounterTimer;
	public EffectScript encounterAnimation;
	public AudioClip encounterSound;
	private bool showZoneName;
	private bool showZoneGroup;
	private float fadeSpeed;
	private int zoomHeight;
	private Ray ray;
	private RaycastHit hit;
	public int TouchCount;
	public int previousFrameTouchCount;
	private Vector2 TouchPosition;
	private int initialZoomLevel;
	private int zoomLevel;
	private Quaternion cachedRotation;
	public bool zoomMode;
	public float initialDistance;
	private Vector2 initialCursorPosition;
	private Vector2 initialTouchPosition;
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
	/// Defaults only. Awake overwrites the timer and both zoom levels on the map screen.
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

	/// <summary>
	/// All setup is skipped off the map screen, so DB stays unset there. Update still calls
	/// faderAnimation, which does not use DB.
	/// </summary>
	public virtual void Awake()
	{
		if (onMapScreen)
		{
			randomEncounterTimer = UnityEngine.Random.Range(3f, 21f);
			// Reuses an existing database object, or creates one from Resources and gives it the
			// searched name so later lookups find it.
			if ((bool)GameObject.Find("**DATABASE"))
			{
				DB = (Database)GameObject.Find("**DATABASE").GetComponent(typeof(Database));
			}
			else
			{
				tempGO = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)Resources.Load("DATABASE"));
				tempGO.transform.name = "**DATABASE";
				DB = (Database)tempGO.GetComponent(typeof(Database));
			}
			if ((DB.music) && (Application.platform != RuntimePlatform.OSXEditor))
			{
				// Map volume is master × music × the per-track adjustment, and the fade-out in
				// Update removes that same amount per second. A full-volume track therefore
				// reaches silence in about one second.
				mapMusic.volume = (DB.masterVolume * DB.musicVolume) * DB.musicManager.musicTracks[7].volumeAdjust;
				mapMusic.Play();
			}
			showPage(0);
			updateMenu();
			loadPlayerModel();
			portraitFrame.position = cameraLens.ViewportToWorldPoint(new Vector3(0f, 1f, 200f));
			portraitRenderer.material.mainTexture = (UnityEngine.Texture)Resources.Load(DB.heads[DB.playerHead].portrait);
			bottomLeftButtons.position = cameraLens.ViewportToWorldPoint(new Vector3(0f, 0f, 200f));
			generateZones();
			// Only these two exact resolutions start zoomed out at height 1300. Every other screen
			// starts at level 0 and height 840.
			if ((Screen.width == 1024 && Screen.height == 768) || (Screen.width == 2048 && Screen.height == 1536))
			{
				zoomLevel = 1;
				initialZoomLevel = 1;
				int num2 = 1300;
				Vector3 vector2 = cameraTransform.position;
				vector2.y = (num2);
				cameraTransform.position = vector2;
				cornerCameraLens.orthographicSize = (3f);
			}
			else
			{
				zoomLevel = 0;
				initialZoomLevel = 0;
				int num3 = 840;
				Vector3 vector3 = cameraTransform.position;
				vector3.y = (num3);
				cameraTransform.position = vector3;
				cornerCameraLens.orthographicSize = (2.6f);
			}
			// The anchor is read after the corner camera's size is set, because that size changes
			// where the viewport corner lands in world space.
			cornerMenuMaster.position = cornerCameraLens.ViewportToWorldPoint(new Vector3(1f, 1f, 10f));
			cornerAnchor = cornerMenuMaster.position.x;
			// Starts the corner menu in its hidden spot, 2.8 left of the anchor at the corner
			// camera's top-right.
			float num4 = cornerMenuMaster.position.x - 2.8f;
			Vector3 vector4 = cornerMenuMaster.position;
			vector4.x = (num4);
			cornerMenuMaster.position = vector4;
			// The agent is switched off while the player is placed at the saved spot, because an
			// enabled NavMeshAgent keeps its own position and would override a direct transform
			// write.
			playerAgent.enabled = false;
			// returnLocation is a Vector2 whose x holds world x and whose y holds world z,
			// matching how startEncounter writes it.
			float num5 = DB.returnLocation.x;
			Vector3 vector5 = playerTransform.position;
			vector5.x = (num5);
			playerTransform.position = vector5;
			float num6 = DB.returnLocation.y;
			Vector3 vector6 = playerTransform.position;
			vector6.z = (num6);
			playerTransform.position = vector6;
			playerAgent.enabled = true;
			// Snaps the camera straight above the player at the current height. The call below
			// then clamps it to the map bounds before the first frame draws.
			cameraTransform.position = playerTransform.position + new Vector3(0f, zoomHeight, 0f);
			cameraAnimation();
			// Sets the destination to the current position so the freshly enabled agent stands
			// still instead of resuming an older path.
			playerAgent.SetDestination(playerTransform.position);
		}
	}

	public virtual void Start()
	{
		if (!onMapScreen)
		{
			return;
		}
		// Saving happens in Start, after Awake has restored the player position from
		// returnLocation.
		DB.requestSave();
		DB.calculateDerivedStats();
		// Back from a zone the player stands by its pin, which counts as the active one: it is
		// entered again only once the player has left its range and come back.
		foreach (MapPin pin in (MapPin[])FindObjectsOfType(typeof(MapPin)))
		{
			if (Vector3.Distance(playerTransform.position, pin.myTransform.position) < pin.activationDistance) activeZone = pin;
		}
	}

	public virtual void Update()
	{
		faderAnimation();
		if (controlMode == ControlMode.Map)
		{
			cameraAnimation();
			if (!encounter)
			{
				// playerInput runs synchronously up to its single yield, so starting it every
				// frame acts as a per-frame input handler.
				StartCoroutine(playerInput());
			}
			else
			{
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
			mapMusic.volume = mapMusic.volume - (Time.deltaTime * DB.masterVolume * DB.musicVolume * DB.musicManager.musicTracks[7].volumeAdjust);
		}
	}

	/// <summary>
	/// Blocks input for 0.1 s before switching inventoryPage to 1, so a touch in progress does not
	/// act on the new page.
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
			if ((pathDots[i].myRenderer.enabled) && (pathDots[i].myRenderer.material.color.a > 0f))
			{
				// Each dot loses 0.4 alpha per second, so a fresh dot disappears in 2.5 s and its
				// renderer is then switched off.
				float num = pathDots[i].myRenderer.material.color.a - Time.deltaTime * 0.4f;
				Color color = pathDots[i].myRenderer.material.color;
				float num2 = num;
				color.a = num2;
				Color color2 = color;
				pathDots[i].myRenderer.material.color = color2;
				if (pathDots[i].myRenderer.material.color.a <= 0f)
				{
					pathDots[i].myRenderer.enabled = false;
				}
			}
		}
		// Path dots form a ring buffer. Each time the player gets more than 7.3 units from the
		// newest dot, the next slot in the ring is reused at the player's feet, wrapping at the
		// array end.
		if (Vector3.Distance(playerTransform.position, pathDots[currentDot].myTransform.position) > 7.3f)
		{
			currentDot++;
			if (currentDot >= UnityScript.Lang.Extensions.get_length(pathDots))
			{
				currentDot = 0;
			}
			pathDots[currentDot].myTransform.position = playerTransform.position + new Vector3(0f, -2f, 0f);
			pathDots[currentDot].myRenderer.enabled = true;
			float num3 = 1f;
			Color color3 = pathDots[currentDot].myRenderer.material.color;
			float num4 = num3;
			color3.a = num4;
			Color color4 = color3;
			pathDots[currentDot].myRenderer.material.color = color4;
		}
	}

	public virtual void mapAnimation()
	{
		if (DB.difficulty == 0)
		{
			// The difficulty slider knob eases toward a fixed offset per setting in steps of
			// 0.3885: 0 at centre, −1 and −2 to the positive side, 1 and 2 to the negative side.
			float num = Mathf.Lerp(optionSliders[0].localPosition.x, 0f, 16 * Time.deltaTime);
			Vector3 localPosition = optionSliders[0].localPosition;
			localPosition.x = (num);
			optionSliders[0].localPosition = localPosition;
		}
		else if (DB.difficulty == -1)
		{
			float num2 = Mathf.Lerp(optionSliders[0].localPosition.x, 0.3885f, 16 * Time.deltaTime);
			Vector3 localPosition2 = optionSliders[0].localPosition;
			localPosition2.x = (num2);
			optionSliders[0].localPosition = localPosition2;
		}
		else if (DB.difficulty == -2)
		{
			float num3 = Mathf.Lerp(optionSliders[0].localPosition.x, 0.777f, 16 * Time.deltaTime);
			Vector3 localPosition3 = optionSliders[0].localPosition;
			localPosition3.x = (num3);
			optionSliders[0].localPosition = localPosition3;
		}
		else if (DB.difficulty == 1)
		{
			float num4 = Mathf.Lerp(optionSliders[0].localPosition.x, -0.3885f, 16 * Time.deltaTime);
			Vector3 localPosition4 = optionSliders[0].localPosition;
			localPosition4.x = (num4);
			optionSliders[0].localPosition = localPosition4;
		}
		else if (DB.difficulty == 2)
		{
			float num5 = Mathf.Lerp(optionSliders[0].localPosition.x, -0.777f, 16 * Time.deltaTime);
			Vector3 localPosition5 = optionSliders[0].localPosition;
			localPosition5.x = (num5);
			optionSliders[0].localPosition = localPosition5;
		}
		if (mapExitButton.localScale.x != 1)
		{
			float num6 = Mathf.Lerp(mapExitButton.localScale.x, (1), 5 * Time.deltaTime);
			Vector3 localScale = mapExitButton.localScale;
			localScale.x = (num6);
			mapExitButton.localScale = localScale;
			float num7 = mapExitButton.localScale.x;
			Vector3 localScale2 = mapExitButton.localScale;
			localScale2.y = (num7);
			mapExitButton.localScale = localScale2;
			float num8 = mapExitButton.localScale.x;
			Vector3 localScale3 = mapExitButton.localScale;
			localScale3.z = (num8);
			mapExitButton.localScale = localScale3;
		}
		if (optionsButton.localScale.x != 1)
		{
			float num9 = Mathf.Lerp(optionsButton.localScale.x, (1), 5 * Time.deltaTime);
			Vector3 localScale4 = optionsButton.localScale;
			localScale4.x = (num9);
			optionsButton.localScale = localScale4;
			float num10 = optionsButton.localScale.x;
			Vector3 localScale5 = optionsButton.localScale;
			localScale5.y = (num10);
			optionsButton.localScale = localScale5;
			float num11 = optionsButton.localScale.x;
			Vector3 localScale6 = optionsButton.localScale;
			localScale6.z = (num11);
			optionsButton.localScale = localScale6;
		}
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(clouds); i++)
		{
			float num12 = clouds[i].position.x - Time.deltaTime * 5f;
			Vector3 position = clouds[i].position;
			position.x = (num12);
			clouds[i].position = position;
			// Clouds drift at 5 units per second and jump back 6 local units once past 2.8, giving
			// an endless scroll.
			if (clouds[i].localPosition.x > 2.8f)
			{
				float num13 = clouds[i].localPosition.x - 6f;
				Vector3 localPosition6 = clouds[i].localPosition;
				localPosition6.x = (num13);
				clouds[i].localPosition = localPosition6;
			}
		}
		// The portrait darkens by 2 per second down to a floor of 0.25, with green and blue copied
		// from red so it stays grey. Once exactly 0.25, this block stops running.
		if (portraitRenderer.material.color.r != 0.25f)
		{
			float num14 = portraitRenderer.material.color.r - Time.deltaTime * 2f;
			Color color = portraitRenderer.material.color;
			float num15 = num14;
			color.r = num15;
			Color color2 = color;
			portraitRenderer.material.color = color2;
			if (!(portraitRenderer.material.color.r >= 0.25f))
			{
				float num16 = 0.25f;
				Color color3 = portraitRenderer.material.color;
				float num17 = num16;
				color3.r = num17;
				Color color4 = color3;
				portraitRenderer.material.color = color4;
			}
			float num18 = portraitRenderer.material.color.r;
			Color color5 = portraitRenderer.material.color;
			float num19 = num18;
			color5.g = num19;
			Color color6 = color5;
			portraitRenderer.material.color = color6;
			float num20 = portraitRenderer.material.color.r;
			Color color7 = portraitRenderer.material.color;
			float num21 = num20;
			color7.b = num21;
			Color color8 = color7;
			portraitRenderer.material.color = color8;
		}
		playerCircle.position = playerTransform.position + new Vector3(0f, 1.5f, 0f);
		if (!encounter)
		{
			// The distance check uses 1 as the boundary, and the renderer state is part of each
			// test, so each swap fires once. The icon is popped to a larger scale and the blocks
			// below shrink it back.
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
		// Arrow, circle and marker scales only ease downward. A pop to a larger size settles back
		// to the resting size, and a smaller value is never grown.
		if (playerArrow.localScale.x > 11.71787f)
		{
			float num22 = Mathf.Lerp(playerArrow.localScale.x, 11.71787f, Time.deltaTime * 15f);
			Vector3 localScale7 = playerArrow.localScale;
			localScale7.x = (num22);
			playerArrow.localScale = localScale7;
			float num23 = playerArrow.localScale.x;
			Vector3 localScale8 = playerArrow.localScale;
			localScale8.y = (num23);
			playerArrow.localScale = localScale8;
			float num24 = playerArrow.localScale.x;
			Vector3 localScale9 = playerArrow.localScale;
			localScale9.z = (num24);
			playerArrow.localScale = localScale9;
		}
		if (playerCircle.localScale.x > 80)
		{
			float num25 = Mathf.Lerp(playerCircle.localScale.x, 80, Time.deltaTime * 15f);
			Vector3 localScale10 = playerCircle.localScale;
			localScale10.x = (num25);
			playerCircle.localScale = localScale10;
			float num26 = playerCircle.localScale.x;
			Vector3 localScale11 = playerCircle.localScale;
			localScale11.y = (num26);
			playerCircle.localScale = localScale11;
			float num27 = playerCircle.localScale.x;
			Vector3 localScale12 = playerCircle.localScale;
			localScale12.z = (num27);
			playerCircle.localScale = localScale12;
		}
		if (destinationX.localScale.x > 80)
		{
			float num28 = Mathf.Lerp(destinationX.localScale.x, 80, Time.deltaTime * 15f);
			Vector3 localScale13 = destinationX.localScale;
			localScale13.x = (num28);
			destinationX.localScale = localScale13;
			float num29 = destinationX.localScale.x;
			Vector3 localScale14 = destinationX.localScale;
			localScale14.y = (num29);
			destinationX.localScale = localScale14;
			float num30 = destinationX.localScale.x;
			Vector3 localScale15 = destinationX.localScale;
			localScale15.z = (num30);
			destinationX.localScale = localScale15;
		}
		if ((playerAgent.remainingDistance <= 15) && destinationXRend.enabled)
		{
			float num31 = destinationXRend.material.color.a - Time.deltaTime * 1.5f;
			Color color9 = destinationXRend.material.color;
			float num32 = num31;
			color9.a = num32;
			Color color10 = color9;
			destinationXRend.material.color = color10;
		}
		if (showCornerMenu)
		{
			if (cornerMenuMaster.position.x != cornerAnchor)
			{
				float num33 = Mathf.Lerp(cornerMenuMaster.position.x, cornerAnchor, 16 * Time.deltaTime);
				Vector3 position2 = cornerMenuMaster.position;
				position2.x = (num33);
				cornerMenuMaster.position = position2;
			}
		}
		// Hidden, the corner menu rests 2.8 units left of its anchor, the same offset Awake starts
		// it at.
		if (!showCornerMenu && (cornerMenuMaster.position.x != cornerAnchor - 2.8f))
		{
			float num34 = Mathf.Lerp(cornerMenuMaster.position.x, cornerAnchor - 2.8f, 16 * Time.deltaTime);
			Vector3 position3 = cornerMenuMaster.position;
			position3.x = (num34);
			cornerMenuMaster.position = position3;
		}
		if ((zoneGroup.localPosition.y != 0) && (showZoneGroup))
		{
			float num35 = Mathf.Lerp(zoneGroup.localPosition.y, 0f, 15 * Time.deltaTime);
			Vector3 localPosition7 = zoneGroup.localPosition;
			localPosition7.y = (num35);
			zoneGroup.localPosition = localPosition7;
		}
		if (showZoneName && (areaNameDisplayTran.localScale.x != 0.05674569f))
		{
			float num36 = Mathf.Lerp(areaNameDisplayTran.localScale.x, 0.05674569f, 20f * Time.deltaTime);
			Vector3 localScale16 = areaNameDisplayTran.localScale;
			localScale16.x = (num36);
			areaNameDisplayTran.localScale = localScale16;
			float num37 = areaNameDisplayTran.localScale.x;
			Vector3 localScale17 = areaNameDisplayTran.localScale;
			localScale17.y = (num37);
			areaNameDisplayTran.localScale = localScale17;
			float num38 = areaNameDisplayTran.localScale.x;
			Vector3 localScale18 = areaNameDisplayTran.localScale;
			localScale18.z = (num38);
			areaNameDisplayTran.localScale = localScale18;
		}
	}

	/// <summary>
	/// With fade off, the overlay loses fadeSpeed alpha per second and is disabled at zero. With
	/// fade on, it is re-enabled and rises to 1. Off-map scenes use speed 3 instead of 1.
	/// </summary>
	public virtual void faderAnimation()
	{
		if ((bool)fader)
		{
			if (!onMapScreen)
			{
				fadeSpeed = 3f;
			}
			if (!fade)
			{
				if (!(fader.material.color.a <= 0))
				{
					float num2 = fader.material.color.a - (Time.deltaTime * fadeSpeed);
					Color color = fader.material.color;
					float num3 = num2;
					color.a = num3;
					Color color2 = color;
					fader.material.color = color2;
					if (fader.material.color.a <= 0)
					{
						int num4 = 0;
						Color color3 = fader.material.color;
						float num5 = num4;
						color3.a = num5;
						Color color4 = color3;
						fader.material.color = color4;
						fader.enabled = false;
					}
					// Leaving here while fading out keeps this frame from also reaching the
					// fade-in branch.
					return;
				}
			}
			if (fade)
			{
				if (!(fader.material.color.a >= 1))
				{
					if (!fader.enabled)
					{
						fader.enabled = true;
					}
					float num6 = fader.material.color.a + (Time.deltaTime * fadeSpeed);
					Color color5 = fader.material.color;
					float num7 = num6;
					color5.a = num7;
					Color color6 = color5;
					fader.material.color = color6;
					if (!(fader.material.color.a <= 1f))
					{
						float num8 = 1f;
						Color color7 = fader.material.color;
						float num9 = num8;
						color7.a = num9;
						Color color8 = color7;
						fader.material.color = color8;
					}
				}
			}
		}
	}

	public virtual void cameraAnimation()
	{
		// Only the width is checked here, while Awake checks full 1024×768 or 2048×1536, so those
		// two tests can pick different height tables.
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
		// Eases toward the point above the player at 7 × deltaTime per frame. The clamp runs after
		// the ease, so the bounds hold even while the camera is catching up.
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, playerTransform.position + new Vector3(0f, zoomHeight, 0f), 7f * Time.deltaTime);
		// Finds the world point under the viewport's top-left corner at a depth equal to the
		// camera height. If that corner pokes past the top-left boundary, the camera is shifted
		// back by the overshoot. For example, a corner 5 units left of the boundary moves the
		// camera 5 units right.
		Vector3 vector = cameraLens.ViewportToWorldPoint(new Vector3(0, 1, cameraTransform.position.y));
		if (vector.x < topLeftBoundary.position.x)
		{
			float num3 = cameraTransform.position.x + (topLeftBoundary.position.x - vector.x);
			Vector3 position = cameraTransform.position;
			position.x = (num3);
			cameraTransform.position = position;
		}
		if (vector.z > topLeftBoundary.position.z)
		{
			float num4 = cameraTransform.position.z - (vector.z - topLeftBoundary.position.z);
			Vector3 position2 = cameraTransform.position;
			position2.z = (num4);
			cameraTransform.position = position2;
		}
		// Repeats the clamp for the bottom-right corner. If the view is wider than the bounds, the
		// later x shift wins, so the right edge takes priority.
		vector = cameraLens.ViewportToWorldPoint(new Vector3(1, 0, cameraTransform.position.y));
		if (vector.x > bottomRightBoundary.position.x)
		{
			float num5 = cameraTransform.position.x - (vector.x - bottomRightBoundary.position.x);
			Vector3 position3 = cameraTransform.position;
			position3.x = (num5);
			cameraTransform.position = position3;
		}
		// vector.z is below the boundary here, so subtracting the negative difference raises the
		// camera's z by the overshoot.
		if (vector.z < bottomRightBoundary.position.z)
		{
			float num6 = cameraTransform.position.z - (vector.z - bottomRightBoundary.position.z);
			Vector3 position4 = cameraTransform.position;
			position4.z = (num6);
			cameraTransform.position = position4;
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
		if (!Physics.Raycast(tapRay, out hit, Mathf.Infinity, mainMenuMask) || (hit.transform != optionsButton && hit.transform != portraitFrame))
		{
			return false;
		}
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
			portraitRenderer.material.color = Color.white;
		}
		PlaySound(menuSound, 1, 1);
		fade = true;
		fadeSpeed = 2;
		controlMode = ControlMode.Transition;
		yield return new WaitForSeconds(0.5f);
		cameraLens.enabled = false;
		cornerCameraLens.enabled = false;
		optionsCamera.enabled = options;
		equipMenuCamera.enabled = !options;
		equipMenuCamera2.enabled = !options;
		playerPreviewCamera.enabled = !options;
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
			// While time is frozen, touch state is cleared and the frame is ignored, so a touch
			// held through a pause does not resume as a drag.
			if (Time.timeScale == 0f)
			{
				scrollMode = false;
				previousFrameTouchCount = 0;
				TouchCount = 0;
				yield break;
			}
			// A second finger starts a pinch only if no drag is already active. The start distance
			// and start level are recorded once, and every later pinch frame compares against
			// them.
			if ((TouchCount > 1 && !zoomMode && !scrollMode))
			{
				resetTouches();
				zoomMode = true;
				UnityEngine.Touch touch = Input.touches[0];
				UnityEngine.Touch touch2 = Input.touches[1];
				initialDistance = Vector2.Distance(touch.position, touch2.position);
				initialCursorPosition = touch.position;
				initialTouchPosition = touch2.position;
				initialZoomLevel = zoomLevel;
				zoomMode = true;
			}
			if (zoomMode)
			{
				UnityEngine.Touch touch3 = Input.touches[0];
				UnityEngine.Touch touch4 = Input.touches[1];
				float magnitude = (touch3.position - touch4.position).magnitude;
				// The pinch change is clamped to ±300 px. Above 200 steps the level up once from
				// where the pinch began; inside ±100 it returns to the start level; below −200 it
				// steps down. Between 100 and 200 in either direction the level stays as it was.
				// For example, fingers spreading 250 px from the start set initialZoomLevel + 1.
				float num2 = Mathf.Clamp(magnitude - initialDistance, -300f, 300f);
				if (num2 > 200f)
				{
					zoomLevel = initialZoomLevel + 1;
				}
				else if ((num2 > -100f) && (num2 < 100f))
				{
					zoomLevel = initialZoomLevel;
				}
				else if (num2 < -200f)
				{
					zoomLevel = initialZoomLevel - 1;
				}
				// zoomLevel always stays in −1..1, the only values cameraAnimation maps to a
				// height.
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
				UnityEngine.Touch touch5 = Input.GetTouch(0);
				TouchPosition = new Vector2(touch5.position.x, touch5.position.y);
				// The first frame of a single touch both starts drag mode and sends the player to
				// the tapped ground point. After that, every frame while dragging retargets the
				// player under the finger.
				if (TouchCount > 0 && !zoomMode && !scrollMode && !killInput)
				{
					scrollMode = true;
					initialDistance = Vector2.Distance(touch5.position, Vector2.zero);
					initialCursorPosition = touch5.position;
					initialTouchPosition = TouchPosition;
					initialZoomLevel = zoomLevel;
					ray = cameraLens.ScreenPointToRay(new Vector3(touch5.position.x, touch5.position.y, 0));
					if (!screenButton(ray) && (Physics.Raycast(ray, out hit, Mathf.Infinity, inputPlaneMask)) && (true))
					{
						playerAgent.SetDestination(hit.point);
						destinationX.position = new Vector3(hit.point.x, 30f, hit.point.z);
						destinationX.localScale = new Vector3(80, 80, 80);
						// Alpha starts at 1.5, above opaque. With the fade below at 1.5 per
						// second, the marker therefore stays fully visible for about 0.33 s after
						// the player comes within 15 units.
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
				if (((TouchCount > 1 && !zoomMode) && scrollMode) && !killInput)
				{
					resetTouches();
				}
			}
			else if (scrollMode)
			{
				UnityEngine.Touch touch6 = Input.touches[0];
				float magnitude2 = (touch6.position - initialCursorPosition).magnitude;
				ray = cameraLens.ScreenPointToRay(new Vector3(touch6.position.x, touch6.position.y, 0));
				// A drag only moves the agent and the marker. The marker's scale, alpha and sound
				// are set only on the initial tap.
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
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				reload();
			}
			if (DB.device == 1)
			{
				if (Input.GetMouseButtonDown(0))
				{
					// A mouse click counts only when it lands right of the corner menu's edge or
					// when that menu is hidden. If a pinch was in progress, the click just clears
					// touch state.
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
		previousFrameTouchCount = TouchCount;
		// While killInput is set, touch state is cleared every frame, so no drag or pinch can
		// carry over once input is released.
		if (killInput)
		{
			resetTouches();
		}
		yield return null;
	}
}
