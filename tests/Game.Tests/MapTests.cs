using UnityEngine;
using Xunit;

public class MapTests : World
{
	/// <summary>A finger held on a point of a screen's camera for some frames, then lifted.</summary>
	static void Hold(Camera cam, Vector3 world, int frames)
	{
		Input.SetTouches(cam.WorldToScreenPoint(world));
		PlayerLoop.Run(frames);
		Input.SetTouches();
		PlayerLoop.Step();
	}

	[Fact]
	public void TheOptionsButtonOpensOptionsWhereSoundVolumeAndDifficultyChangeAndThePortraitOpensEquipment()
	{
		StartOnMap();
		MotherBrain_Map map = GameObject.Find("**MOTHERBRAIN").GetComponent<MotherBrain_Map>();
		Database db = map.DB;
		float health = db.maxHealth;
		// A walk first: the button is read on a later tap as on the first.
		Tap(Scenes.ScreenPoint(map.playerTransform.position + new Vector3(-40, 0, 0)));
		PlayerLoop.Run(30);
		Tap(Scenes.ScreenPoint(map.optionsButton.position));
		PlayerLoop.Run(40);
		Assert.Equal(ControlMode.Options, map.controlMode);
		Transform screen = map.transform.Find("OptionsScreen");
		// The volume bar's left end is silence.
		Hold(map.optionsCamera, screen.Find("volumeSliderBar").position - new Vector3(1.6f, 0, 0), 60);
		Assert.Equal(0, db.SFXVolume);
		// Easy raises the player's health at once.
		Hold(map.optionsCamera, screen.Find("Easy").position, 2);
		Assert.Equal(-1, db.difficulty);
		Assert.Equal((float)System.Math.Round(health * 1.5f), db.maxHealth);
		Tap(map.optionsCamera.WorldToScreenPoint(map.optionButtons[0].position));
		PlayerLoop.Run(40);
		Assert.Equal(ControlMode.Map, map.controlMode);
		// The portrait opens the equipment screen, whose exit button leads back too.
		Tap(Scenes.ScreenPoint(map.portraitFrame.position + new Vector3(10, 0, -10)));
		PlayerLoop.Run(40);
		Assert.Equal(ControlMode.Equip, map.controlMode);
		Tap(map.equipMenuCamera.WorldToScreenPoint(map.exitButton.position));
		PlayerLoop.Run(40);
		Assert.Equal(ControlMode.Map, map.controlMode);
		Assert.Empty(PlayerLoop.Errors);
	}
}
