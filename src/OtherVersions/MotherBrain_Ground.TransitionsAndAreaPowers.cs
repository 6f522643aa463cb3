// Another version's code, moved here unchanged: it uses members that exist nowhere in this game,
// so the build leaves this file out (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;
using Random = UnityEngine.Random;

public partial class MotherBrain_Ground : MonoBehaviour
{
    /// <summary>
    /// Sets the scene's look and then calls LevelResolve: debug skybox, fog and ambient tint,
    /// per-skybox material tints, the cutscene palette, the aura particle, and a size change on the
    /// summon children.
    /// </summary>
    public override IEnumerator ResolveTransitions()
    {
        if (debugScene != null)
        {
            RenderSettings.skybox = (Material)Resources.Load("Environments/" + debugScene);
            RenderSettings.fog = true;
            // The casts to byte keep only the low 8 bits, so the debug fog and ambient components
            // must stay within 0..255 to give the intended color.
            RenderSettings.fogColor = new Color32((byte)debugFogR, (byte)debugFogG, (byte)debugFogB, 255);
            RenderSettings.fogDensity = debugFogDensity;
            // RendAmbient must exist whenever debugScene is set, since the result of Find is used
            // without a check.
            GameObject.Find("RendAmbient").GetComponent<Renderer>().material.color = new Color32((byte)debugAmbR, (byte)debugAmbG, (byte)debugAmbB, 255);
        }
        // Each tint block looks up all four environment materials by name and skips any the scene
        // lacks; each Vector4 converts to a Color as (r, g, b, a).
        if (debugScene == "MetroCity_Skybox")
        {
            if (GameObject.Find("EnvironmentMaterial")) GameObject.Find("EnvironmentMaterial").GetComponent<Renderer>().material.color = new Vector4(1, .6f, .6f, 1);
            if (GameObject.Find("EnvironmentMaterial_Props")) GameObject.Find("EnvironmentMaterial_Props").GetComponent<Renderer>().material.color = new Vector4(.6f, .6f, .6f, 1);
            if (GameObject.Find("EnvironmentMaterial2")) GameObject.Find("EnvironmentMaterial2").GetComponent<Renderer>().material.color = new Vector4(1, .6f, .6f, 1);
            if (GameObject.Find("EnvironmentMaterial2_Props")) GameObject.Find("EnvironmentMaterial2_Props").GetComponent<Renderer>().material.color = new Vector4(.6f, .6f, .6f, 1);
        }
        if (debugScene == "StormyGalaxyNebula_Skybox")
        {
            if (GameObject.Find("EnvironmentMaterial")) GameObject.Find("EnvironmentMaterial").GetComponent<Renderer>().material.color = new Vector4(.75f, 1, .75f, 1);
            if (GameObject.Find("EnvironmentMaterial_Props")) GameObject.Find("EnvironmentMaterial_Props").GetComponent<Renderer>().material.color = new Vector4(.75f, 1, .75f, 1);
            if (GameObject.Find("EnvironmentMaterial2")) GameObject.Find("EnvironmentMaterial2").GetComponent<Renderer>().material.color = new Vector4(.75f, 1, .75f, 1);
            if (GameObject.Find("EnvironmentMaterial2_Props")) GameObject.Find("EnvironmentMaterial2_Props").GetComponent<Renderer>().material.color = new Vector4(.75f, 1, .75f, 1);
        }
        if (debugScene == "TempleRuins_Skybox")
        {
            if (GameObject.Find("EnvironmentMaterial")) GameObject.Find("EnvironmentMaterial").GetComponent<Renderer>().material.color = new Vector4(1, .5f, .4f, 1);
            if (GameObject.Find("EnvironmentMaterial_Props")) GameObject.Find("EnvironmentMaterial_Props").GetComponent<Renderer>().material.color = new Vector4(1, .5f, .4f, 1);
            if (GameObject.Find("EnvironmentMaterial2")) GameObject.Find("EnvironmentMaterial2").GetComponent<Renderer>().material.color = new Vector4(1, .5f, .4f, 1);
            if (GameObject.Find("EnvironmentMaterial2_Props")) GameObject.Find("EnvironmentMaterial2_Props").GetComponent<Renderer>().material.color = new Vector4(1, .5f, .4f, 1);
        }
        // The cutscene palette runs after the skybox tints, so it overrides them on any material
        // both set; the ambient light changes only when EnvironmentMaterial exists.
        if (cutscene == "adversu_intro")
        {
            if (GameObject.Find("EnvironmentMaterial"))
            {GameObject.Find("EnvironmentMaterial").GetComponent<Renderer>().material.color = new Vector4(.39f, .43f, .22f, 1);
                RenderSettings.ambientLight = (Color)new Vector4(.39f, .43f, .22f, 1);
            }
            if (GameObject.Find("EnvironmentMaterial_Props")) GameObject.Find("EnvironmentMaterial_Props").GetComponent<Renderer>().material.color = new Vector4(.39f, .43f, .22f, 1);
            if (GameObject.Find("EnvironmentMaterial2")) GameObject.Find("EnvironmentMaterial2").GetComponent<Renderer>().material.color = new Vector4(.39f, .43f, .22f, 1);
            if (GameObject.Find("EnvironmentMaterial2_Props")) GameObject.Find("EnvironmentMaterial2_Props").GetComponent<Renderer>().material.color = new Vector4(.39f, .43f, .22f, 1);

            if (GameObject.Find("EnvironmentMaterial_Foliage")) GameObject.Find("EnvironmentMaterial_Foliage").GetComponent<Renderer>().material.color = new Vector4(.25f, .4f, .1f, 1);
        }
        // Unity's object test skips an unassigned or destroyed particle system.
        if (glowingAuraParticle)
        {
            glowingAuraParticle.GetComponent<Renderer>().enabled = true;
            glowingAuraParticle.Play();
        }
        // Looks for children EnemySummon2 through EnemySummon31 (s + 2 for s from 0 to 29) and
        // changes each one found.
        for (var s = 0; s < 30; s++)
        {
            Transform tmp;
            if (tmp = transform.Find("EnemySummon" + (s + 2)))
            {
                // Subtracting (-0.125, 0.125, -0.125) widens x and z and flattens y: a scale of
                // (1, 1, 1) becomes (1.125, 0.875, 1.125). The change is relative, so each run of
                // this coroutine adds another step.
                tmp.localScale -= new Vector3(-.125f, .125f, -.125f);
            }
        }
        LevelResolve();
        // Waits one frame after LevelResolve before the coroutine ends.
        yield return 0;
    }

