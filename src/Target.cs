/*
 * Holds the per-character state of a scene actor (NPC, enemy, pet or container) and prepares it in
 * Start. Start finds the scene's database and controller objects by name, then syncs the NPC's
 * saved alive and robbable flags and may remove the object. It then scales health and power by
 * difficulty, registers renamed animation clips, and instantiates the effects and sounds that
 * specials, attacks and staffs need. Adds, the shadow and the auto-attack projectile are detached
 * from the hierarchy, and hidden characters are made invisible. The NavMeshAgent is switched on
 * later by the initializeAgent coroutine, whose cached agent size resetAgentSize restores.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public partial class Target : MonoBehaviour {
	/// <summary>
	/// When true, Start keeps the object even if the NPC's saved alive value is 0.
	/// </summary>
	public bool alwaysSpawn;
	
	public float globalCooldownSpeed=1f;
	public Target dialogBuddy  ;
	public Target dialogBuddy2  ;
	public Target[] myAdds  ;
	public Target[] mySplitAdds  ;
	public bool mergingAdd  ;
	public Target myTreasureBox  ;
	public bool boss  ;
	public int specialDeath  ;
	public int specialRespawn  ;
	public bool add  ;
	/// <summary>
	/// Index into DB.NPCData.Data; -1 skips the whole saved alive and robbable sync in Start.
	/// </summary>
	public int myNPCData= -1;
	public int myFaction= -1;
	public int myDialog= -1;
	public int currentExchange= -1;
	public bool container  ;
	public ParticleSystem myTwinkles  ;
	public int myKey= -1;
	public int dropsLength  ;
	public Drop[] drops  ;
	public bool pet  ;
	public bool storyPet  ;
	public float petTauntingRadius=8.5f;
	public bool necroPet  ;
	public PetType petType  ;
	public bool charmed  ;
	public bool disarmed  ;
	public bool silenced  ;
	public bool corpseConsumed  ;
	public bool animating;
	public bool meleeOnlyWhileDisarmed  ;
	public SoundMachine deathSounds  ;
	public SoundMachine spawnSounds  ;
	public SoundMachine aggroSounds  ;
	/// <summary>
	/// One defense value per slot, ten slots.
	/// </summary>
	public float[] defenses =new float[10];
	public float health=100f;
	public int maxHealth=100;
	public int power=21;
	public int xpvalue=10;
	public float movementSpeed=5.5f;
	public float baseRunCycleSpeed=5.5f;
	public float baseWalkCycleSpeed=1f;
	public float fearSpeed=7f;
	public ItemType myMeleeWeaponSound  ;
	public float aggroRange=5f;
	public float gauranteedAggroRange=6f;
	public float socialAggroRange=20f;
	float targetLossRange=80f;
	public float visionCone=75f;
	public EnemyType enemyType  ;
	public float attackRange=7f;
	public float meleeRange=7.4f;
	public float meleeAngle=45f;
	public float meleeReach=1f;
	public float myWeight=1f;
	public float myHeight=5.3f;
	public float myReticleWidth=1f;
	public float myWidth=2.5f;
	/// <summary>
	/// Start replaces this 100-slot default with one slot per entry of DB.auras and fills every
	/// null slot with a new AuraApplication, so no slot is left null.
	/// </summary>
	public AuraApplication[] auras= new AuraApplication[100];
	public bool hideBodyOnDeath  ;
	public bool hideWeaponsOnDeath  ;
	public float bodyDespawnDelay  ;
	public bool hideShadowOnDeath  ;
	public float shadowDespawnDelay  ;
	public EffectScript deathEffect  ;
	public EffectScript spawnEffect  ;
	public bool hidden  ;
	public int myTrainer= -1;
	public int myMerchant= -1;
	public float fearedSpeed=1f;
	public float paralyzedSpeed=1f;
	public AnimationClipRename[] NPCAnimations  ;
	public AnimationClipBetterRename[] animationNames;
	public Transform myTransform  ;
	public Animation myAnimation  ;
	public Renderer[] myRenderer  ;
	public CapsuleCollider myCollider  ;
	public CharacterController myCapsule  ;
	public bool female  ;
	public Transform myChest  ;
	public Transform myHead  ;
	public Transform myRHand  ;
	public Transform myLHand  ;
	public MotherBrain_Ground motherBrain  ;
	public Database DB  ;
	public bool hostile=true;
	public bool dummy  ;
	public TargetState myState;
	public NavMeshAgent myAgent  ;
	public Transform myShadow  ;
	public Renderer myShadowRend  ;
	public bool shadowFadeOut  ;
	public float attackDelay=0.5f;
	/// <summary>
	/// Start packs the data of entries whose whichAttack is not -1 toward the front of this array.
	/// </summary>
	public AttackCopy[] myAttacks  ;
	public SpecialTrigger[] mySpecials  ;
	/// <summary>
	/// Start rebuilds this and myPowerSounds with the same length as mySpecials, so index i of each
	/// refers to special i.
	/// </summary>
	public EffectCollection[] myPowerEffects  ;
	public SoundMachine[] myPowerSounds  ;
	public float colorSpeed=3f;
	public bool windwalked  ;
	bool animateColor;
	float sentryPulse=0.1f;
	AnimationState aggroAnimState;
	AnimationState runAnimState;
	AnimationState walkAnimState;
	AnimationState standupState;
	Vector3 spawnPosition;
	public Quaternion spawnRotation;
	SoundMachine staffSoundMachine;
	EffectScript staffHit;
	EffectScript staffCharge;
	GameObject tempGO;
	/// <summary>
	/// Start writes one state per valid attack plus one per attack effect, using tempCounter as the
	/// cursor, so their combined count must stay within these 30 slots.
	/// </summary>
	public AnimationState[] timeScalableAnimations= new AnimationState[30];
	int tempCounter;
	/// <summary>
	/// Both caches are filled only by initializeAgent; until it runs they are 0.
	/// </summary>
	float agentHeightCache;
	float agentRadiusCache;
	Vector3 cachedScale;
	/// <summary>
	/// Taken before the shadow is unparented, and scaled by the x scale so it stays in world units
	/// once the shadow no longer inherits this transform's scale.
	/// </summary>
	Vector3 myShadowOffset;
	NavMeshObstacle myObstacle;
	/// <summary>
	/// Restores the agent size captured by initializeAgent, so a size changed elsewhere can be put
	/// back; called before that coroutine runs, it would set radius and height to 0.
	/// </summary>
	public virtual void resetAgentSize () {
		if (myAgent) {
			myAgent.radius = agentRadiusCache;
			myAgent.height = agentHeightCache;
		}
	}
	public virtual void Start () {
		// These copies are taken first, before any other setup can change the live values.
		weaponInitiallySheathed = weaponSheathed;
		initialAmbushDelay = ambushDelay;
		initialVisibilityDelay = visibilityDelay;
		// GameObject.Find returns null when no object has that name, so calling GetComponent on it
		// throws; the scene must contain both of these objects.
		motherBrain = (MotherBrain_Ground)(GameObject.Find ("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Ground)));
		DB = (Database)(GameObject.Find ("**DATABASE").GetComponent(typeof(Database)));
		bool destroyed = false;
		// The RASMUS object is optional; without it rasmusEvent keeps its inspector value.
		if (GameObject.Find("**RASMUS"))
		rasmusEvent = ((RasmusEvent)(GameObject.Find ("**RASMUS").GetComponent(typeof(RasmusEvent))));
		if (this.myNPCData > -1)
		{
			// A saved alive value of -1 marks a record seen for the first time: it is set to
			// alive, and the inspector's canBeRobbed is written into the save.
			if (this.DB.NPCData.Data[this.myNPCData].alive == -1)
			{
				this.DB.NPCData.Data[this.myNPCData].alive = 1;
				if (this.canBeRobbed)
				{
					this.DB.NPCData.Data[this.myNPCData].canBeRobbed = 1;
				}
				else
				{
					this.DB.NPCData.Data[this.myNPCData].canBeRobbed = 0;
				}
			}
			// A saved alive value of 0 removes the NPC, unless alwaysSpawn is set. Destroy only
			// takes effect at the end of the frame, so the flag below is what stops the rest of
			// the setup from running on this object, and disabling it stops this frame's Update
			// and LateUpdate, which need that setup.
			if (this.DB.NPCData.Data[this.myNPCData].alive == 0 && !this.alwaysSpawn)
			{
				destroyed = true;
				enabled = false;
				UnityEngine.Object.Destroy (gameObject);
			}
			else if (this.DB.NPCData.Data[this.myNPCData].canBeRobbed == 1)
			{
				// The saved robbable flag replaces the inspector value, so a theft state stored
				// earlier survives reloads.
				this.canBeRobbed = true;
			}
			else
			{
				this.canBeRobbed = false;
			}
		}
		if (!destroyed)
		{
			this.myTransform = base.transform;
			this.myCollider = (CapsuleCollider)(base.GetComponent(typeof(CapsuleCollider)));
			this.myCapsule = (CharacterController)(base.GetComponent(typeof(CharacterController)));
			// The spawn pose is recorded before anything below can move or rotate the object.
			this.spawnPosition = this.myTransform.position;
			this.spawnRotation = this.myTransform.rotation;
			this.rotationHelper = this.myTransform.Find("RotationHelper");
			// Requires a child named MayaFile with an Animation component; every animation call
			// below goes through it.
			this.myAnimation = (base.transform.Find("MayaFile").gameObject.GetComponent(typeof(Animation)) as Animation);
			// Example with the defaults: difficulty 1 turns maxHealth 100 into 150; difficulty 2
			// makes it 200 and power 21 becomes 27 (21 × 1.3 = 27.3, truncated). Any other
			// difficulty leaves both stats unchanged, and health is refilled only in the two
			// scaled cases.
			if (this.DB.difficulty == 1)
			{
				this.maxHealth = (int)(maxHealth * 1.5f);
				this.maxHealth = Mathf.RoundToInt(this.maxHealth);
				this.health = this.maxHealth;
			}
			else if (this.DB.difficulty == 2)
			{
				this.maxHealth = (int)(maxHealth * 2f);
				this.power = (int)(power * 1.3f);
				this.maxHealth = Mathf.RoundToInt(this.maxHealth);
				this.health = this.maxHealth;
			}
			// Each non-empty clip is added under its newName with its own playback speed, so later
			// calls can play it by that name.
			for (int i = 0; i < this.NPCAnimations.Length; i++)
			{
				if (this.NPCAnimations[i].theClip)
				{
					this.myAnimation.AddClip(this.NPCAnimations[i].theClip, this.NPCAnimations[i].newName);
					this.myAnimation[this.NPCAnimations[i].newName].speed = this.NPCAnimations[i].newSpeed;
				}
			}
			// Changing a speed away from 1 assumes a clip named feared (or paralyzed below)
			// exists, since indexing a missing state yields null.
			if (this.fearedSpeed != 1f)
			{
				this.myAnimation["feared"].speed = this.fearedSpeed;
			}
			if (this.paralyzedSpeed != 1f)
			{
				this.myAnimation["paralyzed"].speed = this.paralyzedSpeed;
			}
			// Adds placed under this character are detached so they no longer follow its
			// transform.
			for (int j = 0; j < this.myAdds.Length; j++)
			{
				if (this.myAdds[j].gameObject.transform.parent == this.myTransform)
				{
					this.myAdds[j].gameObject.transform.parent = null;
				}
			}
			this.auras = new AuraApplication[this.DB.auras.Length];
			for (int i = 0; i < this.auras.Length; i++)
			{
				if (this.auras[i] == null)
				{
					this.auras[i] = new AuraApplication();
				}
			}
			this.myAgent = (NavMeshAgent)(this.gameObject.GetComponent(typeof(NavMeshAgent)));
			this.myObstacle = (this.gameObject.GetComponent(typeof(NavMeshObstacle)) as NavMeshObstacle);
			// Pets wait 0.1 seconds before their agent is switched on; other targets start it
			// right away.
			if (!this.pet)
			{
				StartCoroutine_Auto(this.initializeAgent(0f));
			}
			else
			{
				StartCoroutine_Auto(this.initializeAgent(0.1f));
			}
			this.cachedScale = this.myTransform.localScale;
			this.myShadow = this.myTransform.Find("characterShadow");
			this.myShadowOffset = this.myShadow.localPosition * this.myTransform.localScale.x;
			this.myShadowRend = (this.myShadow.GetComponent(typeof(Renderer)) as Renderer);
			// Once detached, the shadow no longer inherits the character's position, rotation or
			// scale; clearing its yaw keeps it from holding whatever turn it had at spawn.
			this.myShadow.parent = null;
			Vector3 shadowAngles = this.myShadow.localEulerAngles;
			shadowAngles.y = 0f;
			this.myShadow.localEulerAngles = shadowAngles;
			this.myAnimation.Play("idle");
			// Optional states are cached only when the clip exists, and the aggro clip's length is
			// kept in aggroAnimLength.
			if (this.myAnimation["standup"])
			{
				this.standupState = myAnimation["standup"];
			}
			if (this.myAnimation["run"])
			{
				this.runAnimState = myAnimation["run"];
			}
			if (this.myAnimation["walk"])
			{
				this.walkAnimState = myAnimation["walk"];
			}
			if (this.myAnimation["aggro"])
			{
				this.aggroAnimState = myAnimation["aggro"];
				this.aggroAnimLength = this.aggroAnimState.length;
			}
			if (this.myAnimation["ping1"])
			{
				// Layer 1 with additive blending lets the ping clips play on top of the base
				// animation instead of replacing it.
				this.myAnimation["ping1"].layer = 1;
				this.myAnimation["ping1"].blendMode = AnimationBlendMode.Additive;
			}
			if (this.myAnimation["ping2"])
			{
				this.myAnimation["ping2"].layer = 1;
				this.myAnimation["ping2"].blendMode = AnimationBlendMode.Additive;
			}
			this.myPowerEffects = new EffectCollection[this.mySpecials.Length];
			this.myPowerSounds = new SoundMachine[this.mySpecials.Length];
			for (int i = 0; i < this.myPowerEffects.Length; i++)
			{
				if (this.myPowerEffects[i] == null)
				{
					this.myPowerEffects[i] = new EffectCollection();
				}
			}
			for (int i = 0; i < this.mySpecials.Length; i++)
			{
				// One effect instance is created per effect name of the special's skill, and each
				// starts deactivated until the special uses it.
				this.myPowerEffects[i].effects = new EffectScript[this.DB.enemySkills.skills[this.mySpecials[i].whichSkill].effectNames.Length];
				for (int j = 0; j < this.myPowerEffects[i].effects.Length; j++)
				{
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load(this.DB.enemySkills.skills[this.mySpecials[i].whichSkill].effectNames[j]));
					this.myPowerEffects[i].effects[j] = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
					this.myPowerEffects[i].effects[j].deactivate();
				}
				if (this.DB.enemySkills.skills[this.mySpecials[i].whichSkill].soundPrefab != string.Empty)
				{
					string soundPath = this.DB.enemySkills.skills[this.mySpecials[i].whichSkill].soundPrefab;
					string cloneName = "";
					// Drops the first 14 characters and appends (Clone), the name Unity gives an
					// instantiated copy; for example SoundMachines/FireStaffSounds would become
					// FireStaffSounds(Clone).
					for (int c = 0; c < soundPath.Length; c++)
					{
						if (c > 13)
						{
							cloneName += soundPath[c];
						}
					}
					cloneName += "(Clone)";
					bool found = false;
					// Reuses a sound machine already in the shared collection whose object name
					// matches, so several targets with the same special share one instance.
					for (int s = 0; s < motherBrain.enemySpecialSoundCollection.Length; s++) {
						if (
							motherBrain.enemySpecialSoundCollection[s] &&
							motherBrain.enemySpecialSoundCollection[s].gameObject.name == cloneName
							) {
							this.myPowerSounds[i] = motherBrain.enemySpecialSoundCollection[s];
							found = true;
							break;
						}
					}
					if (!found)
					{
						this.tempGO = (GameObject)Object.Instantiate(Resources.Load(this.DB.enemySkills.skills[this.mySpecials[i].whichSkill].soundPrefab));
						this.myPowerSounds[i] = (tempGO.GetComponent(typeof(SoundMachine)) as SoundMachine);
						// A new machine is registered for sharing only while free slots remain;
						// when the collection is full it is still used, but only by this target.
						if (motherBrain.nextEnemySoundMachine < this.motherBrain.enemySpecialSoundCollection.Length)
						{
							this.motherBrain.enemySpecialSoundCollection[this.motherBrain.nextEnemySoundMachine] = this.myPowerSounds[i];
							this.motherBrain.nextEnemySoundMachine = (this.motherBrain.nextEnemySoundMachine + 1);
						}
					}
				}
				if (!this.DB.enemySkills.skills[this.mySpecials[i].whichSkill].fastStart)
				{
					// Without fastStart the first cooldown is drawn from the skill's full range (x
					// to y); fastStart draws from 0 to y, so the special can come sooner. For
					// afterXSwings the value is a swing count, so it is rounded: a draw of 3.7
					// becomes 4 swings.
					this.mySpecials[i].cooldown = UnityEngine.Random.Range(this.DB.enemySkills.skills[this.mySpecials[i].whichSkill].cooldown.x, this.DB.enemySkills.skills[this.mySpecials[i].whichSkill].cooldown.y);
					if ((this.DB.enemySkills.skills[this.mySpecials[i].whichSkill].cooldownType == CooldownType.afterXSwings))
					{
						this.mySpecials[i].cooldown = Mathf.RoundToInt(this.mySpecials[i].cooldown);
					}
				}
				else
				{
					this.mySpecials[i].cooldown = UnityEngine.Random.Range(0f, this.DB.enemySkills.skills[this.mySpecials[i].whichSkill].cooldown.y);
					if ((this.DB.enemySkills.skills[this.mySpecials[i].whichSkill].cooldownType == CooldownType.afterXSwings))
					{
						this.mySpecials[i].cooldown = Mathf.RoundToInt(this.mySpecials[i].cooldown);
					}
				}
			}
			// nextAttackSlot advances only for entries with a valid whichAttack, so their hit
			// count, animation, effect and events are written in order from slot 0; for
			// whichAttack values {-1, 4}, attack 4's data goes into slot 0.
			int nextAttackSlot = 0;
			for (int i = 0; i < this.myAttacks.Length; i++)
			{
				if (this.myAttacks[i].whichAttack != -1)
				{
					this.myAttacks[nextAttackSlot].hitCount = this.DB.attacks[this.myAttacks[i].whichAttack].hitCount;
					this.myAttacks[nextAttackSlot].animationName = this.DB.attacks[this.myAttacks[i].whichAttack].animationName;
					this.timeScalableAnimations[this.tempCounter] = myAnimation[this.DB.attacks[this.myAttacks[i].whichAttack].animationName];
					this.tempCounter++;
					if (this.DB.attacks[this.myAttacks[i].whichAttack].effectName != string.Empty)
					{
						this.tempGO = (GameObject)Object.Instantiate(Resources.Load(this.DB.attacks[this.myAttacks[i].whichAttack].effectName));
						this.myAttacks[nextAttackSlot].effect = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
						this.myAttacks[nextAttackSlot].effect.deactivate();
						// The attack effect's own Take 001 animation state is also registered so
						// it can be time-scaled along with the attack.
						this.timeScalableAnimations[this.tempCounter] = tempGO.animation["Take 001"];
						this.tempCounter++;
					}
					this.myAttacks[nextAttackSlot].events = this.DB.attacks[this.myAttacks[i].whichAttack].events;
					nextAttackSlot++;
				}
			}
			// The projectile is detached and parked 1000 units up, out of play, until it is fired.
			if (this.autoAttackProjectile.myTransform != null)
			{
				this.autoAttackProjectile.myTransform.parent = null;
				Vector3 projectilePosition = this.autoAttackProjectile.myTransform.position;
				projectilePosition.y = 1000;
				this.autoAttackProjectile.myTransform.position = projectilePosition;
			}
			if (this.usingStaff)
			{
				// The projectile's damage type selects the staff's sound, hit and charge prefabs;
				// any damage type not listed leaves all three unset.
				if (this.autoAttackProjectile.damageType == DamageType.fire)
				{
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("SoundMachines/FireStaffSounds"));
					this.staffSoundMachine = (tempGO.GetComponent(typeof(SoundMachine)) as SoundMachine);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffHit_Fire"));
					this.staffHit = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffCharge_Fire"));
					this.staffCharge = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
				}
				else if (this.autoAttackProjectile.damageType == DamageType.ice)
				{
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("SoundMachines/FrostStaffSounds"));
					this.staffSoundMachine = (tempGO.GetComponent(typeof(SoundMachine)) as SoundMachine);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffHit_Frost"));
					this.staffHit = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffCharge_Frost"));
					this.staffCharge = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
				}
				else if (this.autoAttackProjectile.damageType == DamageType.poison)
				{
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("SoundMachines/PoisonStaffSounds"));
					this.staffSoundMachine = (tempGO.GetComponent(typeof(SoundMachine)) as SoundMachine);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffHit_Poison"));
					this.staffHit = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffCharge_Poison"));
					this.staffCharge = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
				}
				else if (this.autoAttackProjectile.damageType == DamageType.lightning)
				{
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("SoundMachines/LightningStaffSounds"));
					this.staffSoundMachine = (tempGO.GetComponent(typeof(SoundMachine)) as SoundMachine);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffHit_Lightning"));
					this.staffHit = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffCharge_Lightning"));
					this.staffCharge = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
				}
				else if (this.autoAttackProjectile.damageType == DamageType.holy)
				{
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("SoundMachines/HolyStaffSounds"));
					this.staffSoundMachine = (tempGO.GetComponent(typeof(SoundMachine)) as SoundMachine);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffHit_Holy"));
					this.staffHit = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffCharge_Holy"));
					this.staffCharge = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
				}
				else if (this.autoAttackProjectile.damageType == DamageType.unholy)
				{
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("SoundMachines/UnholyStaffSounds"));
					this.staffSoundMachine = (tempGO.GetComponent(typeof(SoundMachine)) as SoundMachine);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffHit_Unholy"));
					this.staffHit = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
					this.tempGO = (GameObject)Object.Instantiate(Resources.Load("Effects/StaffCharge_Unholy"));
					this.staffCharge = (tempGO.GetComponent(typeof(EffectScript)) as EffectScript);
				}
			}
			if (this.female)
			{
				// Layer 5 with additive blending keeps the female overlay playing on top of every
				// other clip.
				this.myAnimation["female_overlay"].layer = 5;
				this.myAnimation["female_overlay"].blendMode = AnimationBlendMode.Additive;
				this.myAnimation.Play("female_overlay");
			}
			if (this.myTransform.Find("DeathEffect") != null)
			{
				// A DeathEffect child is used in place of the inspector value and starts
				// deactivated.
				this.deathEffect = (this.myTransform.Find("DeathEffect").GetComponent(typeof(EffectScript)) as EffectScript);
				this.deathEffect.deactivate();
			}
			if (this.myTransform.Find("DeathSounds") != null)
			{
				this.deathSounds = (this.myTransform.Find("DeathSounds").GetComponent(typeof(SoundMachine)) as SoundMachine);
			}
			if (this.myTransform.Find("AggroSounds") != null)
			{
				this.aggroSounds = (this.myTransform.Find("AggroSounds").GetComponent(typeof(SoundMachine)) as SoundMachine);
			}
			// A hidden target starts invisible: renderers off, shadow fully transparent and
			// disabled, agent and obstacle off, and the object moved to layer 17. A SpawnEffect
			// child is kept for its appearance.
			if (this.hidden)
			{
				if (this.myTransform.Find("SpawnEffect") != null)
				{
					this.spawnEffect = (this.myTransform.Find("SpawnEffect").GetComponent(typeof(EffectScript)) as EffectScript);
					this.spawnEffect.deactivate();
				}
				for (int i = 0; i < this.myRenderer.Length; i++)
				{
					if (myRenderer[i] != null)
					{
						myRenderer[i].enabled = false;
					}
				}
				this.shadowFadeOut = true;
				Color color = this.myShadowRend.material.color;
				color.a = 0f;
				this.myShadowRend.material.color = color;
				this.myShadowRend.enabled = false;
				if (this.myAgent != null)
				{
					this.myAgent.enabled = false;
				}
				if (this.myObstacle != null)
				{
					this.myObstacle.enabled = false;
				}
				this.gameObject.layer = 17;
			}
			else
			{
				// A visible target has already appeared, so its ambient particles start now and
				// any SpawnEffect child is destroyed.
				if (this.ambientEffect != null)
				{
					this.ambientEffect.Play();
				}
				if (this.myTransform.Find("SpawnEffect") != null)
				{
					UnityEngine.Object.Destroy (myTransform.Find("SpawnEffect").gameObject);
				}
			}
			if (this.myTransform.Find("SpawnSounds") != null)
			{
				this.spawnSounds = (this.myTransform.Find("SpawnSounds").GetComponent(typeof(SoundMachine)) as SoundMachine);
			}
			// hibernate defaults to true, so most targets end Start disabled and get no Update
			// calls until enabled again.
			if (this.hibernate)
			{
				this.enabled = false;
			}
		}
	}
	/// <summary>
	/// Waits yieldTime seconds first when it is positive. It then enables the agent, caches its
	/// size for resetAgentSize, and sets the destination to the current position so the agent does
	/// not start moving. Turning off updateRotation stops the agent from rotating the transform.
	/// </summary>
	public virtual IEnumerator initializeAgent ( float yieldTime  ){
		if (yieldTime > 0f) {
			yield return new WaitForSeconds (yieldTime);
		}
		if (myAgent) {
			myAgent.enabled = true;
			agentHeightCache = myAgent.height;
			agentRadiusCache = myAgent.radius;
			if (!sitting) {
				myAgent.destination = myTransform.position;
			}
			myAgent.updateRotation = false;
		}
		// A sitting target keeps its agent disabled, and this step uses myAgent without checking
		// that one exists.
		if (sitting) {
			myAgent.enabled = false;
		}
	}
	public bool walking;
	public bool weaponSheathed;
	public bool opened;
	public bool locked;
	public bool sitting;
	public RasmusEvent rasmusEvent;
	public PelderiaEvent pelderiaEvent;
	public float petDuration;
	public bool allyMode;
	public bool addsDieWithMe=true;
	float aggroAnimLength;
	/// <summary>
	/// Starts at -1, a value no timer counts down from.
	/// </summary>
	float aggroDelay=-1f;
	bool fullyDead;
	float mergeDelay=1f;
	public bool hibernate=true;
	public float speedMod=1f;
	public float attackSpeedMod=1f;
	public float walkSpeed=3f;
	public Transform shadowPositionOverride;
	public bool flashAfterSpawning=true;
	public float fearClock;
	RaycastHit hit;
	public bool hasLOS=true;
	float LOSTimer=0.25f;
	public float dodgeGracePeriod;
	bool skidding;
	public float pursuitLockout;
	public float ambushDelay;
	/// <summary>
	/// Copies of ambushDelay and visibilityDelay taken at the start of Start, before either can
	/// change.
	/// </summary>
	float initialAmbushDelay;
	float initialVisibilityDelay;
	public float visibilityDelay;
	int currentPatrolNode;
	float callForHelpTimer=1f;
	public Quaternion dialogRotation;
	public float tempRangedLockout;
	float patrolDelay;
	public Vector3 mergingPoint;
	Quaternion lockedInRotation;
	int currentAttack=-1;
	int currentAttackState;
	float swingTimer;
	int randomRoll;
	bool movementLocked;
	bool showMainhand=true;
	bool showArrow;
	public float projectileStartDistance;
	public float projectileStartHeight=3.3f;
	public bool usingStaff;
	Target intendedProjectileVictim;
	public bool dontResetState;
	float targetReassess;
	public float callForHelpRange=100f;
	public bool flashBlackOnSpawn=true;
	public bool parentedSpawnEffect=true;
	public bool parentedDeathEffect=true;
	public Color baseColor=new Color(0.25f,0.25f,0.25f);
	public bool combineDamage;
	public float damageQueue;
	public bool combinedCrit;
	public ParticleSystem ambientEffect;
	public float hideCorpseTimer;
	public bool invincible;
	public bool immuneToAutoAttacks;
	public lookAtType lookAt;
	float lookSpeed=7f;
	public Transform rotationHelper;
	public Transform myTargetTransform;
	public Target myTarget;
	public EffectScript frogEffect;
	public EffectScript wanderingPlagueEffect;
	/// <summary>
	/// -1 means no health bar slot is assigned.
	/// </summary>
	public int activeHealthBar=-1;
	public float healthBarOffset=-0.4f;
	public Vector3 slideVector;
	public Projectile autoAttackProjectile;
	public bool shaderAnimationOverride;
	public bool disarmImmune;
	public bool silenceImmune=true;
	public bool instakillImmune;
	public bool noBlood;
	public bool canBeRobbed=true;
	public int theftResistance;
	public bool dropsAllowed=true;
	public int totalPatrolNodes;
	public pathNode[] patrolPath;
	int nextAdd;
	public int skillRepeat;
	TargetState storedState;
	float specialTimer;
	int currentSpecial=-1;
	int currentSpecialState;
	Vector3 storedPoint;
	bool specialConditionMet;
	int whichBomb=1;
	public float meleeRangeExtension;
	float flightSpeed=2f;
	Vector3 pounceVector;
	bool pounceMode;
	bool chargeMode;
	public Transform projectileTargetTransform;
	public Target projectileTarget;
	float zonePulse=0.5f;
	/// <summary>
	/// Set in Start from weaponSheathed as it was when the object spawned.
	/// </summary>
	bool weaponInitiallySheathed;
	public bool cantDie;
	public Transform cinematicWalkingTarget;
	float plaguePulse=0.5f;
	public bool hasPlagueAura;
	public ParticleSystem diseaseParticle;
	public ParticleSystem[] smokeFeet;
	public bool taggedForArena;
	public AudioSource myLoopingSound;
	float myLoopingSoundLife;
	public float myLoopingSoundLifeMax;
	/// <summary>
	/// Both arena multipliers default to 1, leaving stats unchanged.
	/// </summary>
	public float arenaHealthMod=1f;
	public float arenaPowerMod=1f;
}
