/*
 * Finishes closing the inventory as a two-step coroutine that works on the MotherBrain_Ground
 * instance reached through self. The first step restores the player agent's speed, reloads
 * equipment when the inventory reports a change, and waits 0.05 seconds. The second step compares
 * each of eight skill slots between inventoryBrain and DB. For slots that differ or have lost an
 * effect, it rebuilds cooldowns, effects, sounds and the action bar texture. It then creates the
 * Silent Assassin assets if that passive is equipped. Finally it recalculates stats, re-enables
 * the HUD and camera overlays, and starts a cooldown check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

public partial class MotherBrain_Ground : MonoBehaviour
{
    internal sealed partial class CloseInventoryGenerator : GenericGenerator<WaitForSeconds>
    {
        internal sealed partial class CloseInventoryEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            public override bool MoveNext()
            {
                // State 1 is the finished state set at the end, so any later call reports that the
                // sequence is over.
                if (_state == 1)
                {
                    return false;
                }

                // Any state other than 1 or 2 runs the first step. Yield stores state 2, so the
                // next call after the 0.05-second wait goes straight to the slot loop.
                if (_state != 2)
                {
                    // Speed is a base of 11.2 scaled by the stat. A playerSpeed of 1.5 gives 16.8,
                    // which is also saved as the default speed.
                    self.playerAgent.speed = 11.2f * self.DB.playerSpeed;
                    self.defaultAgentSpeed = self.playerAgent.speed;
                    if (self.inventoryBrain.equipmentChange)
                    {
                        self.loadEquipment();
                    }
                    return Yield(2, new WaitForSeconds(0.05f));
                }

                // The slot count is fixed at eight, so playerPowerEffects, playerPowerSounds and
                // both equippedSkills arrays need at least eight entries.
                for (slot = 0; slot < 8; slot++)
                {
                    slotChanged = false;
                    effectMissing = false;
                    for (scanIndex = 0; scanIndex < self.playerPowerEffects[slot].effects.Length; scanIndex++)
                    {
                        // A destroyed or missing effect forces this slot to be rebuilt even if the
                        // skill did not change; setting scanIndex to 999 ends the scan early.
                        if (self.playerPowerEffects[slot].effects[scanIndex] == null)
                        {
                            effectMissing = true;
                            scanIndex = 999;
                        }
                    }

                    if (self.inventoryBrain.equippedSkills[slot] != self.DB.equippedSkills[slot] || effectMissing)
                    {
                        // Cooldowns are reset only when the skill itself changed. A slot rebuilt
                        // only because an effect was lost keeps its running cooldown.
                        if (!effectMissing)
                        {
                            if (self.DB.equippedSkills[slot] != SkillName.Empty)
                            {
                                // A newly equipped skill starts on its full cooldown for its
                                // current rank. With cooldown {10, 8, 6} and currentRank 1, the
                                // slot gets 8.
                                self.DB.remainingCooldowns[slot] = self.DB.skills[(int)self.DB.equippedSkills[slot]].cooldown[self.DB.skills[(int)self.DB.equippedSkills[slot]].currentRank];
                            }
                            else
                            {
                                self.DB.remainingCooldowns[slot] = 0;
                                self.DB.cooldowns[slot] = 0;
                            }
                        }

                        slotChanged = true;
                        // Old effect objects are destroyed before new ones are made. Entries that
                        // are null fail the Unity truth test and are skipped.
                        for (effectIndex = 0; effectIndex < self.playerPowerEffects[slot].effects.Length; effectIndex++)
                        {
                            if (self.playerPowerEffects[slot].effects[effectIndex])
                            {
                                UnityEngine.Object.Destroy(self.playerPowerEffects[slot].effects[effectIndex].gameObject);
                            }
                        }

                        if (self.DB.equippedSkills[slot] != SkillName.Empty)
                        {
                            // The effects array is resized to match the skill's effect list. Each
                            // entry is then loaded from Resources by name, instantiated and
                            // deactivated straight after creation.
                            self.playerPowerEffects[slot].effects = new EffectScript[self.DB.skills[(int)self.DB.equippedSkills[slot]].effectNames.Length];
                            for (effectIndex = 0; effectIndex < self.playerPowerEffects[slot].effects.Length; effectIndex++)
                            {
                                self.tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(self.DB.skills[(int)self.DB.equippedSkills[slot]].effectNames[effectIndex]));
                                self.playerPowerEffects[slot].effects[effectIndex] = (EffectScript)self.tempGO.GetComponent(typeof(EffectScript));
                                self.playerPowerEffects[slot].effects[effectIndex].deactivate();
                            }
                        }

                        if (self.playerPowerSounds[slot])
                        {
                            UnityEngine.Object.Destroy(self.playerPowerSounds[slot].gameObject);
                        }

                        // A sound machine is created only when the skill names a non-empty sound
                        // prefab path.
                        if (self.DB.equippedSkills[slot] != SkillName.Empty && self.DB.skills[(int)self.DB.equippedSkills[slot]].soundPrefab != string.Empty)
                        {
                            self.tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(self.DB.skills[(int)self.DB.equippedSkills[slot]].soundPrefab));
                            self.playerPowerSounds[slot] = (SoundMachine)self.tempGO.GetComponent(typeof(SoundMachine));
                        }
                    }

                    if (slotChanged)
                    {
                        // The action bar texture is rebuilt once for every slot that changed in
                        // this pass.
                        self.ConstructActionBarTexture();
                    }
                }

                for (slot = 0; slot < self.DB.equippedPassives.Length; slot++)
                {
                    // Because of the null check on the first effect, the three Silent Assassin
                    // objects are created once and reused on later closes.
                    if (self.DB.equippedPassives[slot] == PassiveName.SilentAssassin && self.silentAssassinEffect1 == null)
                    {
                        self.tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/Shadowstep"));
                        self.silentAssassinEffect1 = (EffectScript)self.tempGO.GetComponent(typeof(EffectScript));
                        self.silentAssassinEffect1.deactivate();
                        self.tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/Shadowstep2"));
                        self.silentAssassinEffect2 = (EffectScript)self.tempGO.GetComponent(typeof(EffectScript));
                        self.silentAssassinEffect2.deactivate();
                        self.tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SoundMachines/SilentAssassinSounds"));
                        self.silentAssassinSounds = (SoundMachine)self.tempGO.GetComponent(typeof(SoundMachine));
                    }
                }

                // Derived stats are recalculated only after equipment and skills are settled. Then
                // the HUD camera and lens renderers are enabled and the merchant and inventory
                // states are cleared.
                self.DB.calculateDerivedStats();
                self.HUDCamera.enabled = true;
                self.cameraLens.enabled = true;
                self.cameraLensOverlay.enabled = true;
                self.merchantActive = false;
                self.inventoryBrain.enabled = false;
                self.ShowActionBar();
                // Post-processing is disabled, and the skill slots are set up again after 0.1s.
                self.disablePPE = true;
                self.StartCoroutine_Auto(self.checkCooldownReset(0.1f));
                // YieldDefault moves to state 1, which the first check treats as done, and
                // returning false ends this run with no further wait.
                YieldDefault(1);
                return false;
            }
        }
    }
}
