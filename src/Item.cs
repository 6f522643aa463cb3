/*
 * Serializable item record holding names, model and icon paths, power and armor, stat scaling and
 * prerequisites, modifiers, pricing and stack count. ItemMod pairs a modifier type with a float
 * power.
 */
using System;
using UnityEngine;

[Serializable]
public class Item
{
    public string itemName;
    public string description;
    public ItemType itemType;
    public string inGameModel;
    public string icon;
    public AnimSet animSet;
    public int weaponPower;
    public int armor;
    public HelmType helmType;
    public float hairBias;
    public coefficientList scaling;
    public DamageType damageType;
    public Prerequisite prereqs;
    /// <summary>
    /// Each entry pairs one ModType with its own power.
    /// </summary>
    public ItemMod[] mods;
    public PriceTier priceTier;
    public float sellPrice;
    public int quantity;
    public bool notOnMerchants;

    public Item()
    {
    }
}

[Serializable]
public class ItemMod
{
    public ModType modType;
    public float modPower;

    public ItemMod()
    {
    }
}
