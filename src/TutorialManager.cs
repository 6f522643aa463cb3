/*
 * Runs a scripted combat tutorial as a per-frame state machine keyed on the float tutorialState.
 * Start finds the shared controller and database by object name, then either skips the tutorial
 * when the first quest's status is not available or caches the action-bar button transforms that
 * the guide arrows attach to. Update moves the state forward on conditions: a dialog closing, the
 * player reaching a marker, targeting or attacking a dummy, a dummy dying, or health being full.
 * Half steps such as 1.5 and 11.5 mark sub-steps. Later blocks in Update steer the forced camera
 * point and toggle arrows for particular states, and the last step opens the exits.
 */
using UnityEngine;

[System.Serializable]
public class TutorialManager : MonoBehaviour {
	public MotherBrain_Ground motherBrain;
	public Database DB;
	
	/// <summary>
	/// Float so that half steps fit between whole ones. It changes only by 0.5 or 1, both exactly
	/// representable, so the == tests stay exact. The value -1 matches no branch.
	/// </summary>
	public float tutorialState;
	public Transform slot1;
	public Transform slot2;
	public Transform slot3;
	public Transform slotFinal;
	
	/// <summary>
	/// Shared by several states. State 0 counts it up, while later states set it first and then
	/// count it down, so each state that reads it must load it itself.
	/// </summary>
	private float timer;
	
	public Target tutorialGuy;
	
	public EffectScript arrow;
	public EffectScript arrow2;
	
	public EffectScript skillArrow;
	public EffectScript skillArrow2;
	public EffectScript skillArrow3;
	
	public EffectScript explosionEffect;
	public SoundMachine explosionSound;
	
	public Target dummy1;
	public Target dummy2;
	
	public Collider exitVolume1;
	public Collider exitVolume2;
	
	public NavMeshObstacle blocker;

