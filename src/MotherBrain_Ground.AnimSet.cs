/*
 * Part of the MotherBrain_Ground component covering four jobs: posing a clone on the player,
 * choosing the animation set and attack slots for the equipped items, swapping the bow run cycle,
 * and debug input. LoadAnimSet reads DB.items at the two given indices and picks clip names for
 * the first loadout that matches. It fills playerAttacks through CopyAttack, which writes at the
 * shared whichCopySlot cursor and advances it, so the cursor must be reset to 0 before each
 * sequence. It then turns the chosen names into AnimationState fields, and altRunCycle later
 * replaces only the run states. DebugTools subtracts Time.deltaTime from its cheat timer, so it is
 * meant to be polled once per frame; it changes DB values and HUD glow state directly.
 */
using UnityEngine;

public partial class MotherBrain_Ground : MonoBehaviour
{
	/// <summary>
	/// Copies world position and rotation from the player to the clone, bone by bone. Each clone
	/// path matches the player path minus its leading "mayaFile" segment. The cloak bones are
	/// copied only when the clone has them. Every other bone must exist on both hierarchies,
	/// because Transform.Find returns null and reading .position from null throws.
	/// </summary>
	public virtual void cloneSnap()
	{
		cloneTransform.position = playerTransform.position;
		cloneTransform.rotation = playerTransform.rotation;
		// Bones are set parent first, then children, and always in world space. Moving a parent
		// afterwards would carry its already placed children along and spoil their pose, so keep
		// this order when adding bones.
		cloneTransform.Find("root").position = playerTransform.Find("mayaFile/root").position;
		cloneTransform.Find("root").rotation = playerTransform.Find("mayaFile/root").rotation;
		// Only the clone side is checked here. If the clone has a cloak bone that the player
		// lacks, the player-side Find still throws.
		if(cloneTransform.Find("cloakMaster/cloak2"))
		{
			cloneTransform.Find("cloakMaster/cloak2").position = playerTransform.Find("mayaFile/cloakMaster/cloak2").position;
			cloneTransform.Find("cloakMaster/cloak2").rotation = playerTransform.Find("mayaFile/cloakMaster/cloak2").rotation;
		}
		if(cloneTransform.Find("cloakMaster/cloak3"))
		{
			cloneTransform.Find("cloakMaster/cloak3").position = playerTransform.Find("mayaFile/cloakMaster/cloak3").position;
			cloneTransform.Find("cloakMaster/cloak3").rotation = playerTransform.Find("mayaFile/cloakMaster/cloak3").rotation;
		}
		if(cloneTransform.Find("cloakMaster/cloak4"))
		{
			cloneTransform.Find("cloakMaster/cloak4").position = playerTransform.Find("mayaFile/cloakMaster/cloak4").position;
			cloneTransform.Find("cloakMaster/cloak4").rotation = playerTransform.Find("mayaFile/cloakMaster/cloak4").rotation;
		}
		cloneTransform.Find("root/chest").position = playerTransform.Find("mayaFile/root/chest").position;
		cloneTransform.Find("root/chest").rotation = playerTransform.Find("mayaFile/root/chest").rotation;
		cloneTransform.Find("root/l_hip").position = playerTransform.Find("mayaFile/root/l_hip").position;
		cloneTransform.Find("root/l_hip").rotation = playerTransform.Find("mayaFile/root/l_hip").rotation;
		cloneTransform.Find("root/r_hip").position = playerTransform.Find("mayaFile/root/r_hip").position;
		cloneTransform.Find("root/r_hip").rotation = playerTransform.Find("mayaFile/root/r_hip").rotation;
		cloneTransform.Find("root/l_hip/l_knee").position = playerTransform.Find("mayaFile/root/l_hip/l_knee").position;
		cloneTransform.Find("root/l_hip/l_knee").rotation = playerTransform.Find("mayaFile/root/l_hip/l_knee").rotation;
		cloneTransform.Find("root/l_hip/l_knee/l_foot").position = playerTransform.Find("mayaFile/root/l_hip/l_knee/l_foot").position;
		cloneTransform.Find("root/l_hip/l_knee/l_foot").rotation = playerTransform.Find("mayaFile/root/l_hip/l_knee/l_foot").rotation;
		cloneTransform.Find("root/r_hip/r_knee").position = playerTransform.Find("mayaFile/root/r_hip/r_knee").position;
		cloneTransform.Find("root/r_hip/r_knee").rotation = playerTransform.Find("mayaFile/root/r_hip/r_knee").rotation;
		cloneTransform.Find("root/r_hip/r_knee/r_foot").position = playerTransform.Find("mayaFile/root/r_hip/r_knee/r_foot").position;
		cloneTransform.Find("root/r_hip/r_knee/r_foot").rotation = playerTransform.Find("mayaFile/root/r_hip/r_knee/r_foot").rotation;
		if(cloneTransform.Find("root/chest/cloak1"))
		{
			cloneTransform.Find("root/chest/cloak1").position = playerTransform.Find("mayaFile/root/chest/cloak1").position;
			cloneTransform.Find("root/chest/cloak1").rotation = playerTransform.Find("mayaFile/root/chest/cloak1").rotation;
		}
		cloneTransform.Find("root/chest/head").position = playerTransform.Find("mayaFile/root/chest/head").position;
		cloneTransform.Find("root/chest/head").rotation = playerTransform.Find("mayaFile/root/chest/head").rotation;
		cloneTransform.Find("root/chest/quiver").position = playerTransform.Find("mayaFile/root/chest/quiver").position;
		cloneTransform.Find("root/chest/quiver").rotation = playerTransform.Find("mayaFile/root/chest/quiver").rotation;
		cloneTransform.Find("root/chest/r_shoulder").position = playerTransform.Find("mayaFile/root/chest/r_shoulder").position;
		cloneTransform.Find("root/chest/r_shoulder").rotation = playerTransform.Find("mayaFile/root/chest/r_shoulder").rotation;
		cloneTransform.Find("root/chest/r_shoulder/r_elbow").position = playerTransform.Find("mayaFile/root/chest/r_shoulder/r_elbow").position;
		cloneTransform.Find("root/chest/r_shoulder/r_elbow").rotation = playerTransform.Find("mayaFile/root/chest/r_shoulder/r_elbow").rotation;
		cloneTransform.Find("root/chest/r_shoulder/r_elbow/r_hand").position = playerTransform.Find("mayaFile/root/chest/r_shoulder/r_elbow/r_hand").position;
		cloneTransform.Find("root/chest/r_shoulder/r_elbow/r_hand").rotation = playerTransform.Find("mayaFile/root/chest/r_shoulder/r_elbow/r_hand").rotation;
		cloneTransform.Find("root/chest/r_shoulder/r_elbow/r_hand/grip_r").position = playerTransform.Find("mayaFile/root/chest/r_shoulder/r_elbow/r_hand/grip_r").position;
		cloneTransform.Find("root/chest/r_shoulder/r_elbow/r_hand/grip_r").rotation = playerTransform.Find("mayaFile/root/chest/r_shoulder/r_elbow/r_hand/grip_r").rotation;
		cloneTransform.Find("root/chest/l_shoulder").position = playerTransform.Find("mayaFile/root/chest/l_shoulder").position;
		cloneTransform.Find("root/chest/l_shoulder").rotation = playerTransform.Find("mayaFile/root/chest/l_shoulder").rotation;
		cloneTransform.Find("root/chest/l_shoulder/l_elbow").position = playerTransform.Find("mayaFile/root/chest/l_shoulder/l_elbow").position;
		cloneTransform.Find("root/chest/l_shoulder/l_elbow").rotation = playerTransform.Find("mayaFile/root/chest/l_shoulder/l_elbow").rotation;
		cloneTransform.Find("root/chest/l_shoulder/l_elbow/l_hand").position = playerTransform.Find("mayaFile/root/chest/l_shoulder/l_elbow/l_hand").position;
		cloneTransform.Find("root/chest/l_shoulder/l_elbow/l_hand").rotation = playerTransform.Find("mayaFile/root/chest/l_shoulder/l_elbow/l_hand").rotation;
		cloneTransform.Find("root/chest/l_shoulder/l_elbow/l_hand/grip_l").position = playerTransform.Find("mayaFile/root/chest/l_shoulder/l_elbow/l_hand/grip_l").position;
		cloneTransform.Find("root/chest/l_shoulder/l_elbow/l_hand/grip_l").rotation = playerTransform.Find("mayaFile/root/chest/l_shoulder/l_elbow/l_hand/grip_l").rotation;
		
		// cloneRenderer and playerRenderer are paired by index, so playerRenderer must be at least
		// as long. Null clone entries are skipped.
		for(int s = 0; s < cloneRenderer.Length; s++)
		{
			if(cloneRenderer[s])
			{
				cloneRenderer[s].material.color = cloneColor;
				// Material.color returns a struct copy, so the alpha is changed on a local and
				// written back. The result keeps cloneColor's RGB but always has alpha 1.2,
				// whatever alpha cloneColor had.
				Color faded = cloneRenderer[s].material.color;
				faded.a = 1.2f;
				cloneRenderer[s].material.color = faded;
				// The clone shows or hides each part exactly as the player's renderer at the same
				// index does.
				cloneRenderer[s].enabled = playerRenderer[s].enabled;
			}
			
		}

	}
	
