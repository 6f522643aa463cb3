/*
 * Holds the scene references and runtime state for the player's on-foot play: cameras, HUD and
 * reticles, player and animation components, audio, skill slot indices, dialog typing timers and
 * pickup queues. The methods shown do four jobs. goFriendly drops any attack, special or camera
 * override the player is in, returns the player to idle and resets the time scale. PlaySound
 * rotates through a pool of audio sources so that short clips can overlap. PlayExclusiveSound
 * plays on one dedicated source, and startMusic loads the active track by name. Every volume is
 * multiplied by the Database master volume and by the matching category volume.
 */
using UnityEngine;
using System;

[System.Serializable]
public partial class MotherBrain_Ground : MonoBehaviour {
	public string testEnvironment = "testDungeon";
	
	public AnimationClip[] playerAnimations;

	//fader components
	public Renderer fader;
	/// <summary>
	/// Public flag read and written from the Inspector or by other components; nothing shown here
	/// reads it.
	/// </summary>
	public bool fade;
	
	public Animation cameraShaker;

	//camera components
	public Camera cameraLens;
	public Camera cameraLensOverlay;
		
	//mask used when mode = 1 to interact with the floor plane
	public LayerMask inputPlaneMask;
	public LayerMask inputTargetMask; //mask used to interact with targets
	public LayerMask inputHUDMask; //mask used to interact with the HUD.


	public float playerSpeed = 1.0f;
		

	//player effects and sounds
	public EffectCollection[] playerPowerEffects;
	public SoundMachine[] playerPowerSounds;


	public NavMeshAgent playerAgent;
	//player components
	public Transform playerTransform;
	public Animation playerAnimation;

	public CapsuleCollider playerCollider;

	public Renderer[] playerRenderer;
	public Renderer[] cloneRenderer;

	//socket components for parenting effects to the world
	public Transform playerHandR;
	public Transform playerHandL;
	public Transform playerChest;
	public Transform playerHead;
	public Transform playerQuiver;

	public Transform cameraTransform;


	public Transform myShadow;
	public Renderer myShadowRenderer;



	public Target playerTarget;
	
	public Transform rotationHelper;
	public Transform rotationHelper_Absolute;
	
	public AuraApplication[] auras;
	
	public EffectScript[] hitEffects;
	/// <summary>
	/// Cursor into hitEffects, starting at the first entry.
	/// </summary>
	private int nextHitEffect = 0;
	
	/// <summary>
	/// Pool used by PlaySound, which indexes it with no length check, so it must hold at least one
	/// AudioSource.
	/// </summary>
	public AudioSource[] speakers;
	/// <summary>
	/// Round-robin cursor for PlaySound, which wraps it to 0 after the last speaker; with 4
	/// speakers successive calls use 0, 1, 2, 3, 0.
	/// </summary>
	private int nextSpeaker = 0;
	public AudioClip[] globalAudioClips;

	//the HUD targeting silhoutte.
	public Transform movementReticle;
	public Animation movementReticleAnim;
	public Renderer movementReticleRend;
	public Renderer movementReticleRend2;
	public bool reticleFade;
	private AnimationState movementReticleStartState;

	
	public Transform attackReticle;
	public Animation attackReticleAnim;
	public Renderer attackReticleRend;
	public Renderer attackReticleRend2;
	private AnimationState attackReticleStartState;
	

	
	public Transform simpleReticle;
	public Animation simpleReticleAnim;
	public Renderer simpleReticleRend;
	public Renderer simpleReticleRend2;
	public Vector3 simpleReticleTarget;
	public Texture2D simpleTexture1;
	public Texture2D simpleTexture2;
	
	
	public Transform arrowReticle;
	public Renderer arrowReticleRend;
	public Renderer arrowReticleRend2;
	
	//visible potency
	public Transform potionTransform;
	public Renderer potionRenderer;

