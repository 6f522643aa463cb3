/*
 * Runs a scripted list of events when the object named Player enters this trigger. Entry can be
 * gated on one quest's status and, unless canRefire is set, fires only once. executeTriggerEvents
 * walks eventList in order, waiting each event's delay before acting on its type: aggro or
 * hostility on Target objects, gates, quest status, XP, messages, music, dialog, autopilot and
 * camera focus. All game effects go through the MotherBrain_Ground component found by name in
 * Start, whose database holds the quests and music.
 */
using System;
using System.Collections;
using UnityScript.Lang;
using UnityEngine;
[Serializable]
public class TriggerVolume : MonoBehaviour
{
    /// <summary>
    /// Looked up by the name **MOTHERBRAIN in Start, so that object must exist before this volume
    /// starts.
    /// </summary>
    private MotherBrain_Ground motherBrain;
    public Renderer myCube;
    public bool canRefire;
    /// <summary>
    /// -1 means no quest gate. Any higher value is used as an index into the database's quest
    /// array.
    /// </summary>
    public int questLink = -1;
    public QuestStatus questStatus;
    public TriggerEvent[] eventList;
    /// <summary>
    /// Set on the first firing; after that, entries are ignored unless canRefire is true.
    /// </summary>
    private bool triggerActivated;
    /// <summary>
    /// Scratch reference that several event branches reuse for the Target they act on.
    /// </summary>
    private Target tempTarget;
    public TriggerVolume() {
    }
    public virtual void Start()
    {
        // Hides the volume's cube renderer, so the trigger shape is not drawn during play.
        myCube.enabled = false;
        motherBrain = (MotherBrain_Ground)((GameObject.Find("**MOTHERBRAIN")).GetComponent(typeof(MotherBrain_Ground)));
    }
    public virtual void OnTriggerEnter(Collider other)
    {
        // The else pairs with the questLink test. With questLink -1, any Player entry fires. With
        // questLink 5, it fires only while quest 5 has questStatus, and a mismatch leaves
        // triggerActivated false so a later entry can still fire.
        if ((((other.transform).gameObject.name) == "Player")) if (!triggerActivated || canRefire) if (questLink > -1) {
            if ((motherBrain.DB.quests.quests[questLink].status == questStatus)) {
                triggerActivated = true;
                // Each firing starts a new run of the coroutine by name.
                StartCoroutine("executeTriggerEvents");
            }
        } else {
            triggerActivated = true;
            StartCoroutine("executeTriggerEvents");
        }
    }
    public virtual IEnumerator executeTriggerEvents()
    {
        float eventDelay;
        int i = 0;
        for (; i < eventList.Length; ++i) {
            eventDelay = (((eventList[i] as TriggerEvent))).eventDelay;
            // Delays add up in sequence: events with delays 1, 0.5 and 2 act at 1, 1.5 and 3.5
            // seconds after entry. A type that matches no branch still spends its delay.
            yield return new WaitForSeconds(eventDelay);
            if ((((eventList[i] as TriggerEvent))).eventType == EventTypes.aggro) {
                int j = 0;
                // StartCoroutine sits in the loop step, so it runs after the body has fetched that
                // object's Target; each object's aggro gets its own random value from 0.1 to 0.6.
                for (; j < ((eventList[i] as TriggerEvent)).eventObjects.Length; StartCoroutine(tempTarget.aggro(UnityEngine.Random.Range(0.1F, 0.6F))), ++j) {
                    tempTarget = (Target)((((((eventList[i] as TriggerEvent)).eventObjects[j] as GameObject))).GetComponent(typeof(Target)));
                }
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.moveObjectToPlayer)) {
                // Only the first listed object moves, and an empty list does nothing.
                if ((((eventList[i] as TriggerEvent)).eventObjects.Length > 0)) (((((eventList[i] as TriggerEvent)).eventObjects[0] as GameObject)).transform).position = motherBrain.playerTransform.position;
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.closeGate)) {
                Gate currentGate;
                int j = 0;
                for (; j < ((eventList[i] as TriggerEvent)).eventObjects.Length; ++j) {
                    // Unset or destroyed entries test false and are skipped.
                    if (((eventList[i] as TriggerEvent)).eventObjects[j]) {
                        currentGate = (Gate)((((((eventList[i] as TriggerEvent)).eventObjects[j] as GameObject))).GetComponent(typeof(Gate)));
                        currentGate.close();
                    }
                }
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.openGate)) {
                Gate currentGate;
                int j = 0;
                for (; j < ((eventList[i] as TriggerEvent)).eventObjects.Length; ++j) {
                    if (((eventList[i] as TriggerEvent)).eventObjects[j]) {
                        currentGate = (Gate)((((((eventList[i] as TriggerEvent)).eventObjects[j] as GameObject))).GetComponent(typeof(Gate)));
                        currentGate.open();
                    }
                }
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.goHostile)) {
                int j = 0;
                for (; j < ((eventList[i] as TriggerEvent)).eventObjects.Length; ++j) {
                    if (((eventList[i] as TriggerEvent)).eventObjects[j]) {
                        tempTarget = (Target)((((((eventList[i] as TriggerEvent)).eventObjects[j] as GameObject))).GetComponent(typeof(Target)));
                        tempTarget.hostile = true;
                    }
                }
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.goFriendly)) {
                int j = 0;
                for (; j < ((eventList[i] as TriggerEvent)).eventObjects.Length; ++j) {
                    if (((eventList[i] as TriggerEvent)).eventObjects[j]) {
                        tempTarget = (Target)((((((eventList[i] as TriggerEvent)).eventObjects[j] as GameObject))).GetComponent(typeof(Target)));
                        tempTarget.hostile = false;
                    }
                }
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.questUnavailable)) {
                System.Int32 questNum;
                int j = 0;
                // Each argument is parsed as a quest index, and the status is set in the loop step
                // after parsing: arguments 3 and 7 make quests 3 and 7 unavailable. The two
                // branches below work the same way.
                for (; j < ((eventList[i] as TriggerEvent)).eventArguments.Length; motherBrain.DB.quests.quests[questNum].status = QuestStatus.unavailable, ++j) {
                    questNum = UnityBuiltins.parseInt((((eventList[i] as TriggerEvent)).eventArguments[j] as string));
                }
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.questAvailable)) {
                System.Int32 questNum;
                int j = 0;
                for (; j < ((eventList[i] as TriggerEvent)).eventArguments.Length; motherBrain.DB.quests.quests[questNum].status = QuestStatus.available, ++j) {
                    questNum = UnityBuiltins.parseInt((((eventList[i] as TriggerEvent)).eventArguments[j] as string));
                }
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.questActive)) {
                System.Int32 questNum;
                int j = 0;
                for (; j < ((eventList[i] as TriggerEvent)).eventArguments.Length; motherBrain.DB.quests.quests[questNum].status = QuestStatus.active, ++j) {
                    questNum = UnityBuiltins.parseInt((((eventList[i] as TriggerEvent)).eventArguments[j] as string));
                }
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.cinematicWalk)) {
                // Both object 0 and object 1 must be set; object 0's Target is given object 1's
                // transform as its cinematic walking target.
                if (((((eventList[i] as TriggerEvent)).eventObjects[0]) && (((eventList[i] as TriggerEvent)).eventObjects[1]))) {
                    tempTarget = (Target)((((((eventList[i] as TriggerEvent)).eventObjects[0] as GameObject))).GetComponent(typeof(Target)));
                    tempTarget.cinematicWalkingTarget = (((((eventList[i] as TriggerEvent)).eventObjects[1] as GameObject)).transform);
                }
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.questComplete)) {
                int j = 0;
                // The parse and the status assignment both sit in the loop step, so the loop needs
                // no body.
                for (; j < ((eventList[i] as TriggerEvent)).eventArguments.Length; motherBrain.DB.quests.quests[UnityBuiltins.parseInt((((eventList[i] as TriggerEvent)).eventArguments[j] as string))].status = QuestStatus.complete, ++j) {
                    
                }
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.grantXP)) {
                System.Int32 xpAmount;
                int j = 0;
                // Each argument is a separate gainXP call: arguments 50 and 25 give 75 XP in two
                // grants.
                for (; j < ((eventList[i] as TriggerEvent)).eventArguments.Length; motherBrain.gainXP(xpAmount), ++j) xpAmount = UnityBuiltins.parseInt((((eventList[i] as TriggerEvent)).eventArguments[j] as string));
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.textMessage)) {
                int j = 0;
                for (; j < ((eventList[i] as TriggerEvent)).eventArguments.Length; ++j) {
                    // Each argument is shown as its own message.
                    motherBrain.displayMessage(0, DisplayType.String, false, (((eventList[i] as TriggerEvent)).eventArguments[j] as string));
                }
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.startBossMusic)) {
                // The boss track is set as active before startMusic is called.
                motherBrain.DB.musicManager.activeTrack = MusicName.boss;
                motherBrain.startMusic();
            } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.happySound)) {
                motherBrain.PlaySound(motherBrain.globalAudioClips[24], 1, 1);
            } else {
                if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.forceDialog)) {
                    // This branch acts only when the list is non-empty and object 0 is set.
                    if (((((eventList[i] as TriggerEvent)).eventObjects.Length > 0) && (((eventList[i] as TriggerEvent)).eventObjects[0]))) {
                        tempTarget = (Target)((((((eventList[i] as TriggerEvent)).eventObjects[0] as GameObject))).GetComponent(typeof(Target)));
                        motherBrain.forceDialog(tempTarget);
                    }
                } else {
                    if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.autoPilot)) {
                        // Turning autopilot on switches the player agent off and on, clears
                        // sustained movement, hides both simple reticles and starts the reticle
                        // fades.
                        motherBrain.playerAgent.enabled = false;
                        motherBrain.playerAgent.enabled = true;
                        motherBrain.autoPilot = true;
                        motherBrain.arrowReticleFade = true;
                        motherBrain.DB.sustainedMovement = false;
                        motherBrain.simpleReticleRend.enabled = false;
                        motherBrain.simpleReticleRend2.enabled = false;
                        motherBrain.reticleFade = true;
                    } else {
                        if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.autoPilotOff)) {
                            // Only the flag is cleared; the reticles and sustained movement
                            // changed by autoPilot are not restored here.
                            motherBrain.autoPilot = false;
                        } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.focusCamera)) {
                            // The camera focus takes object 0's transform only when that object is
                            // set; clearCameraFocus sets it back to null.
                            if (((eventList[i] as TriggerEvent)).eventObjects[0]) motherBrain.cinematicCamera = (((((eventList[i] as TriggerEvent)).eventObjects[0] as GameObject)).transform);
                        } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.clearCameraFocus)) {
                            motherBrain.cinematicCamera = null;
                        } else if ((((eventList[i] as TriggerEvent)).eventType == EventTypes.fadeMusic)) {
                            // Only raises the flag; the music fade itself is carried out by
                            // motherBrain.
                            motherBrain.musicFade = true;
                        }
                    }
                }
            }
        }
    }
    public virtual void Main()
    {
    }
}
