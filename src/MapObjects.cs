/*
 * Serializable map data. A Zone has a map position, icon, discovery and entry flags, quest
 * requirement lists and its Entrances. An Entrance names a level and door and carries level
 * limits, music and spawn options.
 */
using System;
using UnityEngine;

[Serializable]
public class Zone
{
    public string Name;
    public Vector2 location;
    public LocationIcon icon;
    public bool discovered;
    public bool entered;
    public QuestRequirement[] questLink;
    public QuestRequirement[] questHide;
    public Entrance[] entrances;

    public Zone()
    {
    }
}

[Serializable]
public class Entrance
{
    public string Name;
    public QuestRequirement[] questLink;
    public QuestRequirement[] questHide;
    public string levelName;
    public string doorName;
    public int level;
    public int minLevel;
    public MusicName music;


    public bool skillSwapAllowed;
    public int rarity;
    public bool random;
    public float cooldown;
    /// <summary>
    /// Defaults to -1 when not set in data.
    /// </summary>
    public int mustClearPrereq = -1;

    public Entrance()
    {
    }
}
