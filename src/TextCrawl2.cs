/*
 * Shows one card of a timed chain: it fades in, holds until visibleDelay, fades out, and one
 * second later enables the next card. Only the enabled card runs Update. A card with no successor
 * fades the music and starts a coroutine that stores a destination in the database and loads the
 * middleman scene.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class TextCrawl2 : MonoBehaviour
{
    public Renderer myRenderer;
    public float timer;
    public TextCrawl2 nextUp;
    public Renderer[] associatedCharacter;
    public Renderer blocker;
    public ParticleSystem particle;
    public Database DB;
    public MusicFader musicToFade;
    /// <summary>
    /// With the default 4 seconds, the card shows from 0 to 4 s, fades out from 4 s and is finished
    /// at 5 s.
    /// </summary>
    public float visibleDelay;
    public bool epilogue;
    public TextCrawl2() {
        visibleDelay = 4F;
        epilogue = true;
    }
    public virtual void Update()
    {
        timer = timer + Time.deltaTime;
        // The fade-in adds 2 alpha per second, so starting from 0 it is full after half a second
        // and is clamped at 1.
        if (!(myRenderer.material.color.a >= 1) && !(this.timer >= visibleDelay)) {
            // This runs on the first fade-in frame only. The particle starts inside the loop, so
            // it plays only when at least one associated character is listed.
            if (!(myRenderer.enabled)) {
                myRenderer.enabled = true;
                int i = 0;
                for (; i < associatedCharacter.Length; ++i) {
                    ((associatedCharacter[i] as Renderer)).enabled = true;
                    if (particle && !particle.isPlaying) particle.Play();
                }
            }
            float cardAlpha = myRenderer.material.color.a + Time.deltaTime * 2;
            Color cardColor = myRenderer.material.color;
            cardColor.a = cardAlpha;
            myRenderer.material.color = cardColor;
            if (!(myRenderer.material.color.a <= 1)) {
                Color clampedColor = myRenderer.material.color;
                clampedColor.a = 1;
                myRenderer.material.color = clampedColor;
            }
        }
        // A blocker, when present, fades out at the same rate while the card fades in, and is
        // clamped at 0.
        if (blocker) if (!(blocker.material.color.a <= 0) && !(this.timer >= visibleDelay)) {
            float blockerAlpha = blocker.material.color.a - Time.deltaTime * 2;
            Color blockerColor = blocker.material.color;
            blockerColor.a = blockerAlpha;
            blocker.material.color = blockerColor;
            if (!(blocker.material.color.a >= 0)) {
                Color clampedColor = blocker.material.color;
                clampedColor.a = 0;
                blocker.material.color = clampedColor;
            }
        }
        // From visibleDelay onward, the card fades out and the blocker fades back in, each at 2
        // per second, and the particle stops.
        if (!(this.timer < visibleDelay)) {
            float cardAlpha = myRenderer.material.color.a - Time.deltaTime * 2;
            Color cardColor = myRenderer.material.color;
            cardColor.a = cardAlpha;
            myRenderer.material.color = cardColor;
            if (blocker) {
                float blockerAlpha = blocker.material.color.a + Time.deltaTime * 2;
                Color blockerColor = blocker.material.color;
                blockerColor.a = blockerAlpha;
                blocker.material.color = blockerColor;
                if (!(blocker.material.color.a <= 1)) {
                    Color clampedColor = blocker.material.color;
                    clampedColor.a = 1;
                    blocker.material.color = clampedColor;
                }
            }
            if (particle && particle.isPlaying) particle.Stop();
        }
        // Disabling the component ends Update, so this hand-off runs once; coroutines already
        // started keep running on the component.
        if (!(this.timer < visibleDelay + 1)) {
            enabled = false;
            myRenderer.enabled = false;
            int i = 0;
            for (; i < associatedCharacter.Length; ++i) {
                ((associatedCharacter[i] as Renderer)).enabled = false;
            }
            if (nextUp) {
                if (particle) particle.Clear();
                nextUp.enabled = true;
            } else {
                if (musicToFade) musicToFade.fade = true;
                // epilogue defaults to true, so goToMap runs only for a card that has it switched
                // off.
                if (!(epilogue)) {
                    StartCoroutine("goToMap");
                } else {
                    StartCoroutine("goToEpilogue");
                }
            }
        }
    }
    public virtual IEnumerator goToEpilogue()
    {
        DB = (Database)((GameObject.Find("**DATABASE")).GetComponent(typeof(Database)));
        // The track is cleared at once. After one second, quest 42's status picks the scene:
        // active gives Epilogue, any other status gives Epilogue2.
        DB.musicManager.activeTrack = MusicName.empty;
        yield return new WaitForSeconds(1);
        if ((DB.quests.quests[42]).status == QuestStatus.active) {
            DB.levelToLoad = "Epilogue";
        } else {
            DB.levelToLoad = "Epilogue2";
        }
        DB.doorToEnter = "Exit_Main";
        Application.LoadLevel("middleman");
    }
    public virtual IEnumerator goToMap()
    {
        yield return new WaitForSeconds(1.2F);
        DB = (Database)((GameObject.Find("**DATABASE")).GetComponent(typeof(Database)));
        ((DB.quests.quests[76])).status = QuestStatus.complete;
        PlayerPrefs.SetInt("NG+", 1);
        DB.requestSave();
        DB.levelToLoad = "map";
        DB.doorToEnter = "Exit_Main";
        Application.LoadLevel("middleman");
    }
    public virtual void Main()
    {
    }
}
