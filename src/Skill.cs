/*
 * Serializable skill definitions, active and passive. Both start currentRank at -1, below any
 * array index. The active Skill also carries cooldowns, activation requirements, effect and sound
 * names and events.
 */
using System;
using UnityEngine;

[Serializable]
public class Skill
{
    public string skillName;
    public string[] description;
    public string iconName;
    public int currentRank;
    public CharacterClass category;
    public float[] power;
    public float[] power2;
    public float[] cooldown;
    public ActivationRequirement[] activationRequirements;
    public string[] effectNames;
    public string soundPrefab;
    public SpecialEvent[] events;

    public Skill() => currentRank = -1;
}

[Serializable]
public class PassiveSkill
{
    public string skillName;
    public string[] description;
    public string iconName;
    public int currentRank;
    public CharacterClass category;
    public float[] power;
    public float[] power2;

    /// <summary>
    /// A passive skill with no icon set falls back to the Icons/noIcon path.
    /// </summary>
    public PassiveSkill()
    {
        iconName = "Icons/noIcon";
        currentRank = -1;
    }
}