    public override IEnumerator corpseExplosion()
    {
        // The heal is computed before the 0.67 s wait, so a rank change to skill 32 during the
        // wait does not alter it.
        var thePower = DamageCalc(DB.skills[32].power[DB.skills[32].currentRank], 3, false, GetPowerLevel(DB.skills[32].skillName, DB.skills[32].currentRank.ToString()), 3000);
        yield return new WaitForSeconds(.67f);
        auras[45].auraDuration = 0;
        DeactivateAllEnemyTargets(1);
        // targets() is called again for each index, and this object itself is left out of the
        // heal.
        if (targets () != null)
        {
            for (var x = 0; x < targets().Length; x++)
            {
                if (targets()[x].gameObject != gameObject)
                {
                    targets()[x].takeDamage(thePower, DamageType.Healing, false, false, TextColor.Green, TextPosition.middle, this, false, false, false);
                }
            }
        }
        ReactivateAllEnemyTargets(0, true);
        deathTimer = 2;
        // The two waits add up to 2 s in all.
        yield return new WaitForSeconds(1.33f);
    }

    public override IEnumerator wrath(int savedAttack, int savedAttackState)
    {
        yield return new WaitForSeconds(1.08f);
        // The hit lands only if the attack and attack state saved at the start still match after
        // the 1.08 s wind-up, so switching attacks during it cancels the hit.
        if ((savedAttackState == attackState) && (attack == savedAttack))
        {
            // Combat text objects are hidden while the sphere and numbers spawn and shown again
            // afterwards, in both cases only when there are targets.
            if (targets().Length > 0)
            {
                foreach (var t in combatText)
                    t.SetActive(false);
            }
            PlaySound(DB.skills[33].skillSound, .6f, 1);
            dmgDone = new DamageDone();
            dmgDone.damage = DB.skills[attack].baseDamage[DB.skills[attack].currentRank];
            dmgDone.damage = DamageCalc(DB.skills[attack].baseDamage[DB.skills[attack].currentRank], DB.skills[attack].skillElementalLevel, true, GetPowerLevel(DB.skills[attack].skillName, DB.skills[attack].currentRank.ToString()), 0);
            dmgDone.playerCrit = FlipCritCoin(auras[6].auraPower, 0);
            // Scaling happens before the crit multiplier: a computed 100 with powerCheck and
            // damageCalc at 1 and a melee crit multiplier of 2 gives 200 on a crit.
            dmgDone.damage *= powerCheck * damageCalc;

            if (dmgDone.playerCrit)
            {
                dmgDone.damage *= DB.meleeCritMultiplier;
                PlaySound(DB.critSound, .33f, 1.5f);
            }
            else if (raceCheck == 1)
            {
                PlaySound(DB.missSound, .25f, 1.25f);
            }
            SpawnBlood(combatText[0].transform.position, dmgDone.damage, dmgDone.playerCrit, 0);
            // The template sphere is resized first so the copy inherits it: each axis is 2 * (0.1
            // + 2p) with p skill 33's power at its rank, so p = 0.5 gives 2.2.
            GameObject.Find("AttackSphere").transform.localScale = new Vector3(2, 2, 2) * (.1f + DB.skills[33].power[DB.skills[33].currentRank] * 2f);
            // The copy spawns at the first combat text object with a random rotation on every
            // axis, then takes a tint, the damage and the attack's elemental level.
            GameObject newSphere = (GameObject)Instantiate(GameObject.Find("AttackSphere"), 
                combatText[0].transform.position, 
                Quaternion.Euler(new Vector3(Random.Range(0f, 359f), Random.Range(0f, 359f), Random.Range(0f, 359f))));
            newSphere.GetComponent<Renderer>().material.color = new Color(1, .75f, .75f, .1f);
            newSphere.GetComponent<AttackSphere>().damageMim = dmgDone.damage;
            newSphere.GetComponent<AttackSphere>().elementalLevel = DB.skills[attack].skillElementalLevel;
            SpawnDamageNumber(dmgDone.damage, dmgDone.playerCrit, 0);
            if (targets().Length > 0)
            {
                foreach (var t in combatText)
                    t.SetActive(true);
            }

            // Passive 14 adds a second hit of the same damage on a random target when
            // globalList[5] is at most that passive's rank.
            if (passiveEquipped(14))
            {
                var tempTarget = Target.GetTarget("Random", this);
                if ((tempTarget != null) && (globalList[5] <= passiveRank(14)))
                {
                    tempTarget.takeDamage(dmgDone.damage, DamageType.Untyped, false, false, TextColor.Yellow, TextPosition.middle, this, true, false, false);
                }
            }
        }
    }

