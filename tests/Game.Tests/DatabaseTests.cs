using UnityEngine;
using Xunit;

/// <summary>The data prefab (src/Resources/DATABASE.json) as the game makes it: instantiated and woken.</summary>
public class DatabaseTests : World
{
	static Database Spawn()
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load("DATABASE"));
		go.name = "**DATABASE";
		return (Database)go.GetComponent(typeof(Database));
	}

	[Fact]
	public void AwakeEquipsStartingGearDerivesStatsAndSnapshotsSlotZero()
	{
		Database db = Spawn();

		// Starting gear is owned, equipped skills and passives are learned.
		Assert.Equal(ItemType.sword, db.items[db.primaryWeapon].itemType);
		Assert.Equal(1, db.items[db.primaryWeapon].quantity);
		Assert.Equal(ItemType.lightArmor, db.items[db.playerArmor].itemType);
		Assert.Equal(1, db.items[db.playerArmor].quantity);
		Assert.Equal(SkillName.Potion, db.equippedSkills[8]);
		Assert.Equal("Potion", db.skills[(int)SkillName.Potion].skillName);
		Assert.Equal(0, db.skills[(int)SkillName.PowerAttack].currentRank);
		Assert.Equal(0, db.skills[(int)SkillName.Potion].currentRank);
		Assert.Equal(0, db.passives[(int)db.equippedPassives[0]].currentRank);

		// Derived stats: armour, health from END and LVL, cooldowns of the equipped skills.
		Assert.Equal(db.items[db.playerArmor].armor, db.defenses[0]);
		Assert.Equal(475 + db.END * 5 + (db.LVL - 1) * 10, db.maxHealth);
		Assert.Equal(db.maxHealth, db.health);
		Assert.Equal(db.skills[(int)SkillName.PowerAttack].cooldown[0], db.cooldowns[0]);
		Assert.Equal(db.skills[(int)SkillName.Potion].cooldown[0], db.cooldowns[8]);
		Assert.Equal((int)((db.DEX - 5) * 0.5f + db.passives[(int)PassiveName.Pref_RunsInFamily].power[0]), db.dodgeChance);

		// Slot 0 holds the start-of-game save: fifteen sections, items and quests in full.
		string[] sections = db.slotZero.Split('~');
		Assert.Equal(15, sections.Length);
		Assert.Equal(db.items.Length, sections[1].Split('|').Length);
		Assert.Equal(db.quests.quests.Length, sections[6].Split('|').Length);
		Assert.Equal("none", sections[14]);
		Assert.Empty(PlayerLoop.Errors);

		// Start: achievements load and Game Center refuses to sign in.
		PlayerLoop.Step();
		PlayerLoop.Step();
		Assert.Contains(log, line => line.Contains("Failed to authenticate"));
		Assert.Empty(PlayerLoop.Errors);
	}
}
