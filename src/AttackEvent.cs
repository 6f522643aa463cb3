/*
 * Serializable data for one timed attack event: its time, damage, movement lock, sound and flags.
 */
using UnityEngine;

[System.Serializable]
public class AttackEvent
{
	public string eventName;
    public float eventTime;
    public DamageType dealDamage;
    public bool projectile;
    public bool offhand;
    public LockType movementLock;
    public BasicSound triggerSound;
    public bool finish;
}
