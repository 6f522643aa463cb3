/*
 * Destroys both assigned marker objects in Awake. They are visible while editing the scene but
 * gone before play begins.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraBound : MonoBehaviour
{
    public Transform myTransform;
    public GameObject visualMarker;
    public GameObject visualMarker2;

    public CameraBound()
    {
    }

    public virtual void Awake()
    {
        Destroy(visualMarker);
        Destroy(visualMarker2);
    }

    public virtual void Main()
    {
    }
}