	void Start () {
		motherBrain = GameObject.Find("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Ground)) as MotherBrain_Ground;
		explosionEffect.deactivate();
		DB = GameObject.Find("**DATABASE").GetComponent(typeof(Database)) as Database;
		// When the first quest is no longer available, the tutorial is skipped. The state -1
		// matches no branch in Update, and the guide layer, exits and blocker are set as they are
		// at the end of state 15.
		if (DB.quests.quests[0].status != QuestStatus.available) {
			tutorialState = -1;
			tutorialGuy.gameObject.layer = 12;
			exitVolume1.enabled = true;
			exitVolume2.enabled = true;
			blocker.enabled = false;
		} else {
			GameObject tutorialObject;
			
			// The slot transforms are looked up only on this path, so the skip path keeps whatever
			// values the fields already held.
			tutorialObject = GameObject.Find("HUD/actionBar/button1");
			slot1 = tutorialObject.transform;
			tutorialObject = GameObject.Find("HUD/actionBar/button2");
			slot2 = tutorialObject.transform;
			tutorialObject = GameObject.Find("HUD/actionBar/button3");
			slot3 = tutorialObject.transform;
			tutorialObject = GameObject.Find("HUD/actionBar/button9");
			slotFinal = tutorialObject.transform;
		}
	}
	
	void Update () {
		// If the guide's dialog reaches exchange 13 from any earlier state, the tutorial jumps
		// straight to the final unlock step.
		if ((tutorialState < 15)&&(tutorialGuy.currentExchange == 13)) {
			tutorialState = 15;
		}
		if (tutorialState == 0) {
			motherBrain.showActionBar = false;	
			timer += Time.deltaTime;
			// After 1.2 seconds, this opens the guide's dialog and points at slot1. The block near
			// the end of Update moves state 1 to 1.5.
			if (timer >= 1.2f) {
				timer = 0;
				tutorialState = 1;
				motherBrain.forceDialog(tutorialGuy);
				skillArrow.activate(slot1.position, Quaternion.identity, slot1, false, "");
			}
		} else if (tutorialState == 1.5f) {
			if (motherBrain.playerState != CharacterState.talking) {
				motherBrain.playerTarget = null;
				motherBrain.showActionBar = false;
				arrow.activate(new Vector3(27.9216f, 0, 19.86874f), Quaternion.identity, null, false, "");				
				// Adding 0.5 to 1.5 gives 2, the first of three waypoints the arrow walks the
				// player through.
				tutorialState += 0.5f;
				motherBrain.forceCameraCenterOnPoint = true;
			}
		} else if (tutorialState == 2) {
			// Within 4 units of the arrow, the arrow jumps to the next fixed waypoint. States 2, 3
			// and 4 form one route.
			if (Vector3.Distance(motherBrain.playerTransform.position, arrow.myTransform.position) <= 4) {
				arrow.activate(new Vector3(13.53594f, 0, 4.574127f), Quaternion.identity, null, false, "");
				tutorialState += 1;
				motherBrain.PlaySound(motherBrain.globalAudioClips[12], 0.4f, 1);
			}
		} else if (tutorialState == 3) {
			if (Vector3.Distance(motherBrain.playerTransform.position, arrow.myTransform.position) <= 4) {
				arrow.activate(new Vector3(9.706447f, 0, 19.81409f), Quaternion.identity, null, false, "");
				tutorialState += 1;
				motherBrain.PlaySound(motherBrain.globalAudioClips[12], 0.4f, 1);
			}
		} else if (tutorialState == 4) {
			if (Vector3.Distance(motherBrain.playerTransform.position, arrow.myTransform.position) <= 4) {
				motherBrain.forceCameraCenterOnPoint = false;
				arrow.deactivate();
				tutorialState += 1;
				motherBrain.forceDialog(tutorialGuy);
			}
		} else if (tutorialState == 5) {
			if (motherBrain.playerState != CharacterState.talking) {
				motherBrain.playerTarget = null;
				motherBrain.showActionBar = false;
				tutorialState += 1;
				// The timer value of 0.35 is the time dummy1 must stay targeted in state 6 before
				// the dialog opens.
				StartCoroutine(dummy1.aggro(0));
				arrow2.activate(dummy1.myTransform.position, Quaternion.identity, null, false, "");
				motherBrain.forceCameraCenterOnPoint = true;
				timer = 0.35f;
			}
		} else if (tutorialState == 6) {
			// The countdown runs only while dummy1 is the target. Switching away pauses it but
			// does not reset it.
			if (motherBrain.playerTarget == dummy1) {
				timer -= Time.deltaTime;
				if (timer <= 0) {
					motherBrain.forceDialog(tutorialGuy);
					motherBrain.forceCameraCenterOnPoint = false;
					arrow2.deactivate();
					tutorialState += 1;
				}
			}
		} else if (tutorialState == 7) {
			if (motherBrain.playerState != CharacterState.talking) {
				motherBrain.playerTarget = dummy1;
				motherBrain.showActionBar = false;
				arrow.activate(new Vector3(25.17074f, 0, 19.74598f), Quaternion.identity, null, false, "");
				tutorialState += 1;
			}
		} else if (tutorialState == 8) {
			if (motherBrain.playerState == CharacterState.attacking) {
				arrow.deactivate();
				// This gives a 0.2 second pause, used in state 9 once dummy1 has no health left
				// and the player has stopped attacking.
				timer = 0.2f;
				tutorialState += 1;
			}
		} else if (tutorialState == 9) {
			if ((dummy1.health <= 0) && (motherBrain.playerState != CharacterState.attacking)) {
				timer -= Time.deltaTime;
				if (timer <= 0) {
					motherBrain.attackReticleRend.enabled = false;
					motherBrain.forceCameraCenterOnPoint = false;
					motherBrain.forceDialog(tutorialGuy);
					tutorialState += 1;
				}
			}
		} else if (tutorialState == 10) {
			if (motherBrain.playerState != CharacterState.talking) {
				motherBrain.playerTarget = null;
				StartCoroutine(dummy2.aggro(0));
				motherBrain.forceCameraCenterOnPoint = true;
				timer = 0.5f;
				tutorialState += 1;
				arrow2.activate(dummy2.myTransform.position, Quaternion.identity, null, false, "");
			}
		} else if (tutorialState == 11) {
			// Entering the special state (the skill use this stage asks for) moves the state to
			// 11.5. Dummy2's death is awaited there, after the 0.5 second timer set in state 10.
			if (motherBrain.playerState == CharacterState.special) {
				tutorialState += 0.5f;
			}
		} else if (tutorialState == 11.5f) {
			// When the timer runs out, dummy2 is hidden and replaced by an explosion, the camera
			// shake is restarted, and the player takes 200 fire damage and is knocked back.
			if (dummy2.health <= 0) {
				timer -= Time.deltaTime;
				if (timer <= 0) {
					skillArrow.deactivate();
					motherBrain.forceCameraCenterOnPoint = false;	
					motherBrain.cameraShaker.Stop("shake1");
					motherBrain.cameraShaker.Play("shake1");
					dummy2.myRenderer[0].enabled = false;
					dummy2.myShadowRend.enabled = false;
					dummy2.shadowFadeOut = true;		
					explosionEffect.activate(dummy2.myTransform.position, Quaternion.identity, null, false, "");
					explosionSound.playSound(0);
					motherBrain.harmPlayer(200,DamageType.fire,null,false,false,false,false);
					// The vector runs from the player toward dummy2, is normalised, and is scaled
					// by -18. So the slide pushes the player directly away from the dummy at
					// length 18.
					motherBrain.slideVector = (dummy2.myTransform.position - motherBrain.playerTransform.position).normalized * -18;
					timer = 1.0f;
					// Adding 0.5 to 11.5 gives 12. The 1.0 timer set above makes state 12 wait one
					// second before the next dialog.
					tutorialState += 0.5f;
				}
			}
		} else if (tutorialState == 12) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				motherBrain.forceDialog(tutorialGuy);
				tutorialState += 1;
			}
		} else if (tutorialState == 13) {
			if (motherBrain.playerState != CharacterState.talking) {
				// This points at the final slot. State 14 then waits until DB.health reaches
				// maxHealth, plus one more second, before the dialog.
				skillArrow.activate(slotFinal.position, Quaternion.identity, slotFinal, false, "");
				timer = 1.0f;
				motherBrain.playerTarget = null;
				tutorialState += 1;
			}
		} else if (tutorialState == 14) {
			if (DB.health >= DB.maxHealth) {
				timer -= Time.deltaTime;
				if (timer <= 0) {
					skillArrow.deactivate();
					motherBrain.forceDialog(tutorialGuy);
					tutorialState += 1;
				}
			}	
		} else if (tutorialState == 15) {
			if (motherBrain.playerState != CharacterState.talking) {
				motherBrain.playerTarget = null;
				// The state goes to 16, which no branch or camera block handles, so Update does
				// nothing more after this.
				tutorialGuy.gameObject.layer = 12;
				exitVolume1.enabled = true;
				exitVolume2.enabled = true;
				blocker.enabled = false;
				tutorialState += 1;
			}
		}
				
