/*
 * Unity component for one zone slot. showAsCleared turns on the cleared renderer. While flashLevel
 * is set, Update turns the level text red and pulses its alpha between about 0.2 and 1. Clearing
 * flashLevel makes the component disable itself, so Update stops running.
 */
using UnityEngine;

[System.Serializable]
public class ZoneSlot : MonoBehaviour {
	public TextMesh myText;
	public Renderer myClearedText;
	public MeshRenderer myTextMesh;
	public TextMesh levelField;
	public Renderer levelFieldRenderer;
	public int entranceNumber;
	public Renderer questRenderer;
	public Renderer skullRenderer;
	public bool flashLevel;
	public bool oscillate;
	
		public virtual void showAsCleared ()
		{
			myClearedText.enabled = true;
		}
		
		public virtual void Update ()
		{
			if(flashLevel){
				// new Color(1, 0, 0) also resets alpha to 1, but this only runs while red is not
				// exactly 1, so it does not interfere with the pulse once red is set.
				if(levelFieldRenderer.material.color.r != 1){
					levelFieldRenderer.material.color = new Color(1, 0, 0);
				}
				if(!oscillate){
					Color fadingColor = levelFieldRenderer.material.color;
					// Alpha falls 2 per second, so fading from 1 to 0.2 takes about 0.4 s before
					// oscillate flips and alpha starts rising again.
					fadingColor.a = fadingColor.a - 2 * Time.deltaTime;
					levelFieldRenderer.material.color = fadingColor;
					if(!(levelFieldRenderer.material.color.a > 0.2f)){
						oscillate = true;
					}
				}else if(oscillate){
					Color risingColor = levelFieldRenderer.material.color;
					risingColor.a = risingColor.a + 2 * Time.deltaTime;
					levelFieldRenderer.material.color = risingColor;
					if(!(levelFieldRenderer.material.color.a < 1)){
						oscillate = false;
					}
				}
			}else{
				enabled = false;
			}
		}
}
