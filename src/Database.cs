/*
 * Holds the player's whole game state in one persistent Unity component: stats, options, equipment
 * slots and the content tables other code looks up. It also derives combat numbers, saves and
 * loads the state, tracks achievements and restocks merchants. Awake grants the starting gear,
 * sets equipped skills and passives to at least rank 0, runs calculateDerivedStats and snapshots
 * everything into slotZero with save(0). calculateDerivedStats resets each derived field, then
 * adds attribute, passive and item-mod bonuses through passiveEquipped, passiveRank,
 * calculateArmor and checkWeaponMods. save and load share one string format of fifteen
 * '~'-separated sections, each a '|' list; slot 0 lives in memory and other slots in PlayerPrefs.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class Database : MonoBehaviour {
		//universals
	public int arenaRecord;
	/// <summary>
	/// Written into the options section of the save starting at position 12, one value per entry.
	/// load reads the same count back, so the array length must match between saving and loading.
	/// </summary>
	public int[] forceEncounter;
	public Vector2 activeZone;
	public float zoneCooldown = 300; //how long do zones stay locked
	public bool debugMode;
	public bool skillSwapAllowed = true;

		//name
	public string playerName;

		//options
	public bool foliageAnimation = true;
	public bool music = true;
	public bool sound = true;
	/// <summary>
	/// Update adds frame time to z and carries whole minutes into y and whole hours into x.
	/// </summary>
	public Vector3 timePlayed; //hours:minutes:seconds
	public float masterVolume = 1;
	public float SFXVolume = 1;
	public float musicVolume = 1;
	public float difficulty;
	public bool enemiesReset = true; //do some enemies respond to when you leave an area during a fight?
	public float corpseDelay = 20; //how long do armor pieces keep their models
	public bool automaticTargeting = true; //instead of auto-attacking when close to a target, just target a new one
	public bool automaticPursuit = true; //does the auto-pursue button stay active until in melee range?
	public bool showHelm = true;
	public bool damageNumbers = true;
	public bool XPannouncements = true;
	public bool crazyModeAllowed = true;
	public bool sustainedMovement = true;
	public bool escapedBefore;
	public int device; //1 takes mouse clicks on the map as taps
	public Vector2 returnLocation; //testing, tall first then wide

	//location
	public string levelToLoad;
	public string doorToEnter;

		//inventory, coin amounts
	public float sellValues = 0.25f; //the percent sell value of items
	public float goldLostOnDeath = 0.2f;
	
		//player stats
	public int pointsToSpend;
	public int LVL = 1;
	public int gold;
	public float XP;
	public float nextLevel = 100;
	public int STR = 10;
	public int DEX = 10;
	public int SKL = 10;
	public int END = 10;
	public int INT = 10;
	public int CHA = 10;

	public int potionCount = 5;
	public int skillCount = 1;
	public int passiveCount = 3;

	/// <summary>
	/// Indexed by DamageType. calculateDerivedStats resets every entry from index 1 up to 1, and
	/// resistance passives and mods then subtract from them. The physical entry is set from
	/// calculateArmor instead.
	/// </summary>
	public float[] defenses = new float[10]; 
	
	public int dodgeChance = 5;
	public int blockChance = 5;
	public float playerSpeed = 1;
	public float health = 100;
	public float maxHealth = 100;
	public float healthRegen;
	public float lifeDraining;
	public float attackSpeed;

	/// <summary>
	/// Six slots, but save and load skip the last one. cooldowns has seven entries, of which
	/// calculateDerivedStats fills only those under a non-empty skill slot.
	/// </summary>
	public SkillName[] equippedSkills = new SkillName[6];
	public PassiveName[] equippedPassives = new PassiveName[6];
	public float[] cooldowns = new float[7];
	public float[] remainingCooldowns = new float[7];
	public float cooldownSpeed = 1;
	public int noCooldown;
	public float meleeCritChance = 25;
	public float meleeCritMultiplier = 1.5f;
	public float spellCritChance = 25;
	public float spellCritMultiplier = 2;
	public int spellpower;
	public int bonusWeaponPower;
	public float bonusGold;
	public float bonusXP;

		//appearance
	public int playerArmor;
	public int playerHead;
	public bool male = true;
	/// <summary>
	/// primaryWeapon, offhand, playerArmor and the trinkets are indices into items. -1 means the
	/// slot is empty, and each reader here checks for -1 before indexing.
	/// </summary>
	public int primaryWeapon = 0;
	public int offhand = -1; //-1 is wasn't good enough at dishing out things
	public int trinket1 = -1;
	public int trinket2 = -1;

		//what's the effective range of the player? 
	public float attackRange = 2f;

		//containers
	public Item[] items;
	public Skill[] skills;
	public PassiveSkill[] passives;
	public Aura[] auras;
	public Head[] heads;
	public EnemySkills enemySkills;
	public Zones zones;
	public Quests quests;
	public Trainers trainers;
	public Merchants merchants;
	public Dialog dialog;
	public ItemTiers itemTiers;
	public NPCData NPCData;
	public PickupData pickupData;
	public KeyData keyData;
	public MusicManager musicManager;
	
	/// <summary>
	/// priceCheck reads the entry for an item's priceTier and one of its neighbours, so the table
	/// needs an entry past the highest tier used with a non-negative sellPrice.
	/// </summary>
	public float[] priceTiers;

		//enemy attack sequences
	public AttackSequence[] attacks;

		//achievements
	public string[] achievos;
	public bool alreadyLinked = false;
	/// <summary>
	/// save(0) writes here instead of PlayerPrefs, so this snapshot lasts only as long as the
	/// object.
	/// </summary>
	public string slotZero;//autosave
	/// <summary>
	/// While this is 0, requestSave does nothing.
	/// </summary>
	public int activeSaveSlot;

	public int currentDropTier; //what level items to include in drop tables, to facilitate drop table scaling
	
	 /// <summary>
	 /// The object survives scene loads, so this state is shared across levels. Equipment and rank
	 /// fixes run before calculateDerivedStats because it indexes items and rank tables through
	 /// these fields.
	 /// </summary>
	 public virtual void Awake () {
		DontDestroyOnLoad(gameObject);
			//make sure we have our start-of-game equipment
		if(primaryWeapon != -1)  if(items[primaryWeapon].quantity == 0)  items[primaryWeapon].quantity = 1;
		// The offhand also gets +1 when it is the same item as the primary and only one copy is
		// owned, so both slots are backed. For example, primaryWeapon 3 and offhand 3 with
		// quantity 0: the line above sets 1, then this line raises it to 2. The order matters.
		if((offhand != -1 && items[offhand].quantity == 0) || (offhand != -1 && primaryWeapon != -1 && offhand == primaryWeapon && items[primaryWeapon].quantity == 1)) items[offhand].quantity += 1;
		if(playerArmor != -1) if(items[playerArmor].quantity == 0) items[playerArmor].quantity = 1;
		if(trinket1 != -1) if(items[trinket1].quantity == 0) items[trinket1].quantity = 1;
		// Same rule as the offhand: when both trinket slots hold the same item, two copies are
		// guaranteed.
		if((trinket2 != -1 && items[trinket2].quantity == 0) || (trinket2 != -1 && trinket1 != -1 && trinket2 == trinket1 && items[trinket2].quantity == 1)) items[trinket2].quantity += 1;
			
			//equipped skills mins
		for(int i = 0; i < equippedSkills.Length; i++) if(equippedSkills[i] != SkillName.Empty && skills[(int)equippedSkills[i]].currentRank < 0) skills[(int)equippedSkills[i]].currentRank = 0;
		for(int i = 0; i < equippedPassives.Length; i++) if(equippedPassives[i] != PassiveName.Empty && passives[(int)equippedPassives[i]].currentRank < 0) passives[(int)equippedPassives[i]].currentRank = 0;

		calculateDerivedStats();
		// Runs after maxHealth is recalculated, so play begins at full health.
		health = maxHealth;

			//debug 
		if(debugMode) 
		{
			// Debug mode grants one of every item and learns every unlearned skill and passive at
			// rank 0.
			for(int i = 0; i < items.Length; i++) if(items[i].quantity == 0) items[i].quantity = 1;
			for(int i = 0; i < skills.Length; i++) if(skills[i].currentRank == -1) skills[i].currentRank = 0;
			for(int i = 0; i < passives.Length; i++) if(passives[i].currentRank == -1) passives[i].currentRank = 0;

				skillCount = 8;
				// calculateDerivedStats and checkWeaponMods leave cooldownSpeed alone in debug
				// mode, so this value stays.
				cooldownSpeed = 100;

		}

		// Takes an in-memory snapshot after setup, readable later with load(0).
		save(0);
	}

	public virtual void Start () 
	{
		// Local flags are loaded before authenticating, so reportAllLocalAchievos has them when
		// the callback succeeds.
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			loadLocalAchievos();
			Social.localUser.Authenticate (ProcessAuthentication);
		}
	}

	public virtual void ProcessAuthentication (bool success) 
	{
		if (success) 
		{
			Debug.Log ("Authenticated, checking achievements");
			// Turns the banner on for new unlocks. reportAllLocalAchievos switches it off while it
			// resends, then back on.
			UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			Social.LoadAchievements (ProcessLoadedAchievements);
			// Every achievement flagged "1" locally is reported again, so earlier reports that
			// failed get another try.
			reportAllLocalAchievos(); //send even those that fail due to sloppy programming
		}
		else
			Debug.Log ("Failed to authenticate");
	}

	/// <summary>
	/// Reads the '|'-joined flags from PlayerPrefs key "A" back into achievos by position. The
	/// stored string needs at least achievos.Length pieces.
	/// </summary>
	public virtual void loadLocalAchievos()
	{
		if(PlayerPrefs.HasKey("A"))
		{
			string temp = PlayerPrefs.GetString("A");
			string[] aSplit = temp.Split ('|');
			for(int i = 0; i < achievos.Length; i++) achievos[i] = aSplit[i]; //don't check for achievos.length since it's been set to 49 points manually
		}
	}

	public virtual void saveLocalAchievos()
	{
		// Joins the flags with '|' and no trailing separator, so {"1","0","0"} becomes "1|0|0" in
		// key "A".
		string temp = string.Empty;
		for(int i = 0; i < achievos.Length; i++)
		{
			if(i == 0) temp = achievos[0];
			else temp += "|" + achievos[i];
		}

		PlayerPrefs.SetString("A",temp);
	}

	public virtual void ProcessLoadedAchievements (UnityEngine.SocialPlatforms.IAchievement[] achievements) 
	{
		if (achievements.Length == 0)
			Debug.Log ("Error: no achievements found");
		else
			Debug.Log ("Got " + achievements.Length + " achievements");
	}

	/// <summary>
	/// whichAchievo is a 1-based id string, so "3" checks achievos[2]. Only a flag still at "0" is
	/// reported.
	/// </summary>
	public virtual void achievo(string whichAchievo)
	{
		if(Application.platform != RuntimePlatform.OSXEditor && achievos[System.Int32.Parse(whichAchievo) - 1] == "0")
		{
			// The flag is set and saved before the network call, so later calls with the same id
			// do nothing even if this report fails. reportAllLocalAchievos resends it after the
			// next authentication.
			achievos[System.Int32.Parse(whichAchievo) - 1] = "1";
			saveLocalAchievos();
			Social.ReportProgress(whichAchievo, 100, result => {
				if (result)
					Debug.Log ("Successfully reported achievement progress");
				else
					Debug.Log ("Failed to report achievement");
			});
		}
	}

	public virtual void reportAllLocalAchievos()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			// Banners are off during the bulk resend, so already-earned achievements don't pop up
			// again.
			UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(false);
			for(int i = 0; i < achievos.Length; i++) if(achievos[i] == "1")
			{
				Social.ReportProgress((i+1).ToString(), 100, result => {
					if (result) Debug.Log ("Successfully reported achievement progress");
					else Debug.Log ("Failed to report achievement");
				});
			}
			UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			
		}
	}

	/// <summary>
	/// Adds every mod on item testItem to the matching derived field, and does nothing for -1. It
	/// only adds, so it must follow the resets in calculateDerivedStats, or bonuses would pile up
	/// on each call. Armor mods go to defenses[0] and resistance mods subtract from the elemental
	/// entries. Mod types not listed have no effect.
	/// </summary>
	public virtual void checkWeaponMods(int testItem)
	{
		if(testItem != -1)
		{
			for(int i = 0; i < items[testItem].mods.Length; i++)
			{
				if(items[testItem].mods[i].modType == ModType.spellpower) spellpower += (int)items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.armor) defenses[0] += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.meleeCrit) meleeCritChance += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.spellCrit) spellCritChance += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.meleeCritMult) meleeCritMultiplier += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.spellCritMult) spellCritMultiplier += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.lifeSteal) lifeDraining += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.moveSpeed) playerSpeed += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.health) maxHealth += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.bonusGold) bonusGold += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.bonusXP) bonusXP += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.dodge) dodgeChance += (int)items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.regen) healthRegen += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.fireD) defenses[(int)DamageType.fire] -= items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.iceD) defenses[(int)DamageType.ice] -= items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.lightningD) defenses[(int)DamageType.lightning] -= items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.holyD) defenses[(int)DamageType.holy] -= items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.unholyD) defenses[(int)DamageType.unholy] -= items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.poisonD) defenses[(int)DamageType.poison] -= items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.cooldownSpeed && !debugMode) cooldownSpeed += items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.noCooldown) noCooldown += (int)items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.weaponPower) bonusWeaponPower += (int)items[testItem].mods[i].modPower;
				else if(items[testItem].mods[i].modType == ModType.attackSpeed) attackSpeed += items[testItem].mods[i].modPower;
			}
		}
	}

	/// <summary>
	/// Call after any change to attributes, level, difficulty, equipment or passives. It resets all
	/// derived fields, then adds attribute values, passives, armor, health, skill cooldowns,
	/// resistances and dodge. Item mods come last, so they stack on top of everything.
	/// </summary>
	public virtual void calculateDerivedStats()
	{
			//reset mods 
		attackSpeed = 0;
		bonusWeaponPower = 0;
		// In debug mode the value 100 set by Awake is kept.
		if(!debugMode) cooldownSpeed = 1;
		noCooldown = 0;
		healthRegen = 0;
		bonusGold = 0;
		bonusXP = 0;
		lifeDraining = 0;
		playerSpeed = 1;
		spellpower = 0;
		meleeCritMultiplier = 1.5f;
		spellCritMultiplier = 1.5f;
		// The loop starts at 1. The physical entry is set at the armor step below and not by this
		// reset.
		for(int i = 1; i < defenses.Length; i++) defenses[i] = 1;

		// Crit chance starts at half of SKL, rounded. SKL 10 gives 5.
		meleeCritChance = Mathf.RoundToInt(0.5f * SKL);
		spellCritChance = Mathf.RoundToInt(0.5f * SKL);
		// These passives read power[currentRank] directly. passiveRank, used further down, returns
		// 0 for an unlearned rank instead.
		if(passiveEquipped((int)PassiveName.Pref_SellingsSword)) spellCritChance += passives[(int)PassiveName.Pref_SellingsSword].power[passives[(int)PassiveName.Pref_SellingsSword].currentRank];
		if(passiveEquipped((int)PassiveName.Pref_ZipyBow)) meleeCritMultiplier += passives[(int)PassiveName.Pref_ZipyBow].power[passives[(int)PassiveName.Pref_ZipyBow].currentRank];
		if(passiveEquipped((int)PassiveName.Pref_Fingkel)) spellCritMultiplier += passives[(int)PassiveName.Pref_Fingkel].power[passives[(int)PassiveName.Pref_Fingkel].currentRank];
		if(passiveEquipped((int)PassiveName.Pref_ShapeyBoots)) playerSpeed += passives[(int)PassiveName.Pref_ShapeyBoots].power[passives[(int)PassiveName.Pref_ShapeyBoots].currentRank];
		if(passiveEquipped((int)PassiveName.Pref_MoneyPants)) bonusGold += passives[(int)PassiveName.Pref_MoneyPants].power[passives[(int)PassiveName.Pref_MoneyPants].currentRank];
		if(passiveEquipped((int)PassiveName.Pref_JustBrains)) bonusXP += passives[(int)PassiveName.Pref_JustBrains].power[passives[(int)PassiveName.Pref_JustBrains].currentRank];
		if(!debugMode) if(passiveEquipped((int)PassiveName.Pref_TimeyCloak)) cooldownSpeed += passiveRank((int)PassiveName.Pref_TimeyCloak);
		if(passiveEquipped((int)PassiveName.Pref_ConservingCap)) noCooldown += (int)passiveRank((int)PassiveName.Pref_ConservingCap);
		if(passiveEquipped((int)PassiveName.Pref_SlashyBelt)) attackSpeed += passiveRank((int)PassiveName.Pref_SlashyBelt);
		defenses[(int)DamageType.physical] = calculateArmor();
		// Base health is 475 + 5 per END + 10 per level above 1. END 10 at LVL 1 gives 525, and
		// difficulty -2 doubles that to 1050. Rounding happens after the gloves multiplier.
		maxHealth = 475 + END * 5 + (LVL - 1) * 10; //(534 test)
		if(difficulty == -1) maxHealth *= 1.5f;
		else if(difficulty == -2) maxHealth *= 2;
		if(passiveEquipped((int)PassiveName.Pref_HealthyGloves)) maxHealth *= passives[(int)PassiveName.Pref_HealthyGloves].power[passives[(int)PassiveName.Pref_HealthyGloves].currentRank];
		maxHealth = Mathf.RoundToInt(maxHealth);

		  //equipped skills cooldown
		for(int i = 0; i < equippedSkills.Length; i++) if(equippedSkills[i] != SkillName.Empty) cooldowns[i] = skills[(int)equippedSkills[i]].cooldown[skills[(int)equippedSkills[i]].currentRank];

		  // resistances 
		if(passiveEquipped((int)PassiveName.Pref_MixedResistance)) 
		{
			defenses[(int)DamageType.fire] -= passiveRank((int)PassiveName.Pref_MixedResistance);
			defenses[(int)DamageType.ice] -= passiveRank((int)PassiveName.Pref_MixedResistance);
			defenses[(int)DamageType.lightning] -= passiveRank((int)PassiveName.Pref_MixedResistance);
		}
		if(passiveEquipped((int)PassiveName.Pref_ConditionalResistance)) 
		{
			defenses[(int)DamageType.holy] -= passiveRank((int)PassiveName.Pref_ConditionalResistance);
			defenses[(int)DamageType.unholy] -= passiveRank((int)PassiveName.Pref_ConditionalResistance);
		}
		if(passiveEquipped((int)PassiveName.Pref_ChemicalResistance)) 
		{
			defenses[(int)DamageType.poison] -= passiveRank((int)PassiveName.Pref_ChemicalResistance);
			defenses[(int)DamageType.unholy] -= passiveRank((int)PassiveName.Pref_ChemicalResistance);
		}
		if(passiveEquipped((int)PassiveName.Pref_BonusHealthRegen)) healthRegen += passiveRank((int)PassiveName.Pref_BonusHealthRegen);

		// Dodge is (DEX - 5) / 2, truncated and capped at 30 before bonuses. DEX 10 gives 2 and
		// DEX 70 gives 30. The passive and item mods added after the cap can take it higher.
		dodgeChance = (int)((DEX - 5) * 0.5f);
		if(dodgeChance > 30) dodgeChance = 30;
		if(passiveEquipped((int)PassiveName.Pref_RunsInFamily)) dodgeChance += (int)passiveRank((int)PassiveName.Pref_RunsInFamily);

		if(passiveEquipped((int)PassiveName.Pref_VampirismPref)) lifeDraining += passiveRank((int)PassiveName.Pref_VampirismPref);

		//find equipped mods
		checkWeaponMods(primaryWeapon);
		checkWeaponMods(offhand);
		checkWeaponMods(playerArmor);
		checkWeaponMods(trinket1);
		checkWeaponMods(trinket2);

		// Health is only lowered to fit a smaller maximum. A larger maximum does not refill it.
		if(health > maxHealth) health = maxHealth;
	}

	/// <summary>
	/// Scans all six passive slots and compares the enum values as ints.
	/// </summary>
	public virtual bool passiveEquipped(int whichPassive) 
	{
		for(int i = 0; i < equippedPassives.Length; i++)
		{
			if((int)equippedPassives[i] == whichPassive) return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the power value at the passive's current rank. An unlearned passive (rank -1) logs a
	/// message and returns 0.
	/// </summary>
	public virtual float passiveRank(int whichPassive)
	{
		if(passives[whichPassive].currentRank == -1) 
		{
			print("ability failure, rank = -1");
			return 0;
		}
		return passives[whichPassive].power[passives[whichPassive].currentRank];
	}

	/// <summary>
	/// Sums body armor and the offhand's armor (shields only), scales it by the RggedShirt
	/// multiplier and truncates. 30 + 12 = 42 with a multiplier of 1.5 gives 63.
	/// </summary>
	public virtual int calculateArmor()
	{
		int calculatedArmor = 0;
		if(playerArmor != -1) calculatedArmor += items[playerArmor].armor;
		if(offhand != -1 && items[offhand].itemType == ItemType.shield) calculatedArmor += items[offhand].armor;
		if(passiveEquipped((int)PassiveName.Pref_RggedShirt)) calculatedArmor = (int)(calculatedArmor * passives[(int)PassiveName.Pref_RggedShirt].power[passives[(int)PassiveName.Pref_RggedShirt].currentRank]);
		return calculatedArmor;
	}

	/// <summary>
	/// Fists (-1) deal (STR/2 + DEX/2) × 0.65, so STR 10 and DEX 10 give 6.5. A weapon deals its
	/// weaponPower plus bonusWeaponPower plus each attribute times that weapon's scaling. A
	/// weapon-type factor follows, then two groups of passive multipliers, then rounding.
	/// </summary>
	public virtual float weaponDamage(int whichWeapon) //-1 is fists
	{
		if(passiveEquipped((int)PassiveName.Pref_FlauntyDude)) STR += Mathf.RoundToInt(defenses[(int)DamageType.physical] * passiveRank((int)PassiveName.Pref_FlauntyDude));
		float calculatedDamage = 0;
		if(whichWeapon == -1) calculatedDamage += (STR * 0.5f + DEX * 0.5f) * 0.65f;
		else
		{
			calculatedDamage += items[whichWeapon].weaponPower;
			calculatedDamage += bonusWeaponPower;
			calculatedDamage += DEX * items[whichWeapon].scaling.DEX;
			calculatedDamage += STR * items[whichWeapon].scaling.STR;
			calculatedDamage += INT * items[whichWeapon].scaling.INT;
			calculatedDamage += SKL * items[whichWeapon].scaling.SKL;
			calculatedDamage += END * items[whichWeapon].scaling.END;
			calculatedDamage += CHA * items[whichWeapon].scaling.CHA;
		}
		if(passiveEquipped((int)PassiveName.Pref_HunchyForearms)) calculatedDamage += 0.5f * END;

		// Type factors: fist 0.85, dagger 0.9, two-handed sword, mace or axe 1.25, bow or staff
		// 1.5. Other types keep 1.
		if(whichWeapon != -1) if(items[whichWeapon].itemType == ItemType.fist) calculatedDamage *= 0.85f;
		else if(items[whichWeapon].itemType == ItemType.dagger) calculatedDamage *= 0.9f;
		else if(items[whichWeapon].itemType == ItemType.sword2 || items[whichWeapon].itemType == ItemType.mace2 || items[whichWeapon].itemType == ItemType.axe2) calculatedDamage *= 1.25f;
		else if(items[whichWeapon].itemType == ItemType.bow || items[whichWeapon].itemType == ItemType.staff) calculatedDamage *= 1.5f;

		if(passiveEquipped((int)PassiveName.Pref_FlauntyDude)) STR -= Mathf.RoundToInt(defenses[(int)DamageType.physical] * passiveRank((int)PassiveName.Pref_FlauntyDude));

		// Passive ranks in this group are added to a base of 1, so a rank of 0.2 multiplies damage
		// by 1.2.
		float multiplier = 1; //base, add 
		if(passiveEquipped((int)PassiveName.Pref_BlademasterPref) && whichWeapon != -1) if(items[whichWeapon].itemType == ItemType.sword || items[whichWeapon].itemType == ItemType.dagger || items[whichWeapon].itemType == ItemType.axe || items[whichWeapon].itemType == ItemType.sword2 || items[whichWeapon].itemType == ItemType.axe2) multiplier += passiveRank((int)PassiveName.Pref_BlademasterPref);
		if(passiveEquipped((int)PassiveName.Pref_BlunderbussPref)) if(whichWeapon == -1 || items[whichWeapon].itemType == ItemType.mace || items[whichWeapon].itemType == ItemType.mace2 || items[whichWeapon].itemType == ItemType.fist) multiplier += passiveRank((int)PassiveName.Pref_BlunderbussPref);
		calculatedDamage *= multiplier;

		 // This second group is summed separately and then multiplied in, so the groups compound.
		 // A first group of 1.2 and a second group of 1.5 give 1.8 times the damage.
		 multiplier = 1; //test adding all together for any cube tricks
		if(whichWeapon != -1 && passiveEquipped((int)PassiveName.Pref_FieryPassion)) if(items[whichWeapon].damageType == DamageType.fire || items[whichWeapon].damageType == DamageType.ice || items[whichWeapon].damageType == DamageType.lightning) multiplier += passiveRank((int)PassiveName.Pref_FieryPassion);
		if(whichWeapon != -1 && passiveEquipped((int)PassiveName.Pref_PoisonousDonny)) if(items[whichWeapon].damageType == DamageType.unholy || items[whichWeapon].damageType == DamageType.poison) multiplier += passiveRank((int)PassiveName.Pref_PoisonousDonny);
		if(whichWeapon != -1 && passiveEquipped((int)PassiveName.Pref_CertainPiety)) if(items[whichWeapon].damageType == DamageType.holy) multiplier += passiveRank((int)PassiveName.Pref_CertainPiety);
		if(playerArmor != -1 && passiveEquipped((int)PassiveName.Pref_LightyBones)) if(items[playerArmor].itemType == ItemType.lightArmor) multiplier += passiveRank((int)PassiveName.Pref_LightyBones);
		calculatedDamage *= multiplier;

		calculatedDamage = Mathf.RoundToInt(calculatedDamage); //goof proof

		return calculatedDamage;
	}

	 /// <summary>
	 /// The i and o keys reload and store the local achievement flags.
	 /// </summary>
	 public virtual void Update () {
		if(Input.GetKeyDown("i"))
		{
			loadLocalAchievos();
		}

		if(Input.GetKeyDown("o"))
		{
			saveLocalAchievos();
		}

		timePlayed.z += Time.deltaTime;
		// A frame that pushes seconds from 59.9 to 60.1 adds a minute and leaves 0.1 seconds.
		if(timePlayed.z >= 60)
		{
			timePlayed.y += 1;
			timePlayed.z -= 60;
		}

		if(timePlayed.y >= 60)
		{
			timePlayed.x += 1;
			timePlayed.y -= 60;
		}

			//merchants respawn
		for(int i = 0; i < merchants.merchants.Length; i++) if(merchants.merchants[i].timer > 0) merchants.merchants[i].timer -= Time.deltaTime;

		// The k key clears all PlayerPrefs, including save slots and achievement flags, but only
		// in the macOS editor.
		if(Input.GetKeyDown("k") && Application.platform == RuntimePlatform.OSXEditor)
		{
			PlayerPrefs.DeleteAll();
			print("deleted all");
		}
	}

	#region savingAndLoading

	/// <summary>
	/// Serializes the state into fifteen sections joined by '~', each a '|' list. load reads them
	/// by position, so sections and values must keep their order, and new data belongs at the end.
	/// </summary>
	public virtual void save(int whichSlot)
	{
		// Used as the value true in the comparisons below.
		bool saveTrue = true;

			//zones data
		string save0 = string.Empty;
		// Two flags per zone, discovered then entered. Two zones, only the first discovered, give
		// "1|0|0|0".
		for(int i = 0; i < zones.zones.Length; i++)
		{
			if(save0 == string.Empty)
			{
				if(zones.zones[i].discovered) save0 = "1";
				else save0 = "0";
				if(zones.zones[i].entered) save0 += "|1";
				else save0 += "|0";
			}
			else
			{
				if(zones.zones[i].discovered) save0 += "|1";
				else save0 += "|0";
				if(zones.zones[i].entered) save0 += "|1";
				else save0 += "|0";
			}
		}

			//items count
		string save1 = string.Empty;
		for(int i = 0; i < items.Length; i++)
		{
			if(save1 == string.Empty) save1 = items[i].quantity.ToString();
			else save1 += "|" + items[i].quantity.ToString();
		}

			//player stats 
		string save2 = string.Empty;
		// Stats take positions 0 to 20. Then come male at 21 and pointsToSpend at 22, which load
		// treats as optional.
		save2 += LVL + "|" + gold + "|" + XP + "|" + nextLevel + "|" + STR + "|" + DEX + "|" + SKL + "|" + END + "|" + INT + "|" + CHA + "|" + skillCount + "|" + passiveCount
			+ "|" + primaryWeapon + "|" + offhand + "|" + playerArmor + "|" + trinket1 + "|" + trinket2 + "|" + playerHead + "|" + timePlayed.x + "|" + timePlayed.y + "|" + timePlayed.z;
		if(male) save2 += "|1"; else save2 += "|0";
		save2 += "|" + pointsToSpend;

			//options
		string save3 = string.Empty;
		if(music) save3 = "1"; else save3 = "0";
		if(sound) save3 += "|1"; else save3 += "|0";
		save3 += "|" + masterVolume + "|" + SFXVolume + "|" + musicVolume;

		if(automaticTargeting) save3 += "|1"; else save3 += "|0";
		if(automaticPursuit) save3 += "|1"; else save3 += "|0";
		if(damageNumbers) save3 += "|1"; else save3 += "|0";
		if(XPannouncements) save3 += "|1"; else save3 += "|0";

		save3 += "|" + returnLocation.x + "|" + returnLocation.y;

		if(escapedBefore) save3 += "|1"; else save3 += "|0";

		// forceEncounter starts at position 12 of the options section, followed by difficulty and
		// arenaRecord.
		for(int i = 0; i < forceEncounter.Length; i++) save3 += "|" + forceEncounter[i];
		save3 += "|" + difficulty;
		save3 += "|" + arenaRecord;

			//skills
		string save4 = string.Empty;
		// The last skill slot is left out, and load does not touch it either.
		for(int i = 0; i < equippedSkills.Length-1; i++) //don't save bump slot
		{
			if(i == 0) save4 = ((int)equippedSkills[i]).ToString();
			else save4 += "|" + ((int)equippedSkills[i]).ToString();
		}

			//passives
		string save5 = string.Empty;
		for(int i = 0; i < equippedPassives.Length; i++) 
		{
			if(i == 0) save5 = ((int)equippedPassives[i]).ToString();
			else save5 += "|" + ((int)equippedPassives[i]).ToString();
		}

			//quest status
		string save6 = string.Empty;
		for(int i = 0; i < quests.quests.Length; i++)
		{
			if(save6 == string.Empty) save6 = ((int)quests.quests[i].status).ToString();
			else save6 += "|" + ((int)quests.quests[i].status).ToString();
		}

			//skills rank
		string save7 = string.Empty;
		for(int i = 0; i < skills.Length; i++)
		{
			if(i == 0) save7 = skills[i].currentRank.ToString();
			else save7 += "|" + skills[i].currentRank.ToString();
		}

			//passive rank
		string save8 = string.Empty;
		for(int i = 0; i < passives.Length; i++) 
		{
			if(i == 0) save8 = passives[i].currentRank.ToString();
			else save8 += "|" + passives[i].currentRank.ToString();
		}

			//whatever the player's name is 
		string save9 = playerName;

			//alive/robbing data
		string save10 = string.Empty;
		// The alive and canBeRobbed values are written as text, and load parses them back as ints.
		for(int i = 0; i < NPCData.Data.Length; i++)
		{
			if(save10 == string.Empty) save10 = NPCData.Data[i].alive.ToString();
			else save10 += "|" + NPCData.Data[i].alive;
		}
		
		string save11 = string.Empty;
		for(int i = 0; i < NPCData.Data.Length; i++)
		{
			if(save11 == string.Empty) save11 = NPCData.Data[i].canBeRobbed.ToString();
			else save11 += "|" + NPCData.Data[i].canBeRobbed;
		}

			//pickup/key pickups
		string save12 = string.Empty;
		// Pickup and key flags are stored as "1" or "0".
		for(int i = 0; i < pickupData.Data.Length; i++)
		{
			if(save12 == string.Empty) 
			{
				if(pickupData.Data[i] == saveTrue) save12 = "1"; else save12 = "0";
			}
			else 
			{
				if(pickupData.Data[i] == saveTrue) save12 += "|1"; else save12 += "|0";
			}
		}

		string save13 = string.Empty;
		for(int i = 0; i < keyData.Data.Length; i++)
		{
			if(save13 == string.Empty) 
			{
				if(keyData.Data[i].acquired == saveTrue) save13 = "1"; else save13 = "0";
			}
			else 
			{
				if(keyData.Data[i].acquired == saveTrue) save13 += "|1"; else save13 += "|0";
			}
		}

			//zone entrance cooldowns
		string save14 = string.Empty;
		// Records the zone index and entrance index of each entrance whose cooldown is above 0.
		// Only which entrances are locked is saved, not the time left.
		for(int i = 0; i < zones.zones.Length; i++)
		{
			for(int j = 0; j < zones.zones[i].entrances.Length; j++)
			{
				if(zones.zones[i].entrances[j].cooldown > 0)
				{
					if(save14 == string.Empty)	save14 = i + "|" + j;
					else save14 += "|" + i + "|" + j;
				}
			}
		}
		// "none" marks the section as present but empty, and load skips it.
		if(save14 == string.Empty) save14 = "none";

		string final = save0 + "~" + save1 + "~" + save2 + "~" + save3 + "~" + save4 + "~" + save5 + "~" + save6 + "~" + save7 + "~" + save8 + "~" + save9 + "~" + save10 + "~" + save11 + "~" + save12 + "~" + save13 + "~" + save14;

		// Slot 0 stays in memory. Slot n goes to PlayerPrefs key "Data" + n and is written to disk
		// at once.
		if(whichSlot == 0) slotZero = final;
		else
		{
			PlayerPrefs.SetString("Data" + whichSlot,final);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Restores the state by reading the sections at the same positions save wrote them. Derived
	/// stats are not recalculated here.
	/// </summary>
	public virtual void load(int whichSlot)
	{
		// Timers go to 0 so merchants can restock after loading.
		for(int i = 0; i < merchants.merchants.Length; i++) merchants.merchants[i].timer = 0;//randomize after they setup their inventory

		string temp;
		if(whichSlot == 0) temp = slotZero;
		else temp = PlayerPrefs.GetString("Data"+ whichSlot);

		string[] split0 = temp.Split ('~');

			//zones 
		string save0 = split0[0];
		string[] zonesSplit = save0.Split ('|');
		int current = 0;
		// current moves through the flags two per zone, discovered then entered.
		for(int i = 0; i < zones.zones.Length; i++)
		{
			if(current < zonesSplit.Length)
			{
				if(zonesSplit[current] == "0") zones.zones[i].discovered = false;
				else zones.zones[i].discovered = true;
				current ++;
				if(zonesSplit[current] == "0") zones.zones[i].entered = false;
				else zones.zones[i].entered = true;
				current ++;
			}
		}

			//items
		string save1 = split0[1];
		string[] itemSplit = save1.Split ('|');
		// Only as many items as the save lists are set. Items past that keep their current
		// quantity.
		for(int i = 0; i < itemSplit.Length; i++) items[i].quantity = System.Int32.Parse(itemSplit[i]);
			
			//player stats
		string save2 = split0[2];
		string[] stats = save2.Split ('|');
		LVL = System.Int32.Parse(stats[0]);
		gold = System.Int32.Parse(stats[1]);
		// XP and nextLevel are floats and are parsed as floats, so fractional values load as
		// saved.
		XP = float.Parse(stats[2]);
		nextLevel = float.Parse(stats[3]);
		STR = System.Int32.Parse(stats[4]);
		DEX = System.Int32.Parse(stats[5]);
		SKL = System.Int32.Parse(stats[6]);
		END = System.Int32.Parse(stats[7]);
		INT = System.Int32.Parse(stats[8]);
		CHA = System.Int32.Parse(stats[9]);
		skillCount = System.Int32.Parse(stats[10]);
		passiveCount = System.Int32.Parse(stats[11]);
		primaryWeapon = System.Int32.Parse(stats[12]);
		offhand = System.Int32.Parse(stats[13]);
		playerArmor = System.Int32.Parse(stats[14]);
		trinket1 = System.Int32.Parse(stats[15]);
		trinket2 = System.Int32.Parse(stats[16]);
		playerHead = System.Int32.Parse(stats[17]);
		timePlayed.x = float.Parse(stats[18]);
		timePlayed.y = float.Parse(stats[19]);
		timePlayed.z = float.Parse(stats[20]);

		if(stats[21] == "1") male = true; else male = false;
		// Saves with only 22 stats keep the current pointsToSpend.
		if(stats.Length >= 23) pointsToSpend = System.Int32.Parse(stats[22]);

			//optinons 
		string save3 = split0[3];
		string[] options = save3.Split ('|');

		if(options[0] == "1") music = true; else music = false;
		if(options[1] == "1") sound = true; else sound = false;

		masterVolume = float.Parse(options[2]);
		SFXVolume = float.Parse(options[3]);
		musicVolume = float.Parse(options[4]);
		
		if(options[5] == "1") automaticTargeting = true; else automaticTargeting = false;
		if(options[6] == "1") automaticPursuit = true; else automaticPursuit = false;
		if(options[7] == "1") damageNumbers = true; else damageNumbers = false;
		if(options[8] == "1") XPannouncements = true; else XPannouncements = false;

		returnLocation.x = float.Parse(options[9]);
		returnLocation.y = float.Parse(options[10]);

		// If the value is missing, escapedBefore becomes false.
		if(options.Length >= 12 && options[11] == "1") escapedBefore = true; else escapedBefore = false;

		// From index 12 come the forceEncounter values, as many as save writes, then difficulty and
		// arenaRecord. The length check only proves index 12 exists, so a save that stops inside
		// the forceEncounter values would throw.
		if(options.Length >= 13) for(int i = 12; i < 12 + forceEncounter.Length; i++) forceEncounter[i - 12] = System.Int32.Parse(options[i]);
		// The positions of difficulty and arenaRecord move with the length of forceEncounter. With
		// 3 entries they sit at 15 and 16.
		if(options.Length >= 13 + forceEncounter.Length) difficulty = float.Parse(options[12 + forceEncounter.Length]);
		if(options.Length >= 14 + forceEncounter.Length) arenaRecord = System.Int32.Parse(options[13 + forceEncounter.Length]);

			//skills
		string save4 = split0[4];
		string[] skillSplit = save4.Split ('|');
		for(int i = 0; i < equippedSkills.Length - 1; i++) equippedSkills[i] = (SkillName)System.Int32.Parse(skillSplit[i]);

			//passives
		string save5 = split0[5];
		string[] passiveSplit = save5.Split ('|');
		for(int i = 0; i < equippedPassives.Length; i++) equippedPassives[i] = (PassiveName)System.Int32.Parse(passiveSplit[i]);

			//quests
		string save6 = split0[6];
		string[] questSplit = save6.Split ('|');
		for(int i = 0; i < questSplit.Length; i++) quests.quests[i].status = (QuestStatus)System.Int32.Parse(questSplit[i]);

			//skills
		string save7 = split0[7];
		string[] skillRankSplit = save7.Split ('|');
		for(int i = 0; i < skillRankSplit.Length; i++) skills[i].currentRank = System.Int32.Parse(skillRankSplit[i]);

			//passives
		string save8 = split0[8];
		string[] passiveRankSplit = save8.Split ('|');
		for(int i = 0; i < passiveRankSplit.Length; i++) passives[i].currentRank = System.Int32.Parse(passiveRankSplit[i]);

			//player name
		playerName = split0[9];


			//npc data
		string save10 = split0[10];
		string[] save10Split = save10.Split ('|');
		for(int i = 0; i < save10Split.Length; i++) NPCData.Data[i].alive = System.Int32.Parse(save10Split[i]);

		string save11 = split0[11];
		string[] save11Split = save11.Split ('|');
		for(int i = 0; i < save11Split.Length; i++) NPCData.Data[i].canBeRobbed = System.Int32.Parse(save11Split[i]);

		string save12 = split0[12];
		string[] save12Split = save12.Split ('|');
		for(int i = 0; i < save12Split.Length; i++) 
		{
			if(save12Split[i] == "1") pickupData.Data[i] = true;
			else pickupData.Data[i] = false;
		}

		string save13 = split0[13];
		string[] save13Split = save13.Split ('|');
		for(int i = 0; i < save13Split.Length; i++) 
		{
			if(save13Split[i] == "1") keyData.Data[i].acquired = true;
			else keyData.Data[i].acquired = false;
		}

			//zone cooldowns clear
		for(int i = 0; i < zones.zones.Length; i++)
		{
			for(int j = 0; j < zones.zones[i].entrances.Length; j++)
			{
				zones.zones[i].entrances[j].cooldown = 0;
			}
		}

		// Saves with only 14 sections leave every entrance cooldown at 0.
		if(split0.Length >= 15) //prevent trouble when people upgrade version
		{
			string save14 = split0[14];
			string[] save14Split = save14.Split ('|');
			if(save14Split.Length > 0 && save14Split[0] != "none")
			{
				// Reads the list two values at a time, as a zone index and an entrance index.
				for(int i = 0; i < save14Split.Length; i+= 2) zones.zones[System.Int32.Parse(save14Split[i])].entrances[System.Int32.Parse(save14Split[i+1])].cooldown = 1;
			}
		}
	}

	public virtual void requestSave() //on world map load, basically
	{
		// Called by other code to write the active slot. Slot 0 is skipped because it is only the
		// in-memory snapshot.
		if(activeSaveSlot != 0) save(activeSaveSlot);
	}
	
	public virtual void OnApplicationQuit()
	{
	}
	
	public virtual void OnApplicationPause()
	{
	}

	#endregion

	/// <summary>
	/// Fills in the markers written in dialog and story text: a typed \n starts a new line, "?name" is
	/// the player's name and "[his|her]" picks the first word for a male player, the second for a
	/// female one.
	/// </summary>
	public virtual string extractSpecialCharacters(string theString)
	{
		// With a female player, "[his|her] sword" becomes "her sword". The player's name replaces
		// "?name" first.
		theString = theString.Replace("\\n", "\n").Replace("?name", playerName);
		int open = theString.IndexOf('[');
		while(open >= 0)
		{
			int bar = theString.IndexOf('|', open), close = theString.IndexOf(']', open);
			// Stops at a '[' with no '|' after it, or where the ']' comes before the '|'. The rest
			// of the text stays as it is.
			if(bar < 0 || close < bar) break;
			string chosen = male ? theString.Substring(open + 1, bar - open - 1) : theString.Substring(bar + 1, close - bar - 1);
			theString = theString.Substring(0, open) + chosen + theString.Substring(close + 1);
			// The search picks up after the inserted word, so text already substituted is not
			// scanned again.
			open = theString.IndexOf('[', open + chosen.Length);
		}
		return theString;
	}

	/// <summary>
	/// whichItem is cast to int and used as an index into items. The price moves from the item's
	/// own tier toward a neighbouring tier by sellPrice. With tiers {10, 20, 40} and an item at
	/// tier 1, sellPrice 0.5 gives 20 + 20 × 0.5 = 30.
	/// </summary>
	public virtual float priceCheck(object whichItem)
	{
		float lowSlotValue = priceTiers[(int)items[(int)whichItem].priceTier];
		float highSlotValue;
		
		if(items[(int)whichItem].sellPrice >= 0) highSlotValue = (priceTiers[(int)items[(int)whichItem].priceTier+1]);
		else if((int)items[(int)whichItem].priceTier > 0) highSlotValue = (priceTiers[(int)items[(int)whichItem].priceTier-1]);
		else highSlotValue = 0;
		
		float difference = Mathf.Abs(highSlotValue-lowSlotValue); 

		lowSlotValue += difference * items[(int)whichItem].sellPrice; 

		return lowSlotValue;

	}

	/// <summary>
	/// Restocks the merchant from three item tiers around the player's level. Stock rolls use
	/// chance .y in the matching tier, .x in the tier below and .z in the tier above. inventory is
	/// indexed by item id, and 1 means in stock.
	/// </summary>
	public virtual void randomizeMerchant(int whichMerchant)
	{
		int tierToUse = 0;
		// Uses the first tier whose levelRange contains LVL. Setting i to the length ends the
		// loop. If no tier matches, tier 0 is used.
		for(int i = 0; i < itemTiers.tiers.Length; i++)
		{
			if(LVL >= itemTiers.tiers[i].levelRange.x && LVL <= itemTiers.tiers[i].levelRange.y)
			{
				tierToUse = i;
				i = itemTiers.tiers.Length;
			}
		}
		
		// The matching tier is capped at merchandiseTier - 1. The tier above, checked later, is
		// bounded only by the table length.
		if(tierToUse > merchants.merchants[whichMerchant].merchandiseTier-1) tierToUse = merchants.merchants[whichMerchant].merchandiseTier-1;

		//randomize merchant inventory based on player level
		for(int j = 0; j < merchants.merchants[whichMerchant].inventory.Length; j++)
		{
			// Everything is cleared first, so only items that win this round's rolls stay in
			// stock.
			merchants.merchants[whichMerchant].inventory[j] = 0;
		}
		for(int j = 0; j < itemTiers.tiers[tierToUse].member.Length; j++)
		{
			int inInventory = itemTiers.tiers[tierToUse].member[j];
			if(items[inInventory].notOnMerchants == false)
			{
				if(items[inInventory].itemType == ItemType.trinket)
				{
					// Random.Range(0,101) returns a whole number from 0 to 100. A chance of 100
					// always stocks the item, and a chance of c wins c + 1 times in 101.
					if(Random.Range(0,101) <= merchants.merchants[whichMerchant].trinketChance.y) merchants.merchants[whichMerchant].inventory[inInventory] = 1;
				}
				else if(items[inInventory].itemType == ItemType.lightArmor || items[inInventory].itemType == ItemType.heavyArmor)
				{
					if(Random.Range(0,101) <= merchants.merchants[whichMerchant].armorChance.y) merchants.merchants[whichMerchant].inventory[inInventory] = 1;
				}
				else
				{
					if(Random.Range(0,101) <= merchants.merchants[whichMerchant].weaponChance.y) merchants.merchants[whichMerchant].inventory[inInventory] = 1;
				}
			}
		}
		
		// Moves to the tier below, which is skipped when the current tier is 0.
		tierToUse--;
		if(tierToUse >= 0)
		{
			for(int j = 0; j < itemTiers.tiers[tierToUse].member.Length; j++)
			{
				int inInventory = itemTiers.tiers[tierToUse].member[j];
				if(items[inInventory].notOnMerchants == false)
				{
					if(items[inInventory].itemType == ItemType.trinket)
					{
						if(Random.Range(0,101) <= merchants.merchants[whichMerchant].trinketChance.x) merchants.merchants[whichMerchant].inventory[inInventory] = 1;
					}
					else if(items[inInventory].itemType == ItemType.lightArmor || items[inInventory].itemType == ItemType.heavyArmor)
					{
						if(Random.Range(0,101) <= merchants.merchants[whichMerchant].armorChance.x) merchants.merchants[whichMerchant].inventory[inInventory] = 1;
					}
					else
					{
						if(Random.Range(0,101) <= merchants.merchants[whichMerchant].weaponChance.x) merchants.merchants[whichMerchant].inventory[inInventory] = 1;
					}
				}
			}
		}
		// Adding 2 moves from the tier below to the tier above the matching one. Matching tier 2
		// rolls tiers 1, 2 and 3.
		tierToUse += 2;
		if(tierToUse < itemTiers.tiers.Length)
		{
			for(int j = 0; j < itemTiers.tiers[tierToUse].member.Length; j++)
			{
				int inInventory = itemTiers.tiers[tierToUse].member[j];
				if(items[inInventory].notOnMerchants == false) 
				{
					if(items[inInventory].itemType == ItemType.trinket)
					{
						if(Random.Range(0,101) <= merchants.merchants[whichMerchant].trinketChance.z) merchants.merchants[whichMerchant].inventory[inInventory] = 1;
					}
					else if(items[inInventory].itemType == ItemType.lightArmor || items[inInventory].itemType == ItemType.heavyArmor)
					{
						if(Random.Range(0,101) <= merchants.merchants[whichMerchant].armorChance.z) merchants.merchants[whichMerchant].inventory[inInventory] = 1;
					}
					else
					{
						if(Random.Range(0,101) <= merchants.merchants[whichMerchant].weaponChance.z) merchants.merchants[whichMerchant].inventory[inInventory] = 1;
					}
				}
			}
		}
	}
}
