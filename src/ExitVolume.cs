/*
 * A trigger volume that moves the player to a connected exit or to another level. When the player
 * enters while moving or idle and no transition or teleport is underway, it checks the locks. If
 * both sides are open it plays both doors and puts the shared MotherBrain_Ground state into an
 * autopilot transition. It records the target exit and level, unlocks the far side, and walks the
 * player's nav agent out through the volume. A locked exit shows a message instead.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class ExitVolume : MonoBehaviour
{
	public bool noArrow;

	/// <summary>
	/// Found in Start on the object named "**MOTHERBRAIN", so transition only works once Start has
	/// run.
	/// </summary>
	private MotherBrain_Ground motherBrain;

	public Transform myTransform;

	public float exitPoint;

	public float entrancePoint;

	public float lockedWallDistance;

	public ExitVolume connectedExit;

	public Animation myDoor;

	public AudioClip doorSound;

	public bool locked;

	/// <summary>
	/// -1 means no key; the value is passed to displayMessage when a key is announced.
	/// </summary>
	public int myKey;

	public NavMeshObstacle lockedWall;

	public string loadLevel;

	public bool keyAnnounce;

	public ExitVolume()
	{
		exitPoint = 2.5f;
		entrancePoint = 2.5f;
		lockedWallDistance = 2.5f;
		myKey = -1;
	}

	public virtual void Start()
	{
		motherBrain = (MotherBrain_Ground)GameObject.Find("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Ground));
		if (noArrow)
		{
			UnityEngine.Object.Destroy(myTransform.Find("exitArrow").gameObject);
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		transition(other);
	}

	public virtual void transition(Collider other)
	{
		if (!motherBrain.exitVolumesDisabled && other.transform.name == "Player" && motherBrain && !motherBrain.transitioning && !motherBrain.teleporting && (motherBrain.playerState == CharacterState.moving || motherBrain.playerState == CharacterState.idle))
		{
			// Passing needs this exit unlocked and the connected exit, if there is one, unlocked
			// too. If only the connected exit is locked, nothing happens and no message is shown.
			if ((!locked && connectedExit && !connectedExit.locked) || (!locked && !connectedExit))
			{
				if (myDoor)
				{
					myDoor.Stop();
					myDoor.Play();
				}
				motherBrain.slideVector = new Vector3(0f, 0f, 0f);
				motherBrain.playerAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
				motherBrain.lookAt = lookAtType.ahead;
				motherBrain.playerTarget = null;
				motherBrain.stealth = false;
				motherBrain.stealthVisual = false;
				motherBrain.movementLocked = false;
				motherBrain.blackCharacter = true;
				motherBrain.simpleReticleRend.enabled = false;
				motherBrain.simpleReticleRend2.enabled = false;
				motherBrain.reticleFade = true;
				motherBrain.arrowReticleFade = true;
				motherBrain.autoPilot = true;
				motherBrain.transitioning = true;
				motherBrain.exitToJumpTo = connectedExit;
				motherBrain.levelToLoad = loadLevel;
				if (connectedExit && connectedExit.myDoor)
				{
					connectedExit.myDoor.Stop();
					connectedExit.myDoor.Play();
				}
				// Going through unlocks the far side and turns off its blocking wall, so the
				// return trip is open.
				if (connectedExit)
				{
					connectedExit.locked = false;
					if (connectedExit.lockedWall)
					{
						connectedExit.lockedWall.enabled = false;
					}
				}
				motherBrain.playerAgent.enabled = true;
				motherBrain.playerAgent.updatePosition = true;
				motherBrain.playerAgent.updateRotation = true;
				// The player walks exitPoint units past the volume along its forward axis; with
				// the default 2.5, that is 2.5 units ahead.
				motherBrain.playerAgent.SetDestination(myTransform.position + myTransform.forward * exitPoint);
				if (keyAnnounce)
				{
					motherBrain.displayMessage(myKey, DisplayType.Key, false, "Used");
					// Cleared on both ends, so the key-used message appears only once for the
					// pair.
					keyAnnounce = false;
					if (connectedExit)
					{
						connectedExit.keyAnnounce = false;
					}
				}
				if (doorSound)
				{
					motherBrain.PlaySound(doorSound, 1f, 1f);
				}
				// The screen and music fade only when a level load follows, or when a random
				// dungeon has as many rooms to clear as rooms seen.
				if (!string.IsNullOrEmpty(loadLevel) || (motherBrain.randomDungeon != null && motherBrain.randomDungeon.roomsToClear == motherBrain.randomDungeon.totalRoomsSeen))
				{
					motherBrain.fade = true;
					motherBrain.musicFade = true;
				}
			}
			else if (locked)
			{
				motherBrain.displayMessage(0, DisplayType.String, false, "This door is locked.");
			}
		}
	}

	public virtual void Main()
	{
	}
}
