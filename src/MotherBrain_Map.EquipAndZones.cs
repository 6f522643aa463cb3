/*
 * Runs the map screen's loadout and travel logic: equipping items, skills and passives, listing
 * skill categories and skills, placing zone pins, and starting an encounter when a zone is
 * entered. Inventory lists are chains of Transforms: each slot named "slot" carries the next one
 * as a child 0.75 units lower, and inventoryBottom or inventoryBottom2 moves down 0.75 per added
 * slot. The scratch fields tempTransform, tempSlotScript and compareSlot are shared by every list
 * builder. Equip methods write into DB, then recompute stats, clear the lists and print a message.
 * updateCornerMenu is a coroutine that picks an entrance, resets combat state, records where to go
 * and where to come back to, and loads the "middleman" scene.
 */
using System.Collections;
using UnityEngine;

public partial class MotherBrain_Map : MonoBehaviour
{
    /// <summary>
    /// Resets the second list panel to its fixed height and removes its slot chain. Every later
    /// slot is a descendant of the top "slot", so destroying that one removes the whole chain.
    /// </summary>
    public virtual void clearInventory2()
    {
        updateMenu();
        noChoicesWarning.enabled = false;
        // Only the y of the local position is replaced; x and z stay as they were.
        float y = 2.649595f;
        Vector3 tempVec = inventoryGroup2.localPosition;
        y = tempVec.y = y;
        inventoryGroup2.localPosition = tempVec;
        // Moves the target to the panel's reset world position so the two agree.
        inventoryPositionTarget2.position = inventoryGroup2.position;
        // The bottom marker goes back under the group at its origin, so its later 0.75 steps count
        // from the top of the group.
        inventoryBottom2.parent = inventoryGroup2;
        inventoryBottom2.localPosition = new Vector3(0, 0, 0);
        if (inventoryGroup2.Find("slot"))
        {
            // Destroy only takes effect at the end of the frame, so the old root is renamed first.
            // Otherwise a list rebuilt in the same frame, as generateSkillInventory does, would
            // find it with Find("slot") and attach new slots under the dying chain.
            inventoryGroup2.Find("slot").name = "oldSlots";
            Destroy(inventoryGroup2.Find("oldSlots").gameObject);
        }
    }

