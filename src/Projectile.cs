using UnityEngine;

[System.Serializable]
public class Projectile
{
    public Transform myTransform;
    public Animation myAnimation;
    public ParticleSystem myParticle;
    public DamageType damageType;
    public bool magic;
    public float multiplier;
    /// <summary>
    /// Pooled projectiles: inUse marks a slot as taken.
    /// </summary>
    public bool inUse;
    public bool reflected; //arcane reflect
    public bool charmed; //charmed to back off and explode
}
