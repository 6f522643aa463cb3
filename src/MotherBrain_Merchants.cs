using System;
using UnityEngine;

/// <summary>
/// The trainer screen, opened by the "train" friendly command for activeTrainer. It lists what the
/// trainer teaches, one row per TaughtSkill; the first tap on a row shows the skill, its price and
/// the stats it asks for, a second tap learns it. While it is open the ground's input waits
/// (merchantActive), and this screen reads the taps itself.
/// </summary>
[Serializable]
public class MotherBrain_Merchants : MonoBehaviour
{
	/// <summary>The panel show() opens; the trainer's list (0) is the only one.</summary>
	public int activeUI;
	public int activeTrainer = -1;
	public MotherBrain_Ground motherBrain;
	public Camera trainerCamera;
	public LayerMask trainerMask;
	public TextMesh trainerNameText;
	/// <summary>One row per taught skill, in the trainer's order; rows past the list are hidden.</summary>
	public Transform[] skillButtons;
	public TextMesh[] skillTexts;
	public TextMesh descriptionText;
	public TextMesh goldText;
	public Transform exitButton;
	private int selectedSkill = -1;
	private int previousFrameTouchCount;
	private Ray ray;
	private RaycastHit hit;

	public virtual void show()
	{
		Trainer trainer = motherBrain.DB.trainers.trainers[activeTrainer];
		trainerNameText.text = trainer.trainerName;
		for (int i = 0; i < skillButtons.Length; i++)
		{
			skillButtons[i].gameObject.SetActive(i < trainer.skills.Length);
			if (i < trainer.skills.Length)
			{
				skillTexts[i].text = skillName(trainer.skills[i]) + " - " + trainer.skills[i].price + " gold";
			}
		}
		goldText.text = motherBrain.DB.gold.ToString();
		descriptionText.text = "Tap a skill to see what it asks for, and again to learn it.";
		selectedSkill = -1;
		// A finger still down from the command is not read as a tap on the list.
		previousFrameTouchCount = Input.touchCount;
		trainerCamera.enabled = true;
		enabled = true;
	}

	/// <summary>
	/// A tap acts on the frame its single touch begins: the exit button closes the screen, a row
	/// is chosen.
	/// </summary>
	public virtual void Update()
	{
		int touchCount = Input.touchCount;
		if (touchCount == 1 && previousFrameTouchCount == 0)
		{
			ray = trainerCamera.ScreenPointToRay(Input.GetTouch(0).position);
			if (Physics.Raycast(ray, out hit, 2000, trainerMask))
			{
				if (hit.transform == exitButton)
				{
					close();
				}
				for (int i = 0; i < skillButtons.Length; i++)
				{
					if (hit.transform == skillButtons[i])
					{
						choose(i);
					}
				}
			}
		}
		previousFrameTouchCount = touchCount;
	}

	/// <summary>The first tap on a row shows its skill; a second tap on the same row learns it.</summary>
	public virtual void choose(int whichSkill)
	{
		TaughtSkill taught = motherBrain.DB.trainers.trainers[activeTrainer].skills[whichSkill];
		motherBrain.PlaySound(motherBrain.globalAudioClips[23], 0.8f, 1.0f);
		if (selectedSkill != whichSkill)
		{
			selectedSkill = whichSkill;
			string requirements = string.Empty;
			int[] stats = { taught.STR, taught.DEX, taught.INT, taught.SKL, taught.END, taught.CHA };
			string[] statNames = { "STR", "DEX", "INT", "SKL", "END", "CHA" };
			for (int i = 0; i < stats.Length; i++)
			{
				if (stats[i] > 0)
				{
					requirements += " " + statNames[i] + " " + stats[i];
				}
			}
			descriptionText.text = skillName(taught) + ": " + (taught.whichSkill != SkillName.Empty ? motherBrain.DB.skills[(int)taught.whichSkill].description[0] : motherBrain.DB.passives[(int)taught.whichPassive].description[0])
				+ "\n" + taught.price + " gold" + (requirements == string.Empty ? string.Empty : ", requires" + requirements);
			return;
		}
		learn(taught);
	}

	/// <summary>
	/// Learns a taught skill or passive: one not known yet (rank -1) whose stats the player reaches
	/// and whose price the gold covers. The price is paid and the rank goes from -1 to 0, which
	/// lists it in the equipment menu.
	/// </summary>
	public virtual void learn(TaughtSkill taught)
	{
		Database DB = motherBrain.DB;
		int rank = taught.whichSkill != SkillName.Empty ? DB.skills[(int)taught.whichSkill].currentRank : DB.passives[(int)taught.whichPassive].currentRank;
		if (rank >= 0)
		{
			descriptionText.text = "You already know " + skillName(taught) + ".";
		}
		else if (DB.STR < taught.STR || DB.DEX < taught.DEX || DB.INT < taught.INT || DB.SKL < taught.SKL || DB.END < taught.END || DB.CHA < taught.CHA)
		{
			descriptionText.text = "You are not yet ready to learn " + skillName(taught) + ".";
		}
		else if (DB.gold < taught.price)
		{
			descriptionText.text = "Not enough gold.";
		}
		else
		{
			DB.gold -= taught.price;
			if (taught.whichSkill != SkillName.Empty)
			{
				DB.skills[(int)taught.whichSkill].currentRank = 0;
			}
			else
			{
				DB.passives[(int)taught.whichPassive].currentRank = 0;
			}
			motherBrain.PlaySound(motherBrain.globalAudioClips[22], 1.0f, 1.0f);
			goldText.text = DB.gold.ToString();
			descriptionText.text = skillName(taught) + " learned.";
		}
		selectedSkill = -1;
	}

	/// <summary>Closes the screen and gives input and the action bar back to the level.</summary>
	public virtual void close()
	{
		motherBrain.PlaySound(motherBrain.globalAudioClips[23], 0.8f, 1.0f);
		trainerCamera.enabled = false;
		enabled = false;
		motherBrain.merchantActive = false;
		motherBrain.showActionBar = true;
	}

	public virtual string skillName(TaughtSkill taught)
	{
		return taught.whichSkill != SkillName.Empty ? motherBrain.DB.skills[(int)taught.whichSkill].skillName : motherBrain.DB.passives[(int)taught.whichPassive].skillName;
	}
}