    /// <summary>
    /// Fires three waves, each from its own child sphere with its own sound; wave s fires
    /// DB.skills[35].power[s] bolts 0.05 s apart and then pauses 0.5 s.
    /// </summary>
    public override IEnumerator chainLightning()
    {
        for (var s = 0; s < 3; s++)
        {
            AttackSphere attackSphere = null;
            switch (s)
            {
                case 0:
                    PlaySound(DB.skills[35].skillSound, 1, 1);
                    attackSphere = (AttackSphere)transform.Find("AttackSphere_Lightning").gameObject.GetComponent(typeof(AttackSphere));
                    break;
                case 1:
                    PlaySound(DB.skills[35].power[10], 1, 1);
                    attackSphere = (AttackSphere)transform.Find("AttackSphere_Lightning2").gameObject.GetComponent(typeof(AttackSphere));
                    break;
                case 2:
                    PlaySound(DB.skills[35].newUnitySkillSound2, 1, 1);
                    attackSphere = (AttackSphere)transform.Find("AttackSphere_Lightning3").gameObject.GetComponent(typeof(AttackSphere));
                    break;
            }
            for (var a = 0; a < DB.skills[35].power[s]; a++)
            {
                // Each bolt turns the sphere a further 114° about z (130° in the third wave) from
                // where the last bolt left it, so from 0° three first-wave bolts point at 114°,
                // 228° and 342°.
                var numberToRotate = attackSphere.gameObject.transform.localRotation.eulerAngles.z;
                numberToRotate += s == 2 ? 130 : 114;
                if (s == 2) attackSphere.opacityDuration = .33f;
                attackSphere.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, numberToRotate));
                SpawnLightning(attackSphere.gameObject.transform);
                // Damage and crit are rolled again for every bolt from the primary weapon, so each
                // bolt can crit on its own.
                var power = weaponDamage(DB.primaryWeapon, false, false);
                var hasCrit = checkWeaponCrit(DB.primaryWeapon, false);
                if (hasCrit)
                {
                    power *= DB.meleeCritMultiplier;
                }
                attackSphere.elementalLevel = DB.skills[35].skillElementalLevel;
                attackSphere.damageMim = power;
                attackSphere.LightningHit();
                yield return new WaitForSeconds(.05f);
            }
            yield return new WaitForSeconds(.5f);
        }
    }
    /// <summary>
    /// After timeDelay, makes sure the camera tagged MainCamera has an enabled
    /// PostProcessingBehaviour, adding one if it lacks it, and keeps it in PPT.
    /// </summary>
    public override IEnumerator setupPPE(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        if (!GameObject.FindGameObjectWithTag("MainCamera").GetComponent<PostProcessingBehaviour>())
            GameObject.FindGameObjectWithTag("MainCamera").AddComponent<PostProcessingBehaviour>();
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<PostProcessingBehaviour>().enabled = true;
        PPT = (PostProcessingBehaviour)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(PostProcessingBehaviour));
        // glowIntens grows by 2 per second and its running value is added to bloom every frame, so
        // bloom climbs much faster: at 60 fps from 0 it takes about 15 frames and adds about 1/30
        // + 2/30 + ... + 15/30 = 4. If glowIntens already starts at 0.5 or more, bloom is left
        // alone.
        while (glowIntens < .5f)
        {
            glowIntens += Time.deltaTime * 2;
            PPT.profile.bloom.intensity += glowIntens;
            yield return 0;
        }
    }
}
