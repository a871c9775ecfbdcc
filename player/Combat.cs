using UnityEngine;

/// <summary>
/// What fights and what is picked up: the forms' weapons per weapon level, the melee trails, the special forms'
/// auras, the pickups; in each level the lightning and earth pools and the spawners of the pickups.
/// </summary>
public static class Combat
{
	const int WEAPON_LEVELS = 4;
	static readonly EElement[] ELEMENTS = { EElement.FIRE, EElement.LIGHTNING, EElement.ICE, EElement.EARTH };

	static int projectileLayer { get { return LayerMask.NameToLayer("Projectile"); } }

	/// <summary>The prefabs, once the characters' exist.</summary>
	public static void Register()
	{
		// Melee forms swing a short slash carried with them; the others shoot.
		foreach (EElement type in new EElement[] { EElement.GRASS, EElement.SENSEI, EElement.ENEMY, EElement.BOSS1, EElement.BOSS2 })
		{
			Character melee = Arm(type, 3, 0.25f, type == EElement.SENSEI ? 3 : 1, Character(type).isAI ? 1 : WEAPON_LEVELS);
			melee.doParentProjectileToCharacter = true;
			GameObject trail = new GameObject("Trail");
			trail.transform.parent = melee.transform;
			melee.meleeTrail = trail.AddComponent<MeleeWeaponTrail>();
		}
		Arm(EElement.FIRE, 14, 0.8f, 1, WEAPON_LEVELS);
		Arm(EElement.GOLD, 12, 1, 3, WEAPON_LEVELS);
		Character ice = Arm(EElement.ICE, 18, 0.6f, 1, WEAPON_LEVELS);

		// Ice's top level fires three shards.
		CreateAndParentOnStart multiShot = ice.projectiles[WEAPON_LEVELS - 1].AddComponent<CreateAndParentOnStart>();
		multiShot.prefabs = new GameObject[] { ice.projectiles[WEAPON_LEVELS - 2], ice.projectiles[WEAPON_LEVELS - 2] };
		multiShot.offsets = new Vector2[] { new Vector2(0, 0.8f), new Vector2(0, -0.8f) };

		Aura(EElement.GOLD).AddComponent<GoldenShockwave>();
		Aura(EElement.SENSEI);

		foreach (EElement type in ELEMENTS)
			Pickup(type, 10);
		Pickup(EElement.GOLD, 50);
	}

	/// <summary>The level's pools and pickup spawners; the bell's spawns only when called.</summary>
	public static void Build()
	{
		LightningProjectileManager lightning = new GameObject("LightningProjectileManager").AddComponent<LightningProjectileManager>();
		lightning.projectiles = new LightningProjectile[12];
		for (int i = 0; i < lightning.projectiles.Length; i++)
		{
			lightning.projectiles[i] = Pooled("LightningBolt", lightning.transform, false).AddComponent<LightningProjectile>();
		}

		EarthProjectileManager earth = new GameObject("EarthProjectileManager").AddComponent<EarthProjectileManager>();
		earth.projectiles = new EarthProjectile[WEAPON_LEVELS];
		for (int level = 0; level < WEAPON_LEVELS; level++)
		{
			GameObject boulder = Pooled("Boulder", earth.transform, true);
			Trigger<SphereCollider>(boulder).radius = 1.6f + level * 0.4f;
			earth.projectiles[level] = boulder.AddComponent<EarthProjectile>();
			earth.projectiles[level].hitPoints = 2 + level;
		}

		GameObject[] spawners = GameObject.FindGameObjectsWithTag("Element Spawner");
		for (int i = 0; i < spawners.Length; i++)
		{
			Spawner spawner = spawners[i].GetComponent<Spawner>();
			spawner.prefab = (GameObject)Resources.Load("Pickups/Pickup_" + ELEMENTS[i % ELEMENTS.Length]);
			spawner.interval = 3 + 2 * i;
		}

		Spawner bell = GameObject.Find("BellSpawner").GetComponent<Spawner>();
		bell.prefab = (GameObject)Resources.Load("Pickups/Pickup_GOLD");
		bell.enabled = false;
	}

	static Character Character(EElement type)
	{
		return ((GameObject)Resources.Load(global::Character.GetCharacterResourcePath(type))).GetComponent<Character>();
	}

	/// <summary>A form's shots for each of its weapon levels, bigger and harder at each.</summary>
	static Character Arm(EElement type, float speed, float lifetime, float hitPoints, int levels)
	{
		Character character = Character(type);
		character.projectiles = new GameObject[levels];
		for (int level = 0; level < levels; level++)
		{
			GameObject shot = EngineHost.CreatePrefab("Projectiles/" + type + "_" + level);
			shot.layer = projectileLayer;
			Trigger<BoxCollider>(shot).size = Vector3.one * (1 + level * 0.3f);
			Projectile projectile = shot.AddComponent<Projectile>();
			projectile.speed = speed;
			projectile.lifetime = lifetime;
			projectile.hitPoints = hitPoints + level;
			character.projectiles[level] = shot;
		}
		return character;
	}

	static T Trigger<T>(GameObject obj) where T : Collider
	{
		T collider = obj.AddComponent<T>();
		collider.isTrigger = true;
		return collider;
	}

	/// <summary>An asleep (inactive) member of a pool, flying on its own body, gravity or not.</summary>
	static GameObject Pooled(string name, Transform pool, bool falls)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = pool;
		obj.layer = projectileLayer;
		obj.SetActive(false);
		obj.AddComponent<Rigidbody>().useGravity = falls;
		return obj;
	}

	static GameObject Aura(EElement type)
	{
		GameObject aura = EngineHost.CreatePrefab("Effects/Aura_" + type);
		aura.AddComponent<Follower>();
		Character(type).aura = aura;
		return aura;
	}

	static void Pickup(EElement type, int xp)
	{
		GameObject pickup = EngineHost.CreatePrefab("Pickups/Pickup_" + type);
		Trigger<SphereCollider>(pickup).radius = 0.6f;
		ElementPickup element = pickup.AddComponent<ElementPickup>();
		element.type = type;
		element.xpToGive = xp;
		pickup.AddComponent<FaceCamera>();
	}
}
