using UnityEngine;
using Xunit;

public class EnemyTests : InLevel
{
	[Fact]
	public void TheBrigandWakesChasesAndHitsThePlayer()
	{
		EnterLevel();
		Assert.True(brigand.enabled);
		Assert.Equal(TargetState.sentry, brigand.myState);
		Vector3 start = brigand.transform.position;
		// Within its aggro range but out of its sword's reach.
		TapGround(new Vector3(-2, 0, -24));
		RunUntil(() => brigand.myState == TargetState.pursuit, 120);
		RunUntil(() => db.health < db.maxHealth, 300);
		Assert.True(Vector3.Distance(brigand.transform.position, start) > 2);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>Crushing Blow, after a few swings: its strike lands and its exit hands the brigand back to its fight.</summary>
	[Fact]
	public void TheBrigandsSpecialStrikesThePlayer()
	{
		EnterLevel();
		brigand.maxHealth = 400;
		brigand.health = 400;
		TapGround(new Vector3(-2, 0, -24));
		RunUntil(() => brigand.myState == TargetState.special, 900);
		float health = db.health;
		RunUntil(() => brigand.myState != TargetState.special, 120);
		Assert.True(db.health < health);
		Assert.Equal(TargetState.readyToAttack, brigand.myState);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>Disarm, on a brigand with no disarmed attacks, leaves it without a swing until the aura ends.</summary>
	[Fact]
	public void ADisarmedBrigandWithNoDisarmedAttackDoesNotSwing()
	{
		EnterLevel(data =>
		{
			data.skills[(int)SkillName.Disarm].currentRank = 0;
			data.equippedSkills[0] = SkillName.Disarm;
		});
		brigand.maxHealth = 400;
		brigand.health = 400;
		TapTarget(brigand);
		RunUntil(() => ground.playerState == CharacterState.attacking, 300);
		TapHUD(ground, ground.HUDButtons[0]);
		RunUntil(() => brigand.disarmed, 60);
		float health = db.health;
		PlayerLoop.Run(60);
		Assert.Equal(health, db.health);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>The brigand drops its gold and a dagger where it dies; the player walks over them; its corpse is consumed later.</summary>
	[Fact]
	public void TheDeadBrigandsGoldAndDaggerArePickedUp()
	{
		EnterLevel();
		int gold = db.gold, daggers = db.items[1].quantity;
		TapTarget(brigand);
		RunUntil(() => brigand.health <= 0, 900);
		Vector3 drop = ground.droppedItemArray[0].myTransform.position;
		Assert.Equal(drop, ground.droppedItemArray[1].myTransform.position);
		TapGround(new Vector3(drop.x, 0, drop.z));
		RunUntil(() => db.items[1].quantity == daggers + 1, 180);
		Assert.InRange(db.gold, gold + 6, gold + 12);
		RunUntil(() => brigand.corpseConsumed, 60 * (int)db.corpseDelay + 60);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>
	/// Call Wolf, learned from Wren and equipped on the first button, summons the wolf; it keeps up
	/// with the player, and goes for the player's target on its own.
	/// </summary>
	[Fact]
	public void TheWolfFollowsThePlayerAndFightsItsTarget()
	{
		// The player stays where they stand when they pick a target.
		EnterLevel(data => data.automaticPursuit = false);
		LearnAndEquip(ground, "Wren", 1, SkillName.SummonPet);
		Assert.Equal(SkillName.SummonPet, db.equippedSkills[0]);
		// Three fingers let Wren go, and the bar shows the skills again; a skill equipped in a
		// level waits out its cooldown first.
		Vector2 middle = new Vector2(512, 384);
		Input.SetTouches(middle, middle, middle);
		PlayerLoop.Step();
		Input.SetTouches();
		RunUntil(() => db.remainingCooldowns[0] <= 0, 3700);
		TapHUD(ground, ground.HUDButtons[0]);
		RunUntil(() => ground.myPet[0], 60);
		Target wolf = ground.myPet[0];
		TapGround(new Vector3(6, 0, -22));
		PlayerLoop.Run(120);
		Assert.InRange(Vector3.Distance(wolf.transform.position, ground.playerTransform.position), 0, 8);
		// Near the player it keeps to half the player's speed, frame after frame.
		for (int frame = 0; frame < 2; frame++, PlayerLoop.Step()) Assert.Equal(0.5f * db.playerSpeed, wolf.speedMod);
		TapTarget(brigand);
		RunUntil(() => brigand.health < brigand.maxHealth, 300);
		Assert.Same(brigand, wolf.myTarget);
		Assert.True(Vector3.Distance(ground.playerTransform.position, brigand.transform.position) > db.attackRange + 2);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheChestIsOpened()
	{
		EnterLevel();
		Target chest = Find("Chest");
		int gold = db.gold;
		UseContainer(chest, new Vector3(-9, 0, -31), 0, FriendlyFunction.open);
		PlayerLoop.Run(60);
		Assert.True(chest.opened);
		Assert.Equal(gold + 20, db.gold);
		// Its saved record keeps it opened: on the next visit it is gone.
		Revisit();
		Assert.Null(GameObject.Find("Chest"));
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>Thievery, learned from Wren, lifts Gilda's purse; her saved record keeps it gone on the next visit.</summary>
	[Fact]
	public void ThieveryLiftsGildasPurseWhichStaysGoneOnTheNextVisit()
	{
		EnterLevel();
		LearnAndEquip(ground, "Wren", 0, SkillName.Thievery);
		int gold = db.gold;
		Command(ground, "Gilda", FriendlyFunction.thievery);
		RunUntil(() => db.gold > gold, 120);
		Assert.InRange(db.gold, gold + 10, gold + 20);
		Revisit();
		Assert.False(Find("Gilda").canBeRobbed);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>The Rusted Key on the way to the strongbox is picked up and opens the strongbox; on the next visit it is not there to take again.</summary>
	[Fact]
	public void TheRustedKeyIsPickedUpOpensTheStrongboxAndStaysTaken()
	{
		EnterLevel();
		TapGround(GameObject.Find("RustedKey").transform.position);
		RunUntil(() => db.keyData.Data[2].acquired, 120);
		Target box = Find("Strongbox");
		UseContainer(box, new Vector3(-15, 0, -27), 0, FriendlyFunction.open);
		PlayerLoop.Run(60);
		Assert.True(box.opened);
		Revisit();
		Assert.True(GameObject.Find("RustedKey").GetComponent<Pickup>().alreadyAcquired);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>Thievery in the second skill slot, the first left empty, picks the strongbox's lock from the friendly bar.</summary>
	[Fact]
	public void TheStrongboxIsPickedWithThievery()
	{
		EnterLevel(data =>
		{
			data.equippedSkills[0] = SkillName.Empty;
			data.equippedSkills[1] = SkillName.Thievery;
			data.skills[(int)SkillName.Thievery].currentRank = 0;
			data.skillCount = 2;
		});
		Target box = Find("Strongbox");
		int gold = db.gold, daggers = db.items[1].quantity;
		UseContainer(box, new Vector3(-15, 0, -27), 0, FriendlyFunction.thievery);
		PlayerLoop.Run(60);
		Assert.True(box.opened);
		Assert.False(box.canBeRobbed);
		Assert.Equal(gold + 30, db.gold);
		Assert.Equal(daggers + 1, db.items[1].quantity);
		Assert.Empty(PlayerLoop.Errors);
	}

	/// <summary>
	/// The crate, broken open (the friendly bar's attack), drops its gold: a container adds 50 to a
	/// drop's chance of 50.
	/// </summary>
	[Fact]
	public void ABrokenCrateDropsWhatItsContainerBonusAllows()
	{
		EnterLevel();
		Target crate = Find("Crate");
		int gold = db.gold;
		UseContainer(crate, new Vector3(9, 0, -28), 1, FriendlyFunction.attack);
		RunUntil(() => crate.health <= 0, 300);
		TapGround(crate.transform.position);
		RunUntil(() => db.gold == gold + 15, 120);
		Assert.Empty(PlayerLoop.Errors);
	}
}
