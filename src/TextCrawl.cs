/*
 * Scrolls a text crawl upward, fades it out, then hands control to the first TextCrawl2 card.
 * Awake finds or creates the shared database, starts the active music track and prepares the text
 * before the first Update moves it.
 */
using System;
using UnityEngine;
[Serializable]
public partial class TextCrawl : MonoBehaviour
{
    public TextMesh myText;
    public Renderer myTextMesh;
    public Transform myTransform;
    public Renderer myRenderer;
    public string textCrawlContents;
    public Database DB;
    public TextCrawl2 nextUp;
    public AudioSource music;
    public TextCrawl() {
    }
    public virtual void Awake()
    {
        // Reuses the scene object named **DATABASE, or else instantiates the DATABASE resource and
        // gives it that name so later lookups by name find it.
        if (GameObject.Find("**DATABASE")) DB = (Database)GameObject.Find("**DATABASE").GetComponent(typeof(Database)); else {
            GameObject SpawnDB = (GameObject)Instantiate(Resources.Load("DATABASE"));
            SpawnDB.transform.name = "**DATABASE";
            DB = (Database)SpawnDB.GetComponent(typeof(Database));
        }
        // Volume is master times music times the active track's own adjustment, e.g. 0.8 * 0.5 *
        // 1.2 = 0.48. With no track chosen (empty) the music does not start, as in startMusic.
        if (DB.music && DB.musicManager.activeTrack != MusicName.empty) {
            music.volume = DB.masterVolume * DB.musicVolume * ((DB.musicManager.musicTracks[(int)DB.musicManager.activeTrack])).volumeAdjust;
            music.Play();
        }
        updateText();
    }
    public virtual void Update()
    {
        // The crawl rises 6 units per second, independent of frame rate.
        float scrollY = myTransform.position.y + Time.deltaTime * 6;
        Vector3 crawlPosition = myTransform.position;
        crawlPosition.y = scrollY;
        myTransform.position = crawlPosition;
        // Past y 275 the alpha drops 0.2 per second, so a fully opaque crawl takes 5 seconds to
        // vanish.
        if (!(myTransform.position.y <= 275)) {
            float fadeAlpha = myRenderer.material.color.a - Time.deltaTime * 0.2F;
            Color fadeColor = myRenderer.material.color;
            fadeColor.a = fadeAlpha;
            myRenderer.material.color = fadeColor;
            // Disabling this component stops the scrolling, and the next card then runs its own
            // timed sequence.
            if (!(myRenderer.material.color.a > 0)) {
                enabled = false;
                myRenderer.enabled = false;
                nextUp.enabled = true;
            }
        }
    }
    public virtual void updateText()
    {
        // The processed result replaces the field, so calling updateText again processes text that
        // was already processed.
        textCrawlContents = extractSpecialCharacters(textCrawlContents);
        assignText(textCrawlContents, -82);
    }
    public virtual void Main()
    {
    }
}
