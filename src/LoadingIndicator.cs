/*
 * Spins a loading icon near a camera's lower-left corner and, once disable is set, fades it out
 * and destroys it.
 */
using UnityEngine;

public class LoadingIndicator : MonoBehaviour {
	
	public Camera cameraLens;
	public Transform myTransform;
	public Renderer myRenderer;
	
	public bool disable;
	
	public virtual void Start (){
		myTransform = transform;
		myRenderer = renderer;
		
		// Viewport point (0.06, 0.06) lies near the lower-left corner, placed one unit in front of
		// the camera.
		myTransform.position = cameraLens.ViewportToWorldPoint(new Vector3 (0.06f, 0.06f, 1));
	}
	
	public virtual void Update (){
		myTransform.Rotate(0, 0, -120 * Time.deltaTime);
		
		if (disable) {
			// Alpha falls by deltaTime, so a fully opaque icon fades out in about one second.
			Color fadeColor = myRenderer.material.color;fadeColor.a = myRenderer.material.color.a - Time.deltaTime;myRenderer.material.color = fadeColor;
			if (!(myRenderer.material.color.a > 0)) {
				Destroy(gameObject );
			}
		}
	}
}
