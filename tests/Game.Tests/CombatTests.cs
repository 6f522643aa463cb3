using System;
using UnityEngine;
using Xunit;

/// <summary>A test that plays in Level1, entered from the map through the Thornwood pin.</summary>
public abstract class InLevel : World
{
	protected MotherBrain_Ground ground;
	protected Database db;
	protected Target brigand;

	/// <summary>Starts a new game and enters Level1; prepare changes the saved game on the map first.</summary>
	protected void EnterLevel(Action<Database> prepare = null)
	{
		StartOnMap();
		Database mapDB = GameObject.Find("**DATABASE").GetComponent<Database>();
		if (prepare != null) prepare(mapDB);
		ground = EnterZoneOf(Scenes.Level, 60);
		db = ground.DB;
		brigand = Find("Brigand");
	}

	/// <summary>Out by the main exit to the map, then back into Level1 through the Thornwood pin.</summary>
	protected void Revisit()
	{
		LeaveByMainExit();
		ground = ReenterZone(0, Scenes.Level, 60);
	}

	/// <summary>Walks near a container, selects it and taps the command its bar offers in the slot.</summary>
	protected void UseContainer(Target box, Vector3 near, int slot, FriendlyFunction expected)
	{
		TapGround(near);
		PlayerLoop.Run(60);
		TapTarget(box);
		PlayerLoop.Run(10);
		Assert.Equal(expected, ground.friendlyFunctions[slot]);
		TapHUD(ground, ground.HUDButtons[slot]);
	}

	protected static Target Find(string name)
	{
		return GameObject.Find(name).GetComponent<Target>();
	}

	protected static void TapGround(Vector3 point)
	{
		Tap(Scenes.ScreenPoint(point));
	}

	protected static void TapTarget(Target target)
	{
		Tap(Scenes.ScreenPoint(target.transform.position + new Vector3(0, 2, 0)));
	}

}

public class CombatTests : InLevel
{
	[Fact]
	public void ThePlayerWalksWhereTheGroundIsTapped()
	{
		EnterLevel();
		Vector3 point = new Vector3(6, 0, -22);
		TapGround(point);
		Assert.Equal(CharacterState.moving, ground.playerState);
		RunUntil(() => ground.playerState == CharacterState.idle, 120);
		Assert.True(Vector3.Distance(ground.playerTransform.position, point) < 1);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void ATappedEnemyIsTargetedAndKilledWithAutoAttacks()
	{
		EnterLevel();
		TapTarget(brigand);
		Assert.Same(brigand, ground.playerTarget);
		RunUntil(() => brigand.health <= 0, 900);
		Assert.Equal(TargetState.dead, brigand.myState);
		Assert.Equal(brigand.xpvalue, db.XP);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>Power Attack on the first action bar button; its blow, a special's, earns the kill's XP.</summary>
	[Fact]
	public void ASkillFromTheActionBarStrikesTheTargetAndItsKillEarnsXP()
	{
		EnterLevel();
		TapTarget(brigand);
		RunUntil(() => ground.playerState == CharacterState.attacking, 300);
		brigand.health = 10;
		TapHUD(ground, ground.HUDButtons[0]);
		Assert.Equal(CharacterState.special, ground.playerState);
		RunUntil(() => brigand.health <= 0, 60);
		Assert.Equal(db.cooldowns[0], db.remainingCooldowns[0], 0);
		Assert.Equal(brigand.xpvalue, db.XP);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>Teleport's charge outlasts the skill: swapped out in the menu, the next tap on the ground still blinks there.</summary>
	[Fact]
	public void ATeleportChargeKeptAfterTheSkillIsSwappedOutStillBlinks()
	{
		EnterLevel(data =>
		{
			data.skills[(int)SkillName.Teleport].currentRank = 0;
			data.skills[(int)SkillName.Cleave].currentRank = 0;
			data.equippedSkills[0] = SkillName.Teleport;
		});
		TapHUD(ground, ground.HUDButtons[0]);
		PlayerLoop.Run(60);
		Equip(ground, SkillName.Cleave);
		Vector3 point = new Vector3(6, 0, -22);
		TapGround(point);
		PlayerLoop.Run(30);
		Assert.True(Vector3.Distance(ground.playerTransform.position, point) < 1);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void APotionFromTheActionBarHeals()
	{
		EnterLevel();
		db.health -= 300;
		float health = db.health;
		TapHUD(ground, ground.HUDButtons[8]);
		RunUntil(() => db.potionCount == 4, 60);
		Assert.Equal(health + 250, db.health);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void ThePlayerDiesUnderTheEnemysBlowsAndGoesBackToTheMap()
	{
		EnterLevel();
		db.health = 6;
		TapGround(new Vector3(-2, 0, -24));
		Assert.False(ground.deathScreenBG.enabled || ground.deathScreenText.enabled);
		RunUntil(() => ground.playerState == CharacterState.dead, 600);
		Assert.False(ground.deathScreenBG.enabled || ground.deathScreenText.enabled);
		RunUntil(() => ground.deathScreenBG.enabled && ground.deathScreenText.enabled, 200);
		RunUntilScene("map", 600);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>The kill's XP reaches level 2; the level-up button opens the screen, and two points go to STR, one to INT.</summary>
	[Fact]
	public void XPFromAKillLevelsUpAndThePointsAreSpentOnStats()
	{
		EnterLevel(data => data.XP = data.nextLevel - 5);
		int str = db.STR, intelligence = db.INT;
		TapTarget(brigand);
		RunUntil(() => db.pointsToSpend == 3, 900);
		Assert.Equal(2, db.LVL);
		PlayerLoop.Run(60);
		// The button sits at the left edge of the screen.
		Tap(ground.HUDCamera.WorldToScreenPoint(ground.levelUpButton.position + new Vector3(0.3f, 0, 0)));
		Assert.True(ground.levelingUp);
		PlayerLoop.Run(30);
		TapHUD(ground, ground.pluses[0].tran);
		TapHUD(ground, ground.pluses[0].tran);
		TapHUD(ground, ground.pluses[2].tran);
		TapHUD(ground, ground.levelConfirmTran);
		RunUntil(() => !ground.levelingUp, 60);
		Assert.Equal(str + 2, db.STR);
		Assert.Equal(intelligence + 1, db.INT);
		Assert.Equal(0, db.pointsToSpend);
		Assert.Empty(PlayerLoop.Errors);
	}
}
