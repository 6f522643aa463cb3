// The host's part of Level1's fights: a brigand that wakes and attacks, and three containers on
// the target layer, a chest to open, a locked strongbox to pick (Thievery) and a crate to break;
// and gameCore's combat HUD: the action bar's borders, the level-up button and screen.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Where the brigand stands, ahead of the player who comes in by the main exit.</summary>
	static readonly Vector3 BrigandPlace = new Vector3(-4, 0, -14);

	/// <summary>
	/// The brigand: a sword slash (attack 0), Crushing Blow (enemy skill 0) every few swings, and
	/// 6-12 gold and an iron dagger (item 1) dropped when it dies.
	/// </summary>
	static Target Brigand(Vector3 position)
	{
		Target brigand = Character("Brigand", position, false);
		brigand.maxHealth = 40;
		brigand.health = 40;
		brigand.power = 4;
		brigand.xpvalue = 20;
		// It notices the player from 12 units off, beyond the reach of its sword (attackRange 7).
		brigand.aggroRange = 12;
		// defenses[0] is flat armour, the rest the multiplier each damage type is taken at.
		brigand.defenses = new float[] { 0, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
		brigand.myAttacks = new[] { new AttackCopy { whichAttack = 0 } };
		brigand.mySpecials = new[] { new SpecialTrigger { whichSkill = 0 } };
		brigand.drops = new[] {
			new Drop { chance = 100, dropType = DropType.gold, contents = new Vector2(6, 12) },
			new Drop { chance = 100, dropType = DropType.item, contents = new Vector2(1, 0) },
		};
		// The brigand turns to face the way in, so it sees the player coming.
		brigand.transform.rotation = Quaternion.Euler(0, 180, 0);
		return brigand;
	}

	/// <summary>A container: it stands still, is not hostile and holds its drops.</summary>
	static Target Container(string name, Vector3 position, bool locked, params Drop[] drops)
	{
		Target box = Character(name, position, false);
		box.container = true;
		box.hostile = false;
		box.locked = locked;
		box.movementSpeed = 0;
		box.defenses = new float[] { 0, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
		box.drops = drops;
		return box;
	}

	/// <summary>
	/// gameCore's combat HUD: the red borders of the action bar start off the bar (each skill ready),
	/// the level-up button sits at the top left under the health bars, and the level-up screen
	/// ("levelUpUI", parked out of view until shown) holds a plus and a minus per stat beside its
	/// field and the confirm button, all on the HUD layer that taps are cast against. The death
	/// screen's background and text are off until DeathScreen shows them.
	/// </summary>
	static void CombatHUD(MotherBrain_Ground ground)
	{
		ground.deathScreenBG.enabled = ground.deathScreenText.enabled = false;
		for (int i = 0; i < ground.redBorders.Length; i++)
			ground.redBorders[i].localPosition = new Vector3(0, -5, 0);
		// The button waits at local x 10, past the screen's right edge; HUDAnimation slides it to 0,
		// by the top right corner, while points are left.
		Transform buttonAnchor = new GameObject("LevelUpButtonAnchor").transform;
		buttonAnchor.SetParent(ground.HUDTopRight, false);
		buttonAnchor.localPosition = new Vector3(-1.5f, 0, 0);
		HUDBox(ground.levelUpButton, "LevelUpButton", buttonAnchor, new Vector3(10, -2.2f, 0), 1.5f);
		ground.levelUpMask = 1 << HUDLayer;
		// levelUpUI shows at local y 399.6, which this anchor puts in the middle of the HUD camera.
		Transform anchor = new GameObject("LevelUpAnchor").transform;
		anchor.position = ground.HUDCamera.transform.position + new Vector3(0, -399.6f, 5);
		ground.levelUpUI.SetParent(anchor, false);
		ground.levelUpUI.localPosition = new Vector3(0, 500, 0);
		for (int a = 0; a < ground.pluses.Length; a++)
		{
			HUDBox(ground.pluses[a].tran, "plus" + a, ground.levelUpUI, new Vector3(1.5f, 2 - 0.8f * a, 0), 0.18f);
			HUDBox(ground.minuses[a].tran, "minus" + a, ground.levelUpUI, new Vector3(-1.5f, 2 - 0.8f * a, 0), 0.18f);
			foreach (ComboObject button in new[] { ground.pluses[a], ground.minuses[a] })
			{
				button.tran.GetComponent<BoxCollider>().size = new Vector3(4, 4, 1);
				// The button's own renderer is the one a touch lights up.
				button.rend = button.tran.gameObject.AddComponent<Renderer>();
			}
		}
		HUDBox(ground.levelConfirmTran, "levelUp_confirmButton", ground.levelUpUI, new Vector3(0, -3, 0), 1);
	}

	/// <summary>A HUD element with a box that taps on the HUD layer hit.</summary>
	static void HUDBox(Transform element, string name, Transform parent, Vector3 localPosition, float scale)
	{
		element.name = name;
		element.SetParent(parent, false);
		element.localPosition = localPosition;
		element.localScale = new Vector3(scale, scale, scale);
		element.gameObject.layer = HUDLayer;
		element.gameObject.AddComponent<BoxCollider>();
	}

	/// <summary>
	/// Level1's fights: the brigand, a chest with gold (its opening saved as NPCData 1), a
	/// strongbox with gold and a dagger, locked with the Rusted Key (key 2) that lies on the
	/// ground on the way to it (its taking saved as PickupData 0), and a crate.
	/// </summary>
	static void Combat()
	{
		Brigand(BrigandPlace);
		Container("Chest", new Vector3(-12, 0, -32), false, new Drop { chance = 100, dropType = DropType.gold, contents = new Vector2(20, 20) }).myNPCData = 1;
		// Its lock is a poor one (theftResistance below zero): any thief picks it.
		Target strongbox = Container("Strongbox", new Vector3(-18, 0, -26), true,
			new Drop { chance = 100, dropType = DropType.gold, contents = new Vector2(30, 30) },
			new Drop { chance = 100, dropType = DropType.item, contents = new Vector2(1, 0) });
		strongbox.theftResistance = -50;
		strongbox.myKey = 2;
		Pickup key = At<Pickup>("RustedKey", new Vector3(-8, 0, -26), Vector3.one);
		key.pickupType = DropType.key;
		key.pickupValue = 2;
		key.pickupData = 0;
		key.myParticles = new[] { Child<ParticleSystem>("glow", key.transform, Vector3.zero), Child<ParticleSystem>("sparkle", key.transform, Vector3.zero) };
		// A flimsy locked crate, to be broken open: its gold has an even chance, before a
		// container's bonus.
		Target crate = Container("Crate", new Vector3(11, 0, -31), true, new Drop { chance = 50, dropType = DropType.gold, contents = new Vector2(15, 15) });
		crate.maxHealth = 10;
		crate.health = 10;
	}
}