    /// <summary>
    /// activeSlot selects the target: 0 primary, 1 offhand, 2 armor, 3 and 4 the trinkets. Only the
    /// first three set equipmentChange (off the map screen) and reload the player model. An item
    /// index of -1 marks an empty slot throughout.
    /// </summary>
    public virtual void equip(int whichItem)
    {
        // Gives "X equipped." by default, or "X equipped in both hands." for a two-handed primary.
        string suffix = ".";
        highlight(null, string.Empty);
        PlaySound(equipSound, 1, 1);
        if (activeSlot == 0)
        {
            if (!onMapScreen)
                equipmentChange = true;

            DB.primaryWeapon = whichItem;
            // sword2, axe2, mace2, fist and staff take both hands, so equipping one as primary
            // empties the offhand.
            if (DB.items[whichItem].itemType == ItemType.sword2 || DB.items[whichItem].itemType == ItemType.axe2 || DB.items[whichItem].itemType == ItemType.mace2 || DB.items[whichItem].itemType == ItemType.fist || DB.items[whichItem].itemType == ItemType.staff)
            {
                DB.offhand = -1;
                suffix = " in both hands.";
            }

            loadPlayerModel();
        }

        if (1 == activeSlot)
        {
            if (!onMapScreen)
                equipmentChange = true;

            DB.offhand = whichItem;
            if (DB.primaryWeapon != -1)
            {
                // The same set of two-handed types, checked the other way round: equipping an
                // offhand drops a two-handed primary.
                if (DB.items[DB.primaryWeapon].itemType == ItemType.sword2 || DB.items[DB.primaryWeapon].itemType == ItemType.axe2 || DB.items[DB.primaryWeapon].itemType == ItemType.mace2 || DB.items[DB.primaryWeapon].itemType == ItemType.fist || DB.items[DB.primaryWeapon].itemType == ItemType.staff)
                    DB.primaryWeapon = -1;
            }

            loadPlayerModel();
        }

        if (2 == activeSlot)
        {
            if (!onMapScreen)
                equipmentChange = true;

            DB.playerArmor = whichItem;
            loadPlayerModel();
        }

        if (3 == activeSlot)
            DB.trinket1 = whichItem;

        if (4 == activeSlot)
            DB.trinket2 = whichItem;

        // When power slot 1 was the one shown and the offhand is now a shield, the shown slot
        // falls back to 0.
        if (lastPowerSlotShown == 1 && DB.offhand != -1)
        {
            if (DB.items[DB.offhand].itemType == ItemType.shield)
                lastPowerSlotShown = 0;
        }

        // Stats are recomputed only after every slot change above is done, so they see the final
        // loadout.
        DB.calculateDerivedStats();
        clearInventory();
        printText(DB.items[whichItem].itemName + " equipped" + suffix);
        // Equipping a tier-10 weapon of any type grants achievement "10", and tier-10 light or
        // heavy armor grants "11". Other item types grant nothing.
        if (DB.items[whichItem].priceTier == PriceTier.tier10)
        {
            if (DB.items[whichItem].itemType == ItemType.sword || DB.items[whichItem].itemType == ItemType.axe || DB.items[whichItem].itemType == ItemType.mace || DB.items[whichItem].itemType == ItemType.dagger || DB.items[whichItem].itemType == ItemType.bow || DB.items[whichItem].itemType == ItemType.sword2 || DB.items[whichItem].itemType == ItemType.axe2 || DB.items[whichItem].itemType == ItemType.mace2 || DB.items[whichItem].itemType == ItemType.fist || DB.items[whichItem].itemType == ItemType.staff)
                DB.achievo("10");
            else if (DB.items[whichItem].itemType == ItemType.lightArmor || DB.items[whichItem].itemType == ItemType.heavyArmor)
                DB.achievo("11");
        }
    }

