using System;
using UnityEngine;

[Serializable]
public class InventorySlot : MonoBehaviour {
	public Renderer iconRenderer;
	public Transform iconTransform;
	public int whichItem;
	public TextMesh myText;
	public MeshRenderer myTextMesh;
	public Transform myTransform;
	public bool redSlot;
	public Renderer cover;
	public bool category;
	public Renderer coinRend;
	public Transform coin;
	public TextMesh price;
	public MeshRenderer priceRend;
	public TextMesh sellFor;
	public Renderer sellForRend;
	
	private MotherBrain_Map motherBrain;
	
	private int currentChar = 0;
	
	public bool showingPrice;
	
	public virtual void assignText(string theText){
		myText.text = theText;
		currentChar = theText.Length;
	}
	
	public virtual void Awake(){
		motherBrain = ((MotherBrain_Map)GameObject.Find("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Map)));
		if (motherBrain == null) {
			motherBrain = ((MotherBrain_Map)GameObject.Find("**MOTHERBRAIN_Menu").GetComponent(typeof(MotherBrain_Map)));
		}
	}
	
	/// <summary>
	/// Item slots follow selectedSlot and category slots follow selectedCategory. Turning a cover
	/// on and fading it happen in separate frames, so the fade starts on the next frame.
	/// </summary>
	public virtual void Update (){
		
		bool on = true;
		Color coverColor;
		
		//if not category
		if (!(category)) {
			//if there's a selected inventory item and it ain't me and I'm not covered up
			if (motherBrain.selectedSlot && motherBrain.selectedSlot != this && !(cover.enabled)) {
				//enable cover, set alpha to 0
				cover.enabled = true;
				// Starts transparent so the later frames can raise alpha by 3 per second and reach
				// 0.6 in about 0.2 s.
				coverColor = cover.material.color;coverColor.a = 0;cover.material.color = coverColor;
				//if there's a selected inventory item and it ain't me
			} else {
				// This branch is only reached once the cover is already enabled.
				if (motherBrain.selectedSlot && motherBrain.selectedSlot != this) {
					//if my cover is not 60%
					if (!(cover.material.color.a >= 0.6f)) {
						//increment my cover's alpha
						coverColor = cover.material.color;coverColor.a = cover.material.color.a + Time.deltaTime * 3;cover.material.color = coverColor;
						//if my cover's alpha is > 60%
						if (!(cover.material.color.a <= 0.6f)) {
							//set alpha to 60%
							coverColor = cover.material.color;coverColor.a = 0.6f;cover.material.color = coverColor;
						}
					}
				}
			}
			
			//if there's not a selected inventory item
			if (motherBrain.selectedSlot == null && cover.enabled == on) {
				//decrement my cover's alpha
				coverColor = cover.material.color;coverColor.a = cover.material.color.a - Time.deltaTime * 3;cover.material.color = coverColor;
				//when my cover's alpha hits 0
				if (!(cover.material.color.a > 0)) {
					//set cover's alpha to 0, disable it
					coverColor = cover.material.color;coverColor.a = 0;cover.material.color = coverColor;
					// Alpha falls by 3 per second, is clamped at 0, and then the cover is turned
					// off so the enabling branch can start again from 0.
					cover.enabled = false;
				}
			}
			
			//if I'm currently selected
			if (motherBrain.selectedSlot == this && cover.enabled == on) {
				//set cover's alpha to 0, disable it
				coverColor = cover.material.color;coverColor.a = 0;cover.material.color = coverColor;
				// The selected slot clears at once, with no fade.
				cover.enabled = false;
			}
			
		///////**********  CATEGORIES   **********///////
		} else {
			if (category) {
				//if there's a selected category and it ain't me and I'm not covered up
				if (motherBrain.selectedCategory && motherBrain.selectedCategory != this && !(cover.enabled)) {
					//enable cover, set alpha to 80%
					cover.enabled = true;
					// Category covers start at 0.8. That is above the 0.6 target, so the faster
					// increase below leaves them at 0.8.
					coverColor = cover.material.color;coverColor.a = 0.8f;cover.material.color = coverColor;
					//if there's a selected category and it ain't me
				} else {
					if (motherBrain.selectedCategory && motherBrain.selectedCategory != this) {
						//if my cover is not 60%
						if (!(cover.material.color.a >= 0.6f)) {
							//increment my cover's alpha
							coverColor = cover.material.color;coverColor.a = cover.material.color.a + Time.deltaTime * 9;cover.material.color = coverColor;
							//if my cover's alpha is > 60%
							if (!(cover.material.color.a <= 0.6f)) {
								//set alpha to 60%
								coverColor = cover.material.color;coverColor.a = 0.6f;cover.material.color = coverColor;
							}
						}
					}
				}
				
				//if there's not a selected category
				if (motherBrain.selectedCategory == null && cover.enabled == on) {
					//decrement my cover's alpha
					coverColor = cover.material.color;coverColor.a = cover.material.color.a - Time.deltaTime * 3;cover.material.color = coverColor;
					//when my cover's alpha hits 0
					if (!(cover.material.color.a > 0)) {
						//set cover's alpha to 0, disable it
						coverColor = cover.material.color;coverColor.a = 0;cover.material.color = coverColor;
						cover.enabled = false;
					}
				}
				
				//if I'm the currently selected category
				if (motherBrain.selectedCategory == this && cover.enabled == on) {
					//set cover's alpha to 0, disable it
					coverColor = cover.material.color;coverColor.a = 0;cover.material.color = coverColor;
					cover.enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Switches between showing the name and showing the price. A visible name means the price gets
	/// shown. Sell uses priceCheck × (sellValues + CHApriceAdjust(0)), buy uses priceCheck ×
	/// CHApriceAdjust(1), and both are rounded. Example: 100 × (0.5 + 0.1) = 60.
	/// </summary>
	public virtual void priceToggle (bool sell){
		
		if ((myTextMesh.enabled)) {
			if (sell) {
				price.text = (Mathf.RoundToInt(motherBrain.DB.priceCheck(whichItem) * (motherBrain.DB.sellValues +  motherBrain.CHApriceAdjust(0))) + "?");
			} else {
				price.text = (Mathf.RoundToInt(motherBrain.DB.priceCheck(whichItem) *  motherBrain.CHApriceAdjust(1)) + "?");
			}
			
			// Reads the bounds after setting the text so the coin sits 0.16 units past the new
			// right edge.
			float pos = priceRend.bounds.max.x + 0.16f;
			Vector3 coinPosition = coin.position;
			coinPosition.x = pos;
			coin.position = coinPosition;
			
			// showingPrice must match which text is visible, because the next call decides by
			// myTextMesh.enabled.
			myTextMesh.enabled = false;
			coinRend.enabled = true;
			priceRend.enabled = true;
			sellForRend.enabled = true;
			
			if (sell) {
				sellFor.text = "Sell for";
			} else {
				sellFor.text = "Buy for";
			}
			
			showingPrice = true;
			
		} else {
			myTextMesh.enabled = true;
			coinRend.enabled = false;
			priceRend.enabled = false;
			sellForRend.enabled = false;
			
			showingPrice = false;
		}
	}
}
