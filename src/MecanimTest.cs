/*
 * Sets the Animator's CurrentState to 1 while the A key is held and to 0 otherwise, every frame.
 */
using UnityEngine;

public class MecanimTest : MonoBehaviour {
	public Animator myAnimator;
	public virtual void Awake (){
		myAnimator = ((Animator)GetComponent(typeof(Animator)));
	}
	public virtual void Update (){
		if (Input.GetKey("a")) {
			myAnimator.SetInteger("CurrentState", 1);
		} else {
			myAnimator.SetInteger("CurrentState", 0);
		}
	}
}