    /// <summary>
    /// Builds the first panel's category list. passiveOrActive 0 counts skills; any other value
    /// counts passives. Each CharacterClass category with at least one entry of rank 0 or more gets
    /// one slot, and the slots are kept sorted by that count, highest first.
    /// </summary>
    public virtual void generateCategoryInventory(int passiveOrActive)
    {
        clearInventory();
        inventoryPage = 0;
        Vector3 tempPos = inventoryGroup.position;
        tempPos.x = -1.077f;
        inventoryGroup.position = tempPos;
        inventoryBottom.localPosition = new Vector3(0, 0, 0);
        // One counter per CharacterClass value. A skill's category, cast to int, indexes it and
        // must stay within that count.
        categoriesToMake = new int[System.Enum.GetValues(typeof(CharacterClass)).Length];
        for (int i = 0; i < categoriesToMake.GetLength(0); i++)
            categoriesToMake[i] = 0;

        if (passiveOrActive == 0)
        {
            for (int i = 0; i < DB.skills.GetLength(0); i++)
            {
                // Only entries with currentRank 0 or above are counted, so negative ranks never
                // add a category.
                if (DB.skills[i].currentRank >= 0)
                    ++categoriesToMake[(int)DB.skills[i].category];
            }
        }
        else
        {
            for (int i = 0; i < DB.passives.GetLength(0); i++)
            {
                if (DB.passives[i].currentRank >= 0)
                    ++categoriesToMake[(int)DB.passives[i].category];
            }
        }

        inventoryPresent = true;
        for (int i = 0; i < categoriesToMake.GetLength(0); i++)
        {
            // The warning is switched off on the first pass through the loop, even when no
            // category ends up with entries.
            if (noChoicesWarning.enabled)
                noChoicesWarning.enabled = false;

            if (categoriesToMake[i] > 0)
            {
                // The new slot is named "activeslot" so Find("slot") on its own parent never
                // matches the slot itself while it is being placed.
                tempTransform = (Instantiate(categorySlotPrefab) as Transform);
                tempSlotScript = (tempTransform.GetComponent(typeof(InventorySlot)) as InventorySlot);
                tempTransform.name = "activeslot";
                // whichItem holds the category index. The sort below reads it back to look up the
                // counts.
                tempSlotScript.whichItem = i;
                tempSlotScript.assignText(System.Enum.GetValues(typeof(CharacterClass)).GetValue(i).ToString());
                tempTransform.parent = inventoryGroup;
                tempTransform.localPosition = new Vector3(0, 0, 0);
                // The bottom marker moves down one slot height for every category slot added.
                float y = inventoryBottom.localPosition.y - 0.75f;
                Vector3 tempVec = inventoryBottom.localPosition;
                y = tempVec.y = y;
                inventoryBottom.localPosition = tempVec;

                // An insertion sort down the chain. At each level the new slot is compared with
                // the "slot" child there, and the loop ends once the new slot is renamed "slot".
                while (tempTransform.name != "slot")
                {
                    compareSlot = null;
                    compareSlot = tempTransform.parent.Find("slot");
                    if (compareSlot)
                    {
                        // Copying the world position before reparenting puts the new slot at the
                        // compared slot's origin, and the -0.75 then places it exactly one row
                        // lower.
                        tempTransform.position = compareSlot.position;
                        compareSlotScript = (compareSlot.GetComponent(typeof(InventorySlot)) as InventorySlot);
                        // The test is strictly less-than, so on equal counts the later category
                        // takes the upper place. Example: counts [2,3,2] for categories 0,1,2 give
                        // the order 1, 2, 0.
                        if (categoriesToMake[tempSlotScript.whichItem] < categoriesToMake[compareSlotScript.whichItem])
                        {
                            tempTransform.parent = compareSlot;
                            y = tempTransform.localPosition.y - 0.75f;
                            tempVec = tempTransform.localPosition;
                            y = tempVec.y = y;
                            tempTransform.localPosition = tempVec;
                        }
                        else
                        {
                            // The new slot takes the compared slot's place and that slot, with
                            // everything under it, moves one row below the new one.
                            tempTransform.name = "slot";
                            tempTransform.parent = compareSlot.parent;
                            compareSlot.parent = tempTransform;
                            y = compareSlot.localPosition.y - 0.75f;
                            tempVec = compareSlot.localPosition;
                            y = tempVec.y = y;
                            compareSlot.localPosition = tempVec;
                        }
                    }
                    else
                    {
                        // No "slot" child here means the chain has ended, so the new slot becomes
                        // its last link.
                        tempTransform.name = "slot";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the second panel with the skills (activeOrPassive 0) or passives of one category that
    /// have rank 0 or more, in array order. Each one is appended to the end of the chain, with no
    /// sorting.
    /// </summary>
    public virtual void generateSkillInventory(int whichCategory, int activeOrPassive)
    {
        clearInventory2();
        inventoryBottom2.localPosition = new Vector3(0, 0, 0);
        if (activeOrPassive == 0)
        {
            for (int i = 0; i < DB.skills.GetLength(0); i++)
            {
                // Skills named "Potion" are left out of the active list.
                if ((DB.skills[i].currentRank >= 0 && (int)DB.skills[i].category == whichCategory) && DB.skills[i].skillName != "Potion")
                {
                    tempTransform = (Instantiate(inventorySlotPrefab) as Transform);
                    tempSlotScript = (tempTransform.GetComponent(typeof(InventorySlot)) as InventorySlot);
                    tempTransform.name = "activeslot";
                    tempSlotScript.whichItem = i;
                    tempSlotScript.assignText(DB.skills[i].skillName);
                    // Renderer.material gives this slot its own material instance, so each icon
                    // texture stays separate from the others.
                    tempSlotScript.iconRenderer.material.mainTexture = (Resources.Load(DB.skills[i].iconName) as Texture);
                    tempTransform.parent = inventoryGroup2;
                    tempTransform.localPosition = new Vector3(0, 0, 0);
                    float y = inventoryBottom2.localPosition.y - 0.75f;
                    Vector3 tempVec = inventoryBottom2.localPosition;
                    y = tempVec.y = y;
                    inventoryBottom2.localPosition = tempVec;

                    // Walks to the last "slot" in the chain and hangs the new one 0.75 below it.
                    while (tempTransform.name != "slot")
                    {
                        compareSlot = null;
                        compareSlot = tempTransform.parent.Find("slot");
                        if (compareSlot)
                        {
                            tempTransform.position = compareSlot.position;
                            tempTransform.parent = compareSlot;
                            y = tempTransform.localPosition.y - 0.75f;
                            tempVec = tempTransform.localPosition;
                            y = tempVec.y = y;
                            tempTransform.localPosition = tempVec;
                        }
                        else
                        {
                            tempTransform.name = "slot";
                        }
                    }
                }
            }
        }
        else
        {
            // The passive branch mirrors the skill branch but excludes nothing by name.
            for (int i = 0; i < DB.passives.GetLength(0); i++)
            {
                if (DB.passives[i].currentRank >= 0 && (int)DB.passives[i].category == whichCategory)
                {
                    tempTransform = (Instantiate(inventorySlotPrefab) as Transform);
                    tempSlotScript = (tempTransform.GetComponent(typeof(InventorySlot)) as InventorySlot);
                    tempTransform.name = "activeslot";
                    tempSlotScript.whichItem = i;
                    tempSlotScript.assignText(DB.passives[i].skillName);
                    tempSlotScript.iconRenderer.material.mainTexture = (Resources.Load(DB.passives[i].iconName) as Texture);
                    tempTransform.parent = inventoryGroup2;
                    tempTransform.localPosition = new Vector3(0, 0, 0);
                    float y = inventoryBottom2.localPosition.y - 0.75f;
                    Vector3 tempVec = inventoryBottom2.localPosition;
                    y = tempVec.y = y;
                    inventoryBottom2.localPosition = tempVec;
                    while (tempTransform.name != "slot")
                    {
                        compareSlot = null;
                        compareSlot = tempTransform.parent.Find("slot");
                        if (compareSlot)
                        {
                            tempTransform.position = compareSlot.position;
                            tempTransform.parent = compareSlot;
                            y = tempTransform.localPosition.y - 0.75f;
                            tempVec = tempTransform.localPosition;
                            y = tempVec.y = y;
                            tempTransform.localPosition = tempVec;
                        }
                        else
                        {
                            tempTransform.name = "slot";
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts a skill or passive into slot activeSkillSlot. The same index serves both equippedSkills
    /// and equippedPassives.
    /// </summary>
    public virtual void equipSkill(int whichSkill, int activeOrPassive)
    {
        PlaySound(equipSound, 1, 1);
        int skillSlotToClear = -1;
        if (activeOrPassive == 0)
        {
            // If the chosen entry already sits in another slot, that slot gets the current slot's
            // entry, so the two swap. Example: slots [A,B,C] with activeSkillSlot 0 and C chosen
            // give [C,B,A]. If there are several matches, the last one wins.
            for (int i = 0; i < DB.equippedSkills.GetLength(0); i++)
            {
                if ((int)DB.equippedSkills[i] == whichSkill && i != activeSkillSlot)
                    skillSlotToClear = i;
            }

            if (skillSlotToClear != -1)
                DB.equippedSkills[skillSlotToClear] = DB.equippedSkills[activeSkillSlot];

            // The active branch neither recomputes derived stats nor calls updateMenu.
            DB.equippedSkills[activeSkillSlot] = (SkillName)whichSkill;
            highlight(null, string.Empty);
            clearInventory2();
            clearInventory();
            printText(DB.skills[whichSkill].skillName + " equipped.");
            updateSkillIcons();
        }
        else
        {
            for (int i = 0; i < DB.equippedPassives.GetLength(0); i++)
            {
                if ((int)DB.equippedPassives[i] == whichSkill && i != activeSkillSlot)
                    skillSlotToClear = i;
            }

            if (skillSlotToClear != -1)
                DB.equippedPassives[skillSlotToClear] = DB.equippedPassives[activeSkillSlot];

            // After a passive change, equipment whose required passive is no longer equipped is
            // removed. The offhand is checked first, then the primary, then every slot against
            // prereqCheck.
            DB.equippedPassives[activeSkillSlot] = (PassiveName)whichSkill;
            if (DB.offhand != -1)
            {
                if (DB.items[DB.offhand].itemType == ItemType.shield && !DB.passiveEquipped((int)PassiveName.ShieldTraining))
                {
                    DB.offhand = -1;
                    if (!onMapScreen)
                        equipmentChange = true;

                    loadPlayerModel();
                }
                else if (DB.items[DB.offhand].itemType == ItemType.bow && !DB.passiveEquipped((int)PassiveName.Archery))
                {
                    DB.offhand = -1;
                    if (!onMapScreen)
                        equipmentChange = true;

                    // Losing a bow or a dual-wield offhand also resets the shown power slot and
                    // activeSlot to 0. Losing a shield does not.
                    lastPowerSlotShown = 0;
                    activeSlot = 0;
                    loadPlayerModel();
                }
                else if (DB.items[DB.offhand].itemType == ItemType.sword || DB.items[DB.offhand].itemType == ItemType.axe || DB.items[DB.offhand].itemType == ItemType.dagger || DB.items[DB.offhand].itemType == ItemType.mace)
                {
                    if (!DB.passiveEquipped((int)PassiveName.DualWield))
                    {
                        DB.offhand = -1;
                        if (!onMapScreen)
                            equipmentChange = true;

                        lastPowerSlotShown = 0;
                        activeSlot = 0;
                        loadPlayerModel();
                    }
                }
            }

            if (DB.primaryWeapon != -1)
            {
                // A two-handed sword2, axe2 or mace2 needs ColossalWeapons and a staff needs
                // StaffMaster. Fist weapons are not checked here.
                if (DB.items[DB.primaryWeapon].itemType == ItemType.sword2 || DB.items[DB.primaryWeapon].itemType == ItemType.axe2 || DB.items[DB.primaryWeapon].itemType == ItemType.mace2)
                {
                    if (!DB.passiveEquipped((int)PassiveName.ColossalWeapons))
                    {
                        DB.primaryWeapon = -1;
                        if (!onMapScreen)
                            equipmentChange = true;

                        loadPlayerModel();
                    }
                }
                else if (DB.items[DB.primaryWeapon].itemType == ItemType.staff && !DB.passiveEquipped((int)PassiveName.StaffMaster))
                {
                    DB.primaryWeapon = -1;
                    if (!onMapScreen)
                        equipmentChange = true;

                    loadPlayerModel();
                }
            }

            // Each check is guarded by != -1, so a slot already emptied above is skipped.
            if (DB.primaryWeapon != -1 && !prereqCheck(DB.primaryWeapon))
            {
                DB.primaryWeapon = -1;
                if (!onMapScreen)
                    equipmentChange = true;

                loadPlayerModel();
            }

            if (DB.offhand != -1 && !prereqCheck(DB.offhand))
            {
                DB.offhand = -1;
                if (!onMapScreen)
                    equipmentChange = true;

                loadPlayerModel();
            }

            if (DB.playerArmor != -1 && !prereqCheck(DB.playerArmor))
            {
                DB.playerArmor = -1;
                if (!onMapScreen)
                    equipmentChange = true;

                loadPlayerModel();
            }

            // Trinkets are only emptied. They change neither equipmentChange nor the model.
            if (DB.trinket1 != -1 && !prereqCheck(DB.trinket1))
                DB.trinket1 = -1;

            if (DB.trinket2 != -1 && !prereqCheck(DB.trinket2))
                DB.trinket2 = -1;

            highlight(null, string.Empty);
            clearInventory2();
            clearInventory();
            printText(DB.passives[whichSkill].skillName + " equipped.");
            updatePassiveIcons();
            // Runs after all removals, so the stats match what is left equipped.
            DB.calculateDerivedStats();
            updateMenu();
        }
    }

    /// <summary>
    /// Spawns one MapPin per zone at its 2D location, with the location's y mapped to world z.
    /// </summary>
    public virtual void generateZones()
    {
        for (int i = 0; i < DB.zones.zones.GetLength(0); i++)
        {
            tempTransform = (Instantiate(mapLocationPrefab, new Vector3(DB.zones.zones[i].location.x, 0, DB.zones.zones[i].location.y), mapLocationPrefab.rotation) as Transform);
            tempLocationScript = (tempTransform.GetComponent(typeof(MapPin)) as MapPin);
            tempLocationScript.zoneID = i;
            // The || short-circuits, so questCheck only runs for discovered zones.
            // showQuestGlowEffect is still called on hidden pins.
            if (!DB.zones.zones[i].discovered || !tempLocationScript.questCheck())
                tempLocationScript.hideCompletely();

            tempLocationScript.showQuestGlowEffect();
        }
    }

    /// <summary>
    /// An entrance can be rolled when its level suits the player (level clamped to 1..10; level 0
    /// always suits), it is random, and it is not used up (cooldown 1 with no clear prerequisite).
    /// </summary>
    public virtual bool entranceQualifies(Entrance entrance)
    {
        // The lower bound (clamped level minus 10) is at most 0, so in practice only the upper
        // bound filters. Example: LVL 3 allows levels up to 4, and LVL 0 clamps to 1 and allows
        // levels up to 2.
        int clampedPlayerLevel = Mathf.Clamp(DB.LVL, 1, 10);
        return ((entrance.level <= clampedPlayerLevel + 1 && entrance.level >= clampedPlayerLevel - 10) || entrance.level == 0)
            && entrance.random && !(entrance.cooldown == 1 && entrance.mustClearPrereq == 0);
    }

    public virtual IEnumerator updateCornerMenu(int whichZone)
    {
        // Without a forced encounter, a zone none of whose entrances qualifies is not entered.
        if (System.Array.TrueForAll(DB.forceEncounter, f => f == -1) && !System.Array.Exists(DB.zones.zones[whichZone].entrances, entranceQualifies))
            yield break;
        // Setting the agent's destination to its current position stops the player's movement on
        // the map.
        encounter = true;
        playerArrowRenderer.enabled = false;
        playerCircleRenderer.enabled = false;
        playerAgent.SetDestination(playerTransform.position);
        encounterAnimation.activate(playerTransform.position, encounterAnimation.myTransform.rotation, null, false, string.Empty);
        if (activeZone)
        {
            activeZone.hideBubble();
        }

        showCornerMenu = false;
        musicFadeOut = true;
        PlaySound(encounterSound, 1, 1);
        { yield return new WaitForSeconds(1.4f); }
        int tempChoice = -1;
        // Setting i to 99 ends the loop, so the first forced entry wins. Its value is used
        // directly as an entrance index in this zone.
        for (int i = 0; i < DB.forceEncounter.GetLength(0); i++)
        {
            if (DB.forceEncounter[i] != -1)
            {
                tempChoice = DB.forceEncounter[i];
                i = 99;
            }
        }

        if (tempChoice == -1)
        {
            bool tempCheck = true;
            // Entrances are rolled until one qualifies (entranceQualifies) and passes its rarity.
            // At LVL 15 the level clamp gives 10, allowing levels 0..11.
            while (tempCheck)
            {
                // Random.Range with ints excludes the upper bound, so every entrance index can be
                // drawn.
                tempChoice = UnityEngine.Random.Range(0, DB.zones.zones[whichZone].entrances.GetLength(0));
                {
                    // Entrances that don't qualify are rejected; the loop then rolls again.
                    if (!entranceQualifies(DB.zones.zones[whichZone].entrances[tempChoice]))
                        tempCheck = true;
                    else if (DB.zones.zones[whichZone].entrances[tempChoice].rarity > 0 && UnityEngine.Random.Range(0, 101) < DB.zones.zones[whichZone].entrances[tempChoice].rarity)
                        tempCheck = false;
                    else if (DB.zones.zones[whichZone].entrances[tempChoice].rarity == 0)
                        tempCheck = false;
                }
            }
        }

        // The drop tier is the first tier whose levelRange x..y, inclusive, contains the entrance
        // level, or 0 if none does. Example: level 5 with tiers [1-3] and [4-6] gives tier 1.
        DB.currentDropTier = 0;
        for (int i = 0; i < DB.itemTiers.tiers.GetLength(0); i++)
        {
            if (!(DB.zones.zones[whichZone].entrances[tempChoice].level < DB.itemTiers.tiers[i].levelRange.x) && !(DB.zones.zones[whichZone].entrances[tempChoice].level > DB.itemTiers.tiers[i].levelRange.y))
            {
                DB.currentDropTier = i;
                i = DB.itemTiers.tiers.GetLength(0);
            }
        }

        // Health, potions (set to 5) and all cooldowns are reset before the encounter level loads.
        DB.health = DB.maxHealth;
        DB.potionCount = 5;
        for (int i = 0; i < DB.remainingCooldowns.GetLength(0); i++)
        {
            DB.remainingCooldowns[i] = 0;
        }

        fade = true;
        fadeSpeed = 3f;
        zoomLevel = -1;
        controlMode = ControlMode.Transition;
        areaNameDisplay.text = DB.zones.zones[whichZone].entrances[tempChoice].Name;
        // The map position is stored as x and z so the player can be placed there again on return.
        DB.returnLocation.x = playerTransform.position.x;
        DB.returnLocation.y = playerTransform.position.z;
        { yield return new WaitForSeconds(0.35f); }
        showZoneName = true;
        { yield return new WaitForSeconds(0.65f); }
        DB.requestSave();
        // Entrances with no clear prerequisite get cooldown 1, which makes entranceQualifies
        // reject them in later rolls until their cooldown changes again.
        if (DB.zones.zones[whichZone].entrances[tempChoice].mustClearPrereq == 0)
            DB.zones.zones[whichZone].entrances[tempChoice].cooldown = 1;

        // The level reads activeZone (zone, entrance) when the player leaves it.
        DB.activeZone = new Vector2(whichZone, tempChoice);
        DB.levelToLoad = DB.zones.zones[whichZone].entrances[tempChoice].levelName;
        DB.doorToEnter = DB.zones.zones[whichZone].entrances[tempChoice].doorName;
        // An entrance without a door name sends the player to "Exit_Main".
        if (DB.doorToEnter == string.Empty)
            DB.doorToEnter = "Exit_Main";

        DB.musicManager.activeTrack = DB.zones.zones[whichZone].entrances[tempChoice].music;
        DB.skillSwapAllowed = DB.zones.zones[whichZone].entrances[tempChoice].skillSwapAllowed;
        // The level is reached through the "middleman" scene, which is loaded by name.
        Application.LoadLevel("middleman");
        yield break;
    }

    /// <summary>
    /// buyOrSell 0 returns (CHA - 5) * 0.01, capped at 0.35 but with no lower bound: CHA 20 gives
    /// 0.15, and CHA 3 gives -0.02. Any other value returns 1 - (CHA - 5) * 0.01 with a floor of
    /// 0.6: CHA 15 gives 0.9, CHA 45 or more gives 0.6, and CHA below 5 gives more than 1.
    /// </summary>
    public virtual float CHApriceAdjust(int buyOrSell)
    {
        float chaScore = 0;
        float percentCHAmod = 0;
        if (buyOrSell == 0)
        {
            percentCHAmod = DB.CHA - 5f;
            chaScore = 0 + percentCHAmod * 0.01f;

            if (chaScore > 0.35f)
                chaScore = 0.35f;

            return chaScore;
        }
        else
        {
            percentCHAmod = DB.CHA - 5f;
            chaScore = 1 - percentCHAmod * 0.01f;

            if (chaScore < 0.6f)
                chaScore = 0.6f;

            return chaScore;
        }
    }

    public virtual void Main()
    {
    }
}
