/*
 * Fills the character menu from the shared DB state and previews what an equipment or passive
 * change would do. updateMenu writes the current level, stats, power fields, crit and utility
 * values and the XP bar into text meshes and renderers, then calls updateEquipIcons. gearTest
 * depends on that text: it calls updateMenu to capture the current values, applies a candidate
 * item or passive to DB for a moment, and recomputes derived stats. It then parses the old text
 * back and colors each changed field blue when the value rises and red when it falls, and finally
 * puts DB back as it was. updateSkillIcons and updatePassiveIcons draw skill or passive slot icons
 * into shared renderer arrays.
 */
using UnityEngine;
public partial class MotherBrain_Map : MonoBehaviour
{
    /// <summary>
    /// Rebuilds every menu field from DB and resets each compared field to whiteText, giving
    /// gearTest a fresh, uncolored baseline whose text it later parses.
    /// </summary>
    public virtual void updateMenu()
    {
        // Requirement renderers are hidden on every refresh, and nothing in this method turns them
        // back on.
        var i = 0;
        while (i < requirementsRenderers.Length)
        {
            requirementsRenderers[i].enabled = false;
            i++;
        }
        levelText.text = "Level " + DB.LVL;
        statFields[0].text = DB.STR.ToString();
        statFields[1].text = DB.DEX.ToString();
        statFields[2].text = DB.INT.ToString();
        statFields[3].text = DB.SKL.ToString();
        statFields[4].text = DB.END.ToString();
        statFields[5].text = DB.CHA.ToString();
        // wep starts as the primary weapon. It switches to the offhand only when a non-shield
        // offhand is held and lastPowerSlotShown is 1, and then wep drives both the damage field
        // and the passive crit bonuses below.
        var wep = DB.primaryWeapon;
        // powerFieldMode picks which tiny icons appear: 2 for a bow offhand, 1 for any other
        // non-shield offhand, and 0 for no offhand or a shield. The bow test comes first because a
        // bow would also match the non-shield branch.
        if (DB.offhand != -1 && DB.items[DB.offhand].itemType == ItemType.bow)
        {
            powerFieldMode = 2;
        }
        else if (DB.offhand != -1 && DB.items[DB.offhand].itemType != ItemType.shield)
        {
            powerFieldMode = 1;
        }
        else
        {
            powerFieldMode = 0;
        }
        // Mode 0 has a single damage source, so only icon 0 is shown.
        if (powerFieldMode == 0)
        {
            tinyIcons[0].enabled = true;
            tinyIcons[1].enabled = false;
            tinyIcons[2].enabled = false;
            tinyIcons[3].enabled = false;
            tinyIcons[4].enabled = false;
        }
        // Mode 1 shows icons 1 and 2 as a pair, with the slot in view at full alpha and the other
        // dimmed to 0.4. With lastPowerSlotShown 1, icon 1 is dimmed and icon 2 is lit.
        if (powerFieldMode == 1)
        {
            tinyIcons[0].enabled = false;
            tinyIcons[1].enabled = true;
            tinyIcons[2].enabled = true;
            tinyIcons[3].enabled = false;
            tinyIcons[4].enabled = false;
            if (lastPowerSlotShown == 1)
            {
                wep = DB.offhand;
                // Material colors are structs, so the color is copied, its alpha edited and the
                // copy assigned back; setting .a on the property directly would not compile.
                var enc_1 = tinyIcons[1].material.color;
                enc_1.a = 0.4f;
                tinyIcons[1].material.color = enc_1;
                var enc_2 = tinyIcons[2].material.color;
                enc_2.a = 1;
                tinyIcons[2].material.color = enc_2;
            }
            else
            {
                var enc_3 = tinyIcons[1].material.color;
                enc_3.a = 1;
                tinyIcons[1].material.color = enc_3;
                var enc_4 = tinyIcons[2].material.color;
                enc_4.a = 0.4f;
                tinyIcons[2].material.color = enc_4;
            }
        }
        // Mode 2 does the same for a bow offhand, using icon 3 in place of icon 2.
        if (powerFieldMode == 2)
        {
            tinyIcons[0].enabled = false;
            tinyIcons[1].enabled = true;
            tinyIcons[2].enabled = false;
            tinyIcons[3].enabled = true;
            tinyIcons[4].enabled = false;
            if (lastPowerSlotShown == 1)
            {
                wep = DB.offhand;
                var enc_5 = tinyIcons[1].material.color;
                enc_5.a = 0.4f;
                tinyIcons[1].material.color = enc_5;
                var enc_6 = tinyIcons[3].material.color;
                enc_6.a = 1;
                tinyIcons[3].material.color = enc_6;
            }
            else
            {
                var enc_7 = tinyIcons[1].material.color;
                enc_7.a = 1;
                tinyIcons[1].material.color = enc_7;
                var enc_8 = tinyIcons[3].material.color;
                enc_8.a = 0.4f;
                tinyIcons[3].material.color = enc_8;
            }
        }
        // The damage field shows "-" in two cases: the offhand view is active in the offhand slot
        // with no damaging offhand held (none or a shield), or the main-hand view has no weapon.
        // Otherwise it shows weaponDamage for wep.
        if (activeSlot == 1 && lastPowerSlotShown == 1 && DB.offhand == -1 || activeSlot == 1 && lastPowerSlotShown == 1 && DB.offhand != -1 && DB.items[DB.offhand].itemType == ItemType.shield)
        {
            powerFields[0].text = "-";
        }
        else if (lastPowerSlotShown == 0 && DB.primaryWeapon == -1)
        {
            powerFields[0].text = "-";
        }
        else
        {
            powerFields[0].text = DB.weaponDamage(wep).ToString();
        }
        // Outside the offhand slot, a shield offhand has no damage to view, so the view falls back
        // to the main hand for later refreshes and for gearTest, which reads lastPowerSlotShown
        // after calling this method.
        if (activeSlot != 1 && lastPowerSlotShown == 1 && DB.offhand != -1 && DB.items[DB.offhand].itemType == ItemType.shield)
        {
            lastPowerSlotShown = 0;
        }
        // Each compared field is reset to whiteText here, so any value that gearTest finds
        // unchanged stays white.
        powerFieldColors[0].material = whiteText;
        powerFields[1].text = DB.defenses[0].ToString();
        powerFieldColors[1].material = whiteText;
        // The spell power field is DB.spellpower plus INT, and gearTest compares against the same
        // sum.
        powerFields[2].text = (DB.spellpower + DB.INT).ToString();
        powerFieldColors[2].material = whiteText;
        // totalDepthBonus adds the current-rank power of each equipped weapon-type passive that
        // matches wep: LethalEdge for swords and daggers, Slaughter for axes, and Punishment for
        // fists, maces or no weapon. It feeds only the melee crit chance. The (int) casts
        // truncate, so a power of 2.7 adds 2.
        var totalDepthBonus = 0;
        if (DB.passiveEquipped((int)PassiveName.LethalEdge) && wep != -1 && (DB.items[wep].itemType == ItemType.sword || DB.items[wep].itemType == ItemType.sword2 || DB.items[wep].itemType == ItemType.dagger))
        {
            totalDepthBonus = (int)(totalDepthBonus + DB.passives[(int)PassiveName.LethalEdge].power[DB.passives[(int)PassiveName.LethalEdge].currentRank]);
        }
        if (DB.passiveEquipped((int)PassiveName.Slaughter) && wep != -1 && (DB.items[wep].itemType == ItemType.axe || DB.items[wep].itemType == ItemType.axe2))
        {
            totalDepthBonus = (int)(totalDepthBonus + DB.passives[(int)PassiveName.Slaughter].power[DB.passives[(int)PassiveName.Slaughter].currentRank]);
        }
        // wep == -1 is tested first, so items is never indexed with -1, and an empty hand counts
        // as unarmed for Punishment.
        if (DB.passiveEquipped((int)PassiveName.Punishment) && (wep == -1 || DB.items[wep].itemType == ItemType.fist || DB.items[wep].itemType == ItemType.mace || DB.items[wep].itemType == ItemType.mace2))
        {
            totalDepthBonus = (int)(totalDepthBonus + DB.passives[(int)PassiveName.Punishment].power[DB.passives[(int)PassiveName.Punishment].currentRank]);
        }
        // The bonus is added before rounding here, while gearTest rounds the chance first and then
        // adds. Because the bonus is an integer, both give the same number: meleeCritChance 12.4
        // with a LethalEdge power of 5 shows "17%".
        statFields[6].text = Mathf.RoundToInt(DB.meleeCritChance + totalDepthBonus) + "%";
        statColors[6].material = whiteText;
        statFields[7].text = Mathf.RoundToInt(DB.spellCritChance) + "%";
        statColors[7].material = whiteText;
        statFields[8].text = DB.meleeCritMultiplier + "x";
        statColors[8].material = whiteText;
        statFields[9].text = DB.spellCritMultiplier + "x";
        statColors[9].material = whiteText;
        // Fractions are shown as percentages by multiplying by 100 and concatenating the float, so
        // a lifeDraining of 0.25 shows as "25%".
        statFields[10].text = DB.lifeDraining * 100 + "%";
        statColors[10].material = whiteText;
        statFields[11].text = DB.playerSpeed + "x";
        statColors[11].material = whiteText;
        // Max health is rounded to a whole number with no suffix, which is why gearTest parses
        // this field with int.Parse and no extractNumber.
        statFields[12].text = Mathf.RoundToInt(DB.maxHealth).ToString();
        statColors[12].material = whiteText;
        statFields[13].text = DB.bonusGold * 100 + "%";
        statColors[13].material = whiteText;
        statFields[14].text = DB.bonusXP * 100 + "%";
        statColors[14].material = whiteText;
        statFields[15].text = DB.dodgeChance + "%";
        statColors[15].material = whiteText;
        statFields[16].text = DB.healthRegen.ToString();
        statColors[16].material = whiteText;
        statFields[17].text = DB.cooldownSpeed + "x";
        statColors[17].material = whiteText;
        statFields[18].text = DB.noCooldown + "%";
        statColors[18].material = whiteText;
        // The + operators run left to right, so the numeric addition happens before the string
        // concatenation: an attackSpeed of 0.25 shows "1.25x".
        statFields[19].text = 1 + DB.attackSpeed + "x";
        statColors[19].material = whiteText;
        // Copying XP into a float makes the division floating-point. For example, 150 XP against a
        // nextLevel of 600 gives the bar an x scale of 0.25.
        float currentXP = DB.XP;
        var p1Rate = currentXP / DB.nextLevel;
        var enc_9 = xpBar.localScale;
        enc_9.x = p1Rate;
        xpBar.localScale = enc_9;
        updateEquipIcons();
    }
    /// <summary>
    /// Previews the effect of testItem replacing the item in activeSlot (gearOrPassive 0) or the
    /// passive in activeSkillSlot (any other value). DB is changed only during the call and
    /// restored before returning, while the fields are left showing the previewed values and
    /// colors.
    /// </summary>
    public virtual void gearTest(int testItem, int gearOrPassive)
    {
        // updateMenu must run first. It writes the current values as text and resets colors to
        // white, and the comparisons below parse that text as the before values.
        updateMenu();
        var activeItem = -1;
        // -2 marks a holder as untouched because -1 already means an empty slot. A holder still at
        // -2 is not restored.
        var weapHolder = -2;
        var offHolder = -2;
        var armorHolder = -2;
        var t1Holder = -2;
        var t2Holder = -2;
        // canGo stays 0 for gear. For passives it is -1 unless testItem is already equipped in
        // another passive slot; in that case nothing is swapped and every field compares equal.
        var canGo = 0;
        if (gearOrPassive == 0)
        {
            if (activeSlot == 0)
            {
                activeItem = DB.primaryWeapon;
                DB.primaryWeapon = testItem;
            }
            else if (activeSlot == 1)
            {
                activeItem = DB.offhand;
                DB.offhand = testItem;
            }
            else if (activeSlot == 2)
            {
                activeItem = DB.playerArmor;
                DB.playerArmor = testItem;
            }
            else if (activeSlot == 3)
            {
                activeItem = DB.trinket1;
                DB.trinket1 = testItem;
            }
            else if (activeSlot == 4)
            {
                activeItem = DB.trinket2;
                DB.trinket2 = testItem;
            }
        }
        else
        {
            canGo = -1;
            var i = 0;
            while (i < DB.equippedPassives.Length)
            {
                if ((int)DB.equippedPassives[i] == testItem && i != activeSkillSlot)
                {
                    canGo = i;
                }
                i++;
            }
            if (canGo == -1)
            {
                activeItem = (int)DB.equippedPassives[activeSkillSlot];
                DB.equippedPassives[activeSkillSlot] = (PassiveName)testItem;
                // Swapping a passive can make held gear invalid: a shield without ShieldTraining,
                // a bow without Archery, a one-handed weapon in the offhand without DualWield, or
                // a two-handed or staff main hand without ColossalWeapons or StaffMaster. Such
                // items move into the holders and their slots are emptied, so the derived stats
                // reflect what would come off.
                if (DB.offhand != -1)
                {
                    if (DB.items[DB.offhand].itemType == ItemType.shield && !DB.passiveEquipped((int)PassiveName.ShieldTraining))
                    {
                        offHolder = DB.offhand;
                        DB.offhand = -1;
                    }
                    else if (DB.items[DB.offhand].itemType == ItemType.bow && !DB.passiveEquipped((int)PassiveName.Archery))
                    {
                        offHolder = DB.offhand;
                        DB.offhand = -1;
                    }
                    else if (DB.items[DB.offhand].itemType == ItemType.sword || DB.items[DB.offhand].itemType == ItemType.axe || DB.items[DB.offhand].itemType == ItemType.dagger || DB.items[DB.offhand].itemType == ItemType.mace)
                    {
                        if (!DB.passiveEquipped((int)PassiveName.DualWield))
                        {
                            offHolder = DB.offhand;
                            DB.offhand = -1;
                        }
                    }
                }
                if (DB.primaryWeapon != -1)
                {
                    if (DB.items[DB.primaryWeapon].itemType == ItemType.sword2 || DB.items[DB.primaryWeapon].itemType == ItemType.axe2 || DB.items[DB.primaryWeapon].itemType == ItemType.mace2)
                    {
                        if (!DB.passiveEquipped((int)PassiveName.ColossalWeapons))
                        {
                            weapHolder = DB.primaryWeapon;
                            DB.primaryWeapon = -1;
                        }
                    }
                    else if (DB.items[DB.primaryWeapon].itemType == ItemType.staff && !DB.passiveEquipped((int)PassiveName.StaffMaster))
                    {
                        weapHolder = DB.primaryWeapon;
                        DB.primaryWeapon = -1;
                    }
                }
                // After the type rules, each remaining slot is also cleared if prereqCheck rejects
                // it under the trial passive. Slots already emptied above are skipped by the -1
                // tests.
                if (DB.primaryWeapon != -1 && !prereqCheck(DB.primaryWeapon))
                {
                    weapHolder = DB.primaryWeapon;
                    DB.primaryWeapon = -1;
                }
                if (DB.offhand != -1 && !prereqCheck(DB.offhand))
                {
                    offHolder = DB.offhand;
                    DB.offhand = -1;
                }
                if (DB.playerArmor != -1 && !prereqCheck(DB.playerArmor))
                {
                    armorHolder = DB.playerArmor;
                    DB.playerArmor = -1;
                }
                if (DB.trinket1 != -1 && !prereqCheck(DB.trinket1))
                {
                    t1Holder = DB.trinket1;
                    DB.trinket1 = -1;
                }
                if (DB.trinket2 != -1 && !prereqCheck(DB.trinket2))
                {
                    t2Holder = DB.trinket2;
                    DB.trinket2 = -1;
                }
            }
        }
        // Derived stats are recomputed with the trial setup before any new value is read.
        DB.calculateDerivedStats();
        // The damage comparison uses the slot in view, so equipped1stSlot follows
        // lastPowerSlotShown, which updateMenu may already have reset to 0.
        var equipped1stSlot = 0;
        if (lastPowerSlotShown == 0)
        {
            equipped1stSlot = DB.primaryWeapon;
        }
        else if (lastPowerSlotShown == 1)
        {
            equipped1stSlot = DB.offhand;
        }
        // "-" means no damage was shown, and treating it as 0 lets int.Parse read it.
        if (powerFields[0].text == "-")
        {
            powerFields[0].text = "0";
        }
        // If the slot in view would be empty or a shield, the field returns to "-". It turns red
        // only when a shield replaces a shown positive damage, and an empty slot leaves it white.
        // For example, "12" shown with a shield tested in the offhand view gives a red "-".
        if (equipped1stSlot == -1 || DB.items[equipped1stSlot].itemType == ItemType.shield)
        {
            if (int.Parse(powerFields[0].text) > 0 && equipped1stSlot != -1)
            {
                powerFieldColors[0].material = redText;
            }
            else
            {
                powerFieldColors[0].material = whiteText;
            }
            powerFields[0].text = "-";
        }
        else if (int.Parse(powerFields[0].text) < DB.weaponDamage(equipped1stSlot))
        {
            powerFieldColors[0].material = blueText;
            powerFields[0].text = DB.weaponDamage(equipped1stSlot).ToString();
        }
        else if (int.Parse(powerFields[0].text) > DB.weaponDamage(equipped1stSlot))
        {
            powerFieldColors[0].material = redText;
            powerFields[0].text = DB.weaponDamage(equipped1stSlot).ToString();
        }
        // The same pattern repeats for each field: parse the before text, compare it with the new
        // DB value, set blue for a rise or red for a drop, then overwrite the text. Equal values
        // stay white.
        if (int.Parse(powerFields[1].text) < DB.defenses[0])
        {
            powerFieldColors[1].material = blueText;
        }
        else if (int.Parse(powerFields[1].text) > DB.defenses[0])
        {
            powerFieldColors[1].material = redText;
        }
        powerFields[1].text = DB.defenses[0].ToString();
        if (int.Parse(powerFields[2].text) < DB.spellpower + DB.INT)
        {
            powerFieldColors[2].material = blueText;
        }
        else if (int.Parse(powerFields[2].text) > DB.spellpower + DB.INT)
        {
            powerFieldColors[2].material = redText;
        }
        powerFields[2].text = (DB.spellpower + DB.INT).ToString();
        var totalDepthBonus = 0;
        if (DB.passiveEquipped((int)PassiveName.LethalEdge) && equipped1stSlot != -1 && (DB.items[equipped1stSlot].itemType == ItemType.sword || DB.items[equipped1stSlot].itemType == ItemType.sword2 || DB.items[equipped1stSlot].itemType == ItemType.dagger))
        {
            totalDepthBonus = (int)(totalDepthBonus + DB.passives[(int)PassiveName.LethalEdge].power[DB.passives[(int)PassiveName.LethalEdge].currentRank]);
        }
        if (DB.passiveEquipped((int)PassiveName.Slaughter) && equipped1stSlot != -1 && (DB.items[equipped1stSlot].itemType == ItemType.axe || DB.items[equipped1stSlot].itemType == ItemType.axe2))
        {
            totalDepthBonus = (int)(totalDepthBonus + DB.passives[(int)PassiveName.Slaughter].power[DB.passives[(int)PassiveName.Slaughter].currentRank]);
        }
        if (DB.passiveEquipped((int)PassiveName.Punishment) && (equipped1stSlot == -1 || DB.items[equipped1stSlot].itemType == ItemType.fist || DB.items[equipped1stSlot].itemType == ItemType.mace || DB.items[equipped1stSlot].itemType == ItemType.mace2))
        {
            totalDepthBonus = (int)(totalDepthBonus + DB.passives[(int)PassiveName.Punishment].power[DB.passives[(int)PassiveName.Punishment].currentRank]);
        }
        // Fields that updateMenu wrote with a "%" or "x" suffix go through extractNumber before
        // parsing. The crit bonus is rebuilt from equipped1stSlot, so a trial weapon of another
        // type changes which passive applies.
        if (int.Parse(extractNumber(statFields[6].text)) < Mathf.RoundToInt(DB.meleeCritChance) + totalDepthBonus)
        {
            statColors[6].material = blueText;
        }
        else if (int.Parse(extractNumber(statFields[6].text)) > Mathf.RoundToInt(DB.meleeCritChance) + totalDepthBonus)
        {
            statColors[6].material = redText;
        }
        statFields[6].text = Mathf.RoundToInt(DB.meleeCritChance + totalDepthBonus) + "%";
        if (int.Parse(extractNumber(statFields[7].text)) < Mathf.RoundToInt(DB.spellCritChance))
        {
            statColors[7].material = blueText;
        }
        else if (int.Parse(extractNumber(statFields[7].text)) > Mathf.RoundToInt(DB.spellCritChance))
        {
            statColors[7].material = redText;
        }
        statFields[7].text = Mathf.RoundToInt(DB.spellCritChance) + "%";
        if (float.Parse(extractNumber(statFields[8].text)) < DB.meleeCritMultiplier)
        {
            statColors[8].material = blueText;
        }
        else if (float.Parse(extractNumber(statFields[8].text)) > DB.meleeCritMultiplier)
        {
            statColors[8].material = redText;
        }
        statFields[8].text = DB.meleeCritMultiplier + "x";
        if (float.Parse(extractNumber(statFields[9].text)) < DB.spellCritMultiplier)
        {
            statColors[9].material = blueText;
        }
        else if (float.Parse(extractNumber(statFields[9].text)) > DB.spellCritMultiplier)
        {
            statColors[9].material = redText;
        }
        statFields[9].text = DB.spellCritMultiplier + "x";
        // Percent fields built from fractions are compared as truncated whole percents: a
        // lifeDraining of 0.257 gives a newValue of 25.
        var shownValue = int.Parse(extractNumber(statFields[10].text));
        var newValue = (int)(DB.lifeDraining * 100);
        if (shownValue < newValue)
        {
            statColors[10].material = blueText;
        }
        else if (shownValue > newValue)
        {
            statColors[10].material = redText;
        }
        statFields[10].text = DB.lifeDraining * 100 + "%";
        if (float.Parse(extractNumber(statFields[11].text)) < DB.playerSpeed)
        {
            statColors[11].material = blueText;
        }
        else if (float.Parse(extractNumber(statFields[11].text)) > DB.playerSpeed)
        {
            statColors[11].material = redText;
        }
        statFields[11].text = DB.playerSpeed + "x";
        // Max health text has no suffix, so it is parsed directly.
        if (int.Parse(statFields[12].text) < DB.maxHealth)
        {
            statColors[12].material = blueText;
        }
        else if (float.Parse(statFields[12].text) > DB.maxHealth)
        {
            statColors[12].material = redText;
        }
        statFields[12].text = DB.maxHealth.ToString();
        shownValue = int.Parse(extractNumber(statFields[13].text));
        newValue = (int)(DB.bonusGold * 100);
        if (shownValue < newValue)
        {
            statColors[13].material = blueText;
        }
        else if (shownValue > newValue)
        {
            statColors[13].material = redText;
        }
        statFields[13].text = DB.bonusGold * 100 + "%";
        shownValue = int.Parse(extractNumber(statFields[14].text));
        newValue = (int)(DB.bonusXP * 100);
        if (shownValue < newValue)
        {
            statColors[14].material = blueText;
        }
        else if (shownValue > newValue)
        {
            statColors[14].material = redText;
        }
        statFields[14].text = DB.bonusXP * 100 + "%";
        if (int.Parse(extractNumber(statFields[15].text)) < DB.dodgeChance)
        {
            statColors[15].material = blueText;
        }
        else if (int.Parse(extractNumber(statFields[15].text)) > DB.dodgeChance)
        {
            statColors[15].material = redText;
        }
        statFields[15].text = DB.dodgeChance + "%";
        // Health regen text has no suffix and is parsed as a float directly.
        if (float.Parse(statFields[16].text) < DB.healthRegen)
        {
            statColors[16].material = blueText;
        }
        else if (float.Parse(statFields[16].text) > DB.healthRegen)
        {
            statColors[16].material = redText;
        }
        statFields[16].text = DB.healthRegen.ToString();
        if (float.Parse(extractNumber(statFields[17].text)) < DB.cooldownSpeed)
        {
            statColors[17].material = blueText;
        }
        else if (float.Parse(extractNumber(statFields[17].text)) > DB.cooldownSpeed)
        {
            statColors[17].material = redText;
        }
        statFields[17].text = DB.cooldownSpeed + "x";
        if (int.Parse(extractNumber(statFields[18].text)) < DB.noCooldown)
        {
            statColors[18].material = blueText;
        }
        else if (int.Parse(extractNumber(statFields[18].text)) > DB.noCooldown)
        {
            statColors[18].material = redText;
        }
        statFields[18].text = DB.noCooldown + "%";
        if (float.Parse(extractNumber(statFields[19].text)) < 1 + DB.attackSpeed)
        {
            statColors[19].material = blueText;
        }
        else if (float.Parse(extractNumber(statFields[19].text)) > 1 + DB.attackSpeed)
        {
            statColors[19].material = redText;
        }
        statFields[19].text = 1 + DB.attackSpeed + "x";
        // The trial is undone here. The saved activeItem goes back to its slot, and for passives
        // the original passive returns and every holder no longer at -2 is put back in its slot.
        if (gearOrPassive == 0)
        {
            if (activeSlot == 0)
            {
                DB.primaryWeapon = activeItem;
            }
            else if (activeSlot == 1)
            {
                DB.offhand = activeItem;
            }
            else if (activeSlot == 2)
            {
                DB.playerArmor = activeItem;
            }
            else if (activeSlot == 3)
            {
                DB.trinket1 = activeItem;
            }
            else if (activeSlot == 4)
            {
                DB.trinket2 = activeItem;
            }
        }
        else
        {
            if (canGo == -1)
            {
                DB.equippedPassives[activeSkillSlot] = (PassiveName)activeItem;
                if (weapHolder != -2)
                {
                    DB.primaryWeapon = weapHolder;
                }
                if (offHolder != -2)
                {
                    DB.offhand = offHolder;
                }
                if (armorHolder != -2)
                {
                    DB.playerArmor = armorHolder;
                }
                if (t1Holder != -2)
                {
                    DB.trinket1 = t1Holder;
                }
                if (t2Holder != -2)
                {
                    DB.trinket2 = t2Holder;
                }
            }
        }
        // The second recompute makes DB's derived stats match the restored equipment again, while
        // the text keeps showing the preview.
        DB.calculateDerivedStats();
    }
    /// <summary>
    /// Shows each equipped item's icon, loaded from Resources by the item's icon path, or a
    /// placeholder label icon when the slot is empty. equipLabelIcons 0 belongs to the main hand, 1
    /// to 4 to the offhand, and 5 and 6 to the trinkets; armor has no placeholder.
    /// </summary>
    public virtual void updateEquipIcons()
    {
        if (DB.primaryWeapon != -1)
        {
            equipIcons[0].enabled = true;
            equipIcons[0].material.mainTexture = (Texture)Resources.Load(DB.items[DB.primaryWeapon].icon);
            equipLabelIcons[0].enabled = false;
        }
        else
        {
            equipIcons[0].enabled = false;
            equipLabelIcons[0].enabled = true;
        }
        if (DB.offhand != -1)
        {
            equipIcons[1].enabled = true;
            equipIcons[1].material.mainTexture = (Texture)Resources.Load(DB.items[DB.offhand].icon);
            equipLabelIcons[1].enabled = false;
            equipLabelIcons[2].enabled = false;
            equipLabelIcons[3].enabled = false;
            equipLabelIcons[4].enabled = false;
        }
        else
        {
            // For an empty offhand, the placeholder is chosen by checking ShieldTraining,
            // DualWield and Archery in that order, with icon 4 as the default. When several of
            // these passives are equipped, the earliest in that order wins.
            equipIcons[1].enabled = false;
            if (DB.passiveEquipped((int)PassiveName.ShieldTraining))
            {
                equipLabelIcons[1].enabled = false;
                equipLabelIcons[2].enabled = true;
                equipLabelIcons[3].enabled = false;
                equipLabelIcons[4].enabled = false;
            }
            else if (DB.passiveEquipped((int)PassiveName.DualWield))
            {
                equipLabelIcons[1].enabled = true;
                equipLabelIcons[2].enabled = false;
                equipLabelIcons[3].enabled = false;
                equipLabelIcons[4].enabled = false;
            }
            else if (DB.passiveEquipped((int)PassiveName.Archery))
            {
                equipLabelIcons[1].enabled = false;
                equipLabelIcons[2].enabled = false;
                equipLabelIcons[3].enabled = true;
                equipLabelIcons[4].enabled = false;
            }
            else
            {
                equipLabelIcons[1].enabled = false;
                equipLabelIcons[2].enabled = false;
                equipLabelIcons[3].enabled = false;
                equipLabelIcons[4].enabled = true;
            }
        }
        if (DB.playerArmor != -1)
        {
            equipIcons[2].enabled = true;
            equipIcons[2].material.mainTexture = (Texture)Resources.Load(DB.items[DB.playerArmor].icon);
        }
        else
        {
            equipIcons[2].enabled = false;
        }
        if (DB.trinket1 != -1)
        {
            equipIcons[3].enabled = true;
            equipIcons[3].material.mainTexture = (Texture)Resources.Load(DB.items[DB.trinket1].icon);
            equipLabelIcons[5].enabled = false;
        }
        else
        {
            equipIcons[3].enabled = false;
            equipLabelIcons[5].enabled = true;
        }
        if (DB.trinket2 != -1)
        {
            equipIcons[4].enabled = true;
            equipIcons[4].material.mainTexture = (Texture)Resources.Load(DB.items[DB.trinket2].icon);
            equipLabelIcons[6].enabled = false;
        }
        else
        {
            equipIcons[4].enabled = false;
            equipLabelIcons[6].enabled = true;
        }
    }
    /// <summary>
    /// Skill bars come in two layouts: up to six skills use the six-slot renderers, and more use
    /// the eight-slot set. Slot i is locked when i + 1 exceeds skillCount, so a skillCount of 4
    /// leaves slots 0 to 3 open and locks 4 and 5.
    /// </summary>
    public virtual void updateSkillIcons()
    {
        if (DB.skillCount <= 6)
        {
            var i1 = 0;
            while (i1 < 6)
            {
                if (i1 + 1 > DB.skillCount)
                {
                    skillLockIcons[i1].enabled = true;
                    skillIcons[i1].enabled = false;
                }
                else
                {
                    // An unlocked but empty slot hides both the icon and the lock.
                    if (DB.equippedSkills[i1] == SkillName.Empty)
                    {
                        skillIcons[i1].enabled = false;
                        skillLockIcons[i1].enabled = false;
                    }
                    else
                    {
                        skillIcons[i1].enabled = true;
                        skillLockIcons[i1].enabled = false;
                        // The texture loaded is the skill's iconName with "_2x" appended.
                        skillIcons[i1].material.mainTexture = (Texture)Resources.Load(DB.skills[(int)DB.equippedSkills[i1]].iconName + "_2x");
                    }
                }
                i1++;
            }
        }
        else
        {
            var i = 0;
            // This loop always covers eight slots, so equippedSkills and both eight-slot arrays
            // need at least eight entries.
            while (i < 8)
            {
                if (i + 1 > DB.skillCount)
                {
                    skillLockIcons8[i].enabled = true;
                    skillIcons8[i].enabled = false;
                }
                else
                {
                    if (DB.equippedSkills[i] == SkillName.Empty)
                    {
                        skillIcons8[i].enabled = false;
                        skillLockIcons8[i].enabled = false;
                    }
                    else
                    {
                        skillIcons8[i].enabled = true;
                        skillLockIcons8[i].enabled = false;
                        skillIcons8[i].material.mainTexture = (Texture)Resources.Load(DB.skills[(int)DB.equippedSkills[i]].iconName + "_2x");
                    }
                }
                i++;
            }
        }
    }
    /// <summary>
    /// Passive slots reuse the six-slot skillIcons and skillLockIcons renderers, so this method and
    /// updateSkillIcons overwrite each other, and whichever ran last decides what those renderers
    /// show. Locking follows passiveCount the same way, and passive icons load by iconName without
    /// the "_2x" suffix.
    /// </summary>
    public virtual void updatePassiveIcons()
    {
        var i = 0;
        while (i < 6)
        {
            if (i + 1 > DB.passiveCount)
            {
                skillLockIcons[i].enabled = true;
                skillIcons[i].enabled = false;
            }
            else
            {
                if (DB.equippedPassives[i] == PassiveName.Empty)
                {
                    skillIcons[i].enabled = false;
                    skillLockIcons[i].enabled = false;
                }
                else
                {
                    skillIcons[i].enabled = true;
                    skillLockIcons[i].enabled = false;
                    skillIcons[i].material.mainTexture = (Texture)Resources.Load(DB.passives[(int)DB.equippedPassives[i]].iconName);
                }
            }
            i++;
        }
    }
}