	//reflect effect for fighting jin herder
	public EffectScript reflectEffect;
	
	public SoundMachine[] enemySpecialSoundCollection;
	/// <summary>
	/// Public cursor into enemySpecialSoundCollection, starting at the first machine.
	/// </summary>
	public int nextEnemySoundMachine = 0;
	//hud stuff
	public Database DB;
	private GameObject tempGO;
	public Camera HUDCamera;
	public Transform HUDTop;
	public Transform HUDTopRight;
	public Transform HUDBottom;
	public Animation HUDAnimationNode;
	public Transform[] HUDButtons;
	private float actionBarAnchor;

	//target and pickup lists
	public Target[] targetArray;
	public Pickup[] droppedItemArray;
	public int availableDrop = 0;
	
	//fear effect while running is glowing aura
	public Transform glowingAura;
	public ParticleSystem glowingAuraParticle;
	public Renderer glowingAuraRenderer;
	
	//aura of disease is slowing aura
	public Transform auraOfDisease;
	public ParticleSystem auraOfDiseaseParticle;


	//stealthing
	public bool stealth;
	public bool stealthVisual;
	
	
	/// <summary>
	/// Allocated with exactly 41 slots; entries stay null until assigned, so code walking the array
	/// must tolerate nulls.
	/// </summary>
	public AnimationState[] slowMoImmuneAnimations = new AnimationState[41];

	//level thing
	private float defaultAgentSpeed = 5.0f;
	
	//music
	public AudioSource musicTrack;
	public bool musicFade;

	//healthbar
	private float healthBarAnchor;
	
	//speechBalloon stuff: portrait is on top if talking to escort or enemy. bottom balloon shows for friendly characters.
	public Transform speechBalloonTop;
	public Transform speechBalloonBottom;
	Vector3 speechBalloonTopAnchor;
	Vector3 speechBalloonBottomAnchor;
		
	//cave stuff
	public RandomDungeonDriver randomDungeon;
	//arena stuff
	public ArenaManager arenaManager;
		
	
	private Pickup[] pickupArray;  //used to disable/enable pickups when using critters to open exits on lvl 1-2.
	public ExitVolume[] exitArray; //used to disable/enable pickups when using critters to open exits on lvl 1-2.
	
	
	//visuals for silent assassin; don't use close to exit
	public EffectScript silentAssassinEffect1;
	public EffectScript silentAssassinEffect2;
	public SoundMachine silentAssassinSounds;
	
	//loading indicator
	public LoadingIndicator loadingIndicator;
	public bool exitVolumesDisabled = true;
	private bool environmentDoneLoading = false;
	
	//camera bounds
	private CameraBound[] cameraBounds;
	
	public bool autoPilot = false;
	private float exitVolumeCountdown = 0.5f;
	public bool merchantActive = false;
	public float slideImmunity = 0;
	/// <summary>
	/// Starts at normal speed, the same 1.0 that goFriendly passes to setTimeScale.
	/// </summary>
	public float newTimeScale = 1.0f;
	private float countdown = 0.1f;
	


	private Ray ray;
	private RaycastHit hit;
	private int TouchCount;
	private int previousFrameTouchCount;
	private Vector2 TouchPosition;
	private Target tempTarget;
	private Target newTarget;
		
	private Quaternion cachedRotation;
	public float doubleTapTimer;
	private float doubleTapThreshold = 0.25f;
	public bool arrowReticleFade = true;
	private Transform tempTransform;
	private bool touchStartedOnGround = false;
	/// <summary>
	/// Starts at -1, the value goFriendly writes to currentAttack and currentSpecial to mean none
	/// is active.
	/// </summary>
	private int queuedAbility = -1;
	private bool lockTargetSwitching = false;
	public TextMesh[] levelUpStatFields;
	public Renderer[] levelUpStatFieldRends;
	public Material whiteTextMat;
	public Material blueTextMat;
	public ComboObject[] minuses;
	public ComboObject[] pluses;
	public int[] tempStats;
	public TextMesh statInfo;
	public string[] statStrings;
	public TextMesh levelConfirmText;
	public Renderer levelConfirmGlow;
	public Transform levelConfirmTran;
	private int levelUpPointsSpent;
	private bool levelUpInputLock = false;

