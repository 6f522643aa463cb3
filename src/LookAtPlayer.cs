using UnityEngine;

public class LookAtPlayer : MonoBehaviour {
	public MotherBrain_Ground motherBrain;
	public Transform myTransform;
		
	/// <summary>
	/// Searches every frame until **MOTHERBRAIN exists. The frame that finds it does not rotate.
	/// </summary>
	public virtual void Update (){
		//if there's no motherBrain
		if (!(motherBrain)) {
			//find one
			if (GameObject.Find("**MOTHERBRAIN")) {
				motherBrain = ((MotherBrain_Ground)GameObject.Find("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Ground)));
			}
		} else {
			//if there's a player, look at him/her always
			myTransform.rotation = Quaternion.LookRotation(motherBrain.playerTransform.position - myTransform.position);
		}
	}
}
