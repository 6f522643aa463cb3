using System;
using UnityEngine;

/// <summary>
/// The trainer screen, opened by the "train" friendly command for activeTrainer.
/// </summary>
[Serializable]
public class MotherBrain_Merchants : MonoBehaviour
{
	public int activeUI;
	public int activeTrainer = -1;

	public virtual void show()
	{
	}
}
