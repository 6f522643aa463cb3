/*
 * Quest record whose ZoneLink pairs two integers naming a zone and an entrance.
 */
using System;
using UnityEngine;

[Serializable]
public class Quest
{
    public string questName;
    public string description;
    public QuestStatus status;
    public ZoneLink zoneLink;

    public Quest()
    {
    }
}

[Serializable]
public class ZoneLink
{
    public int whichZone;
    public int whichEntrance;

    public ZoneLink()
    {
    }
}