	/// <summary>
	/// mainhand and offhand are indices into DB.items, and -1 means the slot is empty. The else-if
	/// chain takes the first loadout that matches, so the order of the tests decides overlaps. For
	/// example, any mainhand whose animSet is onehander takes the first branch when offhand is -1,
	/// even if its itemType is staff or fist.
	/// </summary>
	public virtual void LoadAnimSet(int mainhand, int offhand)
	{
		// Effects from the previous set are destroyed and every slot's hitCount is zeroed. Slots
		// that the new set does not refill therefore end with a hitCount of 0.
		for(int a = 0; a < playerAttacks.Length; a++)
		{
			if(playerAttacks[a].effect != null)
				Destroy(playerAttacks[a].effect.gameObject);
			playerAttacks[a].hitCount = 0;
		}
		
		// This default melee range stands unless a branch overrides it: staff and
		// onehander-plus-bow use 60, and bow alone uses 30.
		DB.attackRange = 7.4f;
			
		// These clips are shared by every loadout and set before the branch. Only the twohander
		// branch replaces one of them, shoutAnim.
		blockAnim = "shield_block";
		playerAnimation[blockAnim].layer = 2;
		blockState = playerAnimation[blockAnim];
		//specialcase
		bowAttackState = playerAnimation["bow_attack_special"];
		additiveBlockAnim = "shield_block_additive";
		playerAnimation[additiveBlockAnim].layer = 2;
		playerAnimation[additiveBlockAnim].blendMode = AnimationBlendMode.Additive;
		spellDischargeAnim = "staff_spellDischarge";
		
		shoutAnim = "shield_shout";
		shieldRushAnim = "shield_rush";
		whirlwindAnim = "greatsword_whirlwind";
		pounceAnim = "greatsword_pounce";
		throwAnim = "sword_throw";
		dodgeAnim = "shield_dodge";
		blowdartAnim = "dual_blowdart";
		deathAnim = "sword_death1";
		
		//onehander alone
		if(mainhand != -1 && DB.items[mainhand].animSet == AnimSet.onehander && offhand == -1)
		{
			idle2CombatAnim = "sword_idle2combat";
			if(DB.male) 
			{
				runAnim = "sword_run";
				runCombatAnim = "sword_run";
				idleAnim = "sword_idle";
			}
			else
			{
				runAnim = "sword_run_f";
				runCombatAnim = "sword_run_f";
				idleAnim = "sword_idle_f";
			}
			runBackwardsAnim = "sword_run_backwards";
			idleCombatAnim = "sword_idle_combat";
			ping1Anim = "sword_ping1";
			ping2Anim = "sword_ping2";
			castAnim = "sword_cast";
			powerAttackAnim = "sword_powerAttack";
			spinAttackAnim = "sword_spinAttack";
			riposteStanceAnim = "sword_riposteStance";
			thrustAnim = "sword_thrust";
			dodgeAnim = "shield_dodge";
			drinkAnim = "sword_drink";
			spellChargeAnim = "staff_spellCharge";
			
			// Resetting the cursor makes the order of CopyAttack calls the slot order. For a
			// sword, DB.attacks 1, 3, 0 and 4 land in playerAttacks slots 0, 1, 2 and 3.
			whichCopySlot = 0;
			if(DB.items[mainhand].itemType == ItemType.sword)
			{
				CopyAttack(1);
				CopyAttack(3);
				CopyAttack(0);
				CopyAttack(4);
			}
			else if(DB.items[mainhand].itemType == ItemType.dagger)
			{
				// A dagger gets six slots, the four sword attacks followed by DB.attacks 2 and 6.
				CopyAttack(1);
				CopyAttack(3);
				CopyAttack(0);
				CopyAttack(4);
				CopyAttack(2);
				CopyAttack(6);
			}
			else
			{
				// Any other onehander item type gets only DB.attacks 3 and 0, in slots 0 and 1.
				CopyAttack(3);
				CopyAttack(0);
			}	
		}
		//staff
		else if(mainhand != -1 && DB.items[mainhand].itemType == ItemType.staff)
		{
			// The staff branch is reached only when the mainhand is not a onehander with an empty
			// offhand, since that test comes first.
			DB.attackRange = 60;
			idle2CombatAnim = "staff_idle2combat";
			if(DB.male)
			{
				idleAnim = "staff_idle";
				runAnim = "staff_run";
				runCombatAnim = "staff_run";
			}
			else
			{
				idleAnim = "staff_idle_f";
				runAnim = "staff_run_f";
				runCombatAnim = "staff_run_f";
			}
			runBackwardsAnim = "staff_run_backwards";
			idleCombatAnim = "staff_idle_combat";
			ping1Anim = "sword_ping1";
			ping2Anim = "sword_ping2";
			castAnim = "sword_cast";
			powerAttackAnim = "sword_powerAttack";
			spinAttackAnim = "sword_spinAttack";
			riposteStanceAnim = "sword_riposteStance";
			thrustAnim = "sword_thrust";
			dodgeAnim = "shield_dodge";
			drinkAnim = "sword_drink";
			spellChargeAnim = "staff_spellCharge";
			
			whichCopySlot = 0;
			// The staff has a single attack, DB.attacks 15 in slot 0.
			CopyAttack(15);
		}
		//unarmed
		else if((mainhand != -1 && DB.items[mainhand].itemType == ItemType.fist) || (mainhand == -1 && offhand == -1))
		{
			idle2CombatAnim = "unarmed_idle2combat";
			if(DB.male)
			{
				idleAnim = "unarmed_idle";
				runAnim = "unarmed_run";
				runCombatAnim = "unarmed_run";
			}
			else
			{
				idleAnim = "unarmed_idle_f";
				runAnim = "unarmed_run_f";
				runCombatAnim = "unarmed_run_f";
			}
			runBackwardsAnim = "unarmed_run_backwards";
			idleCombatAnim = "unarmed_idle_combat";
			ping1Anim = "sword_ping1";
			ping2Anim = "sword_ping2";
			castAnim = "sword_cast";
			// This is the only branch whose power attack clip does not come from the sword set.
			powerAttackAnim = "kishot";
			spinAttackAnim = "sword_spinAttack";
			riposteStanceAnim = "sword_riposteStance";
			thrustAnim = "sword_thrust";
			dodgeAnim = "shield_dodge";
			drinkAnim = "sword_drink";
			spellChargeAnim = "staff_spellCharge";
			
			whichCopySlot = 0;
			// Six unarmed attacks fill slots 0 to 5 in this order.
			CopyAttack(10);
			CopyAttack(13);
			CopyAttack(11);
			CopyAttack(14);
			CopyAttack(9);
			CopyAttack(12);
		}
		//twohander
		else if(mainhand != -1 && DB.items[mainhand].animSet == AnimSet.twohander)
		{
			idle2CombatAnim = "greatsword_idle2combat";
			if(DB.male) 
			{
				idleAnim = "greatsword_idle";
				runAnim = "greatsword_run";
				runCombatAnim = "greatsword_run_combat";
			}
			else
			{
				idleAnim = "greatsword_idle_f";
				runAnim = "greatsword_run_f";
				runCombatAnim = "greatsword_run_combat_f";
			}
			runBackwardsAnim = "greatsword_run_backwards";
			idleCombatAnim = "greatsword_idle_combat";
			ping1Anim = "sword_ping1";
			ping2Anim = "sword_ping2";
			castAnim = "sword_cast";
			powerAttackAnim = "sword_powerAttack";
			spinAttackAnim = "sword_spinAttack";
			riposteStanceAnim = "sword_riposteStance";
			thrustAnim = "sword_thrust";
			dodgeAnim = "shield_dodge";
			drinkAnim = "sword_drink";
			spellChargeAnim = "staff_spellCharge";
			
			// This override of the shared shout clip applies only to two-handed weapons.
			shoutAnim = "greatsword_shout";
			whichCopySlot = 0;
			CopyAttack(7);
			CopyAttack(8);
		}
		//onehander + shield
		else if(mainhand != -1 && DB.items[mainhand].animSet == AnimSet.onehander &&
		offhand != -1 && DB.items[offhand].itemType == ItemType.shield)
		{
			// This branch differs from the lone onehander only in its shield clips. It takes the
			// same attack table per item type.
			idle2CombatAnim = "shield_idle2combat";
			if(DB.male)
			{
				idleAnim = "sword_idle";
				runAnim = "shield_run";
				runCombatAnim = "shield_run";
			}
			else
			{
				idleAnim = "sword_idle_f";
				runAnim = "shield_run_f";
				runCombatAnim = "shield_run_f";
			}
			runBackwardsAnim = "shield_run_backwards";
			idleCombatAnim = "shield_idle_combat";
			ping1Anim = "sword_ping1";
			ping2Anim = "sword_ping2";
			castAnim = "shield_cast";
			powerAttackAnim = "sword_powerAttack";
			spinAttackAnim = "sword_spinAttack";
			riposteStanceAnim = "sword_riposteStance";
			thrustAnim = "sword_thrust";
			dodgeAnim = "shield_dodge";
			drinkAnim = "shield_drink";
			spellChargeAnim = "staff_spellCharge";
			
			whichCopySlot = 0;
			if(DB.items[mainhand].itemType == ItemType.sword)
			{
				CopyAttack(1);
				CopyAttack(3);
				CopyAttack(0);
				CopyAttack(4);
			}
			else if(DB.items[mainhand].itemType == ItemType.dagger)
			{
				CopyAttack(1);
				CopyAttack(3);
				CopyAttack(0);
				CopyAttack(4);
				CopyAttack(2);
				CopyAttack(6);
			}
			else
			{
				CopyAttack(3);
				CopyAttack(0);
			}
		}
		//onehander +bow
		else if(mainhand != -1 && DB.items[mainhand].animSet == AnimSet.onehander &&
		offhand != -1 && DB.items[offhand].itemType == ItemType.bow)
		{
			// The bow attack, DB.attacks 5, always takes slot 0 here. The melee attacks follow
			// from slot 1, so a dagger fills slots 0 to 6 and needs seven entries in
			// playerAttacks.
			DB.attackRange = 60;
			idle2CombatAnim = "bow_idle2combat";
			if(DB.male)
			{
				runAnim = "bow_run";
				runCombatAnim = "bow_run";
				idleAnim = "bow_idle";
			}
			else
			{
				runAnim = "bow_run_f";
				runCombatAnim = "bow_run_f";
				idleAnim = "bow_idle_f";
			}
			runBackwardsAnim = "bow_run_backwards";
			idleCombatAnim = "bow_idle_combat";
			ping1Anim = "sword_ping1";
			ping2Anim = "sword_ping2";
			castAnim = "sword_cast";
			powerAttackAnim = "sword_powerAttack";
			spinAttackAnim = "sword_spinAttack";
			riposteStanceAnim = "sword_riposteStance";
			thrustAnim = "sword_thrust";
			dodgeAnim = "shield_dodge";
			drinkAnim = "bow_drink";
			spellChargeAnim = "staff_spellCharge";
			
			whichCopySlot = 0;
			CopyAttack(5);
			
			if(DB.items[mainhand].itemType == ItemType.sword)
			{
				CopyAttack(1);
				CopyAttack(3);
				CopyAttack(0);
				CopyAttack(4);
			}
			else if(DB.items[mainhand].itemType == ItemType.dagger)
			{
				CopyAttack(1);
				CopyAttack(3);
				CopyAttack(0);
				CopyAttack(4);
				CopyAttack(2);
				CopyAttack(6);
			}
			else
			{
				CopyAttack(3);
				CopyAttack(0);
			}
		
		}
		//bow alone
		else if(mainhand == -1 && offhand != -1 && DB.items[offhand].itemType == ItemType.bow)
		{
			// Bow with an empty mainhand uses the "empty" run clips and half the range of the
			// onehander-plus-bow loadout.
			DB.attackRange = 30;
			idle2CombatAnim = "bow_idle2combat";
			if(DB.male)
			{
				runAnim = "bow_run_empty";
				runCombatAnim = "bow_run_empty";
				idleAnim = "bow_idle";
			}
			else
			{
				runAnim = "bow_run_empty_f";
				runCombatAnim = "bow_run_empty_f";
				idleAnim = "bow_idle_f";
			}
			runBackwardsAnim = "bow_run_backwards_empty";
			idleCombatAnim = "bow_idle_combat";
			ping1Anim = "sword_ping1";
			ping2Anim = "sword_ping2";
			castAnim = "sword_cast";
			powerAttackAnim = "sword_powerAttack";
			spinAttackAnim = "sword_spinAttack";
			riposteStanceAnim = "sword_riposteStance";
			thrustAnim = "sword_thrust";
			dodgeAnim = "shield_dodge";
			drinkAnim = "bow_drink";
			spellChargeAnim = "staff_spellCharge";
			
			whichCopySlot = 0;
			// DB.attacks 5 goes to slot 0, and after attackCount is set to 1, DB.attacks 10 goes
			// to slot 1.
			CopyAttack(5);
			attackCount = 1;
			CopyAttack(10);
		}
		//shield alone
		else if(mainhand == -1 && offhand != -1 && DB.items[offhand].itemType == ItemType.shield)
		{
			// Shield with an empty mainhand uses the shield clips and one attack, DB.attacks 10.
			idle2CombatAnim = "shield_idle2combat";
			if(DB.male)
			{
				idleAnim = "sword_idle";
				runAnim = "shield_run";
				runCombatAnim = "shield_run";
			}
			else
			{
				idleAnim = "sword_idle_f";
				runAnim = "shield_run_f";
				runCombatAnim = "shield_run_f";
			}
			runBackwardsAnim = "shield_run_backwards";
			idleCombatAnim = "shield_idle_combat";
			ping1Anim = "sword_ping1";
			ping2Anim = "sword_ping2";
			castAnim = "shield_cast";
			powerAttackAnim = "sword_powerAttack";
			spinAttackAnim = "sword_spinAttack";
			riposteStanceAnim = "sword_riposteStance";
			thrustAnim = "sword_thrust";
			dodgeAnim = "shield_dodge";
			drinkAnim = "shield_drink";
			spellChargeAnim = "staff_spellCharge";
			
			whichCopySlot = 0;
			CopyAttack(10);
		}
		//dualwield
		else if((mainhand != -1 && DB.items[mainhand].animSet == AnimSet.onehander &&
		offhand != -1 && DB.items[offhand].animSet == AnimSet.onehander)
		|| (mainhand == -1 && DB.offhand != -1 && DB.items[offhand].animSet == AnimSet.onehander))
		{
			// This is reached by two onehanders, or by an empty mainhand with a onehander offhand.
			// DB.attacks 17, 18 and 19 fill slots 0 to 2.
			idle2CombatAnim = "dual_idle2combat";
			if(DB.male)
			{
				idleAnim = "dual_idle";
				runAnim = "dual_run";
				runCombatAnim = "dual_run";
			}
			else
			{
				idleAnim = "dual_idle_f";
				runAnim = "dual_run_f";
				runCombatAnim = "dual_run_f";
			} 
			runBackwardsAnim = "dual_run_backwards";
			idleCombatAnim = "dual_idle_combat";
			ping1Anim = "sword_ping1";
			ping2Anim = "sword_ping2";
			castAnim = "sword_cast";
			powerAttackAnim = "sword_powerAttack";
			spinAttackAnim = "sword_spinAttack";
			riposteStanceAnim = "sword_riposteStance";
			thrustAnim = "sword_thrust";
			dodgeAnim = "shield_dodge";
			drinkAnim = "sword_drink";
			spellChargeAnim = "staff_spellCharge";
			
			whichCopySlot = 0;
			CopyAttack(17);
			CopyAttack(18);
			CopyAttack(19);
		}
		//mainhand could be null, the point is no weapon/shield/bow combo was found
		else
			print("error: no valid animation set");
			
		// When no branch matched, the per-set name fields still hold their previous values, and
		// the lookups below run on them.
		dodgeState = playerAnimation[dodgeAnim];
		dodgeState.layer = 2;
		
		// Both ping clips play additively on layer 1, so they overlay the base motion instead of
		// replacing it. Dodge and block sit above them on layer 2.
		playerAnimation[ping1Anim].layer = 1;
		playerAnimation[ping1Anim].blendMode = AnimationBlendMode.Additive;
		playerAnimation[ping2Anim].layer = 1;
		playerAnimation[ping2Anim].blendMode = AnimationBlendMode.Additive;
		
		idleState = playerAnimation[idleAnim];
		idle2CombatState = playerAnimation[idle2CombatAnim];

		runState = playerAnimation[runAnim];
		runCombatState = playerAnimation[runCombatAnim];
		runBackwardsState = playerAnimation[runBackwardsAnim];
		// Run playback speed scales with DB.playerSpeed. A value of 1.2 plays all three run clips
		// 20 percent faster.
		runState.speed = DB.playerSpeed;
		runCombatState.speed = DB.playerSpeed;
		runBackwardsState.speed = DB.playerSpeed;

		// Playing idle starts the new set from a neutral pose.
		playerAnimation.Play(idleAnim);
	}
	
