/*
 * Starts or stops a particle system each frame so it plays only while the renderer is enabled;
 * when the two states already match, nothing is called.
 */
using UnityEngine;

public class LinkEffectToRenderer : MonoBehaviour {
	public ParticleSystem particle;
	public Renderer theRenderer;
	public virtual void Update (){
		if(theRenderer.enabled == true && particle.isPlaying == false){
			particle.Play();
		}
		if(theRenderer.enabled == false && particle.isPlaying == true){
			particle.Stop();
		}
	}
}
