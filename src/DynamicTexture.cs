/*
 * Swaps in a renderer's main texture at startup, loaded from Resources by name, using a
 * higher-resolution variant on wide screens. When shared is set it edits the shared material, so
 * every renderer using that material changes, and it clears that texture again on quit.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class DynamicTexture : MonoBehaviour
{
	public string textureName;

	public bool shared;

	public DynamicTexture()
	{
		textureName = "textureName";
	}

	public virtual void Awake()
	{
		Renderer renderer = default(Renderer);
		renderer = (Renderer)gameObject.GetComponent("Renderer");
		// For example, textureName "door" on a 1280-wide screen loads "DynamicTextures/door_2x",
		// while a 1024-wide screen loads "DynamicTextures/door".
		if (Screen.width > 1024)
		{
			if (shared)
			{
				renderer.sharedMaterial.mainTexture = (Texture)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("DynamicTextures/", textureName), "_2x"));
			}
			else
			{
				// The material accessor makes this renderer its own material instance, so the
				// change stays local to this object.
				renderer.material.mainTexture = (Texture)Resources.Load(RuntimeServices.op_Addition(RuntimeServices.op_Addition("DynamicTextures/", textureName), "_2x"));
			}
		}
		else if (shared)
		{
			renderer.sharedMaterial.mainTexture = (Texture)Resources.Load(RuntimeServices.op_Addition("DynamicTextures/", textureName));
		}
		else
		{
			renderer.material.mainTexture = (Texture)Resources.Load(RuntimeServices.op_Addition("DynamicTextures/", textureName));
		}
	}

	public virtual void OnApplicationQuit()
	{
		// Only the shared material is reset, because that is the one whose change reaches other
		// renderers.
		if (shared)
		{
			Renderer renderer = default(Renderer);
			renderer = (Renderer)gameObject.GetComponent("Renderer");
			renderer.sharedMaterial.mainTexture = null;
		}
	}

	public virtual void Main()
	{
	}
}
