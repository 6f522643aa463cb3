using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

public partial class MotherBrain_Ground : MonoBehaviour
{
    internal sealed partial class ap : GenericGenerator<WaitForSeconds>
    {
        internal sealed partial class aq : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            /// <summary>
            /// Coroutine state machine: state 0 restores speed and gear then waits 0.05s, state 2
            /// rebuilds skills and restores the display, state 1 is finished.
            /// </summary>
            public override bool MoveNext()
            {
                if (_state == 1)
                {
                    return false;
                }

                if (_state != 2)
                {
                    // Speed is rebuilt from the base 11.2 times the stat multiplier, so a
                    // multiplier of 1.5 gives 16.8; it is also stored as the default agent speed.
                    hd.playerAgent.speed = 11.2f * hd.DB.playerSpeed;
                    hd.defaultAgentSpeed = hd.playerAgent.speed;
                    if (hd.inventoryBrain.equipmentChange)
                    {
                        hd.loadEquipment();
                    }
                    // The short wait lets loadEquipment take effect before skill slots are
                    // compared below.
                    return Yield(2, new WaitForSeconds(0.05f));
                }

                // Exactly 8 skill slots are processed; playerPowerEffects, playerPowerSounds and
                // both equippedSkills arrays must hold at least 8 entries.
                for (gy = 0; gy < 8; gy++)
                {
                    gz = false;
                    ha = false;
                    for (hb = 0; hb < hd.playerPowerEffects[gy].effects.Length; hb++)
                    {
                        // A destroyed or missing effect forces this slot to be rebuilt even if the
                        // skill did not change; setting hb to 999 ends the scan early.
                        if (hd.playerPowerEffects[gy].effects[hb] == null)
                        {
                            ha = true;
                            hb = 999;
                        }
                    }

                    if (hd.inventoryBrain.equippedSkills[gy] != hd.DB.equippedSkills[gy] || ha)
                    {
                        // Cooldowns reset only on a real skill change, so a rebuild caused just by
                        // a missing effect keeps the current cooldown.
                        if (!ha)
                        {
                            if (hd.DB.equippedSkills[gy] != SkillName.Empty)
                            {
                                // A newly equipped skill starts on its full cooldown for its
                                // current rank.
                                hd.DB.remainingCooldowns[gy] = hd.DB.skills[(int)hd.DB.equippedSkills[gy]].cooldown[hd.DB.skills[(int)hd.DB.equippedSkills[gy]].currentRank];
                            }
                            else
                            {
                                hd.DB.remainingCooldowns[gy] = 0;
                                hd.DB.cooldowns[gy] = 0;
                            }
                        }

                        gz = true;
                        for (hc = 0; hc < hd.playerPowerEffects[gy].effects.Length; hc++)
                        {
                            if (hd.playerPowerEffects[gy].effects[hc])
                            {
                                UnityEngine.Object.Destroy(hd.playerPowerEffects[gy].effects[hc].gameObject);
                            }
                        }

                        if (hd.DB.equippedSkills[gy] != SkillName.Empty)
                        {
                            // The effect array is resized to the skill's effect list, and each
                            // instance starts deactivated until the skill fires.
                            hd.playerPowerEffects[gy].effects = new EffectScript[hd.DB.skills[(int)hd.DB.equippedSkills[gy]].effectNames.Length];
                            for (hc = 0; hc < hd.playerPowerEffects[gy].effects.Length; hc++)
                            {
                                hd.tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(hd.DB.skills[(int)hd.DB.equippedSkills[gy]].effectNames[hc]));
                                hd.playerPowerEffects[gy].effects[hc] = (EffectScript)hd.tempGO.GetComponent(typeof(EffectScript));
                                hd.playerPowerEffects[gy].effects[hc].deactivate();
                            }
                        }

                        if (hd.playerPowerSounds[gy])
                        {
                            UnityEngine.Object.Destroy(hd.playerPowerSounds[gy].gameObject);
                        }

                        // A skill with an empty soundPrefab keeps no sound object, so the slot's
                        // sound stays destroyed.
                        if (hd.DB.equippedSkills[gy] != SkillName.Empty && hd.DB.skills[(int)hd.DB.equippedSkills[gy]].soundPrefab != string.Empty)
                        {
                            hd.tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(hd.DB.skills[(int)hd.DB.equippedSkills[gy]].soundPrefab));
                            hd.playerPowerSounds[gy] = (SoundMachine)hd.tempGO.GetComponent(typeof(SoundMachine));
                        }
                    }

                    if (gz)
                    {
                        hd.ConstructActionBarTexture();
                    }
                }

                for (gy = 0; gy < hd.DB.equippedPassives.Length; gy++)
                {
                    // The null check keeps repeated shop visits from spawning duplicate stealth
                    // effects and sounds.
                    if (hd.DB.equippedPassives[gy] == PassiveName.SilentAssassin && hd.silentAssassinEffect1 == null)
                    {
                        hd.tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/Shadowstep"));
                        hd.silentAssassinEffect1 = (EffectScript)hd.tempGO.GetComponent(typeof(EffectScript));
                        hd.silentAssassinEffect1.deactivate();
                        hd.tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Effects/Shadowstep2"));
                        hd.silentAssassinEffect2 = (EffectScript)hd.tempGO.GetComponent(typeof(EffectScript));
                        hd.silentAssassinEffect2.deactivate();
                        hd.tempGO = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("SoundMachines/SilentAssassinSounds"));
                        hd.silentAssassinSounds = (SoundMachine)hd.tempGO.GetComponent(typeof(SoundMachine));
                    }
                }

                // Derived stats are recalculated only after gear and skills are in place.
                hd.DB.calculateDerivedStats();
                hd.HUDCamera.enabled = true;
                hd.cameraLens.enabled = true;
                hd.cameraLensOverlay.enabled = true;
                hd.merchantActive = false;
                hd.inventoryBrain.enabled = false;
                hd.ShowActionBar();
                // Post-processing is disabled, and the skill slots are set up again after 0.1s.
                hd.disablePPE = true;
                hd.StartCoroutine_Auto(hd.checkCooldownReset(0.1f));
                YieldDefault(1);
                return false;
            }
        }
    }
}
