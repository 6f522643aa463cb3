/*
 * Keeps the health-bar UI and a screen fader updated, advancing each by Time.deltaTime so each
 * call covers one frame. AnimateHealthBars runs the same steps over two bar pools, healthBars and
 * healthBarsGreen, which play their hide clips on separate Animation components. Each bar with a
 * target follows it and counts down its life, unless the target is playerTarget. It sets the
 * yellow bar from health and lets the red bar catch up after its showRed delay. The bar is unbound
 * from its target once its hide clip finishes. FaderAnimation moves the fader material's alpha
 * toward 1 or 0 depending on fade.
 */
using UnityEngine;

public partial class MotherBrain_Ground : MonoBehaviour {
	
	public virtual void AnimateHealthBars() {
		// Move healthbars
		for (int i = 0; i < healthBars.Length; i++) {
			if (healthBars[i].myTarget) {
				// The bar sits above the target's position, raised by myHeight plus
				// healthBarOffset, and is only moved when that spot differs from its current one.
				if (healthBars[i].animationRoot.position != healthBars[i].myTarget.myTransform.position + new Vector3(0.0f, healthBars[i].myTarget.myHeight + healthBars[i].myTarget.healthBarOffset, 0.0f)) {
					healthBars[i].animationRoot.position = healthBars[i].myTarget.myTransform.position + new Vector3(0.0f, healthBars[i].myTarget.myHeight + healthBars[i].myTarget.healthBarOffset, 0.0f);	
				}
				// The player's bar never loses life here, so this timeout never hides it.
				if (healthBars[i].myTarget != playerTarget) {
					if (healthBars[i].myTarget.health <= 0) {
						// Dead targets drain life 1.5 times as fast, so 3 seconds of life runs out
						// in 2.
						healthBars[i].life -= Time.deltaTime * 1.5f;
					} else {
						healthBars[i].life -= Time.deltaTime;
					}
					if (healthBars[i].life <= 0) {
						// Hide healthbar
						healthBarAnimation.Play(healthBars[i].hideAnimation);
					}
				}
				
				// Update healthbar
				if (healthBars[i].yellowBar.localPosition.x  != (0.65f - 1.3f * healthBars[i].myTarget.health / healthBars[i].myTarget.maxHealth)) {
					// Maps health to x, so full health gives -0.65, half health gives 0 and zero
					// health gives 0.65.
					healthBars[i].yellowBar.localPosition = new Vector3((0.65f - 1.3f * healthBars[i].myTarget.health / healthBars[i].myTarget.maxHealth), healthBars[i].yellowBar.localPosition.y, healthBars[i].yellowBar.localPosition.z);
				}
				
				// While showRed is positive it only counts down and the red bar holds still.
				// Afterwards the red bar moves right at 1.1 units per second until it reaches
				// yellow, and its last step can pass yellow slightly.
				if (healthBars[i].showRed <= 0) {
					if (healthBars[i].redBar.localPosition.x < healthBars[i].yellowBar.localPosition.x) {
						healthBars[i].redBar.localPosition = new Vector3(healthBars[i].redBar.localPosition.x + 1.1f * Time.deltaTime, healthBars[i].redBar.localPosition.y, healthBars[i].redBar.localPosition.z);
					}
				} else if (healthBars[i].showRed > 0) {
					healthBars[i].showRed -= Time.deltaTime;
				}
				
				// Hide healthbar and attach it to nobody
				if (healthBars[i].hideState.weight > 0) {
					// Once the hide clip has weight and has reached its end, the target's
					// activeHealthBar is reset to -1 and the bar is parked at height 500.
					if (healthBars[i].hideState.normalizedTime >= 1) {
						healthBars[i].myTarget.activeHealthBar = -1;
						healthBars[i].myTarget = null;
						// Move out of sight
						healthBars[i].animationRoot.position = new Vector3(healthBars[i].animationRoot.position.x, 500, healthBars[i].animationRoot.position.z);
					}
				}
			} else {
				// Zeroing life makes this branch play the hide clip once per bar, not on every
				// frame.
				if (healthBars[i].life > 0) {
					healthBars[i].life = 0;
					healthBarAnimation.Play(healthBars[i].hideAnimation);
				}
			}
		}
		
		// Move healthbars
		for (int i = 0; i < healthBarsGreen.Length; i++) {
			// Same steps as the first loop, using the green pool and healthBarAnimationGreen.
			if (healthBarsGreen[i].myTarget) {
				if (healthBarsGreen[i].animationRoot.position != healthBarsGreen[i].myTarget.myTransform.position + new Vector3(0.0f, healthBarsGreen[i].myTarget.myHeight + healthBarsGreen[i].myTarget.healthBarOffset, 0.0f)) {
					healthBarsGreen[i].animationRoot.position = healthBarsGreen[i].myTarget.myTransform.position + new Vector3(0.0f, healthBarsGreen[i].myTarget.myHeight + healthBarsGreen[i].myTarget.healthBarOffset, 0.0f);
				}
				if (healthBarsGreen[i].myTarget != playerTarget) {
					if (healthBarsGreen[i].myTarget.health <= 0) {
						healthBarsGreen[i].life -= Time.deltaTime * 1.5f;
					} else {
						healthBarsGreen[i].life -= Time.deltaTime;
					}
					if (healthBarsGreen[i].life <= 0) {
						// Hide healthbar
						healthBarAnimationGreen.Play(healthBarsGreen[i].hideAnimation);
					}
				}
				
				// Update healthbar
				if (healthBarsGreen[i].yellowBar.localPosition.x  != (0.65f - 1.3f * healthBarsGreen[i].myTarget.health / healthBarsGreen[i].myTarget.maxHealth)) {
					healthBarsGreen[i].yellowBar.localPosition = new Vector3((0.65f - 1.3f * healthBarsGreen[i].myTarget.health / healthBarsGreen[i].myTarget.maxHealth), healthBarsGreen[i].yellowBar.localPosition.y, healthBarsGreen[i].yellowBar.localPosition.z);
				}
				
				if (healthBarsGreen[i].showRed <= 0) {
					if (healthBarsGreen[i].redBar.localPosition.x < healthBarsGreen[i].yellowBar.localPosition.x) {
						healthBarsGreen[i].redBar.localPosition = new Vector3(healthBarsGreen[i].redBar.localPosition.x + 1.1f * Time.deltaTime, healthBarsGreen[i].redBar.localPosition.y, healthBarsGreen[i].redBar.localPosition.z);
					}
				} else if (healthBarsGreen[i].showRed > 0) {
					healthBarsGreen[i].showRed -= Time.deltaTime;
				}
				
				// Hide healthbar and attach it to nobody
				if (healthBarsGreen[i].hideState.weight > 0) {
					if (healthBarsGreen[i].hideState.normalizedTime >= 1) {
						healthBarsGreen[i].myTarget.activeHealthBar = -1;
						healthBarsGreen[i].myTarget = null;
						// Move out of sight
						healthBarsGreen[i].animationRoot.position = new Vector3(healthBarsGreen[i].animationRoot.position.x, 500, healthBarsGreen[i].animationRoot.position.z);
					}
				}
			} else {
				if (healthBarsGreen[i].life > 0) {
					healthBarsGreen[i].life = 0;
					healthBarAnimationGreen.Play(healthBarsGreen[i].hideAnimation);
				}
			}
		}
	}
	public virtual void FaderAnimation() {
		if (fader) {
			// At speed 1, a fade from 0 to full alpha or back takes about one second.
			float speed = 1.0f;
			
			if (fade) {
				if (!fader.enabled) {
					// The renderer is switched on before alpha rises, so the fade-in can be seen.
					fader.enabled = true;
				}
				// fade in
				if (fader.material.color.a < 1.0f) {
					Color color = fader.material.color;
					color.a += Time.deltaTime * speed;
					fader.material.color = color;
					// Clamps an overshoot; for example, 0.99 plus a 0.02 step gives 1.01, which
					// becomes 1.
					if (fader.material.color.a > 1.0f) {
						color = fader.material.color;
						color.a = 1.0f;
						fader.material.color = color;
					}
				}
			} else {
				// fade out
				if (fader.material.color.a > 0) {
					Color color = fader.material.color;
					color.a -= Time.deltaTime * speed;
					fader.material.color = color;
					if (fader.material.color.a < 0) {
						color = fader.material.color;
						color.a = 0.0f;
						fader.material.color = color;
					}
				}
				
				// The renderer is disabled only when alpha has reached 0. If alpha is still above
				// 0 while the renderer is off, it is switched back on so the rest of the fade-out
				// shows.
				if (fader.material.color.a <= 0 && fader.enabled) {
					fader.enabled = false;
				} else if (fader.material.color.a > 0 && !fader.enabled) {
					fader.enabled = true;
				}
			}
		}
	}
}
