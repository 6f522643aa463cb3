/*
 * Animates one menu slot: a glow flash that fades by itself, a grey button tint that decays, and,
 * while the private selected flag is set through activate, a sideways slide in which the cog spins
 * away and the other buttons fade in one after another. Deactivate reverses this. All motion is
 * driven from Time.deltaTime in Update, so every rate is per second. A button counts as shown
 * through its renderer's enabled state plus its material alpha, and its collider is switched in
 * step with it. LateUpdate then caps the cloud alpha and can force the shade on.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveSlot : MonoBehaviour
{
	public Transform myTransform;
	public Renderer myGlow;
	/// <summary>
	/// Cleared at the end of every glow step in Update, so a caller must set it again each frame to
	/// keep the glow from fading.
	/// </summary>
	public bool glowLock;
	public Renderer myShade;
	public Renderer myPortrait;
	public TextMesh myName;
	public TextMesh myLevel;
	public TextMesh myTime;
	public TextMesh myGold;
	public TextMesh mySkills;
	public Renderer myCog;
	public Renderer myCopy;
	public Renderer myCloud;
	public Renderer myDelete;
	public Renderer myClose;
	public Renderer myPlus;
	/// <summary>
	/// Update animates only slots numbered 1 or higher, so -1 leaves the slot still; LateUpdate
	/// forces the shade on for -2.
	/// </summary>
	public int mySlot = -1;
	/// <summary>
	/// Indexed as 0 cog, 1 copy, 2 cloud, 3 delete, 4 close and 5 plus; index 5 is only touched
	/// when myPlus is assigned.
	/// </summary>
	public Collider[] myButtonColliders;
	public bool NGplus;
	private bool selected;
	/// <summary>
	/// Local x the slot eases toward while selected; deselecting eases it back to 0.
	/// </summary>
	public float slidePosition = 1.728f;
	public MeshRenderer myMesh;
	public void Awake ()
	{
		Color glowColor = myGlow.material.color;
		glowColor.a = 0f;
		myGlow.material.color = glowColor;
		// Once the destroy takes effect, myCloud compares equal to null under Unity's object
		// equality, so every later cloud branch is skipped; the delete and close buttons are
		// shifted sideways by a fixed amount to take its place.
		if (myCloud)
		{
			Destroy (myCloud.gameObject);
			Vector3 deletePosition = myDelete.transform.localPosition;
			deletePosition.x += 0.936042f;
			myDelete.transform.localPosition = deletePosition;
			Vector3 closePosition = myClose.transform.localPosition;
			closePosition.x += 0.936042f;
			myClose.transform.localPosition = closePosition;
		}
	}
	public void Update ()
	{
		// Glow fades at 6 alpha per second, so a full glow clears in about a sixth of a second; at
		// zero the renderer is switched off and alpha is clamped to exactly 0.
		if (myGlow.material.color.a > 0f && !glowLock)
		{
			if (!myGlow.enabled) myGlow.enabled = true;
			Color glowColor = myGlow.material.color;
			glowColor.a -= Time.deltaTime * 6f;
			myGlow.material.color = glowColor;
			if (myGlow.material.color.a <= 0f)
			{
				myGlow.enabled = false;
				glowColor = myGlow.material.color;
				glowColor.a = 0f;
				myGlow.material.color = glowColor;
			}
		}
		glowLock = false;
		// The cog, copy, delete and close renderers must be assigned for these slots, while cloud
		// and plus are optional.
		if (mySlot >= 1)
		{
			// Each button tint decays at 2 per second to a floor of 0.25, with green and blue
			// copied from red so it stays grey; starting from white, this takes 0.375 seconds.
			if (myCog.material.color.r > 0.25f)
			{
				Color cogColor = myCog.material.color;
				cogColor.r -= Time.deltaTime * 2f;
				if (cogColor.r < 0.25f) cogColor.r = 0.25f;
				cogColor.g = cogColor.r;
				cogColor.b = cogColor.r;
				myCog.material.color = cogColor;
			}
			if (myCopy.material.color.r > 0.25f)
			{
				Color copyColor = myCopy.material.color;
				copyColor.r -= Time.deltaTime * 2f;
				if (copyColor.r < 0.25f) copyColor.r = 0.25f;
				copyColor.g = copyColor.r;
				copyColor.b = copyColor.r;
				myCopy.material.color = copyColor;
			}
			if (myCloud)
			{
				if (myCloud.material.color.r > 0.25f)
				{
					Color cloudColor = myCloud.material.color;
					cloudColor.r -= Time.deltaTime * 2f;
					if (cloudColor.r < 0.25f) cloudColor.r = 0.25f;
					cloudColor.g = cloudColor.r;
					cloudColor.b = cloudColor.r;
					myCloud.material.color = cloudColor;
				}
			}
			if (myDelete.material.color.r > 0.25f)
			{
				Color deleteColor = myDelete.material.color;
				deleteColor.r -= Time.deltaTime * 2f;
				if (deleteColor.r < 0.25f) deleteColor.r = 0.25f;
				deleteColor.g = deleteColor.r;
				deleteColor.b = deleteColor.r;
				myDelete.material.color = deleteColor;
			}
			if (myClose.material.color.r > 0.25f)
			{
				Color closeColor = myClose.material.color;
				closeColor.r -= Time.deltaTime * 2f;
				if (closeColor.r < 0.25f) closeColor.r = 0.25f;
				closeColor.g = closeColor.r;
				closeColor.b = closeColor.r;
				myClose.material.color = closeColor;
			}
			if (myPlus)
			{
				if (myPlus.material.color.r > 0.25f)
				{
					Color plusColor = myPlus.material.color;
					plusColor.r -= Time.deltaTime * 2f;
					if (plusColor.r < 0.25f) plusColor.r = 0.25f;
					plusColor.g = plusColor.r;
					plusColor.b = plusColor.r;
					myPlus.material.color = plusColor;
				}
			}
			if (selected)
			{
				// The cog's own collider is shut at once, so it cannot be pressed again while the
				// slot opens.
				myButtonColliders[0].enabled = false;
				Vector3 slotPosition = myTransform.localPosition;
				// Lerp with deltaTime times 9 closes a fixed share of the remaining gap each
				// frame, so the slide slows as it nears slidePosition.
				slotPosition.x = Mathf.Lerp (myTransform.localPosition.x, slidePosition, Time.deltaTime * 9);
				myTransform.localPosition = slotPosition;
				// The cog spins at 500 degrees per second while its alpha drains at 2.5 per
				// second, and the other buttons key off this alpha.
				if (myCog.material.color.a > 0f)
				{
					myCog.transform.Rotate (0, 0, 500 * Time.deltaTime);
					Color cogColor = myCog.material.color;
					cogColor.a -= Time.deltaTime * 2.5f;
					if (cogColor.a < 0f) cogColor.a = 0f;
					myCog.material.color = cogColor;
				}
				// Buttons appear in stages as cog alpha falls. Copy always comes last, at 0.1.
				// Without plus, close appears at 0.55, delete at 0.4 and cloud at 0.25. With plus,
				// those three thresholds are each 0.15 higher and plus itself comes in at 0.25.
				// From full alpha, close appears after 0.18 s and copy after 0.36 s.
				if (myCog.material.color.a <= 0.1f)
				{
					// On the first pass the collider and renderer are enabled and alpha is zeroed;
					// later passes fade it in at 2.5 per second, capped at 1.
					if (!myCopy.enabled)
					{
						myButtonColliders[1].enabled = true;
						myCopy.enabled = true;
						Color copyColor = myCopy.material.color;
						copyColor.a = 0f;
						myCopy.material.color = copyColor;
					}
					else if (myCopy.material.color.a < 1f)
					{
						Color copyColor = myCopy.material.color;
						copyColor.a += Time.deltaTime * 2.5f;
						if (copyColor.a > 1f) copyColor.a = 1f;
						myCopy.material.color = copyColor;
					}
				}
				if ((myPlus == null && myCog.material.color.a <= 0.25f) || (myPlus && myCog.material.color.a <= 0.4f))
				{
					if (myCloud && !myCloud.enabled)
					{
						myButtonColliders[2].enabled = true;
						myCloud.enabled = true;
						Color cloudColor = myCloud.material.color;
						cloudColor.a = 0f;
						myCloud.material.color = cloudColor;
					}
					else if (myCloud)
					{
						if (myCloud.material.color.a < 1f)
						{
							Color cloudColor = myCloud.material.color;
							cloudColor.a += Time.deltaTime * 2.5f;
							if (cloudColor.a > 1f) cloudColor.a = 1f;
							myCloud.material.color = cloudColor;
						}
					}
				}
				if ((myPlus == null && myCog.material.color.a <= 0.4f) || (myPlus && myCog.material.color.a <= 0.55f))
				{
					if (!myDelete.enabled)
					{
						myButtonColliders[3].enabled = true;
						myDelete.enabled = true;
						Color deleteColor = myDelete.material.color;
						deleteColor.a = 0f;
						myDelete.material.color = deleteColor;
					}
					else if (myDelete.material.color.a < 1f)
					{
						Color deleteColor = myDelete.material.color;
						deleteColor.a += Time.deltaTime * 2.5f;
						if (deleteColor.a > 1f) deleteColor.a = 1f;
						myDelete.material.color = deleteColor;
					}
				}
				if ((myPlus == null && myCog.material.color.a <= 0.55f) || (myPlus && myCog.material.color.a <= 0.7f))
				{
					if (!myClose.enabled)
					{
						myButtonColliders[4].enabled = true;
						myClose.enabled = true;
						Color closeColor = myClose.material.color;
						closeColor.a = 0f;
						myClose.material.color = closeColor;
					}
					else if (myClose.material.color.a < 1f)
					{
						Color closeColor = myClose.material.color;
						closeColor.a += Time.deltaTime * 2.5f;
						if (closeColor.a > 1f) closeColor.a = 1f;
						myClose.material.color = closeColor;
					}
				}
				if (myPlus)
				{
					if (myCog.material.color.a <= 0.25f)
					{
						if (!myPlus.enabled)
						{
							myButtonColliders[5].enabled = true;
							myPlus.enabled = true;
							Color plusColor = myPlus.material.color;
							plusColor.a = 0f;
							myPlus.material.color = plusColor;
						}
						else if (myPlus.material.color.a < 1f)
						{
							Color plusColor = myPlus.material.color;
							plusColor.a += Time.deltaTime * 2.5f;
							if (plusColor.a > 1f) plusColor.a = 1f;
							myPlus.material.color = plusColor;
						}
					}
				}
			}
			else if (!selected)
			{
				// On closing, the slot eases back to x 0. Each visible button loses its collider
				// at once, fades at 2.5 per second and is disabled when its alpha reaches 0.
				if (myTransform.localPosition.x != 0)
				{
					Vector3 slotPosition = myTransform.localPosition;
					slotPosition.x = Mathf.Lerp (myTransform.localPosition.x, 0, Time.deltaTime * 9);
					myTransform.localPosition = slotPosition;
				}
				if (myClose.enabled)
				{
					myButtonColliders[4].enabled = false;
					Color closeColor = myClose.material.color;
					closeColor.a -= Time.deltaTime * 2.5f;
					myClose.material.color = closeColor;
					if (myClose.material.color.a <= 0f)
					{
						myClose.enabled = false;
						closeColor = myClose.material.color;
						closeColor.a = 0f;
						myClose.material.color = closeColor;
					}
				}
				if (myCopy.enabled)
				{
					myButtonColliders[1].enabled = false;
					Color copyColor = myCopy.material.color;
					copyColor.a -= Time.deltaTime * 2.5f;
					myCopy.material.color = copyColor;
					if (myCopy.material.color.a <= 0f)
					{
						myCopy.enabled = false;
						copyColor = myCopy.material.color;
						copyColor.a = 0f;
						myCopy.material.color = copyColor;
					}
				}
				if (myDelete.enabled)
				{
					myButtonColliders[3].enabled = false;
					Color deleteColor = myDelete.material.color;
					deleteColor.a -= Time.deltaTime * 2.5f;
					myDelete.material.color = deleteColor;
					if (myDelete.material.color.a <= 0f)
					{
						myDelete.enabled = false;
						deleteColor = myDelete.material.color;
						deleteColor.a = 0f;
						myDelete.material.color = deleteColor;
					}
				}
				if (myCloud)
				{
					if (myCloud.enabled)
					{
						myButtonColliders[2].enabled = false;
						Color cloudColor = myCloud.material.color;
						cloudColor.a -= Time.deltaTime * 2.5f;
						myCloud.material.color = cloudColor;
						if (myCloud.material.color.a <= 0f)
						{
							myCloud.enabled = false;
							cloudColor = myCloud.material.color;
							cloudColor.a = 0f;
							myCloud.material.color = cloudColor;
						}
					}
				}
				if (myPlus)
				{
					if (myPlus.enabled)
					{
						myButtonColliders[5].enabled = false;
						Color plusColor = myPlus.material.color;
						plusColor.a -= Time.deltaTime * 2.5f;
						myPlus.material.color = plusColor;
						if (myPlus.material.color.a <= 0f)
						{
							myPlus.enabled = false;
							plusColor = myPlus.material.color;
							plusColor.a = 0f;
							myPlus.material.color = plusColor;
						}
					}
				}
				// The cog only returns once copy has faded to 0.3. While it fades in, its world
				// rotation is reset to identity each frame, undoing the spin, and its collider is
				// enabled again.
				if (myCopy.material.color.a <= 0.3f)
				{
					if (myCog.material.color.a < 1f)
					{
						myCog.transform.rotation = Quaternion.identity;
						myButtonColliders[0].enabled = true;
						Color cogColor = myCog.material.color;
						cogColor.a += Time.deltaTime * 2.5f;
						myCog.material.color = cogColor;
					}
				}
			}
		}
	}
	public void LateUpdate ()
	{
		// Runs after Update, so a slot numbered -2 has its shade re-enabled every frame.
		if (mySlot == -2) myShade.enabled = true;
		if (myCloud)
		{
			// Capping after Update means a cloud button fading in never shows more than 0.3 alpha.
			if (myCloud.material.color.a > 0.3f)
			{
				Color cloudColor = myCloud.material.color;
				cloudColor.a = 0.3f;
				myCloud.material.color = cloudColor;
			}
		}
	}
	/// <summary>
	/// Sets the flag that Update reads to slide the slot out and reveal its buttons; deactivate
	/// clears it to reverse that.
	/// </summary>
	public void activate ()
	{
		selected = true;
	}
	public void deactivate ()
	{
		selected = false;
	}
}