	public LayerMask levelUpMask;
	public bool silentAssassin;
	private int teleportCharges;
	private bool unhideNextFrame;
	
	public bool teleporting;
	
	public lookAtType lookAt;
	
	public CharacterState playerState = CharacterState.idle;
	/// <summary>
	/// goFriendly zeroes this along with the attack index, so leaving combat never resumes a
	/// half-finished swing.
	/// </summary>
	public float swingTimer;
	/// <summary>
	/// -1 means no attack; goFriendly checks for -1 before indexing playerAttacks, so any other
	/// value must be a valid index into that array.
	/// </summary>
	public int currentAttack = -1;
	/// <summary>
	/// Reset to 0 together with currentAttack in goFriendly, so a new attack always starts from its
	/// first state.
	/// </summary>
	public int currentAttackState = 0;
	
	/// <summary>
	/// Cleared by goFriendly, so returning to idle always gives movement back to the player.
	/// </summary>
	public bool movementLocked = false;
	public bool skillsLocked = false;
	
	
	public LayerMask projectileLayerMask;
	public LayerMask enemyProjectileLayerMask;
	public LayerMask enemyLOSvsTargetsLayerMask;
	public LayerMask enemyLOSLayerMask;
	public LayerMask LOSLayerMask;
	
	public Target projectileVictim;
	public bool hasLOS = false;
	private float LOSTimer = 0.25f;

	private float flightSpeed = 2.0f;
	
	/// <summary>
	/// Starts at -2, which is distinct from the -1 that the attack, special and slot fields use as
	/// their start value.
	/// </summary>
	public int litDialogChoice = -2;
	public bool crazyMode = false;
	
	public RasmusEvent rasmusEvent;
		
	private bool lockRotation;
	private float randomRoll;
	
	
	/// <summary>
	/// Emptied by goFriendly so that no attack animation is still recorded once the player is idle.
	/// </summary>
	private string activeAttackAnimation = string.Empty;
	//for excluding targets from AOE
	private Target[] chainList = new Target[5];
	
	//targeting silhouette
	private Target autoAttackProjectileTarget;
	//for auto-attacking enemies
	private float lookSpeed = 7.0f;
	
	private bool showNoArrowOrWeapon = false;	
	public bool showArrow = false;
	public bool showMainhand = true;
	public bool showOffhand = true;
	public bool showActionBar = true;
	public bool showTopSpeech = true;
	public bool showBottomSpeech = true;
	
	public Transform topSpeechPortrait;
	public Renderer topSpeechPortraitRend;
	public Transform bottomSpeechPortrait;
	public Renderer bottomSpeechPortraitRend;
	
	public Transform[] thoughtBubble;
	public Renderer[] thoughtBubbleRend;
	
	public Transform[] topSpeechArrow;
	public Renderer topSpeechArrowRend;
	public Transform topSpeechArrowTarget;
	public Transform[] bottomSpeechArrow;
	public Renderer bottomSpeechArrowRend;
	public Transform bottomSpeechArrowTarget;
	
	public Transform levelUpUI;
	public Renderer levelUpFader;
	public Transform levelUpButton;
	
	
	

	public Transform escapeButton;
	public Renderer escapeTextRenderer;
	
	public Transform XPbar;

	
	public Transform healthBar;
	public Transform healthBarYellow;
	public Transform pinkBar;
	public Transform healthBarPink;
	
	//Disable Icons
	public Transform[] greyBorders;
	public Transform[] redBorders;
	public Transform[] normalIcons;
	public Transform[] redIcons;
	
