/*
 * Drives the player's visual feedback and the combat hotbar. AuraDecay runs down aura timers,
 * picks the base tint from the highest-priority solid-color aura, pulses aura colors and a glow
 * particle, and ticks or expires auras. AnimateShader then swaps materials and fades the renderer
 * colors: stealth, invisibility, aura-44 pulsing and darkening all take priority over easing back
 * toward that base tint. ConstructActionBarTexture stamps each equipped skill's normal and red
 * icons into the shared hotbar texture. ShowActionBar lays out combat, friendly or dialog buttons,
 * filling icon slots through SetFriendlyIcon.
 */
using UnityEngine;

public partial class MotherBrain_Ground : MonoBehaviour {

	//////// void AnimateShader () //////////
	// Play shader animations
	// Color shifts and setting a colorLock after an animation cycle are common to actors
	public virtual void AnimateShader () {
		int i;

		// reset materials and shift colors
		if (!stealthVisual && auras[44].auraDuration <= 0) {
			// An exact match on the stealth tint (alpha 0.33) means stealth just ended, so the
			// original materials come back before the color shift is applied.
			if (playerRenderer[0] && playerRenderer[0].material.color == new Color (0.117f, 0.117f, 0.117f, 0.33f)) {
				for (i=0;i<playerRenderer.Length;i++) {if (playerRenderer[i]) playerRenderer[i].material = playerMaterials[i]; }
				setPlayerColor (1, new Color (-0.25f, -0.25f, -0.25f), true, false, false);
			}else if (playerRenderer[0]) {
				// Any other translucency, such as aura 44's pulsing alpha, also gets the original
				// materials restored, with a different setPlayerColor call.
				if (playerRenderer[0].material.color.a < 1) {
					for (i=0;i<playerRenderer.Length;i++) {if (playerRenderer[i]) playerRenderer[i].material = playerMaterials[i]; }
					setPlayerColor (2, new Color (0.8f, 0.8f, 0.8f), true, false, false);
				}
			}
		}
		// The branches below are exclusive and ordered by priority: invisible, stealth, aura 44,
		// darkening, then easing back to the base color.
		Color tempColor;
		bool finalLock;

		// Invisibility only disables renderers; every later branch re-enables them, so the player
		// reappears as soon as the flag clears.
		if (invisiblePlayer) {
			for (i=0;i<playerRenderer.Length;i++) {
				if (playerRenderer[i]) playerRenderer[i].enabled = false;
			}
		}else if (stealthVisual) {
			// Stealth swaps every present renderer to the stealth shader with a dark translucent
			// tint.
			for (i=0;i<playerRenderer.Length;i++) {
				if (playerRenderer[i] && !playerRenderer[i].enabled)
					playerRenderer[i].enabled = true;
				if (playerRenderer[i] && playerRenderer[i].material.color != new Color (0.117f, 0.117f, 0.117f, 0.324f)) {
					playerRenderer[i].material = stealthShader;
					playerRenderer[i].material.color = new Color (0.117f, 0.117f, 0.117f, 0.33f);
				}
			}
		}else if (auras[44].auraDuration > 0) {
			// Aura 44 gives a pulsing translucent tint on the stealth shader.
			for (i=0;i<playerRenderer.Length;i++) {
				if (playerRenderer[i] && !playerRenderer[i].enabled)
					playerRenderer[i].enabled = true;
				// An opaque material, or one still in the stealth tint, has not yet been switched,
				// so it gets the stealth shader at alpha 0.8 before the pulse starts.
				if (playerRenderer[i] && playerRenderer[i].material.color.a >= 1 || playerRenderer[i] && playerRenderer[i].material.color == new Color (0.117f, 0.117f, 0.117f, 0.33f)) {
					playerRenderer[i].material = stealthShader;
					playerRenderer[i].material.color = new Color (0.262f, 0.226f, 0.152f, 0.8f);
				}else if (playerRenderer[i]) {
					// Alpha falls by 1 per second of scaled time; from 0.8 it reaches 0.1 in 0.7
					// seconds and then jumps back to 0.8, giving a repeating fade.
					Color tempC = playerRenderer[i].material.color;
					tempC.a = playerRenderer[i].material.color.a - Time.deltaTime * 1;
					playerRenderer[i].material.color = tempC;
					if (playerRenderer[i].material.color.a <= .1f) {
						Color tempC2 = playerRenderer[i].material.color;
						tempC2.a = 0.8f;
						playerRenderer[i].material.color = tempC2;
					}
				}
			}
		}else if (blackCharacter || shadowstepping) {
			// colorSpeed is a shared field, so the rate chosen here also drives the later easing
			// branch once darkening ends.
			if (shadowstepping) colorSpeed = 1.5f; else colorSpeed = .4f;
			// Setting this flag ensures the easing branch below runs after darkening stops,
			// returning the player to its base color.
			if (!colorAnimationActive) colorAnimationActive = true;
			for (i=0;i<playerRenderer.Length;i++) if (playerRenderer[i]) {
				if (!playerRenderer[i].enabled) playerRenderer[i].enabled = true;
				// Each channel falls toward zero and is clamped there; dividing by Time.timeScale
				// makes the rate follow unscaled time, so at speed 0.4 a 0.25 channel reaches 0 in
				// 0.625 real seconds.
				if (playerRenderer[i].material.color.r > 0) {
					Color tempC = playerRenderer[i].material.color;
					tempC.r = playerRenderer[i].material.color.r - Time.deltaTime * colorSpeed / Time.timeScale;
					playerRenderer[i].material.color = tempC;
					if (playerRenderer[i].material.color.r < 0) {Color tempC2 = playerRenderer[i].material.color; tempC2.r = 0; playerRenderer[i].material.color = tempC2;}
				}
				
				if (playerRenderer[i].material.color.g > 0) {
					Color tempC = playerRenderer[i].material.color;
					tempC.g = playerRenderer[i].material.color.g - Time.deltaTime * colorSpeed / Time.timeScale;
					playerRenderer[i].material.color = tempC;
					if (playerRenderer[i].material.color.g < 0) {Color tempC2 = playerRenderer[i].material.color; tempC2.g = 0; playerRenderer[i].material.color = tempC2;}
				}
				
				if (playerRenderer[i].material.color.b > 0) {
					Color tempC = playerRenderer[i].material.color;
					tempC.b = playerRenderer[i].material.color.b - Time.deltaTime * colorSpeed / Time.timeScale;
					playerRenderer[i].material.color = tempC;
					if (playerRenderer[i].material.color.b < 0) {Color tempC2 = playerRenderer[i].material.color; tempC2.b = 0; playerRenderer[i].material.color = tempC2;}
				}
			}
			// While shadowstepping, renderer 2 is held at a fixed gray instead of fading to black.
			if (playerRenderer[2] && shadowstepping) playerRenderer[2].material.color = new Color (.25f, .25f, .25f);
		}else if (colorAnimationActive || auras[40].auraDuration > 0 || auras[41].auraDuration > 0 || auras[42].auraDuration > 0) {
			// This branch runs while an animation is flagged or any of auras 40 to 42 is active,
			// easing each channel toward baseColor as set by AuraDecay.
			tempColor = new Color ();
			// finalLock stays true only if every present renderer already sits exactly on
			// baseColor.
			finalLock = true;
			for (i=0;i<playerRenderer.Length;i++) if (playerRenderer[i]) {
				tempColor = playerRenderer[i].material.color;
				// toggling renderer on/off accommodate back to combat transitions in multi-actor scenarios
				if (!playerRenderer[i].enabled) playerRenderer[i].enabled = true;
				//////////// RED PROCESSING //////////
				if (tempColor.r > baseColor.r) {
					// Each step moves at most colorSpeed * deltaTime / timeScale and is clamped at
					// the target, so a channel never overshoots; at speed 0.4 and 0.02 s frames a
					// channel moves 0.008 per frame.
					tempColor.r -= Time.deltaTime * colorSpeed / Time.timeScale;
					if (tempColor.r < baseColor.r) tempColor.r = baseColor.r;
				}else if (tempColor.r < baseColor.r) {
					tempColor.r += Time.deltaTime * colorSpeed / Time.timeScale;
					if (tempColor.r > baseColor.r) tempColor.r = baseColor.r;
				}
				//////////// GREEN PROCESSING //////////
				if (tempColor.g > baseColor.g) {
					tempColor.g -= Time.deltaTime * colorSpeed / Time.timeScale;
					if (tempColor.g < baseColor.g) tempColor.g = baseColor.g;
				}else if (tempColor.g < baseColor.g) {
					tempColor.g += Time.deltaTime * colorSpeed / Time.timeScale;
					if (tempColor.g > baseColor.g) tempColor.g = baseColor.g;
				}
				//////////// BLUE PROCESSING //////////
				if (tempColor.b > baseColor.b) {
					tempColor.b -= Time.deltaTime * colorSpeed / Time.timeScale;
					if (tempColor.b < baseColor.b) tempColor.b = baseColor.b;
				}else if (tempColor.b < baseColor.b) {
					tempColor.b += Time.deltaTime * colorSpeed / Time.timeScale;
					if (tempColor.b > baseColor.b) tempColor.b = baseColor.b;
				}
				playerRenderer[i].material.color = tempColor;
				// The comparison uses exact float equality, which the clamps above make reachable.
				if (tempColor.r != baseColor.r || tempColor.g != baseColor.g || tempColor.b != baseColor.b) finalLock = false;
			}
			// colorLock is released only once every renderer has settled, ending the animation
			// cycle.
			if (finalLock) colorLock = false;
		}
		// Clone renderers fade out independently of the player; the loop runs only while the first
		// clone renderer is enabled.
		if (cloneRenderer[0]) if (cloneRenderer[0].enabled) {
			for (i=0;i<cloneRenderer.Length;i++) if (cloneRenderer[i]) {
				Color tempC = cloneRenderer[i].material.color;
				// Alpha drops 3 per second of unscaled time, so a clone starting fully opaque
				// disappears in about a third of a second and is then disabled.
				tempC.a = cloneRenderer[i].material.color.a - 3 * Time.deltaTime / Time.timeScale;
				cloneRenderer[i].material.color = tempC;
				if (cloneRenderer[i].material.color.a <= 0) cloneRenderer[i].enabled = false;
			}
		}
	}

