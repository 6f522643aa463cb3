// The host's part of the ending and of the small scene scripts: "Credits" (the ending text crawl,
// its story cards and its music), the epilogue levels and "Conclusion" (the closing crawl, which
// leads back to the map for NG+), and "Grove", a quiet level
// with a villager and the helper scripts a level's scene carries (swaying grass, things that turn
// to the player or float to them, a camera bound, a torch, a campfire, a stream's ambient sound, a
// dimming corner arrow, a parked agent, an animator driven by a key)
// and the solar shard with its sounds, whose altar leads to the ending.
using UnityEngine;

public static partial class Scenes
{
	public const string Grove = "Grove";

	/// <summary>
	/// The ending: "Credits", the text crawl, whose last card goes on to an epilogue level
	/// ("Epilogue" while quest 42 is active, else "Epilogue2"); each epilogue's main exit leads to
	/// "Conclusion", the closing crawl, whose last card goes back to the map.
	/// </summary>
	static void Credits()
	{
		Crawl("And so ?name came home, and [his|her] name was sung in every hall.\\nBut the road goes on.", true);
	}

	static void Epilogue()
	{
		LevelBasics(new Vector3(0, 0, -30)).loadLevel = "Conclusion";
	}

	static void Conclusion()
	{
		Crawl("The shard's light stayed on the valley for a hundred years.\\nThe End.", false);
	}

	/// <summary>
	/// A text crawl with its music (faded by the last card), then two story cards; the last one
	/// goes on to the epilogue or back to the map.
	/// </summary>
	static void Crawl(string text, bool epilogue)
	{
		MainCamera(150);
		AudioSource music = Blank.Fill(new GameObject("Music").AddComponent<AudioSource>());
		MusicFader fader = music.gameObject.AddComponent<MusicFader>();
		TextCrawl crawl = new GameObject("TextCrawl").AddComponent<TextCrawl>();
		crawl.myTransform = crawl.transform;
		crawl.myText = crawl.gameObject.AddComponent<TextMesh>();
		crawl.myRenderer = crawl.myTextMesh = crawl.gameObject.AddComponent<MeshRenderer>();
		crawl.music = music;
		crawl.textCrawlContents = text;
		TextCrawl2 next = null;
		for (int i = 1; i >= 0; i--)
		{
			TextCrawl2 card = Blank.Fill(new GameObject("StoryCard" + i).AddComponent<TextCrawl2>(), "DB");
			card.enabled = false;
			card.myRenderer.enabled = false;
			card.myRenderer.material.color = new Color(1, 1, 1, 0);
			card.nextUp = next;
			if (next == null)
			{
				card.epilogue = epilogue;
				card.musicToFade = fader;
			}
			next = card;
		}
		crawl.nextUp = next;
	}

	/// <summary>
	/// A quiet level: ground, the environment materials and the main exit, a villager, the scene
	/// helpers, and the solar shard on its altar, whose world event, when the player steps on it,
	/// wakes the shard, fades out as it shatters and loads the finale.
	/// </summary>
	static void GroveLevel()
	{
		LevelBasics(new Vector3(0, 0, -30));
		Character("Villager", new Vector3(6, 0, -24), false).hostile = false;
		GameObject grass = new GameObject("Grass");
		grass.transform.position = new Vector3(6, 0, 6);
		grass.AddComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(0.3f, 1.2f, 0.2f) };
		Blank.Fill(grass.AddComponent<GrassAnimation>()).verticalSinSize = 1;
		At<MeshRenderer>("Signpost", new Vector3(4, 2, -24), Vector3.one).gameObject.AddComponent<DynamicTexture>().textureName = "HUDtextureNew";
		LookAtPlayer watcher = At<LookAtPlayer>("Watcher", new Vector3(-8, 3, 4), Vector3.one);
		watcher.myTransform = watcher.transform;
		At<LookAtPoint>("Banner", new Vector3(0, 4, 12), Vector3.one).lookAtPoint = new Vector3(0, 4, 0);
		CameraBound bound = At<CameraBound>("CameraBound", new Vector3(0, 0, 95), Vector3.one);
		bound.myTransform = bound.transform;
		Blank.Fill(bound);
		At<Camera>("CutsceneCamera", new Vector3(0, 20, -40), Vector3.one).gameObject.AddComponent<iPadCameraCorrect>();
		LinkEffectToRenderer torch = Add<LinkEffectToRenderer>("Torch");
		Add<SetFramerate>("Framerate");
		EffectScript campfire = Add<EffectScript>("Campfire");
		campfire.autoPlay = true;
		campfire.maxLife = -1;
		campfire.myParticleSystems = new[] { Child<ParticleSystem>("flames", campfire.transform, Vector3.zero) };
		Add<FloatTowardsPlayer>("Wisp").transform.position = new Vector3(-10, 3, -10);
		CornerArrow arrow = At<MeshRenderer>("CornerArrow", new Vector3(10, 1, -20), Vector3.one).gameObject.AddComponent<CornerArrow>();
		arrow.myRenderer = arrow.GetComponent<Renderer>();
		At<NavMeshAgent>("Deer", new Vector3(-14, 0, 10), Vector3.one).gameObject.AddComponent<TempAgentAssist>();
		At<Animator>("Scarecrow", new Vector3(12, 0, 8), Vector3.one).gameObject.AddComponent<MecanimTest>();
		AmbientSound stream = Add<AmbientSound>("Stream", "DB", "motherBrain");
		stream.myAudio.loop = true;
		ShardFinale shard = Add<ShardFinale>("SolarShard");
		shard.myTransform = shard.transform;
		shard.myMovementTarget = new GameObject("ShardRise").transform;
		shard.myMovementTarget.position = new Vector3(0, 8, 0);
		shard.myParticle = new[] { Child<ParticleSystem>("glow", shard.transform, Vector3.zero), Child<ParticleSystem>("sparks", shard.transform, Vector3.zero) };
		shard.shatterEffect = new[] { Add<EffectScript>("ShatterEffect"), Add<EffectScript>("ShatterEffect2") };
		shard.shatterSound = Add<SoundMachine>("ShatterSounds");
		shard.shatterSound.mySounds = new[] { new soundDetails { theAudio = new AudioClip { name = "shatter" }, pitchRange = Vector2.one, theVolume = 1 },
			new soundDetails { theAudio = new AudioClip { name = "hum" }, pitchRange = Vector2.one, theVolume = 0.6f } };
		shard.myRenderer.enabled = false;
		shard.enabled = false;
		WorldEventManager altar = TriggerBox("ShardAltar", Vector3.zero, new Vector3(4, 2, 4)).gameObject.AddComponent<WorldEventManager>();
		altar.events = new[] { new WorldEvent {
			eventName = "finale",
			conditions = new[] { new WorldEventCondition { conditionType = WorldEventConditionType.triggerEntered } },
			results = new[] {
				new WorldEventResult { resultType = WorldEventResultType.triggerSolarShard, @object = shard.gameObject },
				new WorldEventResult { resultDelay = 4.5f, resultType = WorldEventResultType.fadeOut },
				new WorldEventResult { resultDelay = 6, resultType = WorldEventResultType.loadFinale },
			},
		} };
		Blank.Fill(altar, "myCube");
	}
}
