/*
 * Runs a title screen on a countdown. A death effect fires two seconds in, a fader clears at the
 * start and covers the screen at the end, and fileIO loads once the screen is fully covered.
 * Pressing input jumps the countdown ahead.
 */
using System;
using UnityEngine;
[Serializable]
public class Title : MonoBehaviour
{
    public Renderer fader;
    public bool fade;
    public EffectScript deathEffect;
    private float countdown;
    public AudioSource music;
    public Database DB;
    public Title() {
        countdown = 5.5F;
    }
    public virtual void Awake()
    {
        // Caps the frame rate at 60. The database is looked up and not created, so it must already
        // exist.
        System.Single talk = 60F;
        DB = (Database)((GameObject.Find("**DATABASE")).GetComponent(typeof(Database)));
        Application.targetFrameRate = (int)talk;
    }
    public virtual void Update()
    {
        // The countdown starts at 5.5, so this fires after 2 seconds, or on the frame after input.
        if (!(countdown > 3.5F) && !deathEffect.enabled) deathEffect.activate(deathEffect.myTransform.position, Quaternion.identity, null, false, string.Empty);
        faderAnimation();
        countdown -= Time.deltaTime;
        // Input pins the countdown at -2, even while the button is held. After release it reaches
        // -2.5 in half a second and the fade begins; without input that takes 8 seconds.
        if (Input.touchCount > 0 || Input.GetMouseButton(0)) countdown = -2;
        if (!(countdown > -2.5F)) fade = true;
        if (!(countdown > 0)) if (!(fader.material.color.a < 1) && fader.enabled) Application.LoadLevel("fileIO");
    }
    public virtual void faderAnimation()
    {
        // Fade-out: alpha falls 1 per second, and the fader is hidden once alpha reaches 0.
        if (!fade) if (!(fader.material.color.a <= 0)) {
            float fadeAlpha = fader.material.color.a - Time.deltaTime;
            Color fadeColor = fader.material.color;
            fadeColor.a = fadeAlpha;
            fader.material.color = fadeColor;
            if (!(fader.material.color.a > 0)) {
                Color clampedColor = fader.material.color;
                clampedColor.a = 0;
                fader.material.color = clampedColor;
                fader.enabled = false;
            }
            return;
        }
        // Fade-in: music volume drops 0.7 per second while alpha rises 1 per second, so a full
        // fade from 0 costs 0.7 volume.
        if (fade) if (!(fader.material.color.a >= 1)) {
            music.volume = music.volume - Time.deltaTime * 0.7F;
            if (!fader.enabled) fader.enabled = true;
            float fadeAlpha = fader.material.color.a + Time.deltaTime;
            Color fadeColor = fader.material.color;
            fadeColor.a = fadeAlpha;
            fader.material.color = fadeColor;
            if (!(fader.material.color.a <= 1F)) {
                Color clampedColor = fader.material.color;
                clampedColor.a = 1F;
                fader.material.color = clampedColor;
            }
        }
    }
    public virtual void Main()
    {
    }
}
