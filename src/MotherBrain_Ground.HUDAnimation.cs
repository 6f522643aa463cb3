public partial class MotherBrain_Ground : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Advances the HUD by one frame: level-up banner, potion counter, music fade, message stack,
    /// speech balloons with their arrows, thought bubble, top and bottom bars, side buttons, XP and
    /// health bars, and the action bar slots. Each step reads shared state such as DB, flags like
    /// levelingUp and showTopSpeech, and the player target. It then eases transforms toward a goal
    /// with a Lerp scaled by Time.deltaTime, so it is built to run once per frame. Most writes sit
    /// behind an inequality guard, so nothing is reassigned once a value exactly matches its goal.
    /// </summary>
    public virtual void HUDAnimation() {
        if (levelingUp) {
            // On the first levelingUp frame the banner is not yet at its shown height, so it is
            // snapped to y 399.6 with scale zero, and the block below grows it from nothing. Later
            // frames skip this because y already matches.
            if (levelUpUI.localPosition.y != 399.6f) {
                UnityEngine.Vector3 position;
                position = levelUpUI.localPosition;
                position.y = 399.6f;
                levelUpUI.localPosition = position;
                levelUpUI.localScale = new UnityEngine.Vector3(0, 0, 0);
            }
            // Grows the banner evenly toward scale 2. Only x is lerped; y and z are then copied
            // from x. Time.deltaTime is already multiplied by Time.timeScale, so dividing by
            // timeScale keeps the grow speed the same in slow motion. At 60 fps with timeScale 1,
            // t is 15 × 0.0167 ≈ 0.25, so each frame closes about a quarter of the remaining gap.
            if (levelUpUI.localScale.x != 2) {
                UnityEngine.Vector3 scale;
                scale = levelUpUI.localScale;
                scale.x = UnityEngine.Mathf.Lerp(levelUpUI.localScale.x, 2, 15 * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
                levelUpUI.localScale = scale;
                scale = levelUpUI.localScale;
                scale.y = levelUpUI.localScale.x;
                levelUpUI.localScale = scale;
                scale = levelUpUI.localScale;
                scale.z = levelUpUI.localScale.x;
                levelUpUI.localScale = scale;
            }
            // The fader is switched on only once per level-up; the check avoids toggling the
            // component every frame.
            if (!levelUpFader.enabled) {
                levelUpFader.enabled = true;
            }
        } else {
            // Runs once when levelingUp ends: the fader is turned off and the banner is parked at
            // y 500 until the next level-up resets it.
            if (!levelingUp && levelUpFader.enabled) {
                levelUpFader.enabled = false;
                UnityEngine.Vector3 position;
                position = levelUpUI.localPosition;
                position.y = 500;
                levelUpUI.localPosition = position;
            }
        }
        // redBorders[8] is the red border of action slot 8, which the slot logic further down
        // raises to y 0 while that slot is shown as unusable. While it is up, the potion display
        // material gets the fixed r, g and b set here. The r check stops the three writes from
        // repeating every frame.
        if (redBorders[8].localPosition.y == 0) {
            if (potionDisplayRend.material.color.r != 0.156862751f) {
                UnityEngine.Color color;
                color = potionDisplayRend.material.color;
                color.r = 0.156862751f;
                potionDisplayRend.material.color = color;
                color = potionDisplayRend.material.color;
                color.g = 0.0509803928f;
                potionDisplayRend.material.color = color;
                color = potionDisplayRend.material.color;
                color.b = 0.0509803928f;
                potionDisplayRend.material.color = color;
            }
        }
        // When slot 8's red border is lowered, the potion display returns to an opaque grey of
        // 0.25 on each channel.
        if (redBorders[8].localPosition.y != 0) {
            if (potionDisplayRend.material.color.r != 0.25f) {
                potionDisplayRend.material.color = new UnityEngine.Color(0.25f, 0.25f, 0.25f, 1);
            }
        }
        // Lowers the music source by master × music × the active track's volumeAdjust per scaled
        // second. With all three at 1 the volume drops by 1 each second. Nothing is faded while
        // the active track is MusicName.empty, which also keeps that value from being used as a
        // musicTracks index.
        if (musicFade && DB.musicManager.activeTrack != MusicName.empty) {
            musicTrack.volume = musicTrack.volume - UnityEngine.Time.deltaTime * DB.masterVolume * DB.musicVolume * DB.musicManager.musicTracks[((int)(DB.musicManager.activeTrack))].volumeAdjust;
        }
        {
            int i;
            int messageCount;
            i = 0;
            // Each message carries a life timer counted in real time (deltaTime / timeScale).
            // While life is above 0.3 the message ticks down and slides in sideways. In its last
            // 0.3 it rises and carries the rest of the stack with it, and it finishes when it
            // reaches its resting height and life is forced to 0.
            messageCount = UnityScript.Lang.Extensions.get_length(textMessages);
            for (; i < messageCount; i++) {
                if (!(textMessages[i].life <= 0)) {
                    float removed_time;
                    // removed_time keeps the life value from before this frame's decrement, so the
                    // check further down can spot the single frame in which life crosses 1.7.
                    removed_time = textMessages[i].life;
                    textMessages[i].life = textMessages[i].life - UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
                    if (textMessages[i].icon.enabled) {
                        // The icon darkens toward 0.25 at 2.4 per real second and is clamped at
                        // 0.25. Green and blue are copied from red, so it ends as a grey. Starting
                        // from 1.0, the fade takes (1 − 0.25) / 2.4 ≈ 0.31 s.
                        if (!(textMessages[i].icon.material.color.r <= 0.25f)) {
                            UnityEngine.Color color;
                            color = textMessages[i].icon.material.color;
                            color.r = textMessages[i].icon.material.color.r - UnityEngine.Time.deltaTime * 2.4f / UnityEngine.Time.timeScale;
                            textMessages[i].icon.material.color = color;
                            if (!(textMessages[i].icon.material.color.r >= 0.25f)) {
                                color = textMessages[i].icon.material.color;
                                color.r = 0.25f;
                                textMessages[i].icon.material.color = color;
                            }
                            color = textMessages[i].icon.material.color;
                            color.g = textMessages[i].icon.material.color.r;
                            textMessages[i].icon.material.color = color;
                            color = textMessages[i].icon.material.color;
                            color.b = textMessages[i].icon.material.color.r;
                            textMessages[i].icon.material.color = color;
                        }
                    }
                    // True only on the frame life drops across 1.7, for example 1.71 before and
                    // 1.69 after. The icon is reset to white, and since red is then above 0.25 the
                    // fade above runs again from white.
                    if (textMessages[i].icon.enabled && !(removed_time <= 1.70f) && !(textMessages[i].life > 1.7f)) {
                        textMessages[i].icon.material.color = new UnityEngine.Color(1, 1, 1);
                    }
                }
                if (!(textMessages[i].life <= 0)) {
                    // A live message to the right of HUDTopRight slides left onto its x at 15 per
                    // real second. A message already at or left of that x is not moved.
                    if (!(textMessages[i].tran.position.x <= HUDTopRight.position.x)) {
                        UnityEngine.Vector3 position;
                        position = textMessages[i].tran.position;
                        position.x = UnityEngine.Mathf.Lerp(textMessages[i].tran.position.x, HUDTopRight.position.x, UnityEngine.Time.deltaTime * 15f / UnityEngine.Time.timeScale);
                        textMessages[i].tran.position = position;
                    }
                }
                // The last 0.3 of life is the exit phase. The message eases up toward HUDTopRight
                // y + this_height + 0.1. The extra 0.1 places the lerp goal beyond the real stop
                // at y + this_height, so the snap below is reached in finite time instead of being
                // approached forever.
                if (!(textMessages[i].life > 0.3f) && !(textMessages[i].life <= 0)) {
                    float init_y;
                    // init_y records the height before this frame's rise, so the other messages
                    // can be moved by the same delta afterwards.
                    init_y = textMessages[i].tran.position.y;
                    float this_height;
                    // Row height is 0.9284 × messageScale for a text-only message and 1.51 ×
                    // messageScale when its icon is enabled. With messageScale 1, a plain message
                    // comes to rest 0.9284 above HUDTopRight.
                    this_height = 0.9284f * messageScale;
                    if (textMessages[i].icon.enabled) {
                        this_height = 1.51f * messageScale;
                    }
                    UnityEngine.Vector3 position;
                    position = textMessages[i].tran.position;
                    position.y = UnityEngine.Mathf.Lerp(textMessages[i].tran.position.y, HUDTopRight.position.y + this_height + 0.1f, UnityEngine.Time.deltaTime * 12 / UnityEngine.Time.timeScale);
                    textMessages[i].tran.position = position;
                    // Once past the resting height, the message is snapped onto it and its life
                    // set to 0. From the next frame the life <= 0 guards above leave it untouched.
                    if (!(textMessages[i].tran.position.y <= HUDTopRight.position.y + this_height)) {
                        position = textMessages[i].tran.position;
                        position.y = HUDTopRight.position.y + this_height;
                        textMessages[i].tran.position = position;
                        textMessages[i].life = 0;
                    }
                    {
                        int j;
                        int otherCount;
                        j = 0;
                        otherCount = UnityScript.Lang.Extensions.get_length(textMessages);
                        // Every other message with more than 0.3 life left moves up by exactly as
                        // much as this one moved this frame (its y now minus init_y), so the queue
                        // scrolls as one block. Messages in their own exit phase, or already
                        // finished, are not shifted.
                        for (; j < otherCount; j++) {
                            if ((j != i) && !(textMessages[j].life <= 0.30f)) {
                                UnityEngine.Vector3 otherPosition;
                                otherPosition = textMessages[j].tran.position;
                                otherPosition.y = textMessages[j].tran.position.y + (textMessages[i].tran.position.y - init_y);
                                textMessages[j].tran.position = otherPosition;
                            }
                        }
                    }
                }
            }
        }
        // Difficulty −2 keeps the potion counter blank. Otherwise the count shows only in combat
        // with at least one potion. It is blanked at zero potions or in the friendly state, and in
        // other combinations the text is left as it was. Comparing against ToString avoids
        // assigning the same string every frame.
        if (DB.difficulty == -2) {
            potionDisplay.text = System.String.Empty;
        } else {
            if (DB.potionCount > 0 && actionBarState == ActionBarState.combat) {
                if (potionDisplay.text != DB.potionCount.ToString()) {
                    potionDisplay.text = DB.potionCount.ToString();
                }
            } else {
                if (DB.potionCount == 0 && potionDisplay.text != System.String.Empty || actionBarState == ActionBarState.friendly && potionDisplay.text != System.String.Empty) {
                    potionDisplay.text = System.String.Empty;
                }
            }
        }
        // The top balloon eases to its anchor x when shown and to anchor + 16 when hidden; the
        // bottom balloon hides at anchor − 16. These lerps use 12 × deltaTime without dividing by
        // timeScale, so unlike the bar and message animations they slow down with the game clock.
        if (showTopSpeech) {
            if (speechBalloonTop.position.x != speechBalloonTopAnchor.x) {
                UnityEngine.Vector3 position;
                position = speechBalloonTop.position;
                position.x = UnityEngine.Mathf.Lerp(speechBalloonTop.position.x, speechBalloonTopAnchor.x, 12 * UnityEngine.Time.deltaTime);
                speechBalloonTop.position = position;
            }
        } else {
            if (!showTopSpeech) {
                if (speechBalloonTop.position.x != speechBalloonTopAnchor.x + 16) {
                    UnityEngine.Vector3 position;
                    position = speechBalloonTop.position;
                    position.x = UnityEngine.Mathf.Lerp(speechBalloonTop.position.x, speechBalloonTopAnchor.x + 16, 12 * UnityEngine.Time.deltaTime);
                    speechBalloonTop.position = position;
                }
            }
        }
        if (showBottomSpeech) {
            if (speechBalloonBottom.position.x != speechBalloonBottomAnchor.x) {
                UnityEngine.Vector3 position;
                position = speechBalloonBottom.position;
                position.x = UnityEngine.Mathf.Lerp(speechBalloonBottom.position.x, speechBalloonBottomAnchor.x, 12 * UnityEngine.Time.deltaTime);
                speechBalloonBottom.position = position;
            }
        } else {
            if (!showBottomSpeech) {
                if (speechBalloonBottom.position.x != speechBalloonBottomAnchor.x - 16) {
                    UnityEngine.Vector3 position;
                    position = speechBalloonBottom.position;
                    position.x = UnityEngine.Mathf.Lerp(speechBalloonBottom.position.x, speechBalloonBottomAnchor.x - 16, 12 * UnityEngine.Time.deltaTime);
                    speechBalloonBottom.position = position;
                }
            }
        }
        // shrinkTopSpeech scales the whole top balloon to 0.7 and back to 1. Only x is compared
        // because Vector3.Lerp moves all three axes together toward a uniform goal.
        if (shrinkTopSpeech) {
            if (speechBalloonTop.localScale.x != 0.7f) {
                speechBalloonTop.localScale = UnityEngine.Vector3.Lerp(speechBalloonTop.localScale, new UnityEngine.Vector3(0.7f, 0.7f, 0.7f), 10 * UnityEngine.Time.deltaTime);
            }
        } else {
            if (!shrinkTopSpeech) {
                if (speechBalloonTop.localScale.x != 1) {
                    speechBalloonTop.localScale = UnityEngine.Vector3.Lerp(speechBalloonTop.localScale, new UnityEngine.Vector3(1, 1, 1), 10 * UnityEngine.Time.deltaTime);
                }
            }
        }
        // While the top balloon is shown, its portrait grows to 1.168231, the arrow base widens to
        // x scale 2, and the portrait fades to grey 0.25 at 1 per second with green and blue
        // following red. From white the fade takes 0.75 s. Any red other than 0.25 enters this
        // branch, so a value already below 0.25 is lifted to 0.25 by the clamp.
        if (showTopSpeech) {
            if (topSpeechPortrait.localScale.x != 1.168231f) {
                topSpeechPortrait.localScale = UnityEngine.Vector3.Lerp(topSpeechPortrait.localScale, new UnityEngine.Vector3(1.168231f, 1.168231f, 1.168231f), 10 * UnityEngine.Time.deltaTime);
            }
            if (topSpeechArrow[0].localScale.x != 2) {
                UnityEngine.Vector3 scale;
                scale = topSpeechArrow[0].localScale;
                scale.x = UnityEngine.Mathf.Lerp(topSpeechArrow[0].localScale.x, 2, 10 * UnityEngine.Time.deltaTime);
                topSpeechArrow[0].localScale = scale;
            }
            if (topSpeechPortraitRend.material.color.r != 0.25f) {
                UnityEngine.Color color;
                color = topSpeechPortraitRend.material.color;
                color.r = topSpeechPortraitRend.material.color.r - UnityEngine.Time.deltaTime * 1;
                topSpeechPortraitRend.material.color = color;
                if (!(topSpeechPortraitRend.material.color.r >= 0.25f)) {
                    color = topSpeechPortraitRend.material.color;
                    color.r = 0.25f;
                    topSpeechPortraitRend.material.color = color;
                }
                color = topSpeechPortraitRend.material.color;
                color.g = topSpeechPortraitRend.material.color.r;
                topSpeechPortraitRend.material.color = color;
                color = topSpeechPortraitRend.material.color;
                color.b = topSpeechPortraitRend.material.color.r;
                topSpeechPortraitRend.material.color = color;
            }
        }
        // Same portrait, arrow and grey fade as the top balloon, for the bottom speaker.
        if (showBottomSpeech) {
            if (bottomSpeechPortrait.localScale.x != 1.168231f) {
                bottomSpeechPortrait.localScale = UnityEngine.Vector3.Lerp(bottomSpeechPortrait.localScale, new UnityEngine.Vector3(1.168231f, 1.168231f, 1.168231f), 10 * UnityEngine.Time.deltaTime);
            }
            if (bottomSpeechArrow[0].localScale.x != 2) {
                UnityEngine.Vector3 scale;
                scale = bottomSpeechArrow[0].localScale;
                scale.x = UnityEngine.Mathf.Lerp(bottomSpeechArrow[0].localScale.x, 2, 10 * UnityEngine.Time.deltaTime);
                bottomSpeechArrow[0].localScale = scale;
            }
            if (bottomSpeechPortraitRend.material.color.r != 0.25f) {
                UnityEngine.Color color;
                color = bottomSpeechPortraitRend.material.color;
                color.r = bottomSpeechPortraitRend.material.color.r - UnityEngine.Time.deltaTime * 1;
                bottomSpeechPortraitRend.material.color = color;
                if (!(bottomSpeechPortraitRend.material.color.r >= 0.25f)) {
                    color = bottomSpeechPortraitRend.material.color;
                    color.r = 0.25f;
                    bottomSpeechPortraitRend.material.color = color;
                }
                color = bottomSpeechPortraitRend.material.color;
                color.g = bottomSpeechPortraitRend.material.color.r;
                bottomSpeechPortraitRend.material.color = color;
                color = bottomSpeechPortraitRend.material.color;
                color.b = bottomSpeechPortraitRend.material.color.r;
                bottomSpeechPortraitRend.material.color = color;
            }
        }
        // t holds the speaker's screen position in pixels, and pos holds that same screen point
        // placed in the HUD camera's world space.
        UnityEngine.Vector2 t;
        UnityEngine.Vector3 pos;
        if (showTopSpeech && topSpeechArrowTarget) {
            // Projects a point 2.4 units above the speaker through the world camera. The cast to
            // Vector2 drops the depth component.
            t = ((UnityEngine.Vector2)(cameraLens.WorldToScreenPoint(topSpeechArrowTarget.position + new UnityEngine.Vector3(0, 2.4f, 0))));
            UnityEngine.Vector3 arrowPosition;
            arrowPosition = topSpeechArrow[0].localPosition;
            // The arrow base x is a linear map of the speaker's screen fraction: 1 − 4.9 × (t.x /
            // Screen.width). The left edge gives 1, the centre gives 1 − 2.45 = −1.45, and the
            // right edge gives −3.9. It eases there at 10 × deltaTime.
            arrowPosition.x = UnityEngine.Mathf.Lerp(topSpeechArrow[0].localPosition.x, 1 - 4.9f * (t.x / UnityEngine.Screen.width), UnityEngine.Time.deltaTime * 10);
            topSpeechArrow[0].localPosition = arrowPosition;
            // The arrow tip goes to the same screen point, 5 units in front of the HUD camera, so
            // on screen it lands on the speaker.
            pos = HUDCamera.ScreenToWorldPoint(new UnityEngine.Vector3(t.x, t.y, 5f));
            topSpeechArrow[1].position = pos;
            // The top arrow fades out at 3 alpha per second when its tip is less than 0.8 below
            // the base, when the base has slid left of −3.3, or when tip and base are more than
            // 6.5 apart. Otherwise it fades in, stopping once alpha reaches 1 or more.
            if (topSpeechArrow[1].position.y > topSpeechArrow[0].position.y - 0.8f || topSpeechArrow[0].localPosition.x < -3.3f || UnityEngine.Vector3.Distance(topSpeechArrow[0].position, topSpeechArrow[1].position) > 6.5f) {
                if (!(topSpeechArrowRend.material.color.a <= 0)) {
                    UnityEngine.Color color;
                    color = topSpeechArrowRend.material.color;
                    color.a = topSpeechArrowRend.material.color.a - UnityEngine.Time.deltaTime * 3;
                    topSpeechArrowRend.material.color = color;
                }
            } else {
                if (!(topSpeechArrowRend.material.color.a >= 1)) {
                    UnityEngine.Color color;
                    color = topSpeechArrowRend.material.color;
                    color.a = topSpeechArrowRend.material.color.a + UnityEngine.Time.deltaTime * 3;
                    topSpeechArrowRend.material.color = color;
                }
            }
        }
        if (showBottomSpeech && bottomSpeechArrowTarget) {
            // The bottom arrow aims 3.2 units above its speaker and maps the base to 3.6 − 4.9 ×
            // fraction. That gives 3.6 at the left edge, 1.15 at the centre and −1.3 at the right
            // edge.
            t = ((UnityEngine.Vector2)(cameraLens.WorldToScreenPoint(bottomSpeechArrowTarget.position + new UnityEngine.Vector3(0, 3.2f, 0))));
            UnityEngine.Vector3 arrowPosition;
            arrowPosition = bottomSpeechArrow[0].localPosition;
            arrowPosition.x = UnityEngine.Mathf.Lerp(bottomSpeechArrow[0].localPosition.x, 3.6f - 4.9f * (t.x / UnityEngine.Screen.width), UnityEngine.Time.deltaTime * 10);
            bottomSpeechArrow[0].localPosition = arrowPosition;
            pos = HUDCamera.ScreenToWorldPoint(new UnityEngine.Vector3(t.x, t.y, 5f));
            bottomSpeechArrow[1].position = pos;
            // Fades out at 2 per second when the tip sits less than 0.8 above the base while alpha
            // is still positive, or when the base is right of local x 3.3. Otherwise it fades in
            // toward 1.
            if (!(bottomSpeechArrow[1].position.y >= bottomSpeechArrow[0].position.y + 0.8f) && bottomSpeechArrowRend.material.color.a > 0 || !(bottomSpeechArrow[0].localPosition.x <= 3.3f)) {
                UnityEngine.Color color;
                color = bottomSpeechArrowRend.material.color;
                color.a = bottomSpeechArrowRend.material.color.a - UnityEngine.Time.deltaTime * 2;
                bottomSpeechArrowRend.material.color = color;
            } else {
                if (!(bottomSpeechArrowRend.material.color.a >= 1)) {
                    UnityEngine.Color color;
                    color = bottomSpeechArrowRend.material.color;
                    color.a = bottomSpeechArrowRend.material.color.a + UnityEngine.Time.deltaTime * 2;
                    bottomSpeechArrowRend.material.color = color;
                }
            }
        }
        float yDif;
        // The three thought-bubble puffs are laid along the bottom arrow every frame from its
        // current base and tip, whether or not the bottom balloon is shown. xDif and yDif are the
        // base-to-tip offsets.
        yDif = bottomSpeechArrow[1].position.y - bottomSpeechArrow[0].position.y;
        float xDif;
        xDif = bottomSpeechArrow[1].position.x - bottomSpeechArrow[0].position.x;
        // The first puff sits 10% of the x offset and 20% of the y offset out from the base.
        thoughtBubble[0].position = bottomSpeechArrow[0].position + new UnityEngine.Vector3(0.1f * xDif, 0.2f * yDif, 0);
        // The last puff is pulled back from the tip by 30% of x and 10% of y for size 1, and by
        // 40% and 25% for size 1.5. Any other baseBubbleSize leaves thoughtBubble[2] where it was
        // last placed.
        if (baseBubbleSize == 1) {
            thoughtBubble[2].position = bottomSpeechArrow[1].position - new UnityEngine.Vector3(0.3f * xDif, 0.1f * yDif, 0);
        } else {
            if (baseBubbleSize == 1.5f) {
                thoughtBubble[2].position = bottomSpeechArrow[1].position - new UnityEngine.Vector3(0.4f * xDif, 0.25f * yDif, 0);
            }
        }
        // The middle puff starts at the midpoint of the outer two and is then nudged by −15% of
        // their x gap and +15% of their y gap. With outer puffs at (0,0) and (2,4), it goes to
        // (1,2) and then to (0.7,2.6).
        thoughtBubble[1].position = thoughtBubble[0].position + 0.5f * (thoughtBubble[2].position - thoughtBubble[0].position);
        thoughtBubble[1].position = new UnityEngine.Vector3(-0.15f * (thoughtBubble[2].position.x - thoughtBubble[0].position.x), 0.15f * (thoughtBubble[2].position.y - thoughtBubble[0].position.y), 0) + thoughtBubble[1].position;
        // All three puffs ease to a uniform baseBubbleSize at 10 × deltaTime.
        if (thoughtBubble[0].localScale.x != baseBubbleSize) {
            thoughtBubble[0].localScale = UnityEngine.Vector3.Lerp(thoughtBubble[0].localScale, new UnityEngine.Vector3(baseBubbleSize, baseBubbleSize, baseBubbleSize), 10 * UnityEngine.Time.deltaTime);
        }
        if (thoughtBubble[1].localScale.x != baseBubbleSize) {
            thoughtBubble[1].localScale = UnityEngine.Vector3.Lerp(thoughtBubble[1].localScale, new UnityEngine.Vector3(baseBubbleSize, baseBubbleSize, baseBubbleSize), 10 * UnityEngine.Time.deltaTime);
        }
        if (thoughtBubble[2].localScale.x != baseBubbleSize) {
            thoughtBubble[2].localScale = UnityEngine.Vector3.Lerp(thoughtBubble[2].localScale, new UnityEngine.Vector3(baseBubbleSize, baseBubbleSize, baseBubbleSize), 10 * UnityEngine.Time.deltaTime);
        }
        bool testMode;
        // testMode starts true and is cleared only on frames where the top bar is moving toward
        // its raised height. The button section below then slides the buttons away instead of
        // laying them out.
        testMode = true;
        // In normal play the top bar eases to healthBarAnchor. While talking, levelingUp,
        // merchantActive or at health 0 or below, it eases to 1.8 above that. Once it sits exactly
        // on its goal neither branch writes, and testMode stays true.
        if (playerState != CharacterState.talking && HUDTop.position.y != healthBarAnchor && !levelingUp && !merchantActive && DB.health > 0) {
            UnityEngine.Vector3 position;
            position = HUDTop.position;
            position.y = UnityEngine.Mathf.Lerp(HUDTop.position.y, healthBarAnchor, 10 * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
            HUDTop.position = position;
        } else {
            if (playerState == CharacterState.talking && HUDTop.position.y != healthBarAnchor + 1.8f || levelingUp && HUDTop.position.y != healthBarAnchor + 1.8f || merchantActive && HUDTop.position.y != healthBarAnchor + 1.8f || DB.health <= 0 && HUDTop.position.y != healthBarAnchor + 1.8f) {
                UnityEngine.Vector3 position;
                position = HUDTop.position;
                position.y = UnityEngine.Mathf.Lerp(HUDTop.position.y, healthBarAnchor + 1.8f, 10 * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
                HUDTop.position = position;
                testMode = false;
            }
        }
        // Buttons are laid out only when the top bar is not retreating, no level-up, talk or
        // merchant is active, and menuOkay() returns true. Otherwise the else branch eases both
        // buttons out.
        if (testMode && !levelingUp && playerState != CharacterState.talking && !merchantActive && menuOkay()) {
            // The level-up button slides in to local x 0 while DB.pointsToSpend is positive. With
            // none left it jumps straight to x 10 without easing. At LVL 3 and above, levelUpText
            // is blanked while the button slides in.
            if (DB.pointsToSpend > 0) {
                if (levelUpButton.localPosition.x != 0) {
                    UnityEngine.Vector3 position;
                    position = levelUpButton.localPosition;
                    position.x = UnityEngine.Mathf.Lerp(levelUpButton.localPosition.x, 0, 10 * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
                    levelUpButton.localPosition = position;
                    if (DB.LVL >= 3 && levelUpText.text != System.String.Empty) {
                        levelUpText.text = System.String.Empty;
                    }
                }
            } else {
                if (DB.pointsToSpend <= 0) {
                    if (levelUpButton.localPosition.x != 10) {
                        UnityEngine.Vector3 position;
                        position = levelUpButton.localPosition;
                        position.x = 10;
                        levelUpButton.localPosition = position;
                    }
                }
            }
            // The escape button slides in to local x 0. escapeTextCountdown only runs down while
            // the button has not exactly reached 0.
            if (escapeAvailable) {
                if (escapeButton.localPosition.x != 0) {
                    escapeTextCountdown -= UnityEngine.Time.deltaTime;
                    UnityEngine.Vector3 position;
                    position = escapeButton.localPosition;
                    position.x = UnityEngine.Mathf.Lerp(escapeButton.localPosition.x, 0, 10 * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
                    escapeButton.localPosition = position;
                    // After the countdown ends, for a player who has never escaped, the hint text
                    // fades at 1.6 alpha per second and its renderer is disabled once alpha is no
                    // longer positive. If DB.escapedBefore is set, the hint is disabled at once
                    // instead.
                    if (!DB.escapedBefore && !(escapeTextCountdown > 0)) {
                        if (!(escapeTextRenderer.material.color.a <= 0)) {
                            UnityEngine.Color color;
                            color = escapeTextRenderer.material.color;
                            color.a = escapeTextRenderer.material.color.a - UnityEngine.Time.deltaTime * 1.6f;
                            escapeTextRenderer.material.color = color;
                            if (!(escapeTextRenderer.material.color.a > 0)) {
                                escapeTextRenderer.enabled = false;
                            }
                        }
                    }
                    if (DB.escapedBefore && escapeTextRenderer.enabled) {
                        escapeTextRenderer.enabled = false;
                    }
                }
            }
            if (escapeAvailable) {
                // The escape button's height depends on the level-up button. While that button is
                // left of x 9, escape sits lower at −2.444061; otherwise it takes the upper spot
                // at −0.6799927.
                if (!(levelUpButton.localPosition.x >= 9)) {
                    UnityEngine.Vector3 position;
                    position = escapeButton.localPosition;
                    position.y = -2.444061f;
                    escapeButton.localPosition = position;
                } else {
                    UnityEngine.Vector3 position;
                    position = escapeButton.localPosition;
                    position.y = -0.6799927f;
                    escapeButton.localPosition = position;
                }
            }
        } else {
            // Outside normal layout, both buttons ease toward local x 10 at a real-time rate.
            if (levelUpButton.position.x != 10) {
                UnityEngine.Vector3 position;
                position = levelUpButton.localPosition;
                position.x = UnityEngine.Mathf.Lerp(levelUpButton.localPosition.x, 10, 10 * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
                levelUpButton.localPosition = position;
            }
            if (escapeButton.localPosition.x != 10) {
                UnityEngine.Vector3 position;
                position = escapeButton.localPosition;
                position.x = UnityEngine.Mathf.Lerp(escapeButton.localPosition.x, 10, 10 * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
                escapeButton.localPosition = position;
            }
        }
        // The bottom action bar eases to actionBarAnchor when showActionBar is set and neither
        // levelingUp nor autoPilot is. Otherwise it eases to 2.3 below the anchor.
        if (showActionBar && HUDBottom.position.y != actionBarAnchor && !levelingUp && !autoPilot) {
            UnityEngine.Vector3 position;
            position = HUDBottom.position;
            position.y = UnityEngine.Mathf.Lerp(HUDBottom.position.y, actionBarAnchor, 10 * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
            HUDBottom.position = position;
        } else {
            if (!showActionBar && HUDBottom.position.y != actionBarAnchor - 2.3f || levelingUp && HUDBottom.position.y != actionBarAnchor - 2.3f || autoPilot && HUDBottom.position.y != actionBarAnchor - 2.3f) {
                UnityEngine.Vector3 position;
                position = HUDBottom.position;
                position.y = UnityEngine.Mathf.Lerp(HUDBottom.position.y, actionBarAnchor - 2.3f, 10 * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale);
                HUDBottom.position = position;
            }
        }
        // Switches the bar to friendly when the player, not talking and not in crazyMode, has a
        // non-hostile target while the bar is in combat, or has a non-hostile target other than
        // currentFriendlyTarget. Storing that target makes ShowActionBar run once per new friendly
        // target instead of every frame.
        if (playerState != CharacterState.talking && playerTarget && !playerTarget.hostile && actionBarState == ActionBarState.combat && !crazyMode || playerState != CharacterState.talking && playerTarget && !playerTarget.hostile && currentFriendlyTarget != playerTarget && !crazyMode) {
            currentFriendlyTarget = playerTarget;
            actionBarState = ActionBarState.friendly;
            ShowActionBar();
        } else {
            // Returns from friendly to combat when the target turns hostile, crazyMode is on, or
            // there is no target, and rebuilds the bar through ShowActionBar.
            if (playerTarget && playerTarget.hostile && actionBarState == ActionBarState.friendly || crazyMode && actionBarState == ActionBarState.friendly || playerTarget == null && actionBarState == ActionBarState.friendly) {
                actionBarState = ActionBarState.combat;
                ShowActionBar();
            }
        }
        // Reaching DB.nextLevel calls levelUp() and snaps the XP bar to −0.105, its position for
        // zero progress. The bar then eases from there using whatever XP and nextLevel hold after
        // the call.
        if (DB.XP >= DB.nextLevel) {
            levelUp();
            UnityEngine.Vector3 position;
            position = XPbar.localPosition;
            position.x = -0.105f;
            XPbar.localPosition = position;
        }
        // The XP bar x is −0.105 − (XP / nextLevel) × 4.693. At 50 of 100 XP the goal is −0.105 −
        // 2.3465 = −2.4515, and a full bar sits at −4.798. It eases at 25 × deltaTime, so it
        // follows the game clock.
        if (XPbar.localPosition.x != -0.105f - DB.XP / DB.nextLevel * 4.693f) {
            UnityEngine.Vector3 position;
            position = XPbar.localPosition;
            position.x = UnityEngine.Mathf.Lerp(XPbar.localPosition.x, -0.105f - DB.XP / DB.nextLevel * 4.693f, 25 * UnityEngine.Time.deltaTime);
            XPbar.localPosition = position;
        }
        // yellowLocked is a countdown in scaled seconds. While it is positive, the yellow trailing
        // bar holds its position.
        if (yellowLocked > 0) {
            yellowLocked -= UnityEngine.Time.deltaTime;
        }
        // The health bar uses the same mapping as XP. At 30 of 120 health the goal is −0.105 −
        // 0.25 × 4.693 ≈ −1.278.
        if (healthBar.localPosition.x != -0.105f - DB.health / DB.maxHealth * 4.693f) {
            UnityEngine.Vector3 position;
            position = healthBar.localPosition;
            position.x = UnityEngine.Mathf.Lerp(healthBar.localPosition.x, -0.105f - DB.health / DB.maxHealth * 4.693f, 25 * UnityEngine.Time.deltaTime);
            healthBar.localPosition = position;
        }
        // Once the lock expires, the yellow bar follows health at 15 instead of 25, so it lags
        // behind the main bar. The pink bar copies the yellow bar's x each time it moves.
        if (!(yellowLocked > 0)) {
            if (healthBarYellow.localPosition.x != -0.105f - DB.health / DB.maxHealth * 4.693f) {
                UnityEngine.Vector3 position;
                position = healthBarYellow.localPosition;
                position.x = UnityEngine.Mathf.Lerp(healthBarYellow.localPosition.x, -0.105f - DB.health / DB.maxHealth * 4.693f, 15 * UnityEngine.Time.deltaTime);
                healthBarYellow.localPosition = position;
                position = healthBarPink.localPosition;
                position.x = healthBarYellow.localPosition.x;
                healthBarPink.localPosition = position;
            }
        }
        // While flashHealthBar counts down in scaled time, flashingInterval counts down in real
        // time. Each time the interval runs out, pinkBar toggles between y 6 and y 0 and 0.03 is
        // added back, giving about one toggle every 0.03 s. Adding rather than resetting carries
        // any overshoot into the next interval.
        if (flashHealthBar > 0) {
            flashingInterval = flashingInterval - UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
            if (!(flashingInterval > 0)) {
                if (pinkBar.localPosition.y != 6) {
                    UnityEngine.Vector3 position;
                    position = pinkBar.localPosition;
                    position.y = 6;
                    pinkBar.localPosition = position;
                } else {
                    UnityEngine.Vector3 position;
                    position = pinkBar.localPosition;
                    position.y = 0;
                    pinkBar.localPosition = position;
                }
                flashingInterval = flashingInterval + 0.03f;
            }
            flashHealthBar = flashHealthBar - UnityEngine.Time.deltaTime;
            // When the flash time is used up, the interval is restored for the next flash and the
            // pink bar is parked at y 6.
            if (!(flashHealthBar > 0)) {
                flashingInterval = 0.03f;
                UnityEngine.Vector3 position;
                position = pinkBar.localPosition;
                position.y = 6;
                pinkBar.localPosition = position;
            }
        }
        // In the combat state, each equipped slot runs its cooldown, fades its glow, checks its
        // activation requirements, and swaps between normal and red icon and border sets.
        // borderGlow, iconShade, redBorders, greyBorders, redIcons and normalIcons share the slot
        // index i with DB.equippedSkills and DB.remainingCooldowns.
        if (actionBarState == ActionBarState.combat) {
            {
                int i;
                int skillCount;
                i = 0;
                skillCount = UnityScript.Lang.Extensions.get_length(DB.equippedSkills);
                for (; i < skillCount; i++) {
                    bool cooldownNotPaused;
                    // A SummonMummy cooldown is frozen while any entry in myPet is a living mummy.
                    // An Aegis cooldown is frozen while mageBubble is above 0.
                    cooldownNotPaused = true;
                    if (DB.equippedSkills[i] == SkillName.SummonMummy) {
                        {
                            int j;
                            int petCount;
                            j = 0;
                            petCount = UnityScript.Lang.Extensions.get_length(myPet);
                            for (; j < petCount; j++) {
                                if (myPet[j] && myPet[j].petType == PetType.mummy && !(myPet[j].health <= 0)) {
                                    cooldownNotPaused = false;
                                }
                            }
                        }
                    } else {
                        if (DB.equippedSkills[i] == SkillName.Aegis && !(mageBubble <= 0)) {
                            cooldownNotPaused = false;
                        }
                    }
                    // A slot's glow fades at 3 alpha per real second and is disabled at zero. The
                    // slot held in queuedAbility keeps its glow.
                    if (borderGlow[i].enabled && queuedAbility != i) {
                        UnityEngine.Color color;
                        color = borderGlow[i].material.color;
                        color.a = borderGlow[i].material.color.a - 3f * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
                        borderGlow[i].material.color = color;
                        if (!(borderGlow[i].material.color.a > 0)) {
                            borderGlow[i].enabled = false;
                        }
                    }
                    // A cooldown ticks down at DB.cooldownSpeed per scaled second. While aura 30
                    // is active and cooldownSpeed is below 1.5, it ticks at 1.5 instead, so the
                    // aura raises slower speeds but never lowers faster ones.
                    if (DB.remainingCooldowns[i] > 0 && cooldownNotPaused != false) {
                        if (auras[30].auraDuration > 0 && DB.cooldownSpeed < 1.5f) {
                            DB.remainingCooldowns[i] = DB.remainingCooldowns[i] - UnityEngine.Time.deltaTime * 1.5f;
                        } else {
                            DB.remainingCooldowns[i] = DB.remainingCooldowns[i] - UnityEngine.Time.deltaTime * DB.cooldownSpeed;
                        }
                        UnityEngine.Vector3 shadePosition;
                        shadePosition = iconShade[i].localPosition;
                        // The shade's y runs from 0.5241155 − 1.048231 = −0.5241155 with the full
                        // cooldown left up to 0.5241155 at zero. Five of ten seconds left gives
                        // exactly 0.
                        shadePosition.y = 0.5241155f - 1.048231f * (DB.remainingCooldowns[i] / DB.cooldowns[i]);
                        iconShade[i].localPosition = shadePosition;
                        // On the frame a cooldown ends, the shade is moved off to y 1 and the
                        // value is clamped to 0. The glow is then enabled at full alpha and the
                        // slot's button animation is played by name.
                        if (!(DB.remainingCooldowns[i] > 0)) {
                            shadePosition = iconShade[i].localPosition;
                            shadePosition.y = 1;
                            iconShade[i].localPosition = shadePosition;
                            DB.remainingCooldowns[i] = 0;
                            borderGlow[i].enabled = true;
                            UnityEngine.Color color;
                            color = borderGlow[i].material.color;
                            color.a = 1.0f;
                            borderGlow[i].material.color = color;
                            HUDAnimationNode.Play(buttonAnimationNames[i]);
                        }
                    } else {
                        // Slots that are not ticking, whether ready or paused, keep their shade at
                        // y 1.
                        if (iconShade[i].localPosition.y != 1) {
                            UnityEngine.Vector3 shadePosition;
                            shadePosition = iconShade[i].localPosition;
                            shadePosition.y = 1;
                            iconShade[i].localPosition = shadePosition;
                        }
                    }
                    bool enabled;
                    // enabled starts true, and each failing requirement clears it with nothing
                    // setting it back. A skill therefore needs every listed requirement to hold,
                    // and an Empty slot skips the checks and counts as enabled.
                    enabled = true;
                    if (i < UnityScript.Lang.Extensions.get_length(DB.equippedSkills) && DB.equippedSkills[i] != SkillName.Empty) {
                        {
                            int j;
                            int requirementCount;
                            j = 0;
                            requirementCount = UnityScript.Lang.Extensions.get_length(DB.skills[((int)(DB.equippedSkills[i]))].activationRequirements);
                            for (; j < requirementCount; j++) {
                                ActivationRequirement currentRequirement;
                                currentRequirement = DB.skills[((int)(DB.equippedSkills[i]))].activationRequirements[j];
                                if (currentRequirement == ActivationRequirement.meleeRange) {
                                    // meleeRange fails only when a target exists farther than 9.2
                                    // units away, so it passes with no target. minimumRange
                                    // further down is the mirror image: it fails when a target is
                                    // within 7.5.
                                    if (playerTarget && !(UnityEngine.Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) <= 9.2f)) {
                                        enabled = false;
                                    }
                                } else {
                                    if (currentRequirement == ActivationRequirement.anyMeleeWeapon) {
                                        // anyMeleeWeapon fails with no primary weapon, or when the
                                        // primary is a staff or a fist item.
                                        if (DB.primaryWeapon == -1 || DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.staff || DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.fist) {
                                            enabled = false;
                                        }
                                    } else {
                                        if (currentRequirement == ActivationRequirement.damaged) {
                                            if (!(DB.health < DB.maxHealth)) {
                                                enabled = false;
                                            }
                                        } else {
                                            if (currentRequirement == ActivationRequirement.noSpecial) {
                                                if (playerState == CharacterState.special) {
                                                    enabled = false;
                                                }
                                            } else {
                                                if (currentRequirement == ActivationRequirement.nostaff) {
                                                    // nostaff fails only when a staff is equipped, so an
                                                    // empty hand passes.
                                                    if (DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType == ItemType.staff) {
                                                        enabled = false;
                                                    }
                                                } else {
                                                    if (currentRequirement == ActivationRequirement.hasTarget) {
                                                        // hasTarget needs a target whose health is above 0.
                                                        if (playerTarget == null || playerTarget != null && !(playerTarget.health > 0)) {
                                                            enabled = false;
                                                        }
                                                    } else {
                                                        if (currentRequirement == ActivationRequirement.dagger) {
                                                            // dagger needs a primary weapon of type dagger.
                                                            if (DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType != ItemType.dagger || DB.primaryWeapon == -1) {
                                                                enabled = false;
                                                            }
                                                        } else {
                                                            if (currentRequirement == ActivationRequirement.piercingWeapon) {
                                                                if (DB.primaryWeapon == -1) {
                                                                    enabled = false;
                                                                } else {
                                                                    // piercingWeapon accepts only sword, sword2 or
                                                                    // dagger as the primary weapon.
                                                                    if (DB.items[DB.primaryWeapon].itemType != ItemType.sword && DB.items[DB.primaryWeapon].itemType != ItemType.sword2 && DB.items[DB.primaryWeapon].itemType != ItemType.dagger) {
                                                                        enabled = false;
                                                                    }
                                                                }
                                                            } else {
                                                                if (currentRequirement == ActivationRequirement.dualWield) {
                                                                    // dualWield needs both a primary weapon and an
                                                                    // offhand item, and the offhand may not be a shield.
                                                                    if (DB.primaryWeapon == -1 || DB.offhand == -1 || DB.items[DB.offhand].itemType == ItemType.shield) {
                                                                        enabled = false;
                                                                    }
                                                                } else {
                                                                    if (currentRequirement == ActivationRequirement.bow) {
                                                                        // bow and shield both inspect the offhand slot and
                                                                        // fail when it is empty or holds another type.
                                                                        if (DB.offhand != -1 && DB.items[DB.offhand].itemType != ItemType.bow || DB.offhand == -1) {
                                                                            enabled = false;
                                                                        }
                                                                    } else {
                                                                        if (currentRequirement == ActivationRequirement.shield) {
                                                                            if (DB.offhand != -1 && DB.items[DB.offhand].itemType != ItemType.shield || DB.offhand == -1) {
                                                                                enabled = false;
                                                                            }
                                                                        } else {
                                                                            if (currentRequirement == ActivationRequirement.fist) {
                                                                                // fist passes with no primary weapon or with a
                                                                                // fist-type one.
                                                                                if (DB.primaryWeapon != -1 && DB.items[DB.primaryWeapon].itemType != ItemType.fist) {
                                                                                    enabled = false;
                                                                                }
                                                                            } else {
                                                                                if (currentRequirement == ActivationRequirement.twohander) {
                                                                                    // twohander accepts only sword2, axe2 or mace2.
                                                                                    if (DB.primaryWeapon == -1 || DB.items[DB.primaryWeapon].itemType != ItemType.sword2 && DB.items[DB.primaryWeapon].itemType != ItemType.axe2 && DB.items[DB.primaryWeapon].itemType != ItemType.mace2) {
                                                                                        enabled = false;
                                                                                    }
                                                                                } else {
                                                                                    if (currentRequirement == ActivationRequirement.LOS) {
                                                                                        if (!hasLOS) {
                                                                                            enabled = false;
                                                                                        }
                                                                                    } else {
                                                                                        if (currentRequirement == ActivationRequirement.noContainer) {
                                                                                            // noContainer fails while the current target is a
                                                                                            // container.
                                                                                            if (playerTarget && playerTarget.container) {
                                                                                                enabled = false;
                                                                                            }
                                                                                        } else {
                                                                                            if (currentRequirement == ActivationRequirement.potions) {
                                                                                                if (DB.potionCount <= 0) {
                                                                                                    enabled = false;
                                                                                                }
                                                                                            } else {
                                                                                                if (currentRequirement == ActivationRequirement.minimumRange) {
                                                                                                    if (playerTarget && !(UnityEngine.Vector3.Distance(playerTransform.position, playerTarget.myTransform.position) > 7.5f)) {
                                                                                                        enabled = false;
                                                                                                    }
                                                                                                } else {
                                                                                                    if (currentRequirement == ActivationRequirement.noMummy) {
                                                                                                        {
                                                                                                            int k;
                                                                                                            int petCount;
                                                                                                            k = 0;
                                                                                                            petCount = UnityScript.Lang.Extensions.get_length(myPet);
                                                                                                            for (; k < petCount; k++) {
                                                                                                                // noMummy fails while any pet is a living mummy,
                                                                                                                // which is the same test that freezes the
                                                                                                                // SummonMummy cooldown.
                                                                                                                if (myPet[k] && !(myPet[k].health <= 0) && myPet[k].petType == PetType.mummy) {
                                                                                                                    enabled = false;
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    } else {
                                                                                                        if (currentRequirement == ActivationRequirement.lowHealth) {
                                                                                                            // lowHealth passes at 30% health or less. Thirty of
                                                                                                            // 100 passes and thirty-one of 100 fails.
                                                                                                            if (!(DB.health / DB.maxHealth <= 0.30f)) {
                                                                                                                enabled = false;
                                                                                                            }
                                                                                                        } else {
                                                                                                            if (currentRequirement == ActivationRequirement.imbue) {
                                                                                                                // imbue passes if any one of auras 40, 41 or 42 has
                                                                                                                // time left.
                                                                                                                if (!(auras[40].auraDuration > 0) && !(auras[41].auraDuration > 0) && !(auras[42].auraDuration > 0)) {
                                                                                                                    enabled = false;
                                                                                                                }
                                                                                                            } else {
                                                                                                                if (currentRequirement == ActivationRequirement.outOfCombat) {
                                                                                                                    {
                                                                                                                        // outOfCombat fails when any valid target is aimed
                                                                                                                        // at the player, or when its myTarget is charmed, in
                                                                                                                        // allyMode, or one of the player's pets. The
                                                                                                                        // friendly talk check uses the same test.
                                                                                                                        int k;
                                                                                                                        int targetCount;
                                                                                                                        k = 0;
                                                                                                                        targetCount = UnityScript.Lang.Extensions.get_length(targetArray);
                                                                                                                        for (; k < targetCount; k++) {
                                                                                                                            if (targetArray[k] && validTarget(targetArray[k])) {
                                                                                                                                if (targetArray[k].myTargetTransform == playerTransform) {
                                                                                                                                    enabled = false;
                                                                                                                                }
                                                                                                                                if (targetArray[k].myTarget && targetArray[k].myTarget.charmed) {
                                                                                                                                    enabled = false;
                                                                                                                                }
                                                                                                                                if (targetArray[k].myTarget && targetArray[k].myTarget.allyMode) {
                                                                                                                                    enabled = false;
                                                                                                                                }
                                                                                                                                {
                                                                                                                                    int l;
                                                                                                                                    int petCount;
                                                                                                                                    l = 0;
                                                                                                                                    petCount = UnityScript.Lang.Extensions.get_length(myPet);
                                                                                                                                    for (; l < petCount; l++) {
                                                                                                                                        if (myPet[l] && targetArray[k].myTarget == myPet[l]) {
                                                                                                                                            enabled = false;
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                } else {
                                                                                                                    if (currentRequirement == ActivationRequirement.nearbyFoes) {
                                                                                                                        bool foundIt;
                                                                                                                        foundIt = false;
                                                                                                                        {
                                                                                                                            int k;
                                                                                                                            int targetCount;
                                                                                                                            k = 0;
                                                                                                                            targetCount = UnityScript.Lang.Extensions.get_length(targetArray);
                                                                                                                            for (; k < targetCount; k++) {
                                                                                                                                // nearbyFoes passes when at least one valid target
                                                                                                                                // is within 30 units.
                                                                                                                                if (targetArray[k] && validTarget(targetArray[k]) && !(UnityEngine.Vector3.Distance(playerTransform.position, targetArray[k].myTransform.position) > 30))
                                                                                                                                {
                                                                                                                                    foundIt = true;
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                        if (!foundIt) {
                                                                                                                            enabled = false;
                                                                                                                        }
                                                                                                                    } else {
                                                                                                                        if (currentRequirement == ActivationRequirement.corpseWithin30) {
                                                                                                                            bool foundIt2;
                                                                                                                            foundIt2 = false;
                                                                                                                            {
                                                                                                                                int k;
                                                                                                                                int targetCount;
                                                                                                                                k = 0;
                                                                                                                                targetCount = UnityScript.Lang.Extensions.get_length(targetArray);
                                                                                                                                for (; k < targetCount; k++) {
                                                                                                                                    // corpseWithin30 looks for a target with health 0 or
                                                                                                                                    // less that is not consumed, not hidden, not in
                                                                                                                                    // TargetState.waiting, and within 30 units. The
                                                                                                                                    // NoPet variant below also skips pets.
                                                                                                                                    if (targetArray[k] && !targetArray[k].corpseConsumed && !targetArray[k].hidden && !(targetArray[k].health > 0) && targetArray[k].myState != TargetState.waiting && !(UnityEngine.Vector3.Distance(playerTransform.position, targetArray[k].myTransform.position) > 30))
                                                                                                                                    {
                                                                                                                                        foundIt2 = true;
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                            if (!foundIt2) {
                                                                                                                                enabled = false;
                                                                                                                            }
                                                                                                                        } else {
                                                                                                                            if (currentRequirement == ActivationRequirement.corpseWithin30NoPet) {
                                                                                                                                bool foundIt3;
                                                                                                                                foundIt3 = false;
                                                                                                                                {
                                                                                                                                    int k;
                                                                                                                                    int targetCount;
                                                                                                                                    k = 0;
                                                                                                                                    targetCount = UnityScript.Lang.Extensions.get_length(targetArray);
                                                                                                                                    for (; k < targetCount; k++) {
                                                                                                                                        if (targetArray[k] && !targetArray[k].pet && !targetArray[k].corpseConsumed && !targetArray[k].hidden && !(targetArray[k].health > 0) && targetArray[k].myState != TargetState.waiting && !(UnityEngine.Vector3.Distance(playerTransform.position, targetArray[k].myTransform.position) > 30))
                                                                                                                                        {
                                                                                                                                            foundIt3 = true;
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                                if (!foundIt3) {
                                                                                                                                    enabled = false;
                                                                                                                                }
                                                                                                                            } else {
                                                                                                                                if (currentRequirement == ActivationRequirement.noBloodMagic) {
                                                                                                                                    // noBloodMagic fails while aura 53 has time left.
                                                                                                                                    if (!(auras[53].auraDuration <= 0)) {
                                                                                                                                        enabled = false;
                                                                                                                                    }
                                                                                                                                } else {
                                                                                                                                    if (currentRequirement == ActivationRequirement.haveDebuff) {
                                                                                                                                        bool foundIt3;
                                                                                                                                        // Here foundIt3 starts true and means no debuff has
                                                                                                                                        // been seen yet. The loop clears it on the first
                                                                                                                                        // active aura with stacks whose DB.auras entry is
                                                                                                                                        // not a buff, then sets k to the length to end the
                                                                                                                                        // scan. If it is still true afterwards, the skill is
                                                                                                                                        // disabled.
                                                                                                                                        foundIt3 = true;
                                                                                                                                        {
                                                                                                                                            int k;
                                                                                                                                            int auraCount;
                                                                                                                                            k = 0;
                                                                                                                                            auraCount = UnityScript.Lang.Extensions.get_length(auras);
                                                                                                                                            for (; k < auraCount; k++) {
                                                                                                                                                if (!(auras[k].auraDuration <= 0) && auras[k].auraStacks > 0 && !DB.auras[k].buff) {
                                                                                                                                                    foundIt3 = false;
                                                                                                                                                    k = UnityScript.Lang.Extensions.get_length(auras);
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                        if (foundIt3) {
                                                                                                                                            enabled = false;
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The red border is raised to y 0 and the grey one dropped to y −5 when the
                    // skill is disabled or still cooling down. The "y != 0" part makes this write
                    // only on the change. Swapping back needs both a finished cooldown and
                    // enabled, so a disabled skill keeps its red border after cooling down.
                    if (!enabled && redBorders[i].localPosition.y != 0 || redBorders[i].localPosition.y != 0 && !(DB.remainingCooldowns[i] <= 0)) {
                        UnityEngine.Vector3 position;
                        position = redBorders[i].localPosition;
                        position.y = 0;
                        redBorders[i].localPosition = position;
                        position = greyBorders[i].localPosition;
                        position.y = -5;
                        greyBorders[i].localPosition = position;
                    } else {
                        if (greyBorders[i].localPosition.y != 0 && !(DB.remainingCooldowns[i] > 0)) {
                            if (enabled) {
                                UnityEngine.Vector3 position;
                                position = redBorders[i].localPosition;
                                position.y = -5;
                                redBorders[i].localPosition = position;
                                position = greyBorders[i].localPosition;
                                position.y = 0;
                                greyBorders[i].localPosition = position;
                            }
                        }
                    }
                    // Icons follow the same rule as borders, moving redIcons and normalIcons
                    // between y 0 and y −5.
                    if (!enabled && redIcons[i].localPosition.y != 0 || redIcons[i].localPosition.y != 0 && !(DB.remainingCooldowns[i] <= 0)) {
                        UnityEngine.Vector3 position;
                        position = redIcons[i].localPosition;
                        position.y = 0;
                        redIcons[i].localPosition = position;
                        position = normalIcons[i].localPosition;
                        position.y = -5;
                        normalIcons[i].localPosition = position;
                    } else {
                        if (normalIcons[i].localPosition.y != 0) {
                            if (enabled && !(DB.remainingCooldowns[i] > 0)) {
                                UnityEngine.Vector3 position;
                                position = redIcons[i].localPosition;
                                position.y = -5;
                                redIcons[i].localPosition = position;
                                position = normalIcons[i].localPosition;
                                position.y = 0;
                                normalIcons[i].localPosition = position;
                            }
                        }
                    }
                }
            }
        } else {
            // In the friendly state the slots show friendlyFunctions with their own icons. The
            // combat icon sets are parked at y −5, and each slot's red or grey look comes from the
            // shade test.
            if (actionBarState == ActionBarState.friendly) {
                // With no first friendly function, the bottom bar is snapped straight to its
                // lowered height, overriding the ease applied earlier this frame.
                if (friendlyFunctions[0] == FriendlyFunction.empty) {
                    UnityEngine.Vector3 position;
                    position = HUDBottom.position;
                    position.y = actionBarAnchor - 2.3f;
                    HUDBottom.position = position;
                }
                {
                    int i;
                    int functionCount;
                    // shade lives outside the loop, so a slot whose function matches none of the
                    // tests below keeps the value left by the previous slot.
                    bool shade = false;
                    i = 0;
                    functionCount = UnityScript.Lang.Extensions.get_length(friendlyFunctions);
                    for (; i < functionCount; i++) {
                        if (borderGlow[i].enabled && queuedAbility != i) {
                            UnityEngine.Color color;
                            color = borderGlow[i].material.color;
                            color.a = borderGlow[i].material.color.a - 3f * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
                            borderGlow[i].material.color = color;
                            if (!(borderGlow[i].material.color.a > 0)) {
                                borderGlow[i].enabled = false;
                            }
                        }
                        if (redIcons[i].localPosition.y != -5) {
                            UnityEngine.Vector3 position;
                            position = redIcons[i].localPosition;
                            position.y = -5;
                            redIcons[i].localPosition = position;
                        }
                        if (normalIcons[i].localPosition.y != -5) {
                            UnityEngine.Vector3 position;
                            position = normalIcons[i].localPosition;
                            position.y = -5;
                            normalIcons[i].localPosition = position;
                        }
                        // thievery is shaded when the target is farther than 9.2, is aimed at the
                        // player, has been opened, or cannot be robbed. With no target it is
                        // unshaded.
                        if (friendlyFunctions[i] == FriendlyFunction.thievery && playerTarget && UnityEngine.Vector3.Distance(playerTarget.myTransform.position, playerTransform.position) > 9.2f || friendlyFunctions[i] == FriendlyFunction.thievery && playerTarget && playerTarget.myTargetTransform == playerTransform || friendlyFunctions[i] == FriendlyFunction.thievery && playerTarget && playerTarget.opened || friendlyFunctions[i] == FriendlyFunction.thievery && playerTarget && !playerTarget.canBeRobbed) {
                            shade = true;
                        } else {
                            if (friendlyFunctions[i] == FriendlyFunction.thievery) {
                                shade = false;
                            }
                        }
                        // talk is shaded beyond 18 units. Otherwise it is shaded when any valid
                        // target is engaged with the player, charmed, in allyMode, or targeting a
                        // pet.
                        if (friendlyFunctions[i] == FriendlyFunction.talk && playerTarget && !(UnityEngine.Vector3.Distance(playerTarget.myTransform.position, playerTransform.position) <= 18)) {
                            shade = true;
                        } else {
                            if (friendlyFunctions[i] == FriendlyFunction.talk) {
                                shade = false;
                                {
                                    int j;
                                    int targetCount;
                                    j = 0;
                                    targetCount = UnityScript.Lang.Extensions.get_length(targetArray);
                                    for (; j < targetCount; j++) {
                                        if (targetArray[j] && validTarget(targetArray[j])) {
                                            if (targetArray[j].myTargetTransform == playerTransform) {
                                                shade = true;
                                            }
                                            if (targetArray[j].myTarget && targetArray[j].myTarget.charmed || targetArray[j].myTarget && targetArray[j].myTarget.allyMode) {
                                                shade = true;
                                            }
                                            {
                                                int k;
                                                int petCount;
                                                k = 0;
                                                petCount = UnityScript.Lang.Extensions.get_length(myPet);
                                                for (; k < petCount; k++) {
                                                    if (myPet[k] && targetArray[j].myTarget == myPet[k]) {
                                                        shade = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // open is shaded beyond 9 units or once the target is opened.
                        if (friendlyFunctions[i] == FriendlyFunction.open && playerTarget && UnityEngine.Vector3.Distance(playerTarget.myTransform.position, playerTransform.position) > 9 || friendlyFunctions[i] == FriendlyFunction.open && playerTarget && playerTarget.opened) {
                            shade = true;
                        } else {
                            if (friendlyFunctions[i] == FriendlyFunction.open) {
                                shade = false;
                            }
                        }
                        // buy and train are shaded beyond 18 units. attack is shaded beyond 30
                        // units or once the target is opened.
                        if (friendlyFunctions[i] == FriendlyFunction.buy && playerTarget && !(UnityEngine.Vector3.Distance(playerTarget.myTransform.position, playerTransform.position) <= 18)) {
                            shade = true;
                        } else {
                            if (friendlyFunctions[i] == FriendlyFunction.buy) {
                                shade = false;
                            }
                        }
                        if (friendlyFunctions[i] == FriendlyFunction.train && playerTarget && !(UnityEngine.Vector3.Distance(playerTarget.myTransform.position, playerTransform.position) <= 18)) {
                            shade = true;
                        } else {
                            if (friendlyFunctions[i] == FriendlyFunction.train) {
                                shade = false;
                            }
                        }
                        if (friendlyFunctions[i] == FriendlyFunction.attack && playerTarget && UnityEngine.Vector3.Distance(playerTarget.myTransform.position, playerTransform.position) > 30 || friendlyFunctions[i] == FriendlyFunction.attack && playerTarget && playerTarget.opened) {
                            shade = true;
                        } else {
                            if (friendlyFunctions[i] == FriendlyFunction.attack) {
                                shade = false;
                            }
                        }
                        // A shaded slot hides its normal friendly icon, shows the red one, and
                        // raises the red border over the grey. The second clause also catches a
                        // red icon that is off while the border is already up. The unshaded branch
                        // mirrors this.
                        if (shade && redBorders[i].localPosition.y != 0 || shade && !friendlyIconsRed[i].enabled) {
                            friendlyIcons[i].enabled = false;
                            UnityEngine.Vector3 position;
                            position = greyBorders[i].localPosition;
                            position.y = -5;
                            greyBorders[i].localPosition = position;
                            friendlyIconsRed[i].enabled = true;
                            position = redBorders[i].localPosition;
                            position.y = 0;
                            redBorders[i].localPosition = position;
                        } else {
                            if (!shade && greyBorders[i].localPosition.y != 0 || !shade && !friendlyIcons[i].enabled) {
                                friendlyIcons[i].enabled = true;
                                UnityEngine.Vector3 position;
                                position = greyBorders[i].localPosition;
                                position.y = 0;
                                greyBorders[i].localPosition = position;
                                friendlyIconsRed[i].enabled = false;
                                position = redBorders[i].localPosition;
                                position.y = -5;
                                redBorders[i].localPosition = position;
                            }
                        }
                    }
                }
            } else {
                // In the talk state, every dialog slot is forced to the normal friendly icon and
                // grey border each frame, with the combat icon sets hidden. No usability test is
                // made.
                if (actionBarState == ActionBarState.talk) {
                    {
                        int i;
                        int functionCount;
                        i = 0;
                        functionCount = UnityScript.Lang.Extensions.get_length(dialogFunctions);
                        for (; i < functionCount; i++) {
                            if (borderGlow[i].enabled && queuedAbility != i) {
                                UnityEngine.Color color;
                                color = borderGlow[i].material.color;
                                color.a = borderGlow[i].material.color.a - 3f * UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
                                borderGlow[i].material.color = color;
                                if (!(borderGlow[i].material.color.a > 0)) {
                                    borderGlow[i].enabled = false;
                                }
                            }
                            if (redIcons[i].localPosition.y != -5) {
                                UnityEngine.Vector3 iconPosition;
                                iconPosition = redIcons[i].localPosition;
                                iconPosition.y = -5;
                                redIcons[i].localPosition = iconPosition;
                            }
                            if (normalIcons[i].localPosition.y != -5) {
                                UnityEngine.Vector3 iconPosition;
                                iconPosition = normalIcons[i].localPosition;
                                iconPosition.y = -5;
                                normalIcons[i].localPosition = iconPosition;
                            }
                            friendlyIcons[i].enabled = true;
                            UnityEngine.Vector3 position;
                            position = greyBorders[i].localPosition;
                            position.y = 0;
                            greyBorders[i].localPosition = position;
                            friendlyIconsRed[i].enabled = false;
                            position = redBorders[i].localPosition;
                            position.y = -5;
                            redBorders[i].localPosition = position;
                        }
                    }
                }
            }
        }
    }
}