	//essentially for show. Changes the running animation.
	//if false, we're just using the bow, else the melee weapon is in hand too
	public virtual void altRunCycle(bool whichWay)
	{
		// This reads DB.primaryWeapon and DB.offhand rather than parameters, so it only acts on
		// the melee-plus-bow loadout that LoadAnimSet built.
		if(DB.primaryWeapon != -1 && DB.offhand != -1 && DB.items[DB.offhand].itemType == ItemType.bow)
		{
			if(whichWay == true)
			{
				if(DB.male)
				{
					runAnim = "bow_run";
					runCombatAnim = "bow_run";
				}
				else
				{
					runAnim = "bow_run_f";
					runCombatAnim = "bow_run_f";
				}
				runBackwardsAnim = "bow_run_backwards";
			}
			else
			{
				if(DB.male)
				{
					runAnim = "bow_run_empty";
					runCombatAnim = "bow_run_empty";
				}
				else
				{
					runAnim = "bow_run_empty_f";
					runCombatAnim = "bow_run_empty_f";
				}
				runBackwardsAnim = "bow_run_backwards_empty";
			}
			// Only the combat and backwards run states are replaced; runState keeps the clip from
			// LoadAnimSet. The speed must be set again because a different AnimationState is now
			// held.
			runCombatState = playerAnimation[runAnim];
			runBackwardsState = playerAnimation[runBackwardsAnim];
			runCombatState.speed = DB.playerSpeed;
			runBackwardsState.speed = DB.playerSpeed;
		}
	}
	