	/////////// void AuraDecay () //////////
	// Reduces duration of all player auras
	// If regular buff/debuff color is specified, change player color
	// If solid color specified (basically meaning current class stance), change player color and set player color lock
	// If damage aura, harm player and decrement stacks remaining if needed
	// Expire any aura with zero or less time left
	public virtual void AuraDecay () {
		// solid is always true, so the solid-color test below reads as "this aura defines a solid
		// stance color".
		bool solid = true;
		int hadPriority = -1;
		bool shurikenGlow = false; // to tell if any particle system for glow should be useage
		int shurikenGlowMaxPriority = -1; // priority of current possible shuriken glow effect
		Color tempParticleColor = new Color ();
		// baseColor is rebuilt from scratch every call, so the base tint falls back to this gray
		// as soon as no solid-color aura remains active.
		baseColor = new Color (.25f, .25f, .25f); // reset player's base color to white if no solidColor is specified
		// Only active auras are processed; an aura zeroed on expiry is skipped on later calls.
		// Grit speeds the decay of non-buff auras without a damage type by a factor of (1 + rank),
		// and FavoredSoul slows buff decay, except for index 18, by (1 - rank); at most one of
		// them applies to an aura.
		for (int i=0;i<auras.Length;i++) if (auras[i] != null) if (auras[i].auraDuration > 0) {
			// tempint is the half-second bucket before decay; when the bucket drops, e.g. 1.52 to
			// 1.49 gives 3 then 2, the aura color pulses once, so the pulse fires every half
			// second.
			int tempint = Mathf.FloorToInt (auras[i].auraDuration * 2); // used to check for roundup to next int of time remaining; color maintenance if maintain on only
			// Passive effects that affect aura decay // Arcane Energy increases all self-buffs affected by decay // Magic Absorption lowers all self-debuffs affected by decay---one point is designed to basically negate its effect
			if (passiveEquipped ((int)PassiveName.Grit) && !DB.auras[i].buff && DB.auras[i].damageType == DamageType.empty) auras[i].auraDuration -= Time.deltaTime * (1 + passiveRank ((int)PassiveName.Grit));
			else if (passiveEquipped ((int)PassiveName.FavoredSoul) && DB.auras[i].buff && i != 18) auras[i].auraDuration -= Time.deltaTime * (1 - passiveRank ((int)PassiveName.FavoredSoul));
			else auras[i].auraDuration -= Time.deltaTime;
			//// SOLID COLOR ////
			if (DB.auras[i].solidColor == solid) {
				// A strictly higher colorPriority is needed to replace the current pick, so among
				// equal priorities the lowest index wins.
				if (hadPriority == -1 || DB.auras[hadPriority].colorPriority < DB.auras[i].colorPriority) {
					hadPriority = i;
					baseColor = DB.auras[i].auraColor;
				}
				// Flagging the animation makes AnimateShader's easing branch move the renderers
				// toward this solid color.
				colorAnimationActive = true;
			// // AURA COLOR
			}else if (DB.auras[i].auraColor != new Color (0,0,0,0) && Mathf.FloorToInt (auras[i].auraDuration * 2) < tempint && DB.auras[i].damageType == DamageType.empty) {
				// Non-solid, non-damaging auras with a visible color pulse it; auras 39 to 42 pass
				// true as the last flag, which the others do not.
				if (i >= 39 && i <= 42) setPlayerColor (.5f, DB.auras[i].auraColor, false, false, true);
				else setPlayerColor (.5f, DB.auras[i].auraColor, false, false, false);
			}
			//// GLOW PROCESSING ////
			// Enable glow and set color if one hasn't been active this frame
			// If one is active already, either satisfy priority overwrite check when priorities differ or simply compare player duration
			if (DB.auras[i].useShurikenGlow) {
				// Any active glow aura keeps the particle alive this frame; without one, the
				// particle is stopped at the end.
				shurikenGlow = true;
				// The first glow aura seen while the particle is idle sets its color and starts
				// it; the alpha of startColor keeps its existing value because only r, g and b are
				// copied.
				if (!glowingAuraParticle.isPlaying) {
					// startColor is read and written back whole for each channel, so each channel
					// change is a separate property write.
					Color wrapColor = glowingAuraParticle.startColor;
					wrapColor.r = DB.auras[i].shurikenGlow.r;
					glowingAuraParticle.startColor = wrapColor;
					wrapColor = glowingAuraParticle.startColor;
					wrapColor.g = DB.auras[i].shurikenGlow.g;
					glowingAuraParticle.startColor = wrapColor;
					wrapColor = glowingAuraParticle.startColor;
					wrapColor.b = DB.auras[i].shurikenGlow.b;
					glowingAuraParticle.startColor = wrapColor;

					glowingAuraParticle.Play ();
				}else if (shurikenGlowMaxPriority == -1) shurikenGlowMaxPriority = i;
				else if (DB.auras[shurikenGlowMaxPriority].shurikenGlowPriority < DB.auras[i].shurikenGlowPriority) shurikenGlowMaxPriority = i;
			}
			////////////// EXPIRE HANDLERS //////////////
			if (auras[i].auraDuration <= 0) {
				//// IF DAMAGING AURA
				if (DB.auras[i].damageType != DamageType.empty) {
					// A damaging aura deals its power, truncated to an int, each time its duration
					// runs out, then flashes its color if one is set.
					harmPlayer ((int)auras[i].auraPower, DB.auras[i].damageType, null, DB.auras[i].magic, false, false, true);
					if (DB.auras[i].auraColor != new Color (0,0,0)) setPlayerColor (1.5f, DB.auras[i].auraColor, false, false, false);
					// Stacks act as remaining ticks: with 3 stacks and a database duration of 2
					// seconds, damage lands at 2, 4 and 6 seconds before the aura ends.
					auras[i].auraStacks--;
					// Once stacks reach zero the duration stays at or below zero, so the aura
					// drops out of processing.
					if (auras[i].auraStacks > 0) auras[i].auraDuration = DB.auras[i].auraDuration;
				}else{
					auras[i].auraDuration = 0;
					auras[i].auraStacks = 0;
					// Expiry of aura 30 also rescales attack animations.
					if (i == 30) scaleAttackAnimations ();
				}
			}
		}
		//// GLOW PROCESSING ////
		// If player glow color isn't set to the highest priority active buff/debuff's color, set it
		if (shurikenGlowMaxPriority != -1 && glowingAuraParticle.startColor != DB.auras[shurikenGlowMaxPriority].shurikenGlow) {
			// The glow eases toward the highest-priority color at 10 * deltaTime per frame, so at
			// 0.02 s frames each step closes 20 percent of the remaining gap.
			tempParticleColor = Color.Lerp (glowingAuraParticle.startColor, DB.auras[shurikenGlowMaxPriority].shurikenGlow, 10 * Time.deltaTime);
			Color wrapColor = glowingAuraParticle.startColor;
			wrapColor.r = tempParticleColor.r;
			glowingAuraParticle.startColor = wrapColor;
			wrapColor = glowingAuraParticle.startColor;
			wrapColor.g = tempParticleColor.g;
			glowingAuraParticle.startColor = wrapColor;
			wrapColor = glowingAuraParticle.startColor;
			wrapColor.b = tempParticleColor.b;
			glowingAuraParticle.startColor = wrapColor;
		}
		// The particle stops only when no active aura asked for glow during this pass.
		if (!shurikenGlow && glowingAuraParticle.isPlaying) glowingAuraParticle.Stop ();
	}

