/*
 * Loads the scene named by levelToLoad on the database object; map, Conclusion and Credits load
 * alone, while any other level also gets gameCore loaded additively.
 */
using UnityEngine;

public class Middleman : MonoBehaviour {
	// Use this for initialization
	public virtual void Start (){
		Database DB = null;
		if (GameObject.Find("**DATABASE")) {
			DB = ((Database)GameObject.Find("**DATABASE").GetComponent(typeof(Database)));
		}
		if (DB.levelToLoad == "map") {
			Application.LoadLevel("map");
		} else if (DB.levelToLoad == "Conclusion") {
			Application.LoadLevel("Conclusion");
		} else if (DB.levelToLoad == "Credits") {
			Application.LoadLevel("Credits");
		} else {
			Application.LoadLevel(DB.levelToLoad);
			Application.LoadLevelAdditive("gameCore");
		}
	}
}