	//condensing the mess
	public virtual void CopyAttack(int source)
	{
		// Copies the hit count, clip name and events of DB.attacks[source] into the slot at
		// whichCopySlot, then advances the cursor. The cursor must stay below
		// playerAttacks.Length, or indexing throws.
		playerAttacks[whichCopySlot].hitCount = DB.attacks[source].hitCount;
		playerAttacks[whichCopySlot].animationName = DB.attacks[source].animationName;
		// An effect is built only when the attack names one. It is loaded from Resources by that
		// name, instantiated and deactivated at once, and LoadAnimSet destroys it on its next
		// call.
		if(DB.attacks[source].effectName != string.Empty)
		{
			tempGO = (GameObject)Instantiate(Resources.Load(DB.attacks[source].effectName));
			playerAttacks[whichCopySlot].effect = tempGO.GetComponent<EffectScript>();
			playerAttacks[whichCopySlot].effect.deactivate();
		}
		playerAttacks[whichCopySlot].events = DB.attacks[source].events;
		whichCopySlot++;	
	}
	
	public virtual void DebugTools()
	{			
		int i;
		string s;
		//super exp boost
		if(Input.touchCount == 5)
		{
			levelUpCheatTimer -= Time.deltaTime;
			if(levelUpCheatTimer <= 0)
			{
				levelUpCheatTimer = 1;
				// Each pass calls gainXP ten times with DB.nextLevel cast to int, then adds 100000
				// gold.
				gainXP((int)DB.nextLevel);
				gainXP((int)DB.nextLevel);
				gainXP((int)DB.nextLevel);
				gainXP((int)DB.nextLevel);
				gainXP((int)DB.nextLevel);
				gainXP((int)DB.nextLevel);
				gainXP((int)DB.nextLevel);
				gainXP((int)DB.nextLevel);
				gainXP((int)DB.nextLevel);
				gainXP((int)DB.nextLevel);
				gainGold(100000, false);
				
				// Items with quantity 0 get 1, and skills and passives at rank -1 are raised to
				// rank 0. Anything already owned or ranked is left as it is.
				for(i = 0; i < DB.items.Length; i++)
					if(DB.items[i].quantity == 0)
						DB.items[i].quantity = 1;
				
				for(i = 0; i < DB.skills.Length; i++)
					if(DB.skills[i].currentRank == -1)
						DB.skills[i].currentRank = 0;
				
				for(i = 0; i < DB.passives.Length; i++)
					if(DB.passives[i].currentRank == -1)
						DB.passives[i].currentRank = 0;
			}
		}
		//gold boost
		else if(Input.touchCount == 4)
		{
			levelUpCheatTimer -= Time.deltaTime;
			if(levelUpCheatTimer <= 0)
			{
				levelUpCheatTimer = 1;
				gainXP((int)DB.nextLevel);
				gainGold(1000, false);
			}		
		}
		//no cheat touch count, reset the cheat timer
		else
			levelUpCheatTimer = 1;
		//slow motion & normal speed
		if(Input.GetKeyDown("a")) setTimeScale(0.1f);
		// The a and s keys switch between 0.1 and normal time scale.
		if(Input.GetKeyDown("s")) setTimeScale(1);
		//foreach skill slot, check hotkey to see if it's down
		
		for(i = 0; i < DB.skillCount; i++)
		{
			//get # as a string
			s = (i + 1).ToString();
			// Skill slot i is driven by the digit key i + 1. While the key is held, with no
			// cooldown left and the slot's red border not at local y 0, the slot's glow is shown
			// at full alpha.
			if(Input.GetKey(s))
			{
				if(!(DB.remainingCooldowns[i] > 0))
					if(redBorders[i].localPosition.y != 0)
					{
						borderGlow[i].enabled = true;
						Color glow = borderGlow[i].material.color;
						glow.a = 1;
						borderGlow[i].material.color = glow;
					}
			}
			//check for key up
			if(Input.GetKeyUp(s) && !(DB.remainingCooldowns[i] > 0))
				if(redBorders[i].localPosition.y != 0 && queuedAbility != i)
				{
					borderGlow[i].enabled = true;
					Color glow = borderGlow[i].material.color;
					glow.a = 1;
					borderGlow[i].material.color = glow;
					HUDAnimationNode.Play(buttonAnimationNames[i]);
					queuedAbility = i;
				}
		}
		//handling concoction button
		s = (DB.skillCount + 1).ToString();
		if(Input.GetKey(s) && !(DB.remainingCooldowns[8] > 0))
		{
			if(redBorders[8].localPosition.y != 0)
			{
				borderGlow[8].enabled = true;
				Color glow = borderGlow[8].material.color;
				glow.a = 1;
				borderGlow[8].material.color = glow;
			}
		}
		//check for key up
		if(Input.GetKeyUp(s) && !(DB.remainingCooldowns[8] > 0))
			if(redBorders[8].localPosition.y != 0 && queuedAbility != 8)
			{
				borderGlow[8].enabled = true;
				Color glow = borderGlow[8].material.color;
				glow.a = 1;
				borderGlow[8].material.color = glow;
				HUDAnimationNode.Play(buttonAnimationNames[8]);
				queuedAbility = 8;
			}
		
		// The l key gives the same unlocks as five touches, plus one gainXP call, 10000 gold and a
		// cooldownSpeed of 50.
		if(Input.GetKeyDown("l"))
		{
			gainXP((int)DB.nextLevel);
			gainGold(10000, false);
			DB.cooldownSpeed = 50;
			for(i = 0; i < DB.items.Length; i++)
				if(DB.items[i].quantity == 0)
					DB.items[i].quantity = 1;
			
			for(i = 0; i < DB.skills.Length; i++)
				if(DB.skills[i].currentRank == -1)
					DB.skills[i].currentRank = 0;
			
			for(i = 0; i < DB.passives.Length; i++)
				if(DB.passives[i].currentRank == -1)
					DB.passives[i].currentRank = 0;
		}	
		// The ; key sets STR, potion count, level and the first defense, then toggles the time
		// scale. A scale of 1 or 0.1 becomes 3, and 3 becomes 1.
		if(Input.GetKeyDown(";"))
		{
			DB.STR = 1000;
			DB.potionCount = 100;
			DB.LVL = 100;
			DB.defenses[0] = 1000;
			if(Time.timeScale != 3) setTimeScale(3);
			else setTimeScale(1);
		}
	}		
}
