using UnityEngine;
using Xunit;

public class EquipmentTests : World
{
	/// <summary>Enters Level1 from a new game and stands by the way in.</summary>
	static MotherBrain_Ground EnterLevel()
	{
		StartOnMap();
		return EnterZone(0, Scenes.Level, 120);
	}

	/// <summary>The weapon sets the player's attack slots: with fists the second is the hook; with a dagger alone, as with a sword, the third sword attack.</summary>
	[Theory]
	[InlineData(18, "unarmed_hook")]
	[InlineData(1, "sword_attack3")]
	public void AWeaponAndASkillEquippedInTheMenuAreKeptAfterClosingIt(int weapon, string secondAttack)
	{
		MotherBrain_Ground ground = EnterLevel();
		Database db = ground.DB;
		db.items[weapon].quantity = 1;
		db.DEX = 11;
		db.skills[(int)SkillName.Cleave].currentRank = 0;
		Tap(ground.HUDCamera.WorldToScreenPoint(ground.healthBarPortrait.transform.position));
		PlayerLoop.Run(10);
		MotherBrain_Map menu = ground.inventoryBrain;
		Assert.True(menu.enabled);
		TapMenu(menu, "weaponFrame");
		TapMenu(menu, Slot(menu, weapon).transform.position);
		TapMenu(menu, Slot(menu, weapon).transform.position);
		Assert.Equal(weapon, db.primaryWeapon);
		TapMenu(menu, "skillsButton");
		TapMenu(menu, "skillFrame1");
		InventorySlot knight = System.Array.Find(menu.GetComponentsInChildren<InventorySlot>(), s => s.category && s.whichItem == (int)CharacterClass.Knight);
		TapMenu(menu, knight.transform.position);
		TapMenu(menu, Slot(menu, (int)SkillName.Cleave).transform.position);
		TapMenu(menu, Slot(menu, (int)SkillName.Cleave).transform.position);
		Assert.Equal(SkillName.Cleave, db.equippedSkills[0]);
		TapMenu(menu, menu.exitButton.position);
		PlayerLoop.Run(30);
		Assert.False(ground.merchantActive);
		Assert.Equal(weapon, db.primaryWeapon);
		Assert.Equal(SkillName.Cleave, db.equippedSkills[0]);
		Assert.Equal(secondAttack, ground.playerAttacks[1].animationName);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AtTheMerchantBuyingAndSellingChangeGoldAndStock()
	{
		MotherBrain_Ground ground = EnterLevel();
		Database db = ground.DB;
		Command(ground, "Gilda", FriendlyFunction.buy);
		MotherBrain_Map menu = ground.inventoryBrain;
		Assert.Equal(0, menu.activeMerchant);
		TapMenu(menu, "weaponFrame");
		TapMenu(menu, "Button_Buy");
		// A row red to the new player, the merchant's last of that weapon: one tap shows its price, a
		// second buys it, and the list no longer offers it.
		InventorySlot top = System.Array.Find(menu.inventoryGroup.GetComponentsInChildren<InventorySlot>(), slot => slot.redSlot);
		int item = top.whichItem, gold = db.gold, stock = db.merchants.merchants[0].inventory[item], owned = db.items[item].quantity;
		int price = Mathf.RoundToInt(db.priceCheck(item) * menu.CHApriceAdjust(1));
		TapMenu(menu, top.transform.position);
		TapMenu(menu, top.transform.position);
		Assert.Equal(gold - price, db.gold);
		Assert.Equal(stock - 1, db.merchants.merchants[0].inventory[item]);
		Assert.Equal(owned + 1, db.items[item].quantity);
		Assert.Equal(0, db.merchants.merchants[0].inventory[item]);
		Assert.Null(Slot(menu, item));
		// Selling lists the player's own weapons that are not worn: the one just bought.
		TapMenu(menu, "weaponFrame");
		TapMenu(menu, "Button_Sell");
		top = menu.inventoryGroup.Find("slot").GetComponent<InventorySlot>();
		Assert.Equal(item, top.whichItem);
		TapMenu(menu, top.transform.position);
		TapMenu(menu, top.transform.position);
		Assert.Equal(gold - price + Mathf.RoundToInt(db.priceCheck(item) * (db.sellValues + menu.CHApriceAdjust(0))), db.gold);
		Assert.Equal(owned, db.items[item].quantity);
		TapMenu(menu, menu.exitButton.position);
		Assert.False(ground.merchantActive);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheTrainerTeachesASkillWhoseStatsThePlayerHasForItsPrice()
	{
		MotherBrain_Ground ground = EnterLevel();
		Database db = ground.DB;
		db.gold = 200;
		db.STR = 12;
		Command(ground, "Aldric", FriendlyFunction.train);
		MotherBrain_Merchants screen = ground.merchantUI;
		Assert.True(screen.enabled);
		// Row 1, Thrust, asks for DEX 12: not learned, nothing paid. Row 0, Cleave, asks for STR 12.
		for (int row = 1; row >= 0; row--)
			for (int tap = 0; tap < 2; tap++)
			{
				Tap(screen.trainerCamera.WorldToScreenPoint(screen.skillButtons[row].position));
				PlayerLoop.Run(5);
			}
		Assert.Equal(-1, db.skills[(int)SkillName.Thrust].currentRank);
		Assert.Equal(0, db.skills[(int)SkillName.Cleave].currentRank);
		Assert.Equal(50, db.gold);
		Tap(screen.trainerCamera.WorldToScreenPoint(screen.exitButton.position));
		Assert.False(ground.merchantActive);
		Assert.Empty(PlayerLoop.Errors);
	}
}
