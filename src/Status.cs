/*
 * EffectCollection wraps an array of EffectScript. Aura is a status record with duration, power,
 * stack count, damage type, buff and magic flags, and a tint and glow colour, each with a
 * priority.
 */
using System;
using UnityEngine;

[Serializable]
public class EffectCollection
{
    public EffectScript[] effects;

    public EffectCollection()
    {
    }
}

[Serializable]
public class Aura
{
    public string auraName;
    public string auraDescription;
    public float auraDuration;
    public float auraPower;
    public int auraStacks;
    public DamageType damageType;
    public bool buff;
    public bool magic;
    public Color auraColor;
    public bool solidColor;
    public int colorPriority;
    public bool useShurikenGlow;
    public Color shurikenGlow;
    public int shurikenGlowPriority;

    public Aura()
    {
    }
}
