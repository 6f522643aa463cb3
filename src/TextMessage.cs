/*
 * Serializable data for one text message: life, text, transforms and coin, XP and icon renderers.
 */
using UnityEngine;

[System.Serializable]
public class TextMessage
{
	public float life;
    public Renderer coin;
	public Renderer XP;
	public Transform textTransform;
	public TextMesh textMesh;
	public Renderer icon;
	public Renderer iconFrame;
    public Transform tran;
}
