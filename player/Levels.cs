using UnityEngine;

/// <summary>
/// The scenes "level1".."level6": the geometry, the markers and spawners the level controller looks up, and the
/// level's controller; with the physics settings they rely on.
/// </summary>
public static class Levels
{
	const float DEPTH = 4;

	/// <summary>Layer collisions and gravity: the characters' sensors meet only level geometry (layer "Level").</summary>
	public static void SetPhysics()
	{
		int levelOnly = LayerMask.NameToLayer("Level Only");
		for (int layer = 0; layer < 32; layer++)
			Physics.IgnoreLayerCollision(levelOnly, layer, layer != LayerMask.NameToLayer("Level"));
		// Characters pass through each other: only attacks and the level stop them.
		int enemy = LayerMask.NameToLayer("Enemy");
		Physics.IgnoreLayerCollision(enemy, enemy);
		Physics.IgnoreLayerCollision(enemy, LayerMask.NameToLayer("Player"));
		// Shots meet characters only, not each other, the pickups or the level's volumes (on Default).
		int projectile = LayerMask.NameToLayer("Projectile");
		Physics.IgnoreLayerCollision(projectile, 0);
		Physics.IgnoreLayerCollision(projectile, projectile);
		// A jump (Character.jumpHeight is its launch speed) rises about 3 units, under a roll's fall height.
		Physics.gravity = Vector3.up * -50;
	}

	public static void Register()
	{
		Prefabs.Register();
		for (int n = 1; n <= 6; n++)
		{
			int level = n;
			EngineHost.RegisterScene("level" + level, () => Build(level));
		}
	}

	/// <summary>
	/// Floors either side of a gap to fall through, a block to climb, walls too high to climb out over at both ends,
	/// a ledge over the gap.
	/// </summary>
	static void Build(int level)
	{
		// The floors and the block run into the walls, so a fast landing flush against a wall is pushed up, not out under it.
		Box("FloorLeft", new Vector3(-6.5f, -1), new Vector3(21, 2));
		Box("FloorRight", new Vector3(12.5f, -1), new Vector3(9, 2));
		Box("WallLeft", new Vector3(-16.5f, 19), new Vector3(1, 40));
		Box("WallRight", new Vector3(16.5f, 19), new Vector3(1, 40));
		Box("Block", new Vector3(-15.5f, 2), new Vector3(3, 4));
		Box("Ledge", new Vector3(6, 3.25f), new Vector3(6, 0.5f));

		Marker("PlayerRespawn", new Vector3(-4, 0), "Untagged").AddComponent<CharacterSpawner>();
		Marker("CamIntroStartPos", new Vector3(0, 12, -10), "Untagged").transform.eulerAngles = new Vector3(30, 0, 0);
		Marker("BellSpawner", new Vector3(6, 5), "Untagged").AddComponent<Spawner>();
		// Bosses come only from the top one, on the ledge.
		foreach (Vector3 at in new Vector3[] { new Vector3(-12, 0), new Vector3(2, 0), new Vector3(6, 3.5f) })
			Marker("EnemySpawner", at, "Enemy Spawner").AddComponent<CharacterSpawner>();
		foreach (Vector3 at in new Vector3[] { new Vector3(4, 4.5f), new Vector3(11, 1), new Vector3(8, 4.5f), new Vector3(15, 1) })
			Marker("ElementSpawner", at, "Element Spawner").AddComponent<Spawner>();

		GameObject emitter = Box("EnvironmentEmitter", new Vector3(0, 1), new Vector3(2, 2), true);
		emitter.tag = "Environment Emitter";
		emitter.AddComponent<ParticleSystem>();
		emitter.AddComponent<EnvironmentEmitterTrigger>().particlesToEmit = 20;
		Box("DoubleJumpEnabler", new Vector3(0, 6), new Vector3(4, 4), true).AddComponent<DoubleJumpEnabler>();

		// The loading splash, if any, goes once the level is in.
		GameObject loadingMusic = new GameObject("DestroyLoadingMusic");
		loadingMusic.AddComponent<DestroyLoadingMusic>();
		loadingMusic.AddComponent<SendSignalsOnAwakeCheckPlatform>().targets = new GameObject[] { loadingMusic };

		Combat.Build();
		Object.Instantiate(Resources.Load("LevelControllers/LevelController_" + level));
	}

	static GameObject Marker(string name, Vector3 position, string tag)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = position;
		obj.tag = tag;
		return obj;
	}

	/// <summary>Level geometry, or a trigger volume characters pass through.</summary>
	static GameObject Box(string name, Vector3 centre, Vector2 size, bool isTrigger = false)
	{
		GameObject obj = Marker(name, centre, "Untagged");
		BoxCollider box = obj.AddComponent<BoxCollider>();
		box.size = new Vector3(size.x, size.y, DEPTH);
		box.isTrigger = isTrigger;
		if (!isTrigger)
			obj.layer = LayerMask.NameToLayer("Level");
		return obj;
	}
}
