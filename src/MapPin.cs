using UnityEngine;

/// <summary>
/// Map marker for one zone. Pins that are in range and pass questCheck compete, and the closest one
/// becomes activeZone.
/// </summary>
public class MapPin : MonoBehaviour {
	public Animator myAnimator;
	public float activationDistance;
	public int zoneID;
	public Renderer[] iconRenderers;
	public Renderer[] otherRenderers;
	
	public Transform myTransform;
	
	private MotherBrain_Map motherBrain;
	
	public ParticleSystem[] questGlowParticles;
	
	public MapPin (){
		activationDistance = 10f;
	}
	public virtual void Awake (){
		motherBrain = ((MotherBrain_Map)GameObject.Find("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Map)));
	}
	public virtual void Update (){
		
		//if the player is within
		if (Vector3.Distance(motherBrain.playerTransform.position, myTransform.position) < activationDistance && questCheck()) {
			//if there's no active map node
			if (motherBrain.activeZone == null) {
				//set me to active and update the corner menu
				motherBrain.activeZone = this;
				// The corner menu only updates when the active zone changes.
				StartCoroutine(motherBrain.updateCornerMenu(zoneID));
				showBubble();
				
				//if there's an active map node and it ain't me
			} else {
				// The other pin must be strictly closer to take over. On a tie the current pin
				// stays active.
				if (motherBrain.activeZone != null && motherBrain.activeZone != this) {
					//if i'm closer to the player than the current active node
					if (! (Vector3.Distance(motherBrain.playerTransform.position, myTransform.position) >= Vector3.Distance(motherBrain.playerTransform.position, motherBrain.activeZone.myTransform.position))) {
						
						//turn off active node, set me to the active and update the corner menu
						motherBrain.activeZone.hideBubble();
						motherBrain.activeZone = this;
						StartCoroutine(motherBrain.updateCornerMenu(zoneID));
						showBubble();
					}
				}
			}
			
			//if the player leaves my activation radius, and i'm the active zone, reset
		} else {
			// Only leaving the range clears the active pin. Failing questCheck while in range, or
			// standing exactly at activationDistance, changes nothing.
			if (motherBrain.activeZone == this && ! (Vector3.Distance(motherBrain.playerTransform.position, myTransform.position) <= activationDistance)) {
				
				motherBrain.activeZone = null;
				hideBubble();
				motherBrain.showCornerMenu = false;
			}
		}
	}
	/// <summary>
	/// Later rules override earlier ones: the zone icon, then question if the zone was never
	/// entered, then quest if any active quest links here. iconRenderers is indexed by
	/// LocationIcon, so their order must match.
	/// </summary>
	public virtual void showBubble (){
		
		//if I'm not already showing
		if (!(otherRenderers[0].enabled)) {
			//turn on my renderers
			otherRenderers[0].enabled = true;
			otherRenderers[1].enabled = true;
		}
		
		//default icon to the zone's
		var icon = motherBrain.DB.zones.zones[zoneID].icon;
		
		//unless the player hasn't visited it yet
		if (!(motherBrain.DB.zones.zones[zoneID].entered)) {
			icon = LocationIcon.question;
		}
		
		//then check for quests that need this location
		int i;
		for (i = 0; i < motherBrain.DB.quests.quests.Length ; i ++){
			if (motherBrain.DB.quests.quests[i].status == QuestStatus.active && motherBrain.DB.quests.quests[i].zoneLink.whichZone == zoneID) {
				icon = LocationIcon.quest;
			}
		}

		
		//turn Off all Icons
		for (i = 0; i < iconRenderers.Length; i ++){
			iconRenderers[i].enabled = false;
		}
		
		//Then Turn Back On Needed Ones
		iconRenderers[(int)icon].enabled = true;
		
		//Animate Sure Sure You
		myAnimator.SetInteger("state", 1);
		
		//if I haven't been discovered
		if (!(motherBrain.DB.zones.zones[zoneID].discovered)) {
			//set to discovered status, then play particles
			motherBrain.DB.zones.zones[zoneID].discovered = true;
			// discovered is set first because showQuestGlowEffect only plays once it is true.
			showQuestGlowEffect();
		}
	}
	
	public virtual void hideBubble (){
		myAnimator.SetInteger("state", 0);
	}
	
	/// <summary>
	/// Unlike hideBubble, which only sets the animator state, this turns every renderer off.
	/// </summary>
	public virtual void hideCompletely (){
		otherRenderers[0].enabled = false;
		otherRenderers[1].enabled = false;
		for (int i = 0; i < iconRenderers.Length; i ++){
			iconRenderers[i].enabled = false;
		}
	}
	
	/// <summary>
	/// Any questHide match hides the pin, whatever the links say. With links, at least one must
	/// match. With no links the pin is eligible.
	/// </summary>
	public virtual bool questCheck (){
		int i;
		//check for quest hide values
		//if there are any questHides
		if (motherBrain.DB.zones.zones[zoneID].questHide.Length > 0) {
			//compare them to see if it needs to be hidden
			for (i = 0; i < motherBrain.DB.zones.zones[zoneID].questHide.Length ; i ++){
				if (motherBrain.DB.quests.quests[motherBrain.DB.zones.zones[zoneID].questHide[i].whichQuest].status == motherBrain.DB.zones.zones[zoneID].questHide[i].status) {
					return false;
				}
			}
		}
		
		//check for questLinks
		if (motherBrain.DB.zones.zones[zoneID].questLink.Length > 0) {
			for (i = 0; i < motherBrain.DB.zones.zones[zoneID].questLink.Length ; i ++){
				if (motherBrain.DB.quests.quests[motherBrain.DB.zones.zones[zoneID].questLink[i].whichQuest].status == motherBrain.DB.zones.zones[zoneID].questLink[i].status) {
					return true;
				}
			}
		
		//if there are no quest links, then activate the zone
		} else {
			return true;
		}
		
		//if none of that mess went through, return false
		return false;
	}
	
	/// <summary>
	/// Plays every glow system only when the zone is discovered and an active quest links to it.
	/// </summary>
	public virtual void showQuestGlowEffect (){
		bool quest = false;
		int i;
		if (motherBrain.DB.zones.zones[zoneID].discovered) {
			for (i = 0; i < motherBrain.DB.quests.quests.Length ; i ++){
				if (motherBrain.DB.quests.quests[i].status == QuestStatus.active && motherBrain.DB.quests.quests[i].zoneLink.whichZone == zoneID) {
					quest = true;
				}
			}
		}
		
		if (quest) {
			for (i = 0; i < questGlowParticles.Length ; i ++){
				questGlowParticles[i].Play();
			}
		}
	}
}
