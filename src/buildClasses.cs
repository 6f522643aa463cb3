/*
 * Declares plain serializable data holders with no behaviour, so their fields can be edited inside
 * other components.
 */
using System;
using UnityEngine;

[Serializable]
public class SpecialTrigger
{
	public int whichSkill;
	public float cooldown;
}
[Serializable]
public class Drop
{
	public float chance;
	public DropType dropType;
	public Vector2 contents;
}
[Serializable]
public class AnimationClipRename
{
	public String newName;
	public AnimationClip theClip;
	/// <summary>
	/// Starts at 1 rather than 0 whenever a new entry is created.
	/// </summary>
	public float newSpeed = 1;
}
[Serializable]
public class AnimationClipBetterRename
{
	public String newName;
	public String oldName;
	public float newSpeed = 1;
}
[Serializable]
public class AuraApplication
{
	public int auraStacks;
	public float auraDuration;
	public float auraPower;
	public int critStacks;
}
[Serializable]
public class pathNode
{
	public Vector3 pos;
	/// <summary>
	/// Defaults to identity because an all-zero quaternion is not a valid rotation.
	/// </summary>
	public Quaternion rot = Quaternion.identity;
	public float wait;
}
