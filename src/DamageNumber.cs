/*
 * Serializable state for one damage number: active flag, life, text, dodge text, animation,
 * transform, nudge distance and target colour.
 */
using UnityEngine;

[System.Serializable]
public class DamageNumber
{
  public bool isActive;
  public Renderer dodgeText;
  public TextMesh myText;
  public float life;
  public Animation myAnimator;
  public Renderer myRenderer;
  public Transform myTransform;
  public bool nudgeActive;
  public float nudgeDistance;
  public Color targetColor;
}
