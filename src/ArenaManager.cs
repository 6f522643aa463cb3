/*
 * Runs timed arena waves. generateWave picks a random pull, a list of enemy types. For each member
 * it takes an untagged enemy from that type's pool and summons it at a random spot inside
 * arenaRadius but at least 11 units from the player. It scales the enemy's health and power by
 * wave and stores it in activeEnemies. Update polls activeEnemies, and once nothing is alive it
 * starts nextWave, which waits 1.5 seconds before generating the next wave. motherBrain and
 * myTransform are set only by the first generateWave call, and Update's record check reads
 * motherBrain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enemies for one type, with linear per-wave scaling of health and power from the starting values.
/// </summary>
[Serializable]
public class EnemyPool
{
    public string name;
    public Target[] enemies;
    public int startingHealth;
    public int healthIncrement;
    public int startingPower;
    public int powerIncrement;

    public EnemyPool()
    {
    }
}

/// <summary>
/// Each member value, cast to int, indexes pools, so the order of pools must follow the enemyType
/// values.
/// </summary>
[Serializable]
public class Pull
{
    public enemyType[] member;

    public Pull()
    {
    }
}

[Serializable]
public class RewardTier
{
    public int threshold;
    public int dropTier;

    public RewardTier()
    {
    }
}

[Serializable]
public class ArenaManager : MonoBehaviour
{
    public Target arenaMasterGuy;
    public EffectScript arenaMasterEffect;
    public SoundMachine arenaMasterSound;
    public EnemyPool[] pools;
    public Pull[] pulls;
    /// <summary>
    /// generateWave writes one slot per pull member, so the length must cover the largest pull.
    /// Slots beyond the pull stay null after the clear.
    /// </summary>
    public Target[] activeEnemies;
    public Target[] arenaMaster;
    public EffectScript[] spawnEffects;
    public SoundMachine spawnSound;
    /// <summary>
    /// Round-robin index into spawnEffects.
    /// </summary>
    int nextSpawnEffect;
    /// <summary>
    /// Holds the number of the wave to be generated next. Wave 1 also starts the boss track and
    /// purges corpses.
    /// </summary>
    public int currentWave = 1;
    public int totalKills;
    public float arenaRadius = 20;
    MotherBrain_Ground motherBrain;
    Transform myTransform;
    public bool waveIsActive;
    public RewardTier[] rewardTiers;


    public virtual void Update()
    {
        if (waveIsActive == true)
        {
            bool checker = true;
            // Null slots and dead enemies both count as cleared. An empty array ends the wave at
            // once.
            for (int i = 0; i < UnityScript.Lang.Extensions.get_length(activeEnemies); i++)
            {
                if (activeEnemies[i] && activeEnemies[i].health > 0)
                {
                    checker = false;
                }
            }
            if (checker == true)
            {
                waveIsActive = false;
                StartCoroutine(nextWave());
            }
        }

        if (totalKills > motherBrain.DB.arenaRecord)
        {
            motherBrain.DB.arenaRecord = totalKills;
        }
    }


    public virtual IEnumerator nextWave()
    {
        yield return new WaitForSeconds(1.5f);
        generateWave();
    }


    /// <summary>
    /// Acts only while the arena master's first renderer is enabled. It disables every renderer, so
    /// a second call does nothing. The master is put in sentry with no target and dropped as the
    /// player's target. It is then made hidden, invincible, collision-free and moved to layer 17.
    /// </summary>
    public virtual void despawnTheGuy()
    {
        if (arenaMasterGuy.myRenderer[0].enabled == true)
        {
            arenaMasterGuy.myState = TargetState.sentry;
            arenaMasterGuy.myTarget = null;
            arenaMasterGuy.myTargetTransform = null;
            arenaMasterSound.playSound(0);
            arenaMasterEffect.activate(arenaMasterGuy.myTransform.position, Quaternion.identity, null, false, string.Empty);
            arenaMasterGuy.shadowFadeOut = true;
            if (motherBrain.playerTarget == arenaMasterGuy)
            {
                motherBrain.playerTarget = null;
            }
            arenaMasterGuy.hidden = true;
            arenaMasterGuy.myAgent.enabled = false;
            arenaMasterGuy.myCollider.enabled = false;
            arenaMasterGuy.gameObject.layer = 17;
            arenaMasterGuy.invincible = true;
            for (int i = 0; i < UnityScript.Lang.Extensions.get_length(arenaMasterGuy.myRenderer); i++)
            {
                if (arenaMasterGuy.myRenderer[i])
                {
                    arenaMasterGuy.myRenderer[i].enabled = false;
                }
            }
        }
    }


    public virtual void generateWave()
    {
        // Lazy lookup on the first wave.
        if (motherBrain == null)
        {
            motherBrain = ((MotherBrain_Ground)(GameObject.Find("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Ground))));
            myTransform = transform;
        }
        despawnTheGuy();
        waveIsActive = true;
        if (currentWave == 1)
        {
            motherBrain.DB.musicManager.activeTrack = MusicName.boss;
            motherBrain.startMusic();
            motherBrain.corpsePurge();
        }
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(activeEnemies); i++)
        {
            activeEnemies[i] = null;
        }
        motherBrain.displayMessage(0, DisplayType.String, false, "Wave " + currentWave);
        bool spawnCheck = false;
        // The integer Random.Range excludes its upper bound, so any pull index is valid.
        int pullNum = UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(pulls));
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(pulls[pullNum].member); i++)
        {
            enemyType newCheck = pulls[pullNum].member[i];
            int rando = UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(pools[(int)newCheck].enemies));
            Target tempGuy = pools[(int)newCheck].enemies[rando];
            // Retries random picks until one is untagged. The pool must therefore hold an untagged
            // enemy for every member of that type the pull requests, or this loop never ends.
            while (tempGuy.taggedForArena == true)
            {
                rando = UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(pools[(int)newCheck].enemies));
                tempGuy = pools[(int)newCheck].enemies[rando];
            }
            tempGuy.taggedForArena = true;
            Vector3 randomPosition = new Vector3(UnityEngine.Random.Range(myTransform.position.x + arenaRadius, myTransform.position.x - arenaRadius), 0, UnityEngine.Random.Range(myTransform.position.z + arenaRadius, myTransform.position.z - arenaRadius));
            // Rejection sampling inside the bounding square. With radius 20, an offset of (15, 15)
            // is about 21.2 away and is redrawn, as is any point closer than 11 to the player.
            while (Vector3.Distance(randomPosition, myTransform.position) > arenaRadius || Vector3.Distance(randomPosition, motherBrain.playerTransform.position) < 11)
            {
                randomPosition = new Vector3(UnityEngine.Random.Range(myTransform.position.x - arenaRadius, myTransform.position.x + arenaRadius), 0, UnityEngine.Random.Range(myTransform.position.z - arenaRadius, myTransform.position.z + arenaRadius));
            }
            tempGuy.summon(randomPosition, 0, 0, true);
            // Only enemies without their own spawn effect use the shared pool. The spawn sound
            // plays once per wave however many enemies spawn.
            if (tempGuy.spawnEffect == null)
            {
                spawnEffects[nextSpawnEffect].activate(tempGuy.myTransform.position, Quaternion.identity, null, false, string.Empty);
                // Each spawn takes the next effect of the pool, wrapping to the first.
                nextSpawnEffect += 1;
                if (nextSpawnEffect >= UnityScript.Lang.Extensions.get_length(spawnEffects))
                {
                    nextSpawnEffect = 0;
                }
                if (!spawnCheck)
                {
                    spawnSound.playSound(0);
                    spawnCheck = true;
                }
            }
            // For example, startingHealth 100, increment 20 and wave 3 give 140. With
            // arenaHealthMod 1.5 this rounds to 210, and health is then refilled to that maximum.
            tempGuy.maxHealth = pools[(int)newCheck].startingHealth + pools[(int)newCheck].healthIncrement * (currentWave - 1);
            tempGuy.maxHealth = Mathf.RoundToInt(tempGuy.maxHealth * tempGuy.arenaHealthMod);
            tempGuy.health = tempGuy.maxHealth;
            tempGuy.power = pools[(int)newCheck].startingPower + pools[(int)newCheck].powerIncrement * (currentWave - 1);
            tempGuy.power = Mathf.RoundToInt(tempGuy.power * tempGuy.arenaPowerMod);
            // Adds get the same wave-scaled maxHealth and power, each with its own modifiers.
            // Their current health is not reset here.
            if (UnityScript.Lang.Extensions.get_length(tempGuy.myAdds) > 0)
            {
                int j = 0;
                while (j < UnityScript.Lang.Extensions.get_length(tempGuy.myAdds))
                {
                    tempGuy.myAdds[j].maxHealth = pools[(int)newCheck].startingHealth + pools[(int)newCheck].healthIncrement * (currentWave - 1);
                    tempGuy.myAdds[j].maxHealth = Mathf.RoundToInt(tempGuy.myAdds[j].maxHealth * tempGuy.myAdds[j].arenaHealthMod);
                    tempGuy.myAdds[j].power = pools[(int)newCheck].startingPower + pools[(int)newCheck].powerIncrement * (currentWave - 1);
                    tempGuy.myAdds[j].power = Mathf.RoundToInt(tempGuy.myAdds[j].power * tempGuy.myAdds[j].arenaPowerMod);
                    j += 1;
                }
            }
            activeEnemies[i] = tempGuy;
        }
        // Advances after spawning, so the next call shows and scales for the following wave.
        currentWave += 1;
    }


    public virtual void Main()
    {
    }
}