	public Renderer[] borderGlow;
	public Transform[] iconShade;
	
	public Transform actionBarRightSide;
	
	
	//Animation Stuff
	public string[] buttonAnimationNames;
	
	
	//Misc
	public TextMesh potionDisplay;
	public Renderer potionDisplayRend;
	
	public bool levelingUp = false;
	
	private float baseBubbleSize = 1.0f;
	private bool shrinkTopSpeech = false;
	private float yellowLocked = 0;
	private float flashHealthBar = 0;
	private float flashingInterval = 0.03f;

	public TextMesh levelUpText;
	private Target currentFriendlyTarget;
	private float escapeTextCountdown = 4.0f; //from set timescale to zero

	private bool cameraSnap = true;
	
	public bool fastTracking = false;
	public bool chestTracking = false;
	
	public bool forceCameraCenter;
	public bool forceCameraCenterOnTarget;
	public bool forceCameraCenterOnPoint;
	public Vector3 forcedCameraPoint;
	
	public Transform dialogCamPosition;
	public Transform cinematicCamera;
	
	public bool allowHeight = false;
		
	private string spellChargeAnim;
	private string spellDischargeAnim;
	private string idleAnim;
	private string idle2CombatAnim;
	private string castAnim;
	private string runAnim;
	private string runCombatAnim;
	private string idleCombatAnim;
	private string runBackwardsAnim;
	private string thrustAnim;
	private string spinAttackAnim;
	private string blockAnim;
	private string shoutAnim;
	private string shieldRushAnim;
	private string whirlwindAnim;
	private string pounceAnim;
	private string drinkAnim;
	private AnimationState blockState;
	private string additiveBlockAnim;
	private AnimationState idleState;
	private AnimationState runState;
	private AnimationState runCombatState;
	private AnimationState runBackwardsState;
	private AnimationState idle2CombatState;
	private string powerAttackAnim;
	private string riposteStanceAnim;
	private string ping1Anim;
	private string ping2Anim;
	public string dodgeAnim;
	private AnimationState dodgeState;
	private int whichCopySlot;
	private SoundMachine staffSoundMachine;
	private EffectScript staffHit;
	private EffectScript staffCharge;
	private Color cloneColor;
	public Transform cloneTransform;
	public Material cloneMaterial;
	
	public int attackCount;
	
	private string throwAnim;
	private string blowdartAnim;
	private AnimationState bowAttackState;
	public string deathAnim;
	
	private float levelUpCheatTimer = 1.0f;

	public DamageNumber[] damageNumbers;
	public int nextAvailableDamageNumber = 0;
	public AttackCopy[] playerAttacks;
	
	private bool cancelTwinDisciplines = false;
	
	public bool playerInvincible;
	public float defendBubble;
	public float mageBubble;
	
	private float plaguePulse = 1.0f;
	
	public float colorSpeed = 3.0f;
	public bool colorAnimationActive = false;
	
	public bool blackCharacter = false;
	
	public bool shadowstepping;
	public bool invisiblePlayer;
	
	public Material stealthShader;
	
	public Material[] playerMaterials;
	
	public Color baseColor = new Color(0.25f, 0.25f, 0.25f);
		
	public Renderer actionBarRenderer;
	public ActionBarState actionBarState = ActionBarState.combat;
	public FriendlyFunction[] friendlyFunctions;
		
	public int[] dialogFunctions; 
	
	public Renderer[] friendlyIcons;
	public Renderer[] friendlyIconsRed;
	
	public HealthBar[] healthBars;
	public Animation healthBarAnimation;
	
	public HealthBar[] healthBarsGreen;
	public Animation healthBarAnimationGreen;
	
	private int nextPalmsHit = 2;	
	
	private bool stealthOK;
	public Target[] myPet;
	
	private Vector3 storedPoint;
	
