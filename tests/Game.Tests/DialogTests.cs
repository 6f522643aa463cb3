using UnityEngine;
using Xunit;

public class DialogTests : World
{
	/// <summary>A tap on one of the action bar's buttons, on the HUD camera.</summary>
	static void TapButton(MotherBrain_Ground ground, int button)
	{
		TapHUD(ground, ground.HUDButtons[button]);
		PlayerLoop.Run(30);
	}

	[Fact]
	public void TalkingToMillerAndAcceptingHisRequestStartsTheQuestPaysOnPartingAndLeadsToItsPlace()
	{
		StartOnMap();
		Zone zone = GameObject.Find("**MOTHERBRAIN").GetComponent<MotherBrain_Map>().DB.zones.zones[1];
		Tap(Scenes.ScreenPoint(new Vector3(zone.location.x, 0, zone.location.y)));
		RunUntilScene(Scenes.Town, 600);
		PlayerLoop.Run(120);
		MotherBrain_Ground ground = GameObject.Find("**MOTHERBRAIN").GetComponent<MotherBrain_Ground>();
		Database db = ground.DB;
		Target miller = GameObject.Find("MillerHobb").GetComponent<Target>();
		Tap(Scenes.ScreenPoint(miller.transform.position + new Vector3(0, 2, 0)));
		PlayerLoop.Run(30);
		Assert.Equal(FriendlyFunction.talk, ground.friendlyFunctions[0]);

		TapButton(ground, 0);
		PlayerLoop.Run(300);
		Assert.Equal(CharacterState.talking, ground.playerState);
		Assert.EndsWith("Could you help a tired old miller, Hero?", ground.dialogTextTop.text);

		// A reply is shown on the first tap and chosen on the second.
		TapButton(ground, 0);
		Assert.Equal("I'll deal with the wolves.", ground.dialogTextBottom.text);
		Assert.Equal(QuestStatus.available, db.quests.quests[1].status);
		TapButton(ground, 0);
		PlayerLoop.Run(30);
		Assert.Equal(QuestStatus.active, db.quests.quests[1].status);
		Assert.Equal(1, miller.currentExchange);

		// "Thank you." gives an item and gold, paid when the dialog closes.
		int gold = db.gold, items = db.items[15].quantity;
		TapButton(ground, 0);
		TapButton(ground, 0);
		Assert.Equal(CharacterState.idle, ground.playerState);
		Assert.Equal(gold + 25, db.gold);
		Assert.Equal(items + 1, db.items[15].quantity);

		// Back on the map, the Thornwood pin leads to the quest's place, the Old Mill Cellar.
		LeaveByMainExit();
		EnterZone(0, Scenes.Level, 10);
		Assert.Equal(Vector2.zero, db.activeZone);
		Assert.Empty(PlayerLoop.Errors);
	}
}
