/*
 * Shows a splash that fades in, allows a touch to skip it after one second, then fades out and
 * loads the BOOT scene.
 */
using System;
using UnityEngine;

[Serializable]
public class SplashScreen : MonoBehaviour
{
	public float timer;
	public Renderer fader;
	public Camera theCam;
	public void Awake ()
	{
		// Uses a larger orthographic size only at 1024x768 or 2048x1536.
		if (Screen.height == 768 && Screen.width == 1024 || Screen.height == 1536 && Screen.width == 2048)
			theCam.orthographicSize = 8.0f;
		Application.targetFrameRate = 60;
	}
	public void Update ()
	{
		timer = timer + Time.deltaTime;
		if (timer < 4 && timer >= 1)
			if (Input.touchCount > 0)
				timer = 4;
		if (timer < 4)
		{
			if (fader.material.color.a > 0f)
			{
				Color faderColor = fader.material.color;
				faderColor.a -= Time.deltaTime*1;
				fader.material.color = faderColor;
				if (fader.material.color.a <= 0f)
					fader.enabled = false;
			}
		}
		else if (timer >= 4)
		{
			if (!fader.enabled) fader.enabled = true;
			Color faderColor = fader.material.color;
			// At 0.5 per second, loading at 6.1 s leaves just over two seconds of fade-out.
			faderColor.a += Time.deltaTime*0.5f;
			fader.material.color = faderColor;
			if (timer >= 6.1f)
				Application.LoadLevel ("BOOT");
		}
	}
}
