using System;
using UnityEngine;

[Serializable]
public class Merchant {
	public string merchantName;
	
	public int merchandiseTier; // 0 -> 100
	
	public Vector3 weaponChance;	// y = % chance that it pulls from weapons
	public Vector3 armorChance;		// y = % chance that it pulls from armor
	public Vector3 trinketChance;	// x = % chance that it pulls common, y = uncommon, z = rare
	
	public int questLink;  // -1 for none, other is per quest name
	/// <summary>
	/// Read together with questLink, which is -1 when there is no quest.
	/// </summary>
	public QuestStatus questStatus;
	
	public int[] inventory;
	public float timer;
	public float timeToRestock;
}


[Serializable]
public class Merchants : MonoBehaviour {
	/// <summary>
	/// All merchants are held in one serialized array.
	/// </summary>
	public Merchant[] merchants;
}