		if ((tutorialState >= 2)&&(tutorialState <= 4)) {
			// This centres the camera between the player and the arrow on the XZ plane; for
			// example, a player at (0,0,0) and an arrow at (10,0,4) give (5,0,2). It runs after
			// the transitions, so a newly moved arrow is used in the same frame.
			motherBrain.forcedCameraPoint = new Vector3((motherBrain.playerTransform.position.x + arrow.myTransform.position.x)/2,0,(motherBrain.playerTransform.position.z + arrow.myTransform.position.z)/2);
		}
		if ((tutorialState == 6)||(tutorialState == 8)||(tutorialState == 9)) {
			motherBrain.forcedCameraPoint = new Vector3((motherBrain.playerTransform.position.x + dummy1.myTransform.position.x)/2,0,(motherBrain.playerTransform.position.z + dummy1.myTransform.position.z)/2);
		}
		if (tutorialState == 11) {
			motherBrain.forcedCameraPoint = new Vector3((motherBrain.playerTransform.position.x + dummy2.myTransform.position.x)/2,0,(motherBrain.playerTransform.position.z + dummy2.myTransform.position.z)/2);
		}
		
		if (tutorialState == 11) {
			// In state 11, arrow2 marks dummy2 until the player targets it, and it comes back if
			// the target changes.
			if ((!arrow2.enabled)&&(motherBrain.playerTarget != dummy2)) {
				arrow2.activate(dummy2.myTransform.position, Quaternion.identity, null, false, "");
			} else if ((arrow2.enabled)&&(motherBrain.playerTarget == dummy2)) {
				arrow2.deactivate();
			}
			if ((!arrow2.enabled)&&(!arrow.enabled)) {
				// Whether redBorders[0] has a local y of 0 is the switch here. At 0, the
				// fixed-point arrow is shown and the slot1 skill arrow is hidden; otherwise the
				// reverse holds.
				if (motherBrain.redBorders[0].localPosition.y == 0) {
					arrow.activate(new Vector3(8.028349f, 0, 18.73441f), Quaternion.identity, null, false, "");
				}
			} else if (arrow.enabled) {
				if (motherBrain.redBorders[0].localPosition.y != 0) {
					arrow.deactivate();
				}
			}
			
			if (!skillArrow.enabled) {
				if (motherBrain.redBorders[0].localPosition.y != 0) {
					skillArrow.activate(slot1.position, Quaternion.identity, slot1, false, "");
				}
			} else if (skillArrow.enabled) {
				if (motherBrain.redBorders[0].localPosition.y == 0) {
					skillArrow.deactivate();
				}
			}
		}
		
