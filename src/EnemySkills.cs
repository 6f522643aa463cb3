/*
 * Serializable data classes that describe enemy skills. Each skill has cooldown and repeat timing
 * as Vector2 pairs, activation requirements, hit effects and auras referred to by integer index,
 * damage settings, effect and sound names, and a list of timed events with string arguments.
 * EnemySkills only holds an array of skills for the inspector.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class EnemySkill
{
	public string skillName;

	public CooldownType cooldownType;

	public bool fastStart;

	public Vector2 cooldown;

	public Vector2 skillRepeat;

	public ActivationRequirement[] activationRequirements;

	public PersistentEffectType persistentEffect;

	public HitEffectInfo[] projectileHitEffects;

	public float power;

	public float dotPower;

	public AppliedAuraInfo[] appliedAura;

	public float range;

	public float force;

	public DamageType damageType;

	public bool magic;

	public bool dodgeable;

	public string[] effectNames;

	public string soundPrefab;

	public EnemySkillEvent[] events;
}

[Serializable]
public class EnemySkillEvent
{
	public string eventName;

	/// <summary>
	/// The @ prefix lets the field use the C# keyword event as its name.
	/// </summary>
	public EnemyEventType @event;

	public float eventTime;

	public float yieldTime;

	public bool conditional;

	public string[] arguments;
}

[Serializable]
public class HitEffectInfo
{
	public int effect;

	public HitEffectStyle effectStyle;
}

[Serializable]
public class AppliedAuraInfo
{
	public int aura;

	public bool DOT;
}

[Serializable]
public class EnemySkills : MonoBehaviour
{
	public EnemySkill[] skills;

	public virtual void Main()
	{
	}
}
