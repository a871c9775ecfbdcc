/*
 * Builds every prefab a level instantiates and stores each one under its resource path through
 * EngineHost.CreatePrefab. Register drives the whole process. It makes one array of character
 * clips, then one character prefab per EElement value, whose flags, colour, sounds and hit points
 * follow from that value alone. After that it builds the game camera, the transform smoke and six
 * level controllers, and it calls Combat.Register last. Register has to run before any of these
 * paths is instantiated or loaded.
 */
using UnityEngine;

/// <summary>
/// The prefabs a level instantiates: a character for every EElement, the game camera, the transform smoke and the
/// level controllers. Their art is blank.
/// </summary>
public static class Prefabs
{
	// Characters' clips: those the code plays, then the state machine's; the first three loop.
	static readonly string[] CLIPS = { "idle", "run", "fall", "jump_launch", "jump_land", "roll", "spin", "attack_01", "attack_02", "attack_03" };

	// In EElement order: the player's forms, then the enemies.
	static readonly Color[] COLOURS =
	{
		new Color(0.2f, 0.8f, 0.2f, 1), new Color(0.9f, 0.2f, 0.1f, 1), new Color(0.2f, 0.4f, 1, 1), new Color(0.6f, 0.9f, 1, 1),
		new Color(0.6f, 0.4f, 0.2f, 1), new Color(1, 0.8f, 0.2f, 1), Color.white, new Color(0.3f, 0.3f, 0.3f, 1),
		new Color(0.5f, 0.1f, 0.1f, 1), new Color(0.2f, 0.1f, 0.3f, 1)
	};

	public static void Register()
	{
		AnimationClip[] clips = CharacterClips();
		// COLOURS is indexed by (int)type and has ten entries, so every EElement value must lie in
		// 0 to 9 or Character throws IndexOutOfRangeException.
		foreach (EElement type in System.Enum.GetValues(typeof(EElement)))
			Character(type, clips);
		GameCamera();
		TransformSmoke();
		// Makes LevelController_1 to LevelController_6, and LevelController below scales spawning
		// by this number.
		for (int level = 1; level <= 6; level++)
			LevelController(level);
		Combat.Register();
	}

	static AnimationClip[] CharacterClips()
	{
		AnimationClip[] clips = new AnimationClip[CLIPS.Length];
		// Only index 1, run, lasts 0.6 s and all others last 0.4 s, so the foot-step times below
		// depend on run staying at index 1 of CLIPS.
		for (int i = 0; i < CLIPS.Length; i++)
			clips[i] = Clip(CLIPS[i], i == 1 ? 0.6f : 0.4f, i < 3 ? WrapMode.Loop : WrapMode.Once);
		// A step with each foot.
		clips[1].AddEvent(new AnimationEvent { time = 0.15f, functionName = "FootStep" });
		// Both times fall within run's 0.6 s, so each loop of it sends FootStep twice, 0.3 s
		// apart.
		clips[1].AddEvent(new AnimationEvent { time = 0.45f, functionName = "FootStep" });
		return clips;
	}

