/*
 * Component that only holds the serialized array of trainers.
 */
using System;
using UnityEngine;
[Serializable]
public class Trainers : MonoBehaviour
{
    public Trainer[] trainers;
    public Trainers() {
    }
    public virtual void Main()
    {
    }
}
