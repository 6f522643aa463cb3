using System;
using UnityEngine;

/// <summary>
/// The file select screen ("fileIO"), one SaveSlot card a save slot. Tapping a card's cog opens
/// it and closes the others. On an open card, plus starts a new game in an empty slot or
/// continues the saved one, copy copies the saved game into the first empty slot, delete empties
/// the slot and close closes the card. A started or continued game goes on to the map through
/// "middleman".
/// </summary>
[Serializable]
public class FileIO : MonoBehaviour
{
	public SaveSlot[] slots;
	public string newGameName = "Hero";
	public Database DB;
	private bool wasTouching;

	public virtual void Awake()
	{
		DB = (Database)GameObject.Find("**DATABASE").GetComponent(typeof(Database));
		for (int i = 0; i < slots.Length; i++) showSlot(slots[i]);
	}

	/// <summary>
	/// Shows the name, level, time played and gold of the slot's saved string (Database.save's
	/// sections 9 and 2), or "Empty".
	/// </summary>
	public virtual void showSlot(SaveSlot slot)
	{
		string saved = PlayerPrefs.GetString("Data" + slot.mySlot);
		if (saved == string.Empty)
		{
			slot.myName.text = "Empty";
			slot.myLevel.text = slot.myTime.text = slot.myGold.text = string.Empty;
			return;
		}
		string[] sections = saved.Split('~');
		string[] stats = sections[2].Split('|');
		slot.myName.text = sections[9];
		slot.myLevel.text = "Level " + stats[0];
		slot.myTime.text = Mathf.FloorToInt(float.Parse(stats[18])) + ":" + Mathf.FloorToInt(float.Parse(stats[19])).ToString("00") + ":" + Mathf.FloorToInt(float.Parse(stats[20])).ToString("00");
		slot.myGold.text = stats[1];
	}

	public virtual void Update()
	{
		bool touching = Input.touchCount > 0 || Input.GetMouseButton(0);
		if (touching && !wasTouching)
		{
			Vector3 point = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(point), out hit, Mathf.Infinity, -1)) press(hit.collider);
		}
		wasTouching = touching;
	}

	/// <summary>
	/// Carries out the button of whichever card holds the tapped collider.
	/// </summary>
	public virtual void press(Collider button)
	{
		for (int i = 0; i < slots.Length; i++)
		{
			int which = Array.IndexOf(slots[i].myButtonColliders, button);
			if (which == 0)
			{
				for (int j = 0; j < slots.Length; j++) if (j != i) slots[j].deactivate();
				slots[i].activate();
			}
			else if (which == 1 && PlayerPrefs.HasKey("Data" + slots[i].mySlot))
			{
				SaveSlot empty = Array.Find(slots, slot => !PlayerPrefs.HasKey("Data" + slot.mySlot));
				if (empty)
				{
					PlayerPrefs.SetString("Data" + empty.mySlot, PlayerPrefs.GetString("Data" + slots[i].mySlot));
					PlayerPrefs.Save();
					showSlot(empty);
				}
			}
			else if (which == 3)
			{
				PlayerPrefs.DeleteKey("Data" + slots[i].mySlot);
				PlayerPrefs.Save();
				showSlot(slots[i]);
			}
			else if (which == 4) slots[i].deactivate();
			else if (which == 5) play(slots[i].mySlot);
		}
	}

	/// <summary>
	/// A saved slot is loaded; an empty one starts from the start-of-game snapshot (slot 0) under
	/// the new name. Either way the slot becomes the one the game saves to.
	/// </summary>
	public virtual void play(int slot)
	{
		if (PlayerPrefs.HasKey("Data" + slot)) DB.load(slot);
		else
		{
			DB.load(0);
			DB.playerName = newGameName;
		}
		DB.activeSaveSlot = slot;
		DB.levelToLoad = "map";
		Application.LoadLevel("middleman");
	}
}