	static AnimationClip Clip(string name, float length, WrapMode wrapMode)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.wrapMode = wrapMode;
		return clip;
	}

	static void Character(EElement type, AnimationClip[] clips)
	{
		// global:: is needed because inside Prefabs the plain name Character in an expression
		// means the method Character here, not the class.
		GameObject root = EngineHost.CreatePrefab(global::Character.GetCharacterResourcePath(type));
		GameObject model = new GameObject("Model");
		model.transform.parent = root.transform;
		model.AddComponent<SkinnedMeshRenderer>().material = new Material(Shader.Find("Diffuse"));

		Animation animation = root.AddComponent<Animation>();
		foreach (AnimationClip clip in clips)
			animation.AddClip(clip, clip.name);

		Character c = root.AddComponent<Character>();
		// Only ENEMY and the two bosses are AI-driven and use the en_ sounds; every other element
		// is a player form.
		bool isEnemy = type == EElement.ENEMY || type == EElement.BOSS1 || type == EElement.BOSS2;
		c.isAI = isEnemy;
		c.isLightning = type == EElement.LIGHTNING;
		c.isEarthNinja = type == EElement.EARTH;
		c.isGoldenNinja = type == EElement.GOLD;
		bool isSpecial = type == EElement.GOLD || type == EElement.SENSEI;
		// GOLD and SENSEI alone get bullet time on transforming, disabled element spawners and a
		// 15 s revert; every other type gets 0 for the revert.
		c.doBulletTimeOnTransform = c.doDisableElementSpawners = isSpecial;
		c.revertToDefaultAfterTime = isSpecial ? 15 : 0;
		c.colour = COLOURS[(int)type];
		string who = isEnemy ? "en" : "pl";
		c.attackSounds = new string[] { who + "_attack" };
		c.hitSounds = new string[] { who + "_hit" };
		c.deathSounds = new string[] { who + "_death" };
		// Enemies get an empty spawn sound, while player forms play pl_transform.
		c.spawnSound = isEnemy ? "" : "pl_transform";
		// BOSS2 has 10 hit points, BOSS1 has 5 and the rest have 1, so xpToGive is 100, 50 or 10.
		c.hitPoints = type == EElement.BOSS2 ? 10 : (type == EElement.BOSS1 ? 5 : 1);
		c.xpToGive = (int)c.hitPoints * 10;
		// Only bosses set this; other characters keep whatever value Character starts with.
		if (type == EElement.BOSS1 || type == EElement.BOSS2)
			c.timeScaleAndDurationOnDeath = new Vector2(0.3f, 1);
	}

	static void GameCamera()
	{
		GameObject root = EngineHost.CreatePrefab("Cameras/GameCamera");
		root.tag = "MainCamera";
		Camera camera = root.AddComponent<Camera>();
		camera.depth = -1;
		// Renders every layer except Project.GUI_LAYER: all 32 mask bits are set but that one,
		// e.g. bit 8 would be cleared if the layer were 8.
		camera.cullingMask = ~(1 << Project.GUI_LAYER);
		root.AddComponent<BloomAndLensFlares>();
		root.AddComponent<AntialiasingAsPostEffect>();
		root.AddComponent<DepthOfFieldScatter>();
		root.AddComponent<CamController>();
	}

	/// <summary>A puff tinted by the character; its clip's last frame destroys it.</summary>
	static void TransformSmoke()
	{
		GameObject root = EngineHost.CreatePrefab("Effects/Transform Smoke");
		root.AddComponent<Renderer>().material = new Material(Shader.Find("Particles/Additive"));
		root.AddComponent<AnimDestroyer>();
		AnimationClip clip = Clip("smoke", 1f, WrapMode.Once);
		// The event time equals the 1 s clip length, so DestroyGO is sent as the clip ends;
		// changing one number without the other moves it off the end.
		clip.AddEvent(new AnimationEvent { time = 1f, functionName = "DestroyGO" });
		Animation animation = root.AddComponent<Animation>();
		animation.AddClip(clip, clip.name);
		// As the default clip, it is played by the Animation itself when the object wakes, with no
		// script starting it.
		animation.clip = clip;
	}

	/// <summary>Later levels bring more bosses and enemies sooner.</summary>
	static void LevelController(int level)
	{
		LevelController c = EngineHost.CreatePrefab("LevelControllers/LevelController_" + level).AddComponent<LevelController>();
		// Levels 1 to 3 use BOSS1, and levels 4 to 6 use BOSS2.
		EElement boss = level < 4 ? EElement.BOSS1 : EElement.BOSS2;
		c.enemies = new EElement[] { EElement.ENEMY, EElement.ENEMY, EElement.ENEMY, boss };
		// Levels 3 and 6 get five entries with an extra BOSS1 at the end, e.g. level 6 gives
		// ENEMY, ENEMY, BOSS2, ENEMY, BOSS1.
		if (level % 3 == 0)
			c.enemies = new EElement[] { EElement.ENEMY, EElement.ENEMY, boss, EElement.ENEMY, EElement.BOSS1 };
		// Both intervals shrink with level: level 1 gives 5.0 s max and 2.25 s min, and level 6
		// gives 2.5 s and 1.0 s, so min stays below max for levels 1 to 6.
		c.maxEnemySpawnInterval = 5.5f - level * 0.5f;
		c.minEnemySpawnInterval = 2.5f - level * 0.25f;
		c.introCamHumpAmount = 4;
		c.introSound = "level_intro";
	}
}
