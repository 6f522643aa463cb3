/*
 * Rebuilds the player's visible equipment on a `MotherBrain_Ground`. It tears down the previous
 * character model and its clone, then builds a new one from `DB`: the body comes from the armour
 * and gender, the head or helm comes from the armour's `helmType` and `DB.showHelm`, and weapons
 * are attached to the grip bones. Each visible part's `Renderer` goes into a fixed slot of
 * `playerRenderer`, and its material into the same slot of `playerMaterials`. The finished model
 * is then duplicated into `cloneTransform`, whose renderers are matched slot by slot, given
 * `cloneMaterial` and hidden. The animation set is loaded last.
 */
using UnityEngine;

public partial class MotherBrain_Ground : MonoBehaviour
{
	/// <summary>
	/// Can be called repeatedly. A model named "mayaFile" from an earlier call is found and
	/// destroyed first. The new model is built under the temporary name "mayaFile_New" and only
	/// renamed to "mayaFile" after cloning. Renderer slots used: 0 body, 1 head, 2 main hand, 3 off
	/// hand, 4 arrow, 5 quiver, 6 helm or mask.
	/// </summary>
	public virtual void loadEquipment()
	{
		int i;
		// Teardown happens only when a previous model exists; on the first call the renderer
		// arrays are left as they are.
		if (playerTransform.Find("mayaFile"))
		{
			detachImbues();
			// The potion was parented under the old model's right grip by an earlier call.
			// Unparenting it keeps it from being destroyed along with the old model.
			potionTransform.parent = null;
			UnityEngine.Object.Destroy(playerTransform.Find("mayaFile").gameObject);
			UnityEngine.Object.Destroy(cloneTransform.gameObject);
			// Clearing every slot matters because later code tests slots for null. For example,
			// slot 1 stays null under a full helm, and the clone lookup for slot 1 is then
			// skipped.
			for (i = 0; i < playerRenderer.Length; i++)
			{
				playerRenderer[i] = null;
			}
			for (i = 0; i < cloneRenderer.Length; i++)
			{
				cloneRenderer[i] = null;
			}
		}
		// With no armour equipped (playerArmor == -1), the model from DB.items[10] stands in.
		// Female bodies load the same resource path with "_female" appended.
		if (DB.male)
		{
			if (DB.playerArmor == -1)
			{
				tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.items[10].inGameModel));
			}
			else
			{
				tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel));
			}
		}
		else if (DB.playerArmor == -1)
		{
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.items[10].inGameModel + "_female"));
		}
		else
		{
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel + "_female"));
		}
		// The temporary name lets the new model be found under playerTransform later, while the
		// old one may still exist until Destroy completes.
		tempGO.transform.name = "mayaFile_New";
		tempGO.transform.parent = playerTransform;
		tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
		tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		// Every clip in playerAnimations is added to the new model's Animation, keyed by the
		// clip's own name.
		playerAnimation = tempGO.animation;
		for (i = 0; i < playerAnimations.Length; i++)
		{
			playerAnimation.AddClip(playerAnimations[i], playerAnimations[i].name);
		}
		// These bone paths are fixed. Every attachment below is parented to one of them with zero
		// local position and rotation, so it sits exactly at the bone.
		playerHandR = tempGO.transform.Find("root/chest/r_shoulder/r_elbow/r_hand/grip_r");
		playerHandL = tempGO.transform.Find("root/chest/l_shoulder/l_elbow/l_hand/grip_l");
		playerChest = tempGO.transform.Find("root/chest");
		playerHead = tempGO.transform.Find("root/chest/head");
		playerQuiver = tempGO.transform.Find("root/chest/quiver");
		// Only cloak2 is used for hair tips. All three cloak bones are used to anchor the ninja
		// mask's cloak links.
		Transform cloak2Transform = tempGO.transform.Find("cloakMaster/cloak2");
		Transform cloak1Transform = tempGO.transform.Find("root/chest/cloak1");
		Transform cloak3Transform = tempGO.transform.Find("cloakMaster/cloak3");
		// The body renderer sits on a "geo" child if there is one, otherwise on the "root" bone
		// itself.
		playerRenderer[0] = tempGO.transform.Find("geo") ? (Renderer)tempGO.transform.Find("geo").GetComponent(typeof(Renderer)) : null;
		if (playerRenderer[0] == null)
		{
			playerRenderer[0] = (Renderer)tempGO.transform.Find("root").GetComponent(typeof(Renderer));
		}
		playerMaterials[0] = playerRenderer[0].material;
		// Branch order matters. When playerArmor == -1, the && stops this test before it indexes
		// items, and the next branch is taken. So every later branch can index
		// DB.items[DB.playerArmor] without going out of range. The pikeman helm always gets the
		// bald head, whatever showHelm says.
		if (DB.playerArmor != -1 && DB.items[DB.playerArmor].helmType == HelmType.pikeman)
		{
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Heads/Bald"));
			tempGO.transform.name = "headModel";
			tempGO.transform.parent = playerHead;
			tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			playerRenderer[1] = (Renderer)tempGO.GetComponent(typeof(Renderer));
			playerMaterials[1] = playerRenderer[1].material;
		}
		else if (DB.playerArmor == -1 || DB.items[DB.playerArmor].helmType == HelmType.none || !DB.showHelm)
		{
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.heads[DB.playerHead].headModel));
			tempGO.transform.name = "headModel";
			tempGO.transform.parent = playerHead;
			tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			// As with the body, the head renderer is on a "geo" child when there is one. The clone
			// lookup later searches both layouts for slot 1.
			if (tempGO.transform.Find("geo"))
			{
				playerRenderer[1] = (Renderer)tempGO.transform.Find("geo").GetComponent(typeof(Renderer));
				playerMaterials[1] = playerRenderer[1].material;
			}
			else
			{
				playerRenderer[1] = (Renderer)tempGO.GetComponent(typeof(Renderer));
				playerMaterials[1] = playerRenderer[1].material;
			}
			// Front hair is moved onto the chest bone. Female heads first shift it by (0, 0.018,
			// -0.023) in local space.
			if (tempGO.transform.Find("hair_front"))
			{
				if (!DB.male)
				{
					tempGO.transform.Find("hair_front").localPosition = tempGO.transform.Find("hair_front").localPosition + new Vector3(0f, 0.018f, -0.023f);
				}
				tempGO.transform.Find("hair_front").parent = playerChest;
			}
			// The armour's hairBias pushes the back hair along local z. For example, z = 0.05 with
			// hairBias 0.02 gives 0.03.
			if (tempGO.transform.Find("hair_back"))
			{
				if (DB.playerArmor != -1)
				{
					Vector3 hairPosition = tempGO.transform.Find("hair_back").localPosition;
					hairPosition.z = hairPosition.z - DB.items[DB.playerArmor].hairBias;
					tempGO.transform.Find("hair_back").localPosition = hairPosition;
				}
				if (tempGO.transform.Find("hair_back/tip"))
				{
					if (!DB.male)
					{
						tempGO.transform.Find("hair_back/tip").localPosition = tempGO.transform.Find("hair_back/tip").localPosition + new Vector3(0f, 0.018f, -0.023f);
					}
					// The hair tip is moved onto cloak2 after the bias and gender offset are
					// applied, so it keeps the adjusted position under its old parent.
					tempGO.transform.Find("hair_back/tip").parent = cloak2Transform;
				}
			}
		}
		else if (DB.items[DB.playerArmor].helmType == HelmType.full && DB.showHelm)
		{
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel + "_helm"));
			tempGO.transform.parent = playerHead;
			tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			playerRenderer[6] = (Renderer)tempGO.GetComponent(typeof(Renderer));
			playerMaterials[6] = playerRenderer[6].material;
		}
		else if ((DB.items[DB.playerArmor].helmType == HelmType.hat && DB.showHelm) || (DB.items[DB.playerArmor].helmType == HelmType.mask && DB.showHelm))
		{
			// A hat loads the head with "_hat" appended, and a mask loads the plain head. Both
			// then get the same hair handling as the no-helm branch, and the "_helm" model is
			// added on top in slot 6.
			if (DB.items[DB.playerArmor].helmType == HelmType.hat)
			{
				tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.heads[DB.playerHead].headModel + "_hat"));
			}
			else
			{
				tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.heads[DB.playerHead].headModel));
			}
			tempGO.transform.name = "headModel";
			tempGO.transform.parent = playerHead;
			tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			if (tempGO.transform.Find("geo"))
			{
				playerRenderer[1] = (Renderer)tempGO.transform.Find("geo").GetComponent(typeof(Renderer));
				playerMaterials[1] = playerRenderer[1].material;
			}
			else
			{
				playerRenderer[1] = (Renderer)tempGO.GetComponent(typeof(Renderer));
				playerMaterials[1] = playerRenderer[1].material;
			}
			if (tempGO.transform.Find("hair_front"))
			{
				if (!DB.male)
				{
					tempGO.transform.Find("hair_front").localPosition = tempGO.transform.Find("hair_front").localPosition + new Vector3(0f, 0.018f, -0.023f);
				}
				tempGO.transform.Find("hair_front").parent = playerChest;
			}
			if (tempGO.transform.Find("hair_back"))
			{
				if (DB.playerArmor != -1)
				{
					Vector3 hairPosition = tempGO.transform.Find("hair_back").localPosition;
					hairPosition.z = hairPosition.z - DB.items[DB.playerArmor].hairBias;
					tempGO.transform.Find("hair_back").localPosition = hairPosition;
				}
				if (tempGO.transform.Find("hair_back/tip"))
				{
					if (!DB.male)
					{
						tempGO.transform.Find("hair_back/tip").localPosition = tempGO.transform.Find("hair_back/tip").localPosition + new Vector3(0f, 0.018f, -0.023f);
					}
					tempGO.transform.Find("hair_back/tip").parent = cloak2Transform;
				}
			}
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel + "_helm"));
			tempGO.transform.parent = playerHead;
			tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			playerRenderer[6] = (Renderer)tempGO.GetComponent(typeof(Renderer));
			playerMaterials[6] = playerRenderer[6].material;
		}
		else if (DB.items[DB.playerArmor].helmType == HelmType.ninjamask && DB.showHelm)
		{
			// The ninja mask goes over a bald head. It is named "ninjaMask" so the clone lookup
			// can find its "geo" child, which holds the renderer.
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Heads/Bald"));
			tempGO.transform.name = "headModel";
			tempGO.transform.parent = playerHead;
			tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			playerRenderer[1] = (Renderer)tempGO.GetComponent(typeof(Renderer));
			playerMaterials[1] = playerRenderer[1].material;
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel + "_helm"));
			tempGO.transform.name = "ninjaMask";
			tempGO.transform.parent = playerHead;
			tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			playerRenderer[6] = (Renderer)tempGO.transform.Find("geo").GetComponent(typeof(Renderer));
			playerMaterials[6] = playerRenderer[6].material;
			// The mask's three link transforms are moved onto the matching cloak bones and zeroed,
			// so they follow those bones.
			tempTransform = tempGO.transform.Find("cloak1_link");
			tempTransform.parent = cloak1Transform;
			tempTransform.localPosition = Vector3.zero;
			tempTransform.localEulerAngles = Vector3.zero;
			tempTransform = tempGO.transform.Find("cloak2_link");
			tempTransform.parent = cloak2Transform;
			tempTransform.localPosition = Vector3.zero;
			tempTransform.localEulerAngles = Vector3.zero;
			tempTransform = tempGO.transform.Find("cloak3_link");
			tempTransform.parent = cloak3Transform;
			tempTransform.localPosition = Vector3.zero;
			tempTransform.localEulerAngles = Vector3.zero;
		}
		else if (DB.items[DB.playerArmor].helmType == HelmType.hood && DB.showHelm)
		{
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Heads/Bald"));
			tempGO.transform.name = "headModel";
			tempGO.transform.parent = playerHead;
			tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			playerRenderer[1] = (Renderer)tempGO.GetComponent(typeof(Renderer));
			playerMaterials[1] = playerRenderer[1].material;
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.items[DB.playerArmor].inGameModel + "_helm"));
			tempGO.transform.parent = playerHead;
			tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			playerRenderer[6] = (Renderer)tempGO.GetComponent(typeof(Renderer));
			playerMaterials[6] = playerRenderer[6].material;
		}
		// The main hand is drawn only when the weapon has a model path. Otherwise showMainhand is
		// cleared.
		if (DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].inGameModel != string.Empty)
		{
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.items[DB.primaryWeapon].inGameModel));
			tempGO.transform.parent = playerHandR;
			tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			playerRenderer[2] = (Renderer)tempGO.GetComponent(typeof(Renderer));
			playerMaterials[2] = playerRenderer[2].material;
			// Staffs recreate their effects on every call. The existing projectile, sound machine,
			// hit and charge effects are destroyed first, and new ones are loaded by damage type.
			// For a damage type not listed below, nothing new is created.
			if (DB.items[DB.primaryWeapon].itemType == ItemType.staff)
			{
				if (autoAttackProjectile.myTransform)
				{
					UnityEngine.Object.Destroy(autoAttackProjectile.myTransform.gameObject);
				}
				if (staffSoundMachine)
				{
					UnityEngine.Object.Destroy(staffSoundMachine.gameObject);
				}
				if (staffHit)
				{
					UnityEngine.Object.Destroy(staffHit.gameObject);
				}
				if (staffCharge)
				{
					UnityEngine.Object.Destroy(staffCharge.gameObject);
				}
				if (DB.items[DB.primaryWeapon].damageType == DamageType.fire)
				{
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SoundMachines/FireStaffSounds"));
					staffSoundMachine = (SoundMachine)tempGO.GetComponent(typeof(SoundMachine));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffHit_Fire"));
					staffHit = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffCharge_Fire"));
					staffCharge = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffProjectile_Fire"));
					// The projectile's transform, animation and particle system are stored in
					// autoAttackProjectile. Its y position is then set to 1000, while x and z are
					// kept.
					autoAttackProjectile.myTransform = tempGO.transform;
					autoAttackProjectile.myAnimation = tempGO.animation;
					autoAttackProjectile.myParticle = (ParticleSystem)tempGO.GetComponent(typeof(ParticleSystem));
					Vector3 position = autoAttackProjectile.myTransform.position;
					position.y = 1000f;
					autoAttackProjectile.myTransform.position = position;
				}
				else if (DB.items[DB.primaryWeapon].damageType == DamageType.ice)
				{
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SoundMachines/FrostStaffSounds"));
					staffSoundMachine = (SoundMachine)tempGO.GetComponent(typeof(SoundMachine));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffHit_Frost"));
					staffHit = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffCharge_Frost"));
					staffCharge = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffProjectile_Frost"));
					autoAttackProjectile.myTransform = tempGO.transform;
					autoAttackProjectile.myAnimation = tempGO.animation;
					autoAttackProjectile.myParticle = (ParticleSystem)tempGO.GetComponent(typeof(ParticleSystem));
					Vector3 position = autoAttackProjectile.myTransform.position;
					position.y = 1000f;
					autoAttackProjectile.myTransform.position = position;
				}
				else if (DB.items[DB.primaryWeapon].damageType == DamageType.lightning)
				{
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SoundMachines/LightningStaffSounds"));
					staffSoundMachine = (SoundMachine)tempGO.GetComponent(typeof(SoundMachine));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffHit_Lightning"));
					staffHit = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffCharge_Lightning"));
					staffCharge = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffProjectile_Lightning"));
					autoAttackProjectile.myTransform = tempGO.transform;
					autoAttackProjectile.myAnimation = tempGO.animation;
					autoAttackProjectile.myParticle = (ParticleSystem)tempGO.GetComponent(typeof(ParticleSystem));
					Vector3 position = autoAttackProjectile.myTransform.position;
					position.y = 1000f;
					autoAttackProjectile.myTransform.position = position;
				}
				else if (DB.items[DB.primaryWeapon].damageType == DamageType.holy)
				{
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SoundMachines/HolyStaffSounds"));
					staffSoundMachine = (SoundMachine)tempGO.GetComponent(typeof(SoundMachine));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffHit_Holy"));
					staffHit = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffCharge_Holy"));
					staffCharge = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffProjectile_Holy"));
					autoAttackProjectile.myTransform = tempGO.transform;
					autoAttackProjectile.myAnimation = tempGO.animation;
					autoAttackProjectile.myParticle = (ParticleSystem)tempGO.GetComponent(typeof(ParticleSystem));
					Vector3 position = autoAttackProjectile.myTransform.position;
					position.y = 1000f;
					autoAttackProjectile.myTransform.position = position;
				}
				else if (DB.items[DB.primaryWeapon].damageType == DamageType.unholy)
				{
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SoundMachines/UnholyStaffSounds"));
					staffSoundMachine = (SoundMachine)tempGO.GetComponent(typeof(SoundMachine));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffHit_Unholy"));
					staffHit = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffCharge_Unholy"));
					staffCharge = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffProjectile_Unholy"));
					autoAttackProjectile.myTransform = tempGO.transform;
					autoAttackProjectile.myAnimation = tempGO.animation;
					autoAttackProjectile.myParticle = (ParticleSystem)tempGO.GetComponent(typeof(ParticleSystem));
					Vector3 position = autoAttackProjectile.myTransform.position;
					position.y = 1000f;
					autoAttackProjectile.myTransform.position = position;
				}
				else if (DB.items[DB.primaryWeapon].damageType == DamageType.poison)
				{
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SoundMachines/PoisonStaffSounds"));
					staffSoundMachine = (SoundMachine)tempGO.GetComponent(typeof(SoundMachine));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffHit_Poison"));
					staffHit = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffCharge_Poison"));
					staffCharge = (EffectScript)tempGO.GetComponent(typeof(EffectScript));
					tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/StaffProjectile_Poison"));
					autoAttackProjectile.myTransform = tempGO.transform;
					autoAttackProjectile.myAnimation = tempGO.animation;
					autoAttackProjectile.myParticle = (ParticleSystem)tempGO.GetComponent(typeof(ParticleSystem));
					Vector3 position = autoAttackProjectile.myTransform.position;
					position.y = 1000f;
					autoAttackProjectile.myTransform.position = position;
				}
			}
		}
		else
		{
			showMainhand = false;
		}
		// The off hand is attached to the left grip. Its root may have no Renderer, so the
		// material is copied only when one exists.
		if (DB.offhand != -1)
		{
			tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(DB.items[DB.offhand].inGameModel));
			tempGO.transform.parent = playerHandL;
			tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
			tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			playerRenderer[3] = (Renderer)tempGO.GetComponent(typeof(Renderer));
			if (playerRenderer[3])
			{
				playerMaterials[3] = playerRenderer[3].material;
			}
			// A bow is renamed "group1", and its renderer is taken from its "geo" child. The clone
			// lookup for slot 3 relies on that name. The bow also adds an arrow on the right grip
			// (slot 4) and a quiver model on the quiver bone (slot 5).
			if (DB.items[DB.offhand].itemType == ItemType.bow)
			{
				tempGO.transform.name = "group1";
				playerRenderer[3] = (Renderer)tempGO.transform.Find("geo").GetComponent(typeof(Renderer));
				playerMaterials[3] = playerRenderer[3].material;
				tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Weapons/Bow_arrow"));
				tempGO.transform.parent = playerHandR;
				tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
				tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				playerRenderer[4] = (Renderer)tempGO.GetComponent(typeof(Renderer));
				playerMaterials[4] = playerRenderer[4].material;
				tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Weapons/Bow_quiver"));
				tempGO.transform.parent = playerQuiver;
				tempGO.transform.localPosition = new Vector3(0f, 0f, 0f);
				tempGO.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
				playerRenderer[5] = (Renderer)tempGO.GetComponent(typeof(Renderer));
				playerMaterials[5] = playerRenderer[5].material;
				// The bow projectile replaces any earlier one, such as a staff projectile, and is
				// placed at y = 1000 in the same way.
				if (autoAttackProjectile.myTransform)
				{
					UnityEngine.Object.Destroy(autoAttackProjectile.myTransform.gameObject);
				}
				tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Weapons/Bow_projectile"));
				autoAttackProjectile.myTransform = tempGO.transform;
				autoAttackProjectile.myAnimation = tempGO.animation;
				Vector3 position = autoAttackProjectile.myTransform.position;
				position.y = 1000f;
				autoAttackProjectile.myTransform.position = position;
			}
		}
		// The potion is re-attached to the new right grip with its renderer hidden. This is why
		// the next call must unparent it before destroying the model.
		potionTransform.parent = playerHandR;
		potionTransform.localPosition = new Vector3(0f, 0f, 0f);
		potionTransform.localEulerAngles = new Vector3(0f, 0f, 0f);
		potionRenderer.enabled = false;
		// The clone is made only after every attachment is parented, so it copies the whole
		// hierarchy. Renaming afterwards means the next call's "mayaFile" check finds the live
		// model.
		cloneTransform = (Transform)UnityEngine.Object.Instantiate(playerTransform.Find("mayaFile_New"));
		playerTransform.Find("mayaFile_New").name = "mayaFile";
		// Clone renderers are found by walking the same bone paths, using the names of the live
		// renderers' transforms, so slots line up with playerRenderer.
		cloneRenderer[0] = cloneTransform.Find("geo") ? cloneTransform.Find("geo").renderer : null;
		if (cloneRenderer[0] == null)
		{
			cloneRenderer[0] = cloneTransform.Find("root").renderer;
		}
		// The head renderer is either the head object itself, directly under the head bone, or its
		// "geo" child under "headModel". Both paths are tried.
		if (playerRenderer[1])
		{
			if (cloneTransform.Find("root/chest/head/" + playerRenderer[1].transform.name))
			{
				cloneRenderer[1] = cloneTransform.Find("root/chest/head/" + playerRenderer[1].transform.name).renderer;
			}
			else if (cloneTransform.Find("root/chest/head/headModel/" + playerRenderer[1].transform.name))
			{
				cloneRenderer[1] = cloneTransform.Find("root/chest/head/headModel/" + playerRenderer[1].transform.name).renderer;
			}
		}
		if (playerRenderer[2])
		{
			cloneRenderer[2] = cloneTransform.Find("root/chest/r_shoulder/r_elbow/r_hand/grip_r/" + playerRenderer[2].transform.name).renderer;
		}
		// A bow was renamed "group1", so its renderer is on "group1/geo". Any other off hand is
		// looked up by its own name.
		if (playerRenderer[3])
		{
			if (cloneTransform.Find("root/chest/l_shoulder/l_elbow/l_hand/grip_l/group1"))
			{
				cloneRenderer[3] = cloneTransform.Find("root/chest/l_shoulder/l_elbow/l_hand/grip_l/group1/geo").renderer;
			}
			else
			{
				cloneRenderer[3] = cloneTransform.Find("root/chest/l_shoulder/l_elbow/l_hand/grip_l/" + playerRenderer[3].transform.name).renderer;
			}
		}
		if (playerRenderer[4])
		{
			cloneRenderer[4] = cloneTransform.Find("root/chest/r_shoulder/r_elbow/r_hand/grip_r/" + playerRenderer[4].transform.name).renderer;
		}
		if (playerRenderer[5])
		{
			cloneRenderer[5] = cloneTransform.Find("root/chest/quiver/" + playerRenderer[5].transform.name).renderer;
		}
		// A helm is found directly under the head bone by name. A ninja mask's renderer is on
		// "ninjaMask/geo".
		if (playerRenderer[6])
		{
			if (cloneTransform.Find("root/chest/head/" + playerRenderer[6].transform.name))
			{
				cloneRenderer[6] = cloneTransform.Find("root/chest/head/" + playerRenderer[6].transform.name).renderer;
			}
			else if (cloneTransform.Find("root/chest/head/ninjaMask/geo"))
			{
				cloneRenderer[6] = cloneTransform.Find("root/chest/head/ninjaMask/geo").renderer;
			}
		}
		// Every matched clone renderer gets cloneMaterial and starts disabled. Slots left null are
		// skipped.
		for (i = 0; i < cloneRenderer.Length; i++)
		{
			if (cloneRenderer[i])
			{
				cloneRenderer[i].material = cloneMaterial;
				cloneRenderer[i].enabled = false;
			}
		}
		// The animation set is chosen last from the equipped main hand and off hand ids, after the
		// new model's Animation has its clips.
		LoadAnimSet(DB.primaryWeapon, DB.offhand);
	}
}
