/*
 * Serializable pairing of a Transform with a Renderer.
 */
using UnityEngine;

[System.Serializable]
public class ComboObject
{
  public Transform tran;
  public Renderer rend;
}