	private float specialTimer;
	/// <summary>
	/// -1 means no special skill is running; goFriendly restores -1 and zeroes specialTimer at the
	/// same time.
	/// </summary>
	private int currentSpecial = -1;
	private int currentSpecialState;
	
	//location targeted special skills
	private bool startedSpecialWithTarget;
	private Vector3 specialStartingPosition;
	
	
	//shadow windwalk
	private Target windwalkVictim;
	/// <summary>
	/// goFriendly zeroes this and clears windwalkVictim, so a cancelled windwalk does not carry
	/// strikes over.
	/// </summary>
	private int totalWindwalkStrikes;
	private int randomWindwalkSide;
	
	//shuriken barrage
	private Target[] shurikenTarget = new Target[4];

	
	//blade rush
	private Vector3 bladeRushTarget;
	
	//imbueEffects
	private EffectScript imbueEffectMH;
	private EffectScript imbueEffectOH;
	private int nextFrogEffect = 2;
	
	public int currentImbueHitEffect = 5;

	//drain life
	private int drainLifeToggle;
	private Vector3 drainLifeData;
	
	
	//harvest
	private int harvestToggle;
	private Vector3 harvestData;
	
	
	//soul mass
	public Target[] soulMassTargets;
	public Vector3[] soulMassPositions;
	public bool didDamageWithASpecial = false;
	
	
	//Animation Events
	private bool pounceMode;
	private Vector3 pounceVector;
	
	public bool colorLock = false;
	
	//special framebroke test stuff
	public bool dimEnvironment;
	private Renderer environmentRenderer;
	private Renderer environmentRenderer2;
	private Renderer propsRenderer;
	private Renderer propsRenderer2;
	private Renderer foliageRenderer2;
	
	private Renderer environmentRenderer3;
	private Renderer propsRenderer3;
	private Renderer foliageRenderer;
	private bool triedToFindFoliage = false;
	private bool triedToFind2ndSet = false;
	
	//auto-attack projectile
	public Projectile autoAttackProjectile;
	//New LevelLoader experiment
	public bool transitioning = true;
	public ExitVolume exitToJumpTo;
	public string levelToLoad = string.Empty;

	//skillboundexitchecks
	private float doomICD = 0;

	/// <summary>
	/// Separate from the speakers pool; PlayExclusiveSound reassigns its clip each call, so only
	/// one exclusive sound is heard at a time.
	/// </summary>
	public AudioSource exclusiveSoundPlayer;

	//SPECIAL POWER DATA
	private int blizzardSlot = -1;
	/// <summary>
	/// The skill slot fields from here on start at -1 until a slot is assigned.
	/// </summary>
	private int tornadoSlot = -1;
	public Vector3[] blizzardData;
	public Vector3[] blizzardVector;
	public bool[] blizzardConnect;	
	public Vector3[] tornadoData;
	public Vector3[] tornadoVector;
	public bool[] tornadoConnect;	
	
	//pyro
	private int incendiarySlot = -1;
	private int glacialSpikeSlot = -1;
	private int vileBoltSlot = -1;
	
	//nature
	private int victorySlot = -1;
	private int aimedShotSlot = -1;
	private int barrageSlot = -1;
	private int apolloSlot = -1;
	private float victoryPulse = 0;
	private bool victoryActive = false;

	//engineering
	private int bearTrapSlot = -1;
	private int envenomSlot = -1;
	private int kiShotSlot = -1;
	
	
	//cheating
	private int stealthSlot = -1;
	private int tranqSlot = -1;
	private int nextTranqEffect = 1;
	
	private int poisonedKnifeSlot = -1;
	private int paralyticKnifeSlot = -1;
	private int smokeSlot = -1;
	
	private int nextIncendiaryZone = 0;
	public Vector3[] incendiaryData;
	public AudioSource burnLoop;
	
	
	public Target[] barrageVictims;
	
	private int nextBeartrap = 0;
	public Vector3[] bearTrapData;
	
