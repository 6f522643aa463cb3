using UnityEngine;

public class LevelDebugger : MonoBehaviour {
	/// <summary>
	/// Lets a level start directly. Without a database it makes one and returns here through
	/// middleman.
	/// </summary>
	public virtual void Awake (){
		// ony load databse if it currently has not been loaded
		if (!(GameObject.Find("**DATABASE"))) {
			GameObject database = ((GameObject)Instantiate(Resources.Load("DATABASE")));
			// The name must match the one Find checks, so no second database is created.
			database.transform.name = "**DATABASE";
			Database DB = ((Database)database.GetComponent(typeof(Database)));
			DB.levelToLoad = Application.loadedLevelName;
			DB.doorToEnter = "Exit_Main";
			Application.LoadLevel("middleman");													// load the middleman in between load
			
		}
		
	}
}