		// Once borderGlow[0] lights while the slot1 arrow is up, the state moves to 1.5. In that
		// same frame, the 1.5 block below can already run.
		if ((tutorialState == 1)&&(skillArrow.enabled == true)) {
			if (motherBrain.borderGlow[0].enabled) {
				skillArrow.deactivate();
				tutorialState += 0.5f;
			}
		}
		// While dialogFunctions[2] is not -1, every skill arrow is hidden when the action bar is
		// hidden.
		if ((tutorialState == 1.5f)&&(motherBrain.dialogFunctions[2] != -1)) {
			if (motherBrain.showActionBar == false) {
				skillArrow.deactivate();
				skillArrow2.deactivate();
				skillArrow3.deactivate();
			} else {
				// If no arrow is up, all three are shown, then the checks below trim them to the
				// arrow for litDialogChoice 0, 1 or 2. Any other value leaves all three showing.
				if ((!skillArrow.enabled)&&(!skillArrow2.enabled)&&(!skillArrow3.enabled)) {
					skillArrow.activate(slot1.position, Quaternion.identity, slot1, false, "");
					skillArrow2.activate(slot2.position, Quaternion.identity, slot2, false, "");
					skillArrow3.activate(slot3.position, Quaternion.identity, slot3, false, "");
				}
				
				if (motherBrain.litDialogChoice == 0) {
					if (!skillArrow.enabled) {
						skillArrow.activate(slot1.position, Quaternion.identity, slot1, false, "");
					}
					if (skillArrow2.enabled) {
						skillArrow2.deactivate();
					}
					if (skillArrow3.enabled) {
						skillArrow3.deactivate();
					}
				}
				if (motherBrain.litDialogChoice == 1) {
					if (!skillArrow2.enabled) {
						skillArrow2.activate(slot2.position, Quaternion.identity, slot2, false, "");
					}
					if (skillArrow.enabled) {
						skillArrow.deactivate();
					}
					if (skillArrow3.enabled) {
						skillArrow3.deactivate();
					}
				}
				if (motherBrain.litDialogChoice == 2) {
					if (!skillArrow3.enabled) {
						skillArrow3.activate(slot3.position, Quaternion.identity, slot3, false, "");
					}
					if (skillArrow.enabled) {
						skillArrow.deactivate();
					}
					if (skillArrow2.enabled) {
						skillArrow2.deactivate();
					}
				}
			}
		}
	}
}
