/*
 * Faces a world point each frame, even in edit mode; the point defaults to the origin.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LookAtPoint : MonoBehaviour {
	public Vector3 lookAtPoint;
	public bool lineOn;
	public LookAtPoint (){
		lookAtPoint = new Vector3(0,0,0);
	}
	public virtual void Update (){
		transform.LookAt(lookAtPoint);
	}
}