	/////////// void ConstructActionBarTexture () //////////
	// Updates texture array for hotbar with current equipped skills
	public virtual void ConstructActionBarTexture () {
		// Each equipped skill gets a column j pixels wide: its normal icon in the bottom row and
		// its red icon directly above.
		Texture2D tempTextureBase = null;
		Texture2D tempTextureRed = null;
		Color[] tempColors = null;
		Color[] tempColorsRed = null;
		int i = 0;	// used for texture coordinates
		int j = 64;	// use for skill size
		Texture2D loadedTexture = null;
		// Screens narrower than 1500 pixels use 64-pixel icons and the base texture; wider ones
		// use 128-pixel icons and the _2x assets.
		if (Screen.width < 1500) loadedTexture = (Texture2D)Resources.Load ("DynamicTextures/HUDtextureNew");
		else {
			j = 128;
			loadedTexture = (Texture2D)Resources.Load ("DynamicTextures/HUDtextureNew_2x");
		}
		// assign loaded texture to material
		actionBarRenderer.sharedMaterial.mainTexture = loadedTexture;

		// create new 9 slot texture
		for (int m=0;m<DB.equippedSkills.Length-1;m++) {
			// The last entry of equippedSkills is not drawn; empty slots get the null icon in the
			// matching size and color.
			if (DB.equippedSkills[m] != SkillName.Empty) {
				if (j == 64) {
					tempTextureBase = (Texture2D)Resources.Load (DB.skills[(int)DB.equippedSkills[m]].iconName);
					tempTextureRed = (Texture2D)Resources.Load (DB.skills[(int)DB.equippedSkills[m]].iconName + "_red");
				}else{
					tempTextureBase = (Texture2D)Resources.Load (DB.skills[(int)DB.equippedSkills[m]].iconName + "_2x");
					tempTextureRed = (Texture2D)Resources.Load (DB.skills[(int)DB.equippedSkills[m]].iconName + "_red_2x");
				}
			}else if (j == 64) {
				tempTextureBase = (Texture2D)Resources.Load ("Icons/null");
				tempTextureRed = (Texture2D)Resources.Load ("Icons/null_red");
			}else {
				tempTextureBase = (Texture2D)Resources.Load ("Icons/null_2x");
				tempTextureRed = (Texture2D)Resources.Load ("Icons/null_red_2x");
			}
			// Mip level 0 is read, so each icon texture must be exactly j by j pixels for
			// SetPixels to accept its block, and the textures must be readable.
			tempColors = tempTextureBase.GetPixels (0);
			tempColorsRed = tempTextureRed.GetPixels (0);
			// The loaded texture is changed in memory, so every material sharing it shows the new
			// icons once Apply uploads them.
			loadedTexture.SetPixels (i, 0, j, j, tempColors, 0);
			loadedTexture.SetPixels (i, j, j, j, tempColorsRed, 0);
			// Columns advance by the icon size, so at 64 pixels slot 3 starts at x = 192.
			i += j;
		}
		// load the modified coords
		loadedTexture.Apply (false);
	}

