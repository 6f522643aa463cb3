/*
 * A reusable visual effect that is started with activate and runs until deactivate hides it.
 * activate positions and orients it, restarts its animation and particles, and resets renderer
 * alpha. Update advances its life and moves it, either following a transform at a fixed offset or
 * drifting by constantMotion. LateUpdate sets each renderer's alpha from an animated opacity
 * transform and turns nodes toward the camera. When linked to an aura on a Target, its life only
 * counts once that aura has run out. kill starts a fast fade instead of hiding it at once.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Sets the playback speed of one named animation clip, applied in Awake.
/// </summary>
[Serializable]
public class AnimationSpeed
{
	public string animationName;

	public float desiredSpeed;
}

/// <summary>
/// Pairs a renderer with a transform whose local x scale drives that renderer's alpha in
/// AnimateAlpha.
/// </summary>
[Serializable]
public class EffectGeo
{
	public Renderer rend;

	public Transform opacity;
}

[Serializable]
public class EffectScript : MonoBehaviour
{
	public bool autoPlay;

	public Transform cameraTransform;

	public float life;

	public float maxLife;

	public bool startTransparent;

	public bool faceCamera;

	public Transform[] faceCameraNodes;

	public bool randomZ;

	public Transform[] randomZNodes;

	public Animation myAnimation;

	public Transform myTransform;

	public EffectGeo[] myGeo;

	public ParticleSystem[] myParticleSystems;

	public AnimationSpeed[] animationSpeeds;

	/// <summary>
	/// -1 leaves the z scale alone; any other value becomes the local z scale on activate.
	/// </summary>
	public float chainLength;

	/// <summary>
	/// Index into myTarget.auras; -1 means the effect is not tied to an aura.
	/// </summary>
	public int auraLink;

	public Target myTarget;

	/// <summary>
	/// Multiplier on how fast life accumulates.
	/// </summary>
	public float speedMod;

	public Vector3 constantMotion;

	public float constantMotionKill;

	public bool worldConstantMotion;

	public bool flashMainGeo;

	public bool mimicParentColor;

	/// <summary>
	/// Frames left after activate during which AnimateAlpha sets alpha but does not toggle
	/// renderers on or off.
	/// </summary>
	private int activationFrame;

	private Transform myParent;

	private bool actualParent;

	private Vector3 parentOffset;

	public bool useParentScaleOffset;

	public float parentScaleOffset;

	public float preferredRotation;

	public bool killSequence;

	public EffectScript()
	{
		chainLength = -1f;
		auraLink = -1;
		speedMod = 1f;
		parentScaleOffset = 1f;
	}

	public virtual void Awake()
	{
		myAnimation = animation;
		myTransform = transform;
		if (myAnimation)
		{
			for (int i = 0; i < animationSpeeds.Length; i++)
			{
				myAnimation[animationSpeeds[i].animationName].speed = animationSpeeds[i].desiredSpeed;
			}
			// With no lifetime set, the effect lasts one play of the "Take 001" clip.
			if (maxLife == 0 && (bool)myAnimation["Take 001"])
			{
				maxLife = myAnimation["Take 001"].length;
			}
		}
		if (autoPlay)
		{
			activate(myTransform.position, myTransform.rotation, null, false, string.Empty);
		}
	}

	public virtual void Update()
	{
		// A follow parent is tracked by offset only, so rotation and scale are not inherited; a
		// true parent is handled by the transform hierarchy instead.
		if (myParent && !actualParent && myTransform.position != myParent.position + parentOffset)
		{
			myTransform.position = myParent.position + parentOffset;
		}
		// Life advances only when there is no aura link, or when the linked aura has neither
		// duration nor stacks left.
		if ((myTarget && auraLink != -1 && myTarget.auras[auraLink].auraDuration <= 0 && myTarget.auras[auraLink].auraStacks <= 0) || myTarget == null || auraLink == -1)
		{
			// On the first frame the aura is gone, the particles stop and the target is dropped,
			// so later frames fall into the no-target case.
			if (myTarget && auraLink != -1)
			{
				for (int i = 0; i < myParticleSystems.Length; i++)
				{
					myParticleSystems[i].Stop();
				}
				myTarget = null;
			}
			life += Time.deltaTime * speedMod;
			// A maxLife of -1 means the effect never expires on its own.
			if (life > maxLife && maxLife != -1)
			{
				deactivate();
			}
		}
		// constantMotionKill is a countdown in seconds; when it runs out the drift is zeroed for
		// good.
		if (constantMotionKill > 0)
		{
			constantMotionKill -= Time.deltaTime;
			if (constantMotionKill <= 0)
			{
				constantMotion = new Vector3(0f, 0f, 0f);
			}
		}
		if (worldConstantMotion)
		{
			myTransform.position += constantMotion * Time.deltaTime;
		}
		else
		{
			// Without worldConstantMotion, each component moves along the effect's own right, up
			// and forward axes.
			if (constantMotion.x != 0)
			{
				myTransform.position += myTransform.right * constantMotion.x * Time.deltaTime;
			}
			if (constantMotion.y != 0)
			{
				myTransform.position += myTransform.up * constantMotion.y * Time.deltaTime;
			}
			if (constantMotion.z != 0)
			{
				myTransform.position += myTransform.forward * constantMotion.z * Time.deltaTime;
			}
		}
		// The main renderer starts white on activate and darkens by 2 per second until it reaches
		// 0.25. From 1.0 that takes (1 - 0.25) / 2 = 0.375 seconds. Only the red channel is
		// checked.
		if (flashMainGeo && myGeo[0] != null)
		{
			if (myGeo[0].rend.material.color.r > 0.25f)
			{
				Color flashColor = myGeo[0].rend.material.color;
				flashColor.r -= Time.deltaTime * 2f;
				flashColor.g -= Time.deltaTime * 2f;
				flashColor.b -= Time.deltaTime * 2f;
				myGeo[0].rend.material.color = flashColor;
				if (myGeo[0].rend.material.color.r <= 0.25f)
				{
					Color floorColor = myGeo[0].rend.material.color;
					floorColor.r = 0.25f;
					floorColor.g = 0.25f;
					floorColor.b = 0.25f;
					myGeo[0].rend.material.color = floorColor;
				}
			}
		}
	}

	public virtual void LateUpdate()
	{
		AnimateAlpha();
		if (faceCameraNodes.Length > 0)
		{
			for (int i = 0; i < faceCameraNodes.Length; i++)
			{
				// The camera is looked up by name the first time it is needed and then kept.
				if (cameraTransform == null)
				{
					cameraTransform = GameObject.Find("Main Camera").transform;
				}
				faceCameraNodes[i].LookAt(cameraTransform);
			}
		}
	}

	public virtual void AnimateAlpha()
	{
		for (int i = 0; i < myGeo.Length; i++)
		{
			// During a kill, alpha drops 25 per second, so a fully opaque renderer is gone in
			// about 0.04 seconds. It is then disabled with alpha held at 0.
			if (killSequence)
			{
				Color fadeColor = myGeo[i].rend.material.color;
				fadeColor.a -= Time.deltaTime * 25f;
				myGeo[i].rend.material.color = fadeColor;
				if (myGeo[i].rend.material.color.a <= 0 && myGeo[i].rend.enabled)
				{
					myGeo[i].rend.enabled = false;
					Color hiddenColor = myGeo[i].rend.material.color;
					hiddenColor.a = 0f;
					myGeo[i].rend.material.color = hiddenColor;
				}
			}
			else
			{
				// Renderers without an opacity transform keep whatever alpha activate gave them.
				if (!myGeo[i].opacity)
				{
					continue;
				}
				Color opacityColor = myGeo[i].rend.material.color;
				opacityColor.a = myGeo[i].opacity.localScale.x;
				myGeo[i].rend.material.color = opacityColor;
				// The countdown drops once for each geo with an opacity node on each LateUpdate,
				// so with two such geos it lasts five frames.
				if (activationFrame <= 0)
				{
					// After the countdown, a renderer is visible exactly when its alpha is
					// non-zero.
					if (myGeo[i].rend.material.color.a == 0 && myGeo[i].rend.enabled)
					{
						myGeo[i].rend.enabled = false;
					}
					else if (myGeo[i].rend.material.color.a != 0 && !myGeo[i].rend.enabled)
					{
						myGeo[i].rend.enabled = true;
					}
				}
				else
				{
					activationFrame--;
				}
			}
		}
	}

	/// <summary>
	/// With identity orientation, the current rotation is kept unless preferredRotation is set.
	/// </summary>
	public virtual void activate(Vector3 where) { activate(where, Quaternion.identity); }

	/// <summary>
	/// Resets the effect for reuse and turns the component back on. An empty whichAnimation plays
	/// the default clip.
	/// </summary>
	public virtual void activate(Vector3 where, Quaternion orientation, Transform newParent = null, bool trueParent = false, string whichAnimation = "")
	{
		killSequence = false;
		activationFrame = 10;
		enabled = true;
		life = 0;
		if (myAnimation)
		{
			myAnimation.Stop();
			if (whichAnimation == string.Empty)
			{
				myAnimation.Play();
			}
			else
			{
				myAnimation.Play(whichAnimation);
			}
		}
		myTransform.position = where;
		actualParent = false;
		// Follow mode records the current offset from newParent and keeps it in Update. With
		// trueParent, the transform is reparented and can be rescaled by parentScaleOffset.
		if (newParent && !trueParent)
		{
			myParent = newParent;
			parentOffset = myTransform.position - myParent.position;
		}
		else if (newParent && trueParent == true)
		{
			actualParent = true;
			myTransform.parent = newParent;
			if (useParentScaleOffset)
			{
				myTransform.localScale = new Vector3(1f, 1f, 1f) * parentScaleOffset;
			}
		}
		else
		{
			myParent = null;
		}
		// A non-zero preferredRotation sets a fixed yaw and overrides orientation.
		if (preferredRotation != 0)
		{
			myTransform.rotation = Quaternion.identity;
			myTransform.Rotate(0f, preferredRotation, 0f);
		}
		else if (orientation != Quaternion.identity)
		{
			myTransform.rotation = orientation;
		}
		if (startTransparent)
		{
			for (int i = 0; i < myGeo.Length; i++)
			{
				Color color = myGeo[i].rend.material.color;
				color.a = 0f;
				myGeo[i].rend.material.color = color;
				myGeo[i].rend.enabled = true;
			}
		}
		else
		{
			for (int i = 0; i < myGeo.Length; i++)
			{
				Color color = myGeo[i].rend.material.color;
				color.a = 1f;
				myGeo[i].rend.material.color = color;
				myGeo[i].rend.enabled = true;
			}
		}
		if (flashMainGeo && myGeo[0] != null)
		{
			Color flashColor = myGeo[0].rend.material.color;
			flashColor.r = 1f;
			flashColor.g = 1f;
			flashColor.b = 1f;
			myGeo[0].rend.material.color = flashColor;
		}
		if (faceCamera)
		{
			if (cameraTransform == null)
			{
				cameraTransform = GameObject.Find("Main Camera").transform;
			}
			myTransform.LookAt(cameraTransform);
		}
		if (randomZ)
		{
			Vector3 localEulerAngles = myTransform.localEulerAngles;
			localEulerAngles.z = UnityEngine.Random.Range(0f, 360f);
			myTransform.localEulerAngles = localEulerAngles;
		}
		for (int j = 0; j < randomZNodes.Length; j++)
		{
			if (randomZNodes[j])
			{
				Vector3 nodeEulerAngles = randomZNodes[j].localEulerAngles;
				nodeEulerAngles.z = UnityEngine.Random.Range(0f, 360f);
				randomZNodes[j].localEulerAngles = nodeEulerAngles;
			}
		}
		// Stop, Clear and Play restart each particle system from empty, so particles from an
		// earlier use do not carry over.
		for (int k = 0; k < myParticleSystems.Length; k++)
		{
			if (myParticleSystems[k])
			{
				myParticleSystems[k].Stop();
				myParticleSystems[k].Clear();
				myParticleSystems[k].Play();
			}
		}
		if (chainLength != -1)
		{
			Vector3 localScale = myTransform.localScale;
			localScale.z = chainLength;
			myTransform.localScale = localScale;
		}
	}

	/// <summary>
	/// Disabling the component stops Update and LateUpdate until the next activate.
	/// </summary>
	public virtual void deactivate()
	{
		for (int i = 0; i < myGeo.Length; i++)
		{
			if (myGeo[i].rend)
			{
				myGeo[i].rend.enabled = false;
			}
		}
		for (int j = 0; j < myParticleSystems.Length; j++)
		{
			if (myParticleSystems[j])
			{
				myParticleSystems[j].Stop();
			}
		}
		enabled = false;
	}

	/// <summary>
	/// Starts the fade in AnimateAlpha. The component stays enabled, so life still runs and
	/// deactivate follows once maxLife passes.
	/// </summary>
	public virtual void kill()
	{
		killSequence = true;
		for (int i = 0; i < myParticleSystems.Length; i++)
		{
			myParticleSystems[i].Stop();
		}
	}

	/// <summary>
	/// Changes the follow target but keeps the offset recorded at activation.
	/// </summary>
	public virtual void newParent(Transform theNewParent)
	{
		myParent = theNewParent;
	}

	public virtual void Main()
	{
	}
}