	private Target projectileTarget;
	
	
	private int nextCaltrop = 1;
	
	//snake oil
	private int nextSmokeBomb = 0;
	//blade master
	
	private int caltropSlot = -1;
	private int shurikenSlot = -1;
	private int bladeRushSlot = -1;
	private int manaStrikeSlot = -1;
	public int flameWeaponSlot = -1;
	public int arcticWeaponSlot = -1;
	public int thunderingWeaponSlot = -1;
	private int aegisSlot = -1;
	//necromancer
	
	private int drainLifeSlot = -1;
	private int calamitySlot = -1;
	public int hexSlot = -1;
	public Vector2[] caltropData;
	
	//thief
	public int wanderingSlot = -1;
	private int harvestSlot = -1;
	private int soulMassSlot = -1;
	private bool bloodSoulMass;
	private int thieverySlot = -1;
	
	public EffectScript[] globalHealEffects;
	
	//message system
	private float messageScale = 0.9f;
	public TextMessage[] textMessages;	
	
	
	//cannonball navigation
	public Vector3 slideVector;
	
	public bool movementCommandInProgress;
	
	//DIALOG STUFF
	//top dialog
	public TextMesh dialogTextTop;
	public TextMesh dialogDummyTextTop;
	public MeshRenderer dialogDummyMeshTop;
	
	//bottom dialog
	public TextMesh dialogTextBottom;
	public TextMesh dialogDummyTextBottom;
	public MeshRenderer dialogDummyMeshBottom;
	
	//top dialog typing
	private float internalTimerTop = 0;
	private int currentCharTop = 0;
	private string targetStringTop = string.Empty;
	
	//bottom dialog typing
	private float internalTimerBottom = 0;
	private int currentCharBottom = 0;
	private string targetStringBottom = string.Empty;
	
	//typing timers
	private float characterDelay = 0.015f;
	private float openTimer = 0.8f;

	//merchant stuff
	public MotherBrain_Merchants merchantUI;

	/// <summary>
	/// Fixed width in local text units for the top speech balloon's text.
	/// </summary>
	private float topSpeechTextBounds = 11.12f;
	private bool showThoughtBubbles;
	
	//pickup handler  //pickup object fills once.  fill all 3 at once.
	private Target queuedForceDialog;
	public int[] itemQueue;  //5 slots to handle the item icon anim
	private int keyQueue = -1; //4 slots to handle the key anim
	private int goldQueue = 0;  //8 slots (8 * increment) to handle the coin
	private int xpQueue = 0; //8 slots fill the xp bar
	private float pickupPulse = 0.2f;
	
	
	//inventory camera and map
	//Inventory camera stuff
	public Camera inventoryCamera;
	public Camera inventoryCamera2;
	public Camera inventoryCamera3;
	public MotherBrain_Map inventoryBrain;
	
	private bool disablePPE;
	
	
	//death stuff
	public Renderer healthBarPortrait;
	public EffectScript[] deathEffects;
	private int nextDeathEffect = 0;
	public float deathScreenProgress;
	public Renderer deathScreenBG;
	public Renderer deathScreenText;
	public bool escapeAvailable;
	
