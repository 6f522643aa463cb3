// The host's part of Level1's shops: a merchant (Gilda's Goods, merchant 0) and two trainers (Sir
// Aldric, trainer 0, and Wren the Poacher, trainer 2) beside the main exit where the player comes
// in, and gameCore's trainer screen that a trainer's "train" command opens.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Level1's merchant and trainers, friendly characters within reach (18) of the way in. Gilda
	/// carries a purse that any thief lifts (theftResistance below zero); her saved record
	/// (NPCData 0) remembers when it is gone.
	/// </summary>
	static void Shops()
	{
		Target gilda = Npc("Gilda", new Vector3(8, 0, -26), -1);
		gilda.myMerchant = 0;
		gilda.myNPCData = 0;
		gilda.drops = new[] { new Drop { chance = 100, dropType = DropType.gold, contents = new Vector2(10, 20) } };
		gilda.theftResistance = -50;
		Npc("Aldric", new Vector3(14, 0, -26), -1).myTrainer = 0;
		Npc("Wren", new Vector3(16, 0, -32), -1).myTrainer = 2;
	}

	/// <summary>
	/// The trainer screen (ground.merchantUI), off until shown, far below the level with its own
	/// camera: the trainer's name on top, a row per taught skill (six, as many as a trainer
	/// teaches), the description and the gold under them, the exit button at the top right. Rows
	/// and the exit are boxes on the menu layer that the screen's ray hits.
	/// </summary>
	static void TrainerScreen(MotherBrain_Ground ground)
	{
		MotherBrain_Merchants screen = ground.merchantUI;
		screen.transform.position = new Vector3(0, -2000, 0);
		screen.motherBrain = ground;
		screen.trainerCamera = ScreenCamera("trainerCamera", screen.transform.position, 4);
		screen.trainerMask = 1 << MenuLayer;
		screen.trainerNameText = Child<TextMesh>("trainerName", screen.transform, new Vector3(0, 3.4f, 0));
		screen.skillButtons = new Transform[6];
		screen.skillTexts = new TextMesh[6];
		for (int i = 0; i < 6; i++)
		{
			screen.skillButtons[i] = Button("skill" + i, screen.transform, new Vector3(0, 2.4f - 0.9f * i, 0), new Vector3(6, 0.8f, 0.2f));
			screen.skillTexts[i] = screen.skillButtons[i].gameObject.AddComponent<TextMesh>();
		}
		screen.descriptionText = Child<TextMesh>("description", screen.transform, new Vector3(0, -3, 0));
		screen.goldText = Child<TextMesh>("gold", screen.transform, new Vector3(4.5f, -3.6f, 0));
		screen.exitButton = Button("exitButton", screen.transform, new Vector3(4.8f, 3.4f, 0), new Vector3(0.6f, 0.6f, 0.2f));
		screen.enabled = false;
	}
}