	/////////// void ShowActionBar () //////////
	// Show combat or friendly hotbar (with buttons) depending on setting
	// When combat and friendly functions can be shown, yes/no is just an offset shift // default positions correspond to varying number of buttons displayed during combat
	// Friendly functions are dependent on time of target interaction and target conditions
	public virtual void ShowActionBar () {
		int i = 0;
		Vector3 tempPos;
		// All border glows are hidden and made fully transparent before any layout, so no
		// highlight carries over between bar states.
		for (;i<borderGlow.Length;i++) {
			int tempInt = 0;
			Color tempC = borderGlow[i].material.color;
			tempC.a = tempInt;
			borderGlow[i].material.color = tempC;
			borderGlow[i].enabled = false;
		}

		// Combat layout shows one button per learned skill, up to eight, plus button 8 at the end
		// of the bar.
		if (actionBarState == ActionBarState.combat) {
			tempPos = HUDButtons[8].localPosition; tempPos.y = .749f; HUDButtons[8].localPosition = tempPos;
			// Buttons beyond skillCount are moved down to y = -2, which takes them out of the bar.
			for (i=0;i<8;i++) if (i < DB.skillCount) {tempPos = HUDButtons[i].localPosition; tempPos.y = .749f; HUDButtons[i].localPosition = tempPos;}
			else {tempPos = HUDButtons[i].localPosition; tempPos.y = -2; HUDButtons[i].localPosition = tempPos;}
			// Button 8 takes the x position of the first unused skill button, so it sits directly
			// after the last shown skill; with all eight it uses a fixed position.
			if (DB.skillCount == 8) {tempPos = HUDButtons[8].localPosition; tempPos.x = -6.246f; HUDButtons[8].localPosition = tempPos;}
			else {tempPos = HUDButtons[8].localPosition; tempPos.x = HUDButtons[DB.skillCount].localPosition.x; HUDButtons[8].localPosition = tempPos;}
			tempPos = actionBarRightSide.position; tempPos.x = HUDButtons[8].position.x + 1.388195f; actionBarRightSide.position = tempPos;
			// The bottom frame shifts by 0.781 per missing skill; with 5 skills it moves to x =
			// 2.343.
			tempPos = HUDBottom.position; tempPos.x = (8 - DB.skillCount)*.781f; HUDBottom.position = tempPos;
			for (i=0;i<friendlyIcons.Length;i++) {
				friendlyIcons[i].enabled = false;
				friendlyIconsRed[i].enabled = false;
			}
		}else if (actionBarState == ActionBarState.friendly && playerTarget) {
			// Friendly and talk layouts also set the icon shade height, which combat leaves as is.
			for (i=0;i<HUDButtons.Length;i++) {
				tempPos = HUDButtons[i].localPosition; tempPos.y = .749f; HUDButtons[i].localPosition = tempPos;
				tempPos = iconShade[i].localPosition; tempPos.y = 1.5241154f; iconShade[i].localPosition = tempPos;
			}
			// friendlyCount is both the number of functions found and the next free slot, so the
			// order of the checks below fixes the order of the buttons.
			int friendlyCount = 0;
			for (i=0;i<friendlyFunctions.Length;i++) friendlyFunctions[i] = FriendlyFunction.empty;

			// Query target status to determine demand for friendly functions
			if (thieverySlot >= 0) if (playerTarget.container && playerTarget.locked || !playerTarget.container) {
				// Thievery is offered when a thievery slot exists and the target is either a
				// locked container or not a container at all.
				friendlyFunctions[friendlyCount] = FriendlyFunction.thievery;
				SetFriendlyIcon (friendlyCount, "thievery", false);
				friendlyCount++;
			}

			if (playerTarget.myDialog != -1) {
				friendlyFunctions[friendlyCount] = FriendlyFunction.talk;
				SetFriendlyIcon (friendlyCount, "talk", false);
				friendlyCount++;
			}
			// A merchant or trainer appears only when it has no quest link or the linked quest is
			// in the required status.
			if (playerTarget.myMerchant != -1) if (DB.merchants.merchants[playerTarget.myMerchant].questLink == -1 || DB.quests.quests[DB.merchants.merchants[playerTarget.myMerchant].questLink].status == DB.merchants.merchants[playerTarget.myMerchant].questStatus) {
				friendlyFunctions[friendlyCount] = FriendlyFunction.buy;
				SetFriendlyIcon (friendlyCount, "buy", false);
				friendlyCount ++;
			}
			if (playerTarget.myTrainer > -1) if (DB.trainers.trainers[playerTarget.myTrainer].questLink == -1 || DB.quests.quests[DB.trainers.trainers[playerTarget.myTrainer].questLink].status == DB.trainers.trainers[playerTarget.myTrainer].questStatus) {
				friendlyFunctions[friendlyCount] = FriendlyFunction.train;
				SetFriendlyIcon (friendlyCount, "train", false);
				friendlyCount++;
			}
			if (playerTarget.container) {
				friendlyFunctions[friendlyCount] = FriendlyFunction.open;
				SetFriendlyIcon (friendlyCount, "open", false);
				friendlyCount++;
				if (playerTarget.locked) {
					friendlyFunctions[friendlyCount] = FriendlyFunction.attack;
					SetFriendlyIcon (friendlyCount, "sneakattack", false);
					friendlyCount++;
				}
			}
			// Non-container targets get an attack option only when the database allows it; locked
			// containers always get one above.
			if (!playerTarget.container && DB.crazyModeAllowed) {
				friendlyFunctions[friendlyCount] = FriendlyFunction.attack;
				SetFriendlyIcon (friendlyCount, "sneakattack", false);
				friendlyCount++;
			}

			// Scale hotbar based on required functions
			if (friendlyCount > 0) {
				// The right edge and bottom frame are placed from the last used button, so with 3
				// functions they align to button 2 and x = (8 - 2) * 0.781.
				tempPos = actionBarRightSide.position; tempPos.x = HUDButtons[friendlyCount-1].position.x + 1.388195f; actionBarRightSide.position = tempPos;
				tempPos = HUDBottom.position; tempPos.x = (8 - (friendlyCount-1))*.781f; HUDBottom.position = tempPos;
				// Hide unused buttons
				for (i=friendlyCount;i<HUDButtons.Length;i++) {tempPos = HUDButtons[i].localPosition; tempPos.y = -2; HUDButtons[i].localPosition = tempPos;}
			}else {tempPos = HUDBottom.position; tempPos.y = actionBarAnchor - 2.3f; HUDBottom.position = tempPos;}
		}else if (actionBarState == ActionBarState.talk) {
			for (i=0;i<HUDButtons.Length;i++) {
				tempPos = HUDButtons[i].localPosition; tempPos.y = .749f; HUDButtons[i].localPosition = tempPos;
				tempPos = iconShade[i].localPosition; tempPos.y = .6f; iconShade[i].localPosition = tempPos;
			}

			// Determine which icons to show / what's relevant
			int talkButtonCount = 0;
			// dialogFunctions maps each shown button to a response index, with -1 marking unused
			// buttons.
			for (i=0;i<dialogFunctions.Length;i++) dialogFunctions[i] = -1;
			// A response is shown only if every quest requirement matches, the gender fits, no
			// hide condition matches and the player has enough gold.
			for (i=0;i<DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses.Length;i++) {
				// Check quest requirements
				bool questGo = true;
				for (int j=0;j<DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].questRequirements.Length;j++) {
					int whichQuest = DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].questRequirements[j].whichQuest;
					QuestStatus reqStatus = DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].questRequirements[j].status;
					if (DB.quests.quests[whichQuest].status != reqStatus) questGo = false;
				}
				// Check gender requirements
				if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].genderRequirements == GenderRequirement.male && !DB.male ||
				    DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].genderRequirements == GenderRequirement.female && DB.male) questGo = false;
				// Check hide requirements
				for (int j=0;j<DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].questHide.Length;j++) {
					// Hide conditions are the reverse of requirements: any quest in the listed
					// status hides the response.
					int whichQuest = DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].questHide[j].whichQuest;
					QuestStatus reqStatus = DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].questHide[j].status;
					if (DB.quests.quests[whichQuest].status == reqStatus) questGo = false;
				}
				// Check gold requirements
				if (DB.gold < DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].goldRequirement) questGo = false;
				// If relevant, assign it an icon location
				if (questGo) {
					// Icons are chosen by response type; next and nextWithDialog share an icon, as
					// do exit and no, and noRed leaves the red icon slots untouched.
					dialogFunctions[talkButtonCount] = i;
					if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].icon == ResponseIcon.next) SetFriendlyIcon (talkButtonCount, "dialog_next", true);
					else if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].icon == ResponseIcon.nextWithDialog) SetFriendlyIcon (talkButtonCount, "dialog_next", true);
					else if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].icon == ResponseIcon.angry) SetFriendlyIcon (talkButtonCount, "dialog_angry", true);
					else if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].icon == ResponseIcon.attack) SetFriendlyIcon (talkButtonCount, "dialog_attack", true);
					else if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].icon == ResponseIcon.happy) SetFriendlyIcon (talkButtonCount, "dialog_happy", true);
					else if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].icon == ResponseIcon.joke) SetFriendlyIcon (talkButtonCount, "dialog_joke", true);
					else if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].icon == ResponseIcon.exit) SetFriendlyIcon (talkButtonCount, "dialog_no", true);
					else if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].icon == ResponseIcon.no) SetFriendlyIcon (talkButtonCount, "dialog_no", true);
					else if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].icon == ResponseIcon.yes) SetFriendlyIcon (talkButtonCount, "dialog_ok", true);
					else if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].icon == ResponseIcon.question) SetFriendlyIcon (talkButtonCount, "dialog_question", true);
					else if (DB.dialog.dialog[playerTarget.myDialog].exchanges[playerTarget.currentExchange].responses[i].icon == ResponseIcon.speech) SetFriendlyIcon (talkButtonCount, "talk", true);
					talkButtonCount ++;
				}
			}
			// The count becomes the index of the last shown button; with no qualifying response it
			// stays 0, so button 0 remains in place.
			if (talkButtonCount > 0) talkButtonCount --;
			tempPos = actionBarRightSide.position; tempPos.x = HUDButtons[talkButtonCount].position.x + 1.388195f; actionBarRightSide.position = tempPos;
			// With 3 shown responses the index is 2 and the bottom frame moves to x = 4.686.
			tempPos = HUDBottom.position; tempPos.x = (8 - talkButtonCount)*.781f; HUDBottom.position = tempPos;

			// Hide unused buttons
			for (i=talkButtonCount+1;i<HUDButtons.Length;i++) {tempPos = HUDButtons[i].localPosition; tempPos.y = -2; HUDButtons[i].localPosition = tempPos;}
		}
		// Common hotbar things
		tempPos = HUDBottom.position; tempPos.y = actionBarAnchor - 2.3f; HUDBottom.position = tempPos;
	}

	/////////// void SetFriendlyIcon (int whichSlot, string textureName, bool noRed) //////////
	// Rewire colors of hotbar icons depending on help/hostile actions
	public virtual void SetFriendlyIcon (int whichSlot, string textureName, bool noRed) {
		// Uses the same 1500-pixel width threshold as ConstructActionBarTexture, so friendly icons
		// match the hotbar's resolution; the red variant inserts _red before the _2x suffix.
		if (Screen.width < 1500) {
			friendlyIcons[whichSlot].material.mainTexture = (Texture)Resources.Load ("Icons/" + textureName);
			if (!noRed) friendlyIconsRed[whichSlot].material.mainTexture = (Texture)Resources.Load ("Icons/" + textureName + "_red");
		}else{
			friendlyIcons[whichSlot].material.mainTexture = (Texture)Resources.Load ("Icons/" + textureName + "_2x");
			if (!noRed) friendlyIconsRed[whichSlot].material.mainTexture = (Texture)Resources.Load ("Icons/" + textureName + "_red_2x");
		}
	}
}