	//spawn effect
	private float awakenPulse = 0.01f;
	
	
	/// <summary>
	/// Abandons combat and special-skill state and returns the player to plain idle control. The
	/// navigation agent is stopped by setting its destination to its own position. An active
	/// attack's effect is killed before the attack index is cleared, because once currentAttack is
	/// -1 the effect can no longer be found. Camera overrides, target and movement locks and
	/// environment dimming are turned off, the agent's avoidance and acceleration are restored, and
	/// time runs at normal speed again.
	/// </summary>
	public virtual void goFriendly() {
		crazyMode = false;
		reticleFade = true;
		playerState = CharacterState.idle;
		// SetDestination is only valid on an enabled agent, so the stop is skipped when the agent
		// is off.
		if (playerAgent.enabled) playerAgent.SetDestination(playerTransform.position);
		// The null check covers attacks that have no effect attached; this must run before
		// currentAttack is reset further down.
		if (currentAttack != -1 && playerAttacks[currentAttack].effect != null) playerAttacks[currentAttack].effect.kill();
		activeAttackAnimation = string.Empty;
		swingTimer = 0;
		currentAttack = -1;
		currentAttackState = 0;
		showNoArrowOrWeapon = false;
		lockRotation = false;
		totalWindwalkStrikes = 0;
		windwalkVictim = null;
		
		fastTracking = false;
		
		specialTimer = 0;
		currentSpecial = -1;
		chestTracking = false;
		forceCameraCenter = false;
		forceCameraCenterOnTarget = false;
		lockTargetSwitching = false;
		movementLocked = false;
		dimEnvironment = false;
		// These fixed values overwrite whatever avoidance mode and acceleration the agent had
		// during the abandoned action.
		playerAgent.obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		playerAgent.acceleration = 100;
		// Runs last, after all combat state has been cleared.
		setTimeScale(1.0f);
	}
	
	
	
	/// <summary>
	/// Plays a one-shot clip on the next speaker in the pool and then advances the cursor. Each
	/// clip therefore lands on a different AudioSource from the previous one, so clips can overlap
	/// without cutting each other off until the pool wraps around. For example, with Volume 0.8,
	/// masterVolume 1.0 and SFXVolume 0.5, the clip plays at 0.4.
	/// </summary>
	public virtual void PlaySound(AudioClip whichClip, float Volume, float Pitch){
		// Pitch is a property of the AudioSource rather than of the one-shot, so it is set before
		// playing and applies to anything still sounding on that speaker.
		speakers[nextSpeaker].pitch = Pitch;		
		speakers[nextSpeaker].PlayOneShot(whichClip, Volume * DB.masterVolume * DB.SFXVolume);
		nextSpeaker++;
		// Wraps with >= so that the cursor never reaches speakers.Length.
		if (nextSpeaker >= speakers.Length) nextSpeaker = 0;
	}
	
	/// <summary>
	/// Plays a clip on the single exclusive source, with volume scaled the same way as in
	/// PlaySound. Assigning the clip and calling Play restarts that source, so any exclusive sound
	/// already playing is cut off and replaced.
	/// </summary>
	public virtual void PlayExclusiveSound(AudioClip whichClip, float Volume, float Pitch){
		exclusiveSoundPlayer.pitch = Pitch;
		exclusiveSoundPlayer.clip = whichClip;
		exclusiveSoundPlayer.volume = Volume * DB.masterVolume * DB.SFXVolume;
		exclusiveSoundPlayer.Play();
	}
	
	
	/// <summary>
	/// Starts the Database's active music track, but only when music is enabled and a track other
	/// than MusicName.empty is selected; otherwise nothing changes. The enum value is cast to int
	/// to index musicTracks, so the enum order must match the array order. The clip is loaded from
	/// the Resources "Music/" folder by the track's name. Volume is master × music × the track's
	/// own adjustment, for example 1.0 × 0.6 × 0.5 = 0.3.
	/// </summary>
	public virtual void startMusic() {
		if (DB.music) {
			if (DB.musicManager.activeTrack != MusicName.empty) {
				// Cleared before the new track starts, so the track begins with fading switched
				// off.
				musicFade = false;
				// Resources.Load returns null when no asset exists at that path, which leaves the
				// music source without a clip.
				musicTrack.clip = (AudioClip)Resources.Load("Music/" + DB.musicManager.musicTracks[(int)DB.musicManager.activeTrack].trackName);
				musicTrack.volume = DB.masterVolume * DB.musicVolume * DB.musicManager.musicTracks[(int)DB.musicManager.activeTrack].volumeAdjust;
				musicTrack.Play();
			}
		}
	}	

}
