/*
 * Loads the scene named title as soon as this component starts.
 */
using System;
using UnityEngine;

[Serializable]
public class BOOT : MonoBehaviour
{
    public BOOT()
    {
    }

    public virtual void Start()
    {
        Application.LoadLevel("title");
    }

    public virtual void Main()
    {
    }
}
