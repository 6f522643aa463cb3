// Another version's code, moved here unchanged: it uses members that exist nowhere in this game,
// so the build leaves this file out (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

public partial class Target : MonoBehaviour
{
    [Serializable]
    internal sealed partial class BehaviourGenerator : GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// The Target this generator was created for, passed on unchanged to each enumerator.
        /// </summary>
        internal Target self_;

        public BehaviourGenerator(Target self_)
        {
            this.self_ = self_;
        }

        /// <summary>
        /// Each call builds a new enumerator with its own fields, so two enumerations run
        /// independently from their start.
        /// </summary>
        public override IEnumerator<WaitForSeconds> GetEnumerator()
        {
            return new BehaviourEnumerator(this.self_);
        }

        [Serializable]
        internal sealed partial class BehaviourEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
        {
            /// <summary>
            /// These fields, not local variables, carry values from one MoveNext call to the next
            /// while the enumerator waits on each WaitForSeconds it yields.
            /// </summary>
            internal int rndSound;

            internal int loopNumber;

            internal EnemyEventType eventType;

            internal Transform eventTarget;

            internal bool grouped;

            internal Vector3 adjustment;

            internal int loop;

            internal int rndVariation;

            internal float rndFloat;

            internal int index;

            internal float diceRoll;

            internal float tempFloat;

            internal Vector3 keepY;

            /// <summary>
            /// This starts as the all-zero struct, not the identity rotation, until code sets it.
            /// </summary>
            internal Quaternion randomRotation;

            internal float rndTheta;

            internal float rndDepth;

            internal Vector2 randomCircle;

            internal int index2;

            internal float preScaleX;

            internal float rndSize;

            internal float hpMod;

            internal float currentPercent;

            internal bool foundTarget;

            internal Vector3 lookPosition;

            internal Target otherTarget;

            internal int index3;

            internal float timer;

            internal float waitTime;

            internal float alertTimer;

            internal int tempInt;

            internal int secondIndex;

            internal int thirdIndex;

            internal float distance;

            internal int fourthIndex;

            internal float tempValue;

            internal Vector3 lookDirection;

            internal bool lag;

            internal float alertDelay;

            internal Target self_;

            /// <summary>
            /// Only self_ is set. Every other field starts at its default: 0, false, null or zero
            /// vectors.
            /// </summary>
            public BehaviourEnumerator(Target self_)
            {
                this.self_ = self_;
            }
        }
    }
}
