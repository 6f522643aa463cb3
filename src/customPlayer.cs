/*
 * Head describes a selectable head with a gender flag, model and portrait. Prerequisite holds
 * integer level and six stat values, and coefficientList one float per stat. Item uses these two
 * for its prereqs and scaling.
 */
using System;
using UnityEngine;

[Serializable]
public class Head
{
    public string headName;
    public bool male;
    public string headModel;
    public string portrait;

    public Head()
    {
    }
}

[Serializable]
public class Prerequisite
{
    public int LVL;
    public int STR;
    public int DEX;
    public int SKL;
    public int END;
    public int INT;
    public int CHA;

    public Prerequisite()
    {
    }
}

[Serializable]
public class coefficientList
{
    public float STR;
    public float DEX;
    public float INT;
    public float CHA;
    public float SKL;
    public float END;

    public coefficientList()
    {
    }
}
