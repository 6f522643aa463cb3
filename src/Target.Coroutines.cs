/*
 * Members of Target that handle merging split adds back into this target, clearing auras, a
 * pulsing poison aura, and two stepwise routines built as generator enumerators. mergeTogether
 * checks the adds in mySplitAdds. If none is alive, it finishes this target. If every live add is
 * within 5 units, it hides them, clears their auras through clearAuras, and revives this target in
 * the special state. AuraOfDisease counts down by Time.deltaTime on each call and deals poison in
 * a pulse each time the timer runs out. AlertGenerator and ConsumeCorpseGenerator each hold the
 * owning Target in self_ and keep their step in _state: 1 means finished, 2 means resuming after a
 * WaitForSeconds, and any other value means the first step.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Boo.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Target : MonoBehaviour
{
    /// <summary>
    /// Ends in one of three outcomes: this target is fully dead, the adds merge back into it, or,
    /// while any live add is still more than 5 units away, nothing changes. An empty mySplitAdds
    /// leaves allAreDead true, so the target is finished at once.
    /// </summary>
    public virtual void mergeTogether()
    {
        // Set when at least one live add is farther than 5 units from this target, which blocks
        // the merge.
        var notDead = false;
        var allAreDead = true;
        var loopNumber = default(int);
        while (loopNumber < this.mySplitAdds.Length)
        {
            if (this.mySplitAdds[loopNumber].health > 0)
            {
                allAreDead = false;
            }
            if ((this.mySplitAdds[loopNumber].health > 0) &&
                (UnityEngine.Vector3.Distance(this.mySplitAdds[loopNumber].myTransform.position, this.myTransform.position) > 5))
            {
                notDead = true;
            }
            loopNumber++;
        }
        // Reached only when no add has health above 0. This grants xpvalue and, if a treasure box
        // is set, summons it at this target's position.
        if (allAreDead)
        {
            this.fullyDead = true;
            this.motherBrain.gainXP(this.xpvalue);
            if (this.myTreasureBox != null)
            {
                this.myTreasureBox.summon(this.myTransform.position, 0, 0, true);
            }
        }
        else
        {
            // An add exactly 5 units away counts as gathered, because only a distance strictly
            // above 5 sets the flag.
            if (!notDead)
            {
                var percentHpArray = 0f;
                loopNumber = 0;
                while (loopNumber < this.mySplitAdds.Length)
                {
                    // Adds each fraction of remaining health to a sum, and Clamp makes a negative
                    // health count as zero. Live adds are then hidden and their auras cleared,
                    // while dead adds only add their zero share.
                    percentHpArray += (Mathf.Clamp(this.mySplitAdds[loopNumber].health, 0, 1000000000) / this.mySplitAdds[loopNumber].maxHealth);
                    if (this.mySplitAdds[loopNumber].health > 0)
                    {
                        this.mySplitAdds[loopNumber].hide();
                        this.mySplitAdds[loopNumber].clearAuras();
                    }
                    loopNumber++;
                }
                // Worked example: two live adds at half health give a sum of 1.0, which divided by
                // 8 is 0.125, so this target returns with 12.5% of maxHealth.
                percentHpArray = percentHpArray / 8f;
                this.health = percentHpArray * this.maxHealth;
                this.shadowFadeOut = false;
                this.hidden = false;
                this.myAgent.enabled = true;
                this.myCollider.enabled = true;
                // Layer 12 is the same layer AlertEnumerator assigns when a hidden target spawns.
                this.gameObject.layer = 12;
                this.invincible = false;
                loopNumber = 0;
                while (loopNumber < this.myRenderer.Length)
                {
                    if (this.myRenderer[loopNumber] != null)
                    {
                        this.myRenderer[loopNumber].enabled = true;
                    }
                    loopNumber++;
                }
                this.specialTimer = 0;
                this.currentSpecialState = 0;
                loopNumber = 0;
                // The loop does not break, so if several specials match specialRespawn, the last
                // one wins. If none matches, currentSpecial keeps its previous value.
                while (loopNumber < this.mySpecials.Length)
                {
                    if (this.mySpecials[loopNumber].whichSkill == this.specialRespawn)
                    {
                        this.currentSpecial = loopNumber;
                    }
                    loopNumber++;
                }
                // Entering the special state with pursuit stored as the state to return to.
                this.storedState = TargetState.pursuit;
                this.myState = TargetState.special;
            }
        }
        return;
    }

    /// <summary>
    /// Zeroes the duration and stack count of every entry in auras but leaves the entries in the
    /// array. mergeTogether calls this on each live add it hides.
    /// </summary>
    public virtual void clearAuras()
    {
        var loopNumber = default(int);
        while (loopNumber < this.auras.Length)
        {
            this.auras[loopNumber].auraDuration = 0;
            this.auras[loopNumber].auraStacks = 0;
            loopNumber++;
        }
        return;
    }

    /// <summary>
    /// Starts the disease particle if it is assigned and not already playing, then applies damage
    /// only on the calls where the pulse timer runs out.
    /// </summary>
    public virtual void AuraOfDisease()
    {
        if (this.diseaseParticle && !this.diseaseParticle.isPlaying)
        {
            this.diseaseParticle.Play();
        }
        this.plaguePulse -= UnityEngine.Time.deltaTime;
        if (this.plaguePulse <= 0)
        {
            // Adding 0.5 instead of setting the timer keeps the overshoot. A timer at -0.02
            // becomes 0.48, so pulses stay 0.5 seconds apart on average whatever the frame timing.
            this.plaguePulse += 0.5f;
            var radius = 8f;
            // Worked example: a power of 40 gives 6 poison damage per pulse, applied to anything
            // strictly closer than 8 units.
            var damage = this.power * 0.15f;
            // On the allied side, the aura hits every non-null entry in targetArray that
            // motherBrain.validTarget accepts.
            if (this.charmed || this.allyMode || this.pet)
            {
                var loop = default(int);
                while (loop < this.motherBrain.targetArray.Length)
                {
                    if ((this.motherBrain.targetArray[loop] != null) && this.motherBrain.validTarget(this.motherBrain.targetArray[loop]))
                    {
                        if (UnityEngine.Vector3.Distance(this.motherBrain.targetArray[loop].myTransform.position, this.myTransform.position) < radius)
                        {
                            this.motherBrain.targetArray[loop].takeDamage(damage, DamageType.poison, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
                        }
                    }
                    loop++;
                }
            }
            else
            {
                if (UnityEngine.Vector3.Distance(this.motherBrain.playerTransform.position, this.myTransform.position) < radius)
                {
                    // The player takes damage truncated to an int, while targets take the
                    // unrounded float. A power below about 6.67 makes damage fall below 1, so the
                    // player takes nothing.
                    this.motherBrain.harmPlayer((int)damage, DamageType.poison, this, true, false, false, true);
                }
                // On the hostile side, after the player check, it also hits pets, charmed targets
                // and ally-mode targets, but only those with health above 0 that are not hidden.
                var loop = default(int);
                while (loop < this.motherBrain.targetArray.Length)
                {
                    if (this.motherBrain.targetArray[loop] != null)
                    {
                        if ((this.motherBrain.targetArray[loop].pet || this.motherBrain.targetArray[loop].charmed) || this.motherBrain.targetArray[loop].allyMode)
                        {
                            if ((this.motherBrain.targetArray[loop].health > 0) && (this.motherBrain.targetArray[loop].hidden == false))
                            {
                                if (UnityEngine.Vector3.Distance(this.motherBrain.targetArray[loop].myTransform.position, this.myTransform.position) < radius)
                                {
                                    this.motherBrain.targetArray[loop].takeDamage(damage, DamageType.poison, false, false, TextColor.White, TextPosition.middle, this, true, false, true);
                                }
                            }
                        }
                    }
                    loop++;
                }
            }
        }
        return;
    }

    public virtual void Main()
    {
    }

    [Serializable]
    internal sealed class AlertGenerator : GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// The wait in seconds before the alert takes effect. Zero skips the wait.
        /// </summary>
        internal float timeDelay;

        internal Target self_;

        public AlertGenerator(float timeDelay, Target self_)
        {
            this.timeDelay = timeDelay;
            this.self_ = self_;
        }

        /// <summary>
        /// Returns a new enumerator each time, so every enumeration starts again from the first
        /// step with the stored delay and owner.
        /// </summary>
        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new AlertEnumerator(this.timeDelay, this.self_);
        }

        [Serializable]
        internal sealed class AlertEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal int loopNumber;

            internal int rndSound;

            internal float timeDelay;

            internal Target self_;

            public AlertEnumerator(float timeDelay, Target self_)
            {
                this.timeDelay = timeDelay;
                this.self_ = self_;
            }

            /// <summary>
            /// On the first step, containers and pets end at once. A nonzero delay yields one
            /// WaitForSeconds and comes back in state 2. A zero delay falls through and does the
            /// whole alert in one step.
            /// </summary>
            public override bool MoveNext()
            {
                switch (this._state)
                {
                case 1:
                    return false;
                case 2:
                    break;
                default:
                    if (this.self_.container || this.self_.pet)
                    {
                        this.YieldDefault(1);
                        return false;
                    }
                    if (this.timeDelay != 0)
                    {
                        return this.Yield(2, new WaitForSeconds(this.timeDelay));
                    }
                    break;
                }

                // Because && binds before ||, this block runs when the target is the player while
                // in sentry, or whenever the state is talking.
                if (this.self_.myTargetTransform == this.self_.motherBrain.playerTransform && this.self_.myState == TargetState.sentry || this.self_.myState == TargetState.talking)
                {
                    this.self_.myTargetTransform = this.self_.motherBrain.playerTransform;
                    this.self_.lookAt = lookAtType.myTarget;
                    if (this.self_.hostile)
                    {
                        this.self_.myState = TargetState.aggro;
                    }
                }

                // Applies only to a live non-pet whose target is not already the player.
                if (!this.self_.pet && this.self_.health > 0 && this.self_.myTargetTransform != this.self_.motherBrain.playerTransform)
                {
                    // Without stealthVisual, the player becomes the target. Otherwise the closest
                    // pet is chosen instead.
                    if (!this.self_.motherBrain.stealthVisual)
                    {
                        this.self_.myTargetTransform = this.self_.motherBrain.playerTransform;
                    }
                    else
                    {
                        this.loopNumber = 0;
                        while (this.loopNumber < this.self_.motherBrain.myPet.Length)
                        {
                            // A null current target is replaced by the first non-null pet. After
                            // that, a pet replaces the target only if it is strictly closer than
                            // the current target. Both the transform and myTarget are updated,
                            // while the non-stealth branch sets only the transform.
                            if ((this.self_.motherBrain.myPet[this.loopNumber] != null) && (this.self_.myTargetTransform == null || (this.self_.myTargetTransform != null) && Vector3.Distance(this.self_.motherBrain.myPet[this.loopNumber].myTransform.position, this.self_.myTransform.position) < Vector3.Distance(this.self_.myTransform.position, this.self_.myTargetTransform.position)))
                            {
                                this.self_.myTargetTransform = this.self_.motherBrain.myPet[this.loopNumber].myTransform;
                                this.self_.myTarget = this.self_.motherBrain.myPet[this.loopNumber];
                            }
                            this.loopNumber++;
                        }
                    }
                    this.self_.lookAt = lookAtType.myTarget;
                    if (this.self_.hostile)
                    {
                        this.self_.walking = false;
                        this.self_.myState = TargetState.aggro;
                    }
                    // A hidden target goes into ambush and is brought into play with the spawn
                    // effect, flash, layer, navigation agent and sound.
                    if (this.self_.hidden)
                    {
                        if (this.self_.gameObject.name == "ARENAMASTER")
                        {
                            MonoBehaviour.print("fail");
                        }
                        this.self_.myState = TargetState.ambush;
                        if (this.self_.spawnEffect != null)
                        {
                            // A parented effect follows this target's transform and rotation.
                            // Otherwise the effect is detached from its parent and played at this
                            // position with no rotation.
                            if (this.self_.parentedSpawnEffect)
                            {
                                this.self_.spawnEffect.activate(this.self_.myTransform.position, this.self_.myTransform.rotation, this.self_.myTransform, true, string.Empty);
                            }
                            else
                            {
                                this.self_.spawnEffect.myTransform.parent = null;
                                this.self_.spawnEffect.activate(this.self_.myTransform.position, Quaternion.identity, null, false, string.Empty);
                            }
                        }
                        if (this.self_.flashBlackOnSpawn)
                        {
                            this.self_.setMyColor(1.8f, new Color(-0.35f, -0.35f, -0.35f));
                        }
                        this.self_.gameObject.layer = 12;
                        if (this.self_.myAgent != null)
                        {
                            this.self_.myAgent.enabled = true;
                        }
                        this.self_.shadowFadeOut = false;
                        if (this.self_.spawnSounds != null)
                        {
                            // Random.Range with int arguments excludes the upper bound, so the
                            // index stays below mySounds.Length. The pitch is picked at random
                            // between pitchRange.x and pitchRange.y.
                            this.rndSound = UnityEngine.Random.Range(0, this.self_.spawnSounds.mySounds.Length);
                            this.self_.motherBrain.PlaySound(this.self_.spawnSounds.mySounds[this.rndSound].theAudio, this.self_.spawnSounds.mySounds[this.rndSound].theVolume, UnityEngine.Random.Range(this.self_.spawnSounds.mySounds[this.rndSound].pitchRange.x, this.self_.spawnSounds.mySounds[this.rndSound].pitchRange.y));
                        }
                        // Only the dummy branch clears hidden and turns the renderers back on
                        // here. A non-dummy in ambush still has hidden set when this step ends.
                        if (this.self_.dummy)
                        {
                            if (this.self_.flashAfterSpawning)
                            {
                                this.self_.setMyColor(1.8f, new Color(0.5f, 0.5f, 0.5f));
                            }
                            if ((bool)this.self_.myAnimation["spawn"])
                            {
                                this.self_.myAnimation.Play("spawn");
                            }
                            this.self_.hidden = false;
                            this.loopNumber = 0;
                            while (this.loopNumber < this.self_.myRenderer.Length)
                            {
                                // The renderer at index 4 is skipped and keeps its current enabled
                                // state.
                                if ((this.self_.myRenderer[this.loopNumber] != null) && this.loopNumber != 4)
                                {
                                    this.self_.myRenderer[this.loopNumber].enabled = true;
                                }
                                this.loopNumber++;
                            }
                        }
                    }
                }

                // Marks the enumerator finished, so later MoveNext calls return false through case
                // 1.
                this.YieldDefault(1);
                return false;
            }
        }
    }

    /// <summary>
    /// Returns a fresh enumerator each call, so each run starts at its first step.
    /// </summary>
    public virtual IEnumerator consumeCorpse()
    {
        return new ConsumeCorpseGenerator(this).GetEnumerator();
    }

    [Serializable]
    internal sealed class ConsumeCorpseGenerator : GenericGenerator<WaitForSeconds>
    {
        internal Target self_;

        public ConsumeCorpseGenerator(Target self_)
        {
            this.self_ = self_;
        }

        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new ConsumeCorpseEnumerator(this.self_);
        }

        [Serializable]
        internal sealed class ConsumeCorpseEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            internal int loopNumber;

            internal Target self_;

            public ConsumeCorpseEnumerator(Target self_)
            {
                this.self_ = self_;
            }

            /// <summary>
            /// The first step hides the body and waits one second. The step after the wait may
            /// disable the component. Any further call returns false.
            /// </summary>
            public override bool MoveNext()
            {
                switch (this._state)
                {
                case 1:
                    return false;
                case 2:
                    break;
                default:
                    // Sets corpseConsumed before anything else and turns off every non-null
                    // renderer.
                    this.self_.corpseConsumed = true;
                    this.loopNumber = 0;
                    while (this.loopNumber < this.self_.myRenderer.Length)
                    {
                        if (this.self_.myRenderer[this.loopNumber] != null)
                        {
                            this.self_.myRenderer[this.loopNumber].enabled = false;
                        }
                        this.loopNumber++;
                    }
                    // The death effect is deactivated only if it exists and is enabled, and the
                    // shadow fade is started only if it is not already running.
                    if ((this.self_.deathEffect != null) && this.self_.deathEffect.enabled)
                    {
                        this.self_.deathEffect.deactivate();
                    }
                    if (!this.self_.shadowFadeOut)
                    {
                        this.self_.shadowFadeOut = true;
                    }
                    return this.Yield(2, new WaitForSeconds(1f));
                }

                // Only a health strictly below zero disables the component. A target at exactly 0
                // health stays enabled.
                if (this.self_.health < 0 && this.self_ != null)
                {
                    this.self_.enabled = false;
                }
                this.YieldDefault(1);
                return false;
            }
        }
    }

}
