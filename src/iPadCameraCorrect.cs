/*
 * On Awake, moves this object 30 units back along its forward axis when the screen is 1024 or 2048
 * pixels wide.
 */
using UnityEngine;

[System.Serializable]
public class iPadCameraCorrect : MonoBehaviour {
	
		public virtual void Awake ()
		{
			if (Screen.width == 1024 || Screen.width == 2048){
				transform.position = transform.position - transform.forward * 30;
			}
		}
}
