/*
 * Plays level 1 through the EngineHost frame loop and checks combat and the element forms from
 * outside the game code. Play fixes the random seed, follows the menu links into the level with
 * enemy spawning switched off, and leaves the player ready. Each test then presses keys or the
 * mouse, places spawners and projectiles with the helpers, and advances time with Step and Run.
 * Results are read from component fields, HUD objects, private fields through reflection, and the
 * sound lines in Boot.Output.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Combat and elements, played in level 1: weapons, hits and kills, pickups, the bell, the special forms.</summary>
public class CombatTests
{
	LevelController lc;
	PlayerDataFacade data;

	Character player { get { return lc.player; } }

	/// <summary>Level 1 from the menu, the intro hurried, no tutorial, no enemies; damage at that upgrade level.</summary>
	void Play(int damage = 0)
	{
		Boot.Engine();
		// A fixed seed makes random spawns repeat from one run to the next.
		EngineHost.SetSeed(1);
		Project.Setup();
		Application.LoadLevel("Main");
		EngineHost.Run(1);
		data = Facades<PlayerDataFacade>.Instance;
		data.RecordLevelStats(1, 0, 0, 1);
		// This is the damage upgrade level; Play(3) in the weapon test gives prefab names ending
		// in _3.
		data.damage.Number = damage;
		Facades<FlowFacade>.Instance.FollowLink("Skip");
		LevelLoader.Instance.levelToLoad = 1;
		Facades<FlowFacade>.Instance.FollowLink("Play");
		// The loop has no frame limit, so a level that never loads keeps the test running forever.
		while (!LevelController.Instance)
			EngineHost.Step();
		EngineHost.Step();
		lc = LevelController.Instance;
		lc.enemySpawnRateOverride = LevelController.EnemySpawnOverride.OFF;
		Hold(KeyCode.Space, 3);
		EngineHost.Run(2);
	}

	/// <summary>
	/// The step after release lets one frame see the key up, so the next Hold starts from a
	/// released key.
	/// </summary>
	static void Hold(KeyCode key, float seconds)
	{
		EngineHost.SetKey(key, true);
		EngineHost.Run(seconds);
		EngineHost.SetKey(key, false);
		EngineHost.Step();
	}

	static T[] All<T>() where T : Object
	{
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	/// <summary>
	/// GetField returns null for a missing field, so a wrong name fails with a
	/// NullReferenceException instead of an assertion.
	/// </summary>
	static float Private(object o, string field)
	{
		return System.Convert.ToSingle(o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o));
	}

	/// <summary>
	/// Only exact "[sound] name" lines count, one per logged play, so a single level-up gives
	/// Sounds("level_up") == 1.
	/// </summary>
	static int Sounds(string name)
	{
		return Boot.Output.ToString().Split('\n').Count(line => line == "[sound] " + name);
	}

	/// <summary>A character of that type spawned that far in front of the player, then held still.</summary>
	Character Spawn(EElement type, float ahead)
	{
		CharacterSpawner at = new GameObject("At").AddComponent<CharacterSpawner>();
		// ahead is an offset along x from the player's container, so -8 puts the spawner eight
		// units the other way.
		at.transform.position = player.container.position + Vector3.right * ahead;
		Character character = at.spawn((GameObject)Resources.Load(Character.GetCharacterResourcePath(type))).GetComponent<Character>();
		EngineHost.Run(0.6f);
		character.enabled = false;
		return character;
	}

	void Become(EElement type)
	{
		player.TransformToType(type);
		EngineHost.Run(1);
	}

	/// <summary>The player steps onto the next pickup of that type from its spawner.</summary>
	void Pick(EElement type)
	{
		Spawner spawner = All<Spawner>().First(s => s.prefab.name == "Pickup_" + type);
		// Waits up to 900 frames for an object to spawn; if none appears, the player is still
		// moved and the caller's check fails later.
		for (int i = 0; i < 900 && !spawner.lastObjectSpawned; i++)
			EngineHost.Step();
		player.container.position = spawner.transform.position + Vector3.down;
		EngineHost.Step();
		EngineHost.Step();
	}

	void Attack()
	{
		Hold(KeyCode.Space, 0.1f);
	}

	/// <summary>A shot of that prefab fired at a character by another.</summary>
	static Projectile Shoot(string prefab, Character from, Character at)
	{
		// The shot appears one unit above the target, and source is the shooter's collider, which
		// is the rule AProjectileNeverHitsItsSourceOrItsSide checks.
		Projectile shot = ((GameObject)Object.Instantiate(Resources.Load("Projectiles/" + prefab), at.transform.position + Vector3.up, Quaternion.identity)).GetComponent<Projectile>();
		shot.source = from.container.collider;
		shot.direction = 1;
		EngineHost.Run(0.1f);
		return shot;
	}

	[Fact]
	public void EnemiesSpawnInTurnBossesOnTopFasterAsTimeGoesOnAndWalkToThePlayerToAttack()
	{
		Play();
		// Spawning is switched back on with a rate ramp that starts at once and lasts 20 seconds,
		// all within the 900 frames.
		lc.enemySpawnRateOverride = LevelController.EnemySpawnOverride.NONE;
		lc.enemySpawnRateRampStart = 0;
		lc.enemySpawnRateRampTime = 20;
		player.isAlwaysInvincible = true;
		List<Character> enemies = new List<Character>();
		List<float> times = new List<float>();
		for (int frame = 0; frame < 900; frame++)
		{
			EngineHost.Step();
			foreach (Character c in All<Character>().Where(c => c.isAI && c.parentSpawner && !enemies.Contains(c)))
			{
				enemies.Add(c);
				times.Add(Time.time);
			}
		}
		// top is the highest spawner among all the enemies seen, and every boss must come from it.
		float top = enemies.Max(c => c.parentSpawner.transform.position.y);
		Assert.True(enemies.Count > 6);
		Assert.Contains(enemies, c => c.isBoss);
		Assert.All(enemies.Where(c => c.isBoss), c => Assert.Equal(top, c.parentSpawner.transform.position.y));
		// Unless a boss is involved, two enemies in a row never come from the same spawner.
		for (int i = 1; i < enemies.Count; i++)
			Assert.True(enemies[i].isBoss || enemies[i - 1].isBoss || enemies[i].parentSpawner != enemies[i - 1].parentSpawner);
		// The first spawner is not every other one: two enemies in a row come from the others.
		GameObject first = GameObject.FindGameObjectsWithTag("Enemy Spawner")[0];
		List<Character> normal = enemies.Where(c => !c.isBoss).ToList();
		Assert.Contains(Enumerable.Range(1, normal.Count - 1), i => normal[i].parentSpawner.gameObject != first && normal[i - 1].parentSpawner.gameObject != first);
		// The first gap between spawns must be more than a second longer than the last one, which
		// shows the ramp speeding spawns up.
		Assert.True(times[1] - times[0] > times[times.Count - 1] - times[times.Count - 2] + 1);
		player.isAlwaysInvincible = false;
		EngineHost.Run(3);
		Assert.True(player.hitPoints < 2);
	}

	[Fact]
	public void AttackFiresTheFormsWeaponAtItsUpgradeLevel()
	{
		Play(3);
		Become(EElement.ICE);
		// A click at (500, 300) with ice at upgrade level 3 must give three ICE_ shots.
		EngineHost.SetMousePosition(new Vector3(500, 300));
		EngineHost.SetMouseButton(0, true);
		EngineHost.Run(0.1f);
		EngineHost.SetMouseButton(0, false);
		Assert.Equal(3, All<Projectile>().Count(p => p.name.StartsWith("ICE_")));
		Become(EElement.FIRE);
		Attack();
		Assert.Contains(All<Projectile>(), p => p.name == "FIRE_3(Clone)");
		EngineHost.Run(1);
		Character boss = Spawn(EElement.BOSS2, 2.5f);
		Become(EElement.LIGHTNING);
		Attack();
		Assert.Equal(4, LightningProjectileManager.Instance.projectiles.Count(p => p.rigidbody.velocity != Vector3.zero));
		EngineHost.Run(0.3f);
		Assert.Equal(9, boss.hitPoints);
		Become(EElement.EARTH);
		Attack();
		Assert.True(EarthProjectileManager.Instance.projectiles[3].gameObject.activeSelf);
		// The boss drops from 9 to 4, so the earth attack takes 5 hit points.
		Assert.Equal(4, boss.hitPoints);
	}

	[Fact]
	public void AHitTakesHitPointsFlashesAndGivesAMomentOfInvincibility()
	{
		Play();
		Character enemy = Spawn(EElement.ENEMY, -8);
		Renderer model = player.GetComponentInChildren<Renderer>();
		Shoot("ENEMY_0", enemy, player);
		// The player starts with 2 hit points, as the GRASS shot check in
		// AProjectileNeverHitsItsSourceOrItsSide shows, so one hit leaves 1 and hides the second
		// heart.
		Assert.Equal(1, player.hitPoints);
		Assert.False(HUD.Instance.hearts[1]._object.visible);
		Assert.Equal(Color.red, model.material.color);
		// A second shot straight away takes nothing during the invincibility moment, and after 1.5
		// seconds the red tint is gone.
		Shoot("ENEMY_0", enemy, player);
		Assert.Equal(1, player.hitPoints);
		EngineHost.Run(1.5f);
		Assert.Equal(Color.white, model.material.color);
		Pick(EElement.FIRE);
		// After the fire pickup, a hit leaves hit points at 1; one second later the next hit
		// kills.
		Shoot("ENEMY_0", enemy, player);
		Assert.Equal(1, player.hitPoints);
		EngineHost.Run(1);
		Shoot("ENEMY_0", enemy, player);
		Assert.True(player.died);
	}

	[Fact]
	public void AKilledEnemyFliesOffCountsOnTheHudAndGivesXpUpToALevelUp()
	{
		Play();
		int level = data.level;
		// Brings xp to one short of the level: with currentLevelXpDelta 100 and xp 30 this adds 69
		// to give 99, so the kill's xp causes the level-up.
		data.AddXp(data.currentLevelXpDelta - data.xp - 1);
		Become(EElement.FIRE);
		Character enemy = Spawn(EElement.ENEMY, 3);
		Attack();
		EngineHost.Run(0.3f);
		Assert.True(enemy.died);
		// The flying body is a separate clone named after the enemy, and positive x velocity sends
		// it away from the player, who stands 3 units behind it.
		Rigidbody body = All<Rigidbody>().Single(r => r.name == enemy.name + "(Clone)");
		Assert.True(body.velocity.x > 0);
		Assert.Equal(1, lc.numEnemiesKilled);
		Assert.Equal("1", HUD.Instance.scoreLbl._object.guiText);
		Assert.Equal(level + 1, data.level);
		Assert.Equal((level + 1).ToString(), HUD.Instance.currentLevel._object.guiText);
		Assert.Equal(1, Sounds("level_up"));
		Assert.True(HUD.Instance.leveledUpBar.visible);
	}

	[Fact]
	public void PickingAnElementTransformsThePlayerAndLightsItsIcon()
	{
		Play();
		Pick(EElement.LIGHTNING);
		EngineHost.Step();
		Assert.Equal(EElement.LIGHTNING, player.type);
		Assert.True(HUD.Instance.charLightning.visible);
		Assert.True(GUIObject.Find("elementHolster/LIGHTNING_ON", "Game").visible);
		Assert.False(GUIObject.Find("elementHolster/FIRE_ON", "Game").visible);
	}

	[Fact]
	public void TenPickupsFillTheScrollAndMakeTheSensei()
	{
		Play();
		// Even i gives fire and odd i gives ice, five of each.
		for (int i = 0; i < 10; i++)
			Pick(i % 2 == 0 ? EElement.FIRE : EElement.ICE);
		EngineHost.Step();
		Assert.Equal(EElement.SENSEI, player.type);
		Assert.True(HUD.Instance.charSensei.visible);
		Assert.True(HUD.Instance.scrollSparkle.visible);
	}

	[Fact]
	public void AllFourElementsPulseTheIconsAndBringTheBellOnceWhosePickupMakesTheGoldenForm()
	{
		Play();
		Pick(EElement.FIRE);
		Pick(EElement.LIGHTNING);
		Pick(EElement.ICE);
		Pick(EElement.EARTH);
		float pulse = 0;
		// The EARTH_ON icon's anchor scale is sampled over ten frames, and its peak must pass 3.
		for (int i = 0; i < 10; i++, EngineHost.Step())
			pulse = Mathf.Max(pulse, GUIObject.Find("elementHolster/EARTH_ON", "Game").imageData._imageGameObjectAnchor.transform.localScale.x);
		Assert.True(pulse > 3);
		Pick(EElement.FIRE);
		EngineHost.Run(0.5f);
		// The fifth pickup brings the bell: time scale stops at 0 while it appears, and the scroll
		// stands at 5, one per pickup.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Sounds("gold_bell_appears"));
		Assert.Single(All<ElementPickup>(), p => p.type == EElement.GOLD);
		Assert.Equal(5, lc.scrollProgress);
		EngineHost.Run(2);
		Pick(EElement.GOLD);
		EngineHost.Step();
		Assert.Equal(EElement.GOLD, player.type);
		Assert.True(HUD.Instance.charGold.visible);
		Assert.Equal(5, lc.scrollProgress);
	}

	[Fact]
	public void ASpecialFormFlashesAndBeepsAtItsEndAndTurnsBack()
	{
		Play();
		Become(EElement.GOLD);
		player.isAlwaysInvincible = true;
		Renderer model = player.GetComponentInChildren<Renderer>();
		// At 12.5 seconds the gold form has neither beeped nor flashed; the next 60 frames must
		// show both, and two seconds later the player is back to GRASS.
		EngineHost.Run(12.5f);
		Assert.Equal(0, Sounds("special_char_end"));
		Assert.True(model.enabled);
		bool flashed = false;
		for (int i = 0; i < 60; i++, EngineHost.Step())
			flashed |= !model.enabled;
		Assert.True(flashed);
		Assert.True(Sounds("special_char_end") > 1);
		EngineHost.Run(2);
		Assert.Equal(EElement.GRASS, player.type);
	}

	[Fact]
	public void TheScreenShakesAndTheEnvironmentEmittersBurst()
	{
		Play();
		// Moving the player onto the first tagged emitter makes it emit 20, and a hit on the
		// player bursts 20 more, for 40.
		ParticleSystem emitter = GameObject.FindGameObjectsWithTag("Environment Emitter")[0].GetComponent<ParticleSystem>();
		player.container.position = emitter.transform.position;
		EngineHost.Step();
		Assert.Equal(20, Private(emitter, "emitted"));
		Shoot("ENEMY_0", Spawn(EElement.ENEMY, -8), player);
		Assert.Equal(40, Private(emitter, "emitted"));
		Assert.True(Private(lc.camera, "shakeAmount") > 0);
	}

	[Fact]
	public void TheCheatKeysSpawnTheBellAndGiveTheForms()
	{
		Play();
		// Alpha4 and Keypad2 stay held for the whole test while B, S and G are tapped.
		EngineHost.SetKey(KeyCode.Alpha4, true);
		EngineHost.SetKey(KeyCode.Keypad2, true);
		Hold(KeyCode.B, 0.1f);
		Assert.NotNull(GameObject.Find("BellSpawner").GetComponent<Spawner>().lastObjectSpawned);
		EngineHost.Run(3);
		Hold(KeyCode.S, 0.1f);
		EngineHost.Run(1);
		Assert.Equal(EElement.SENSEI, player.type);
		Hold(KeyCode.G, 0.1f);
		EngineHost.Run(1);
		Assert.Equal(EElement.GOLD, player.type);
	}

	[Fact]
	public void AProjectileNeverHitsItsSourceOrItsSide()
	{
		Play();
		Character a = Spawn(EElement.ENEMY, 6), b = Spawn(EElement.ENEMY, 6);
		// b is placed where a stands, so the shot that a fires at itself also overlaps a member of
		// its own side.
		b.container.position = a.container.position;
		Projectile shot = Shoot("ENEMY_0", a, a);
		// The shot still exists, and both enemies keep their single hit point.
		Assert.True(shot);
		Assert.Equal(1, a.hitPoints);
		Assert.Equal(1, b.hitPoints);
		Shoot("GRASS_0", player, player);
		Assert.Equal(2, player.hitPoints);
	}

	[Fact]
	public void AKillCountsOnlyForAnAiKilledByAHit()
	{
		Play();
		Spawn(EElement.ENEMY, -8).fellOffLevel();
		Spawn(EElement.ENEMY, -8).kill();
		player.kill();
		EngineHost.Step();
		// Of the three deaths (falling off, kill() on an enemy, and the player's kill()), only one
		// counts.
		Assert.Equal(1, lc.numEnemiesKilled);
	}
}
