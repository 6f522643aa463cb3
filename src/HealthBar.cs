/*
 * Serializable health-bar data: root, yellow and red bars, show/hide animations, target and life.
 */
using UnityEngine;

[System.Serializable]
public class HealthBar
{
    public Transform animationRoot;
    public Transform yellowBar;
    public Transform redBar;
    public string showAnimation;
    public string hideAnimation;
    public Target myTarget;
    public float life;
    
    //Used to animate the red bar lag.
    public float showRed;
    /// <summary>
    /// Unity AnimationState handles, kept apart from the animation name strings.
    /// </summary>
    public AnimationState showState;

    public AnimationState hideState;
}
