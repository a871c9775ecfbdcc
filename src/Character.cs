/*
 * Controls one player or enemy character in a side-on level. Start reparents the object under a
 * generated Container, Turn and Tilt hierarchy and gives the container a rigidbody, a box collider
 * and four trigger sensors. It then attaches an AI or player controller depending on isAI. Each
 * frame, Update reads the controller, eases the Turn and Tilt rotations toward facing and
 * desiredTilt, runs the state machine and animator, and counts down the timeout of a special
 * character. Damage arrives through hit, kill and fellOffLevel, which lead to die. Transforming
 * instantiates a new character prefab, copies facing, hit points and start time to it, then
 * destroys this container.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : MonoBehaviour
{
	/// <summary>
	/// Fall distance below the last jump apex beyond which landing while running plays the roll
	/// animation.
	/// </summary>
	private const float ROLL_FALL_HEIGHT = 3.5f;
	/// <summary>
	/// Seconds after each attack during which the particle system matching weaponLevel keeps
	/// emitting.
	/// </summary>
	private const float WEAPON_PARTICLE_SYSTEM_TIMEOUT = 0.25f;
	/// <summary>
	/// An attack only fires while the current button press is at most this many seconds old, so
	/// holding the button stops firing after 0.7 s.
	/// </summary>
	private const float ATTACK_PRESS_TIMEOUT = 0.7f;
	/// <summary>
	/// The last 3 seconds before revertToDefaultAfterTime are spent flashing and beeping. With
	/// speed 5 and interval 0.7, (Time.time * 5) % 0.7 repeats every 0.14 s of real time, and the
	/// character is visible for the second half of each cycle.
	/// </summary>
	private const float TIMEOUT_FLASH_DURATION = 3f;
	private const float TIMEOUT_FLASH_SPEED = 5f;
	private const float FLASH_INTERVAL = 0.7f;

	/// <summary>
	/// Minimum seconds between any two attacks, whatever the button state.
	/// </summary>
	public float attackDelay = 0.3f;
	/// <summary>
	/// Indexed by weaponLevel, clamped to the last entry in Start.
	/// </summary>
	public GameObject[] projectiles = new GameObject[4];

	public bool isAI = false;
	public bool isLightning = false;
	public float hitPoints;

	public bool isGoldenNinja = false;
	public bool isEarthNinja = false;
	/// <summary>
	/// Start turns 0 into infinity, meaning a held button never refires until it is released and
	/// pressed again.
	/// </summary>
	public float attackRepeatRate = 0f;

	public Color colour;

	public ParticleSystem[] weaponParticleSystems;

	public bool isAlwaysInvincible = false;
	[HideInInspector]
	public float startInvincibleTime = -1f;
	public bool alwaysUseMotionTrail = false;

	public bool doDisableElementSpawners = false;
	public bool doBulletTimeOnTransform = false;
	/// <summary>
	/// Seconds after this character's creation before specialTimedOut reverts it. Zero turns off
	/// the flashing and the timeout.
	/// </summary>
	public int revertToDefaultAfterTime = 0;
	public GameObject aura = null;
	public int xpToGive;
	/// <summary>
	/// On a HIT death, this is passed to setTimeScale unless it is zero. Start forces humans to
	/// (0.1, 2).
	/// </summary>
	public Vector2 timeScaleAndDurationOnDeath;

	public MeleeWeaponTrail meleeTrail;
	public bool doParentProjectileToCharacter = false;

	public string spawnSound;
	public string[] attackSounds;
	public string[] hitSounds;
	public string[] deathSounds;

	[HideInInspector]
	public float jumpHeight = 18f;

	[HideInInspector]
	public float runSpeed = 8f;
	[HideInInspector]
	public bool canWallClimb = false;
	[HideInInspector]
	public float maxWallClimbTime = 2f;
	[HideInInspector]
	public float wallClimbTime = 0f;
	[HideInInspector]
	public float lastJumpApex = 0f;
	[HideInInspector]
	public bool hasDoubleJumped = false;

	[HideInInspector]
	public int facing = 1;
	[HideInInspector]
	public float wallClimbSpeed = 7;
	[HideInInspector]
	public float desiredTilt;
	[HideInInspector]
	public bool isOriginal = true;	// is original special character or has it been transformed from another character?
	[HideInInspector]
	public int weaponLevel = 1;	// current state of special character weapons

	[HideInInspector]
	public CharacterStateMachine sm;
	[HideInInspector]
	public Animator animator;
	[HideInInspector]
	public CharacterController controller;
	[HideInInspector]
	public CharacterColliders colliders;
	[HideInInspector]
	public Transform container;
	[HideInInspector]
	public Transform turn;
	[HideInInspector]
	public Transform tilt;
	[HideInInspector]
	public CharacterSpawner parentSpawner;
	[HideInInspector]
	public bool died = false;
	
	/// <summary>
	/// -1 marks it unset. TransformToType copies it into the new character before that character's
	/// Start runs, so spawn invulnerability keeps counting from the original spawn instead of
	/// restarting.
	/// </summary>
	private float startTime = -1;

	/// <summary>
	/// Reset in every Start, so each transformed character times its special timeout from its own
	/// creation.
	/// </summary>
	private float _lastTransformTime;

	/// <summary>
	/// Set when an attack fires and cleared once the button is released. Only while it is set does
	/// attackRepeatRate block a new attack.
	/// </summary>
	private bool wasAttackPressed = false;

	private float lastAttackTime = 0;
	private float lastAttackPressTime = 0;
	private bool wasAttackPressedLastFrame = false;

	private float lastHitTime = 0;

	private Color _tintColour;
	public Color tintColour
	{
		get
		{
			return _tintColour;
		}
	}

	/// <summary>
	/// Being in any listed state makes isInvincible true, so a character is immune while it plays
	/// its TRANSFORM state.
	/// </summary>
	private List<CharacterStateMachine.EState> invincibleStates = new List<CharacterStateMachine.EState>{ CharacterStateMachine.EState.TRANSFORM };
	
	/// <summary>
	/// Degrees per second. At 1176°/s a full 180° turn takes about 0.15 s, roughly 10 frames at 60
	/// fps.
	/// </summary>
	private Vector3 TURN_SPEED = Vector3.up * 1176f;
	private Vector3 TILT_SPEED = Vector3.forward * 300f;

	private float[] RUN_SPEEDS = new float[]{ 7f, 8f, 9f, 10f };	// Must be same size as LevelController.MAX_PLAYER_SPEED

	private float afterHitInvincibleTime;
	private Flasher flasher;
	private AudioClip[] footsteps;
	private float timeoutBeepTimer;

	private void Start()
	{
		// Keeps a startTime already copied by TransformToType.
		if (startTime == -1)
			startTime = Time.time;
		
		_lastTransformTime = Time.time;

		attackRepeatRate = attackRepeatRate == 0f ? float.PositiveInfinity : attackRepeatRate;

		if (isHuman)
			LevelController.Instance.player = this;

		if (isHuman)
		{
			// Speed points index RUN_SPEEDS, so the stored value must be 0 to 3.
			weaponLevel = Facades<PlayerDataFacade>.Instance.damage.Value.Int;
			SetRunSpeedFromPoints(Facades<PlayerDataFacade>.Instance.speed.Value.Int);
			HUD.SetCharacter(type);
			HUD.SetLives((int)hitPoints);
		}
		else if (isBoss)
			runSpeed = 3;
		else
			runSpeed = Random.Range(3f, 5f);

		// Container is the physics body that actually moves, Turn carries the facing yaw, and Tilt
		// carries the z tilt. The character itself sits at Tilt's origin, rotated 90° about y.
		container = new GameObject(isAI ? "Enemy" : "Player").transform;
		container.transform.parent = transform.parent;
		container.localPosition = transform.localPosition;
		container.gameObject.layer = LayerMask.NameToLayer(isAI ? "Enemy" : "Player");

		turn = new GameObject("Turn").transform;
		turn.parent = container.transform;
		turn.localPosition = Vector3.zero;

		tilt = new GameObject("Tilt").transform;
		tilt.parent = turn;
		tilt.localPosition = Vector3.zero;

		transform.parent = tilt;
		transform.localPosition = Vector3.zero;
		transform.eulerAngles = Vector3.up * 90;
		// facing 1 gives 90 - 90 = 0° and facing -1 gives 90 + 90 = 180°. These are the two yaw
		// targets Update eases between.
		turn.localEulerAngles = Vector3.up * (90 - facing * 90);

		animator = new Animator(animation, this);
		animator.setAnimSpeed("roll", 1.4f);
		animator.setAnimSpeed("run", runAnimSpeed);
		sm = new CharacterStateMachine(this);

		container.gameObject.AddComponent<Rigidbody>();
		container.rigidbody.mass = 1;
		container.rigidbody.drag = 0;
		container.rigidbody.angularDrag = 0.05f;
		// Freezing z keeps the body in the 2D play plane. Freezing rotation leaves all orientation
		// to Turn and Tilt.
		container.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

		// Support slow motion interpolation for this rigidbody
		if (Time.timeScale < 1)
		{
			LevelController.Instance.RegisterRigidbody(container.rigidbody);
			container.rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		}

		// Center 0.9 with height 1.79 puts the bottom of the box at about the container origin
		// (0.9 - 0.895). The box must exist before CharacterColliders runs, because its sensor
		// sizes come from these bounds.
		container.gameObject.AddComponent<BoxCollider>();
		((BoxCollider)container.collider).center = Vector3.up * 0.9f;
		((BoxCollider)container.collider).size = new Vector3(0.7f, 1.79f, 1);

		colliders = new CharacterColliders(container.transform);

		const float lightenProp = 0.7f;
		// Pulls each channel 30% toward 0.5. For example, pure red (1, 0, 0) becomes (0.85, 0.15,
		// 0.15), while alpha is kept.
		_tintColour = new Color((colour.r - 0.5f) * lightenProp + 0.5f, (colour.g - 0.5f) * lightenProp + 0.5f, (colour.b - 0.5f) * lightenProp + 0.5f, colour.a);

		if (meleeTrail)
		{
			// The trail goes from the tint at alpha 0.17 at one end to fully transparent at the
			// other.
			meleeTrail._colors[0] = _tintColour;
			meleeTrail._colors[0].a = 0.17f;
			meleeTrail._colors[1] = _tintColour;
			meleeTrail._colors[1].a = 0f;
		}

		if (isAI)
		{
			controller = gameObject.AddComponent<AiController>();
		}
		else
		{
			controller = gameObject.AddComponent<PlayerController>();
		}
		// Original characters start with input locked. Transformed ones do not. land() unlocks
		// input.
		controller.isLocked = isOriginal;

		// Refresh characters
		sm.setState(CharacterStateMachine.EState.TRANSFORM);

		// Add smoke
		Transform smoke = ResourceLoader.Instantiate("Effects/Transform Smoke").transform;
		// Smoke is placed at half the collider height, offset -1 on z.
		smoke.position = transform.position + new Vector3(0, container.collider.bounds.size.y / 2f, -1);
		smoke.renderer.material.SetColor("_TintColor", _tintColour);

		if (isHuman && doDisableElementSpawners)
			LevelController.Instance.elementSpawnersEnabled = false;

		if (aura)
		{
			GameObject obj = (GameObject)Instantiate(aura);
			Follower follower = obj.GetComponent<Follower>();
			follower.target = container;
		}

		canWallClimb = isHuman;

		// Seconds of invulnerability after spawning, and then after each hit: 2 and 1 for humans,
		// 0 and 0.2 for AI.
		startInvincibleTime = isHuman ? 2 : 0;
		afterHitInvincibleTime = isHuman ? 1 : 0.2f;

		if (isHuman)
			timeScaleAndDurationOnDeath = new Vector2(0.1f, 2);

		flasher = gameObject.AddComponent<Flasher>();

		if (spawnSound != string.Empty)
			Facades<AudioFacade>.Instance.PlaySound(spawnSound, transform);

		if (isHuman)
		{
			footsteps = new AudioClip[]{
				Facades<AudioFacade>.Instance.GetSound("pl_footstep_01"),
				Facades<AudioFacade>.Instance.GetSound("pl_footstep_02"),
				Facades<AudioFacade>.Instance.GetSound("pl_footstep_03"),
				Facades<AudioFacade>.Instance.GetSound("pl_footstep_04")
				};
		}

		if (isHuman)
			HUD.UpdateScrollBar(-1);

		// For example, weaponLevel 5 with four prefabs picks index 3. A negative weaponLevel
		// leaves _prefab null, so the prefab branch of attack does nothing.
		if (projectiles != null && projectiles.Length > 0 && weaponLevel >= 0)
			_prefab = projectiles[Mathf.Min(weaponLevel, projectiles.Length - 1)];
	}
	
	/// <summary>
	/// points must be 0 to 3. For example, 2 gives a runSpeed of 9.
	/// </summary>
	public void SetRunSpeedFromPoints(int points)
	{
		runSpeed = RUN_SPEEDS[points];
	}

	private void Update()
	{
		// Pause
		if (Time.timeScale == 0)
			return;
		
		// Skips frames before Start has built the state machine and animator.
		if (sm == null || animator == null)
			return;
	
		// Set timers
		if (controller.isAttackPressed && !wasAttackPressedLastFrame)
		{
			lastAttackPressTime = Time.time;
		}
		wasAttackPressedLastFrame = controller.isAttackPressed;

		if (!controller.isAttackPressed)
			wasAttackPressed = false;
		
		// Particle systems
		for (int i = 0; i < weaponParticleSystems.Length; i++)
			weaponParticleSystems[i].enableEmission = (weaponLevel == i) && Time.time < (lastAttackTime + WEAPON_PARTICLE_SYSTEM_TIMEOUT);
				
		// Cancel x-velocity if any is left
		container.rigidbody.velocity = Vector3.up * container.rigidbody.velocity.y;
	
		// Animate rotations
		if (facing == -1 && turn.localEulerAngles.y < 180)
		{
			if ((turn.localEulerAngles + TURN_SPEED * Time.deltaTime).y > 180)
			{
				turn.localEulerAngles = Vector3.up * 180;
			}
			else
			{
				turn.localEulerAngles += TURN_SPEED * Time.deltaTime;
			}
		}
		else if (facing == 1 && turn.localEulerAngles.y > 0)
		{
			if ((turn.localEulerAngles - TURN_SPEED * Time.deltaTime).y <= 0)
			{
				turn.localEulerAngles = Vector3.zero;
			}
			else
			{
				turn.localEulerAngles -= TURN_SPEED * Time.deltaTime;
			}
		}
		// Same stepping for tilt at 300°/s, snapping to desiredTilt on overshoot.
		if (tilt.localEulerAngles.z < desiredTilt)
		{
			if ((tilt.localEulerAngles + TILT_SPEED * Time.deltaTime).z > desiredTilt)
			{
				tilt.localEulerAngles = Vector3.forward * desiredTilt;
			}
			else
			{
				tilt.localEulerAngles += TILT_SPEED * Time.deltaTime;
			}
		}
		else if (tilt.localEulerAngles.z > desiredTilt)
		{
			if ((tilt.localEulerAngles - TILT_SPEED * Time.deltaTime).z < desiredTilt)
			{
				tilt.localEulerAngles = Vector3.forward * desiredTilt;
			}
			else
			{
				tilt.localEulerAngles -= TILT_SPEED * Time.deltaTime;
			}
		}

		// Fell off level
		if (transform.position.y < LevelController.Instance.fallOff)
		{
			sm.setState(CharacterStateMachine.EState.FALL_OFF_LEVEL);
		}
	
		// Update state nachine
		sm.update();

		// Update animation
		animator.update();
		
		// Fraction of the special time left. For example, with a 20 s limit and 5 s elapsed it
		// shows 0.75.
		if (!isOffLevel && type == EElement.SENSEI)
			HUD.UpdateScrollBar(1 - timeSinceLastTransform / revertToDefaultAfterTime);

		// Active from TIMEOUT_FLASH_DURATION seconds before the limit until the limit is reached.
		if (!isOffLevel && revertToDefaultAfterTime > 0 && timeSinceLastTransform >= revertToDefaultAfterTime - TIMEOUT_FLASH_DURATION)
		{
			// Flashing
			isVisible = (Time.time * TIMEOUT_FLASH_SPEED) % FLASH_INTERVAL > FLASH_INTERVAL / 2;

			// Beeps
			if (timeoutBeepTimer <= 0)
			{
				// Beep gaps shrink by 14% each time: 0.5 s, 0.43 s, 0.37 s, and so on.
				timeoutBeepTimer = timeoutBeepInterval;
				timeoutBeepInterval *= 0.86f;	// Gets faster and faster
				Facades<AudioFacade>.Instance.PlaySound("special_char_end");
			}
			timeoutBeepTimer -= Time.deltaTime;

			if (type == EElement.SENSEI)
				HUD.scrollBarVisible = isVisible;

			// specialTimedOut replaces this character and destroys its container.
			if (timeSinceLastTransform >= revertToDefaultAfterTime)
				specialTimedOut();
		}
	}
	
	private bool wasVisiblePrevFrame = true;
	private float timeoutBeepInterval = 0.5f;

	/// <summary>
	/// Returns true only when the character actually moved. Left input wins over right. Facing
	/// changes even when blocked by a wall, and a blocked move zeroes the x velocity. Speed is
	/// runSpeed units per second.
	/// </summary>
	public bool move()
	{
		// Move
		if (controller.isLeftPressed)
		{
			facing = -1;
			
			if (colliders.isTouchingLeftWall)
			{
				container.rigidbody.velocity = Vector3.up * container.rigidbody.velocity.y;
				return false;
			}
			else
			{
				container.transform.position -= Vector3.right * (runSpeed / 1f) * Time.deltaTime;
				return true;
			}
		}
		else if (controller.isRightPressed)
		{
			facing = 1;
			
			if (colliders.isTouchingRightWall)
			{
				container.rigidbody.velocity = Vector3.up * container.rigidbody.velocity.y;
				return false;
			}
			else
			{
				container.transform.position += Vector3.right * (runSpeed / 1f) * Time.deltaTime;
				return true;
			}
		}
		return false;
	}
	
	public void land()
	{
		// Landing clears the double jump and wall-climb time, unlocks input, enters IDLE, and
		// plays jump_land with idle queued after it.
		Facades<AudioFacade>.Instance.PlaySound("pl_land", transform);

		hasDoubleJumped = false;
		wallClimbTime = 0;
		
		controller.isLocked = false;
		
		sm.setState(CharacterStateMachine.EState.IDLE);
		
		animator.setAnim("jump_land", 0, true);
		animator.queueAnim("idle", 0.2f);
		
		// A roll only happens while a direction is held toward open space.
		if (isRunningOnFloor)
		{
			if (distFromLastApex > ROLL_FALL_HEIGHT || distFromLastApex < 0)	// Special case for when falling off level as kids fall at 0,0
			{
				Facades<AudioFacade>.Instance.PlaySound("pl_roll", transform);
				animator.setAnim("roll", 0, true);
			}
		}
	}
	
	public void attack()
	{
		// A press fires only if all three gates are clear. For example, with attackDelay 0.3, a
		// press at 0.0 fires, a press at 0.2 is blocked, and holding past 0.7 s blocks any further
		// attack.
		if (isTimeWithinAttackRepeatRate || isTimeWithinAttackDelay || isAttackHoldTimedOut)
			return;
		
		lastAttackTime = Time.time;
		wasAttackPressed = true;
		// Integer Random.Range excludes the upper bound, so this picks attack_01 to attack_03.
		animator.setAnim("attack_0" + Random.Range(1, 4), 0.1f, true);
		animator.queueAnim(Animator.MAIN_ANIM, 0.1f);
		// attackSounds must have at least one entry.
		Facades<AudioFacade>.Instance.PlaySound(attackSounds[Random.Range(0, attackSounds.Length)], transform);

		ProjectileLaunchInfo info = new ProjectileLaunchInfo();
		// Projectiles are parented either to the container, so they move with the character, or to
		// the scene root.
		info.parent = doParentProjectileToCharacter ? container : transform.root;
		info.source = container.collider;
		info.direction = facing;

		// weaponLevel 0 to 3 fires one to four pooled bolts from one unit above the character. Any
		// other level fires none.
		if (isLightning)
		{
			switch (weaponLevel)
			{
				case 0:
					LightningProjectileManager.Instance.GetNextProjectile().WakeUp(info, transform.position + Vector3.up, 0, 0.5f);
					break;
				case 1:
					LightningProjectileManager.Instance.GetNextProjectile().WakeUp(info, transform.position + Vector3.up, -10, 1f);
					LightningProjectileManager.Instance.GetNextProjectile().WakeUp(info, transform.position + Vector3.up, 10, 1f);
					break;
				case 2:
					LightningProjectileManager.Instance.GetNextProjectile().WakeUp(info, transform.position + Vector3.up, -14, 1.5f);
					LightningProjectileManager.Instance.GetNextProjectile().WakeUp(info, transform.position + Vector3.up, 0, 1.5f);
					LightningProjectileManager.Instance.GetNextProjectile().WakeUp(info, transform.position + Vector3.up, 14, 1.5f);
					break;
				case 3:
					LightningProjectileManager.Instance.GetNextProjectile().WakeUp(info, transform.position + Vector3.up, 15, 2f);
					LightningProjectileManager.Instance.GetNextProjectile().WakeUp(info, transform.position + Vector3.up, 5, 2f);
					LightningProjectileManager.Instance.GetNextProjectile().WakeUp(info, transform.position + Vector3.up, -5, 2f);
					LightningProjectileManager.Instance.GetNextProjectile().WakeUp(info, transform.position + Vector3.up, -15, 2f);
					break;
			}
		}
		else if (isEarthNinja)
		{
			EarthProjectileManager.Instance.FireProjectile(weaponLevel, transform.position + Vector3.up * 0.85f);
		}
		else
		{
			// The gates above already stamped lastAttackTime, so a failed instantiation still
			// starts the attack cooldown.
			if (_prefab == null)
				return;
			
			GameObject projectile = null;
			try
			{
				projectile = (GameObject)Instantiate(_prefab, transform.position + Vector3.up, Quaternion.identity);
			}
			catch (System.Exception e)
			{
				Debug.LogWarning("Attack fail: Instantiation exception: " + e.Message);
				projectile = null;
			}
			
			if (projectile == null)
			{
				Debug.LogWarning("Attack fail: Could not instantiate projectile");
				return;
			}
			
			// Every Projectile in the prefab gets the launch info directly. SendMessage then lets
			// any component on the root that defines SetLaunchInfo read it too.
			foreach (Projectile p in projectile.GetComponentsInChildren<Projectile>())
			{
				p.transform.parent = info.parent;
				p.source = info.source;
				p.direction = info.direction;
			}

			projectile.SendMessage("SetLaunchInfo", info, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Launch data shared with projectiles: the parent transform, the firing collider as source,
	/// and the facing as direction.
	/// </summary>
	public class ProjectileLaunchInfo
	{
		public Transform parent;
		public Collider source;
		public int direction;
		public ProjectileLaunchInfo() {}
	}
	
	private bool isTimeWithinAttackRepeatRate
	{
		get
		{
			return wasAttackPressed && Time.time < (lastAttackTime + attackRepeatRate);
		}
	}

	private bool isTimeWithinAttackDelay
	{
		get
		{
			return Time.time < (lastAttackTime + attackDelay);
		}
	}

	private bool isAttackHoldTimedOut
	{
		get
		{
			return Time.time > (lastAttackPressTime + ATTACK_PRESS_TIMEOUT); 
		}
	}

	public enum DeathType
	{
		HIT,
		FELL
	}

	public void kill()
	{
		// Zeroes hit points first so state matches a death, then dies without knockback velocity.
		hitPoints = 0;
		die(DeathType.HIT, Vector3.zero);
	}

	public void hit(float hitPoints, Vector3 velocity)
	{
		// A hit during any invincibility is fully ignored, including its sound and HUD update.
		if (isInvincible)
			return;

		lastHitTime = Time.time;

		this.hitPoints -= hitPoints;
		flasher.HitFlash();

		if (isHuman)
		{
			LevelController.Instance.ShakeScreen(1);
			HUD.SetLives((int)this.hitPoints);
		}

		// AI always plays a hit sound, even on a killing blow. Humans play one only when they
		// survive, non-positional at volume 1.
		if (this.hitPoints > 0 || isAI)
		{
			if (isHuman)
			{
				Facades<AudioFacade>.Instance.PlaySound(hitSounds[Random.Range(0, hitSounds.Length)], 1);
			}
			else
			{
				Facades<AudioFacade>.Instance.PlaySound(hitSounds[Random.Range(0, hitSounds.Length)], transform);
			}
		}

		// A surviving human triggers a 0.1 time scale for 1, and every landed hit on a human
		// lowers scrollProgress.
		if (this.hitPoints <= 0)
			die(DeathType.HIT, velocity);
		else if (isHuman)
			LevelController.Instance.setTimeScale(0.1f, 1);

		if (isHuman)
			LevelController.Instance.scrollProgress--;
	}

	public void fellOffLevel()
	{
		if (isHuman)
		{
			Facades<AudioFacade>.Instance.PlaySound("gui_start", 1);

			// Humans lose a life for falling only while the level is in its GAME state.
			if (LevelController.Instance.state == LevelController.EState.GAME)
			{
				hitPoints--;
				HUD.SetLives((int)hitPoints);
			}

			LevelController.Instance.ShakeScreen(1);
			
			if (hitPoints <= 0)
				die(DeathType.FELL);
			
			LevelController.Instance.elementSpawnersEnabled = true;
			// After 1 s the camera moves to the respawn point. 0.5 s later
			// FellOffLevelRespawn_Delay moves and re-creates the character.
			Invoke("FellOffLevelRespawn", 1f);
		}
		else
		{
			die(Character.DeathType.FELL);
		}
	}

	public void die(DeathType deathType, Vector3 velocity = default(Vector3))
	{
		died = true;

		// Every death is reported to LevelController. Only HIT deaths add the sound, the clone
		// with velocity, slow motion and the kill camera.
		LevelController.Instance.characterDied(this, deathType);

		if (deathType == DeathType.HIT)
		{
			Facades<AudioFacade>.Instance.PlaySound(deathSounds[Random.Range(0, deathSounds.Length)], transform);

			Cloner.clone(gameObject, velocity);

			if (timeScaleAndDurationOnDeath != Vector2.zero)
			{
				LevelController.Instance.setTimeScale(timeScaleAndDurationOnDeath);
			}

			if (isHuman)
			{
				LevelController.Instance.camera.targetDistanceFromTarget = CamController.KILL_CAM_DIST;
			}
		}

		// The container holds this object as a child, so destroying it removes the whole
		// character.
		Destroy(container.gameObject);
	}

	public Character TransformToType(EElement type)
	{
		// The prefab is found by type name through GetCharacterResourcePath. The new character's
		// Start runs later and keeps the copied startTime, and since isOriginal is false its
		// controller starts unlocked.
		GameObject obj = ResourceLoader.Instantiate(GetCharacterResourcePath(type), transform.position, transform.rotation);
		Character character = obj.GetComponent<Character>();
		
		character.isOriginal = false;

		character.startTime = startTime;
		
		character.facing = facing;
		character.transform.parent = transform.root;
		character.parentSpawner = parentSpawner;
		character.hasDoubleJumped = hasDoubleJumped;
		character.hitPoints = hitPoints;

		LevelController.Instance.camera.target = character.transform;

		HUD.SetCharacter(type);
		HUD.scrollSparkleActive = type == EElement.SENSEI;

		Destroy(container.gameObject);

		return character;
	}

	private void specialTimedOut()
	{
		// Expired special characters always revert to GRASS and re-enable element spawners.
		TransformToType(EElement.GRASS);
		LevelController.Instance.elementSpawnersEnabled = true;
	}

	public float distFromLastApex
	{
		get
		{
			// Positive when the container is below the recorded apex. Negative when it lands
			// higher than the apex.
			return lastJumpApex - container.transform.position.y;
		}
	}

	public bool isInvincible
	{
		get
		{
			// True if any one source holds: spawn time, the always flag, the window after a hit,
			// or a listed state.
			return this.isSpawnInvuln || this.isAlwaysInvincible || this.isAfterHitInvincible || invincibleStates.Contains((CharacterStateMachine.EState)sm.currentStateId);
		}
	}
	
	public bool isSpawnInvuln
	{
		get
		{
			// FellOffLevelRespawn_Delay resets startTime before transforming, so a respawn grants
			// spawn invulnerability again.
			return runningTime < startInvincibleTime;
		}
	}

	public bool isAfterHitInvincible
	{
		get
		{
			return Time.time < (lastHitTime + this.afterHitInvincibleTime);
		}
	}
		
	public float runAnimSpeed
	{
		get
		{
			// For example, runSpeed 8 plays the run animation at 1.36×.
			return runSpeed * 0.17f;
		}
	}

	private bool isVisible
	{
		get
		{
			return _isVisible;
		}
		set
		{
			// Only a change of value touches renderers, so the per-frame flashing in Update is
			// cheap when unchanged.
			if (_isVisible == value)
				return;

			Renderer[] renderers = GetComponentsInChildren<Renderer>();

			foreach (Renderer childRenderer in renderers)
				childRenderer.enabled = value;

			SkinnedMeshRenderer[] skinnedRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();

			foreach (SkinnedMeshRenderer skinnedRenderer in skinnedRenderers)
				skinnedRenderer.enabled = value;

			_isVisible = value;
		}
	}

	private float runningTime
	{
		get
		{
			return Time.time - startTime;
		}
	}

	public EElement type
	{
		get
		{
			// Takes the text between the first underscore and the first '(' as the enum name. For
			// example, "Character_GOLD(Clone)" gives from 10, length 14, and Substring(10, 4) =
			// "GOLD". A name that matches no EElement makes Enum.Parse throw.
			int from = name.IndexOf("_") + 1;
			int length = name.IndexOf("(");
			if (length == -1)
				return (EElement)System.Enum.Parse(typeof(EElement), name.Substring(from));
			else
				return (EElement)System.Enum.Parse(typeof(EElement), name.Substring(from, length - from));
		}
	}

	public bool isHuman
	{
		get
		{
			return !isAI;
		}
	}

	private void FellOffLevelRespawn()
	{
		LevelController.Instance.camera.target = LevelController.Instance.playerRespawn.transform;
		Invoke("FellOffLevelRespawn_Delay", 0.5f);
	}
	
	private void FellOffLevelRespawn_Delay()
	{
		startTime = Time.time;
		transform.position = LevelController.Instance.playerRespawn.transform.position;
		// GOLD and SENSEI respawn as LevelController.INITIAL_CHARACTER. Other types are re-created
		// as the same type, facing right.
		EElement newState = isSpecialChar ? LevelController.INITIAL_CHARACTER : type;
		Character character = TransformToType(newState);
		character.facing = 1;
	}
	
	public void FootStep()
	{
		// Picks one of the four clips loaded in Start at half volume. Only humans have footsteps
		// loaded.
		if (isHuman)
			Facades<AudioFacade>.Instance.PlaySound(footsteps[Random.Range(0, footsteps.Length)], 0.5f);
	}

	public bool isBoss
	{
		get
		{
			return type == EElement.BOSS1 || type == EElement.BOSS2;
		}
	}

	private bool isRunningOnFloor
	{
		get
		{
			// Checks only the held direction and that side's wall sensor. It does not check
			// whether the floor sensor is touching.
			return controller.isLeftPressed && !colliders.isTouchingLeftWall ||
			   controller.isRightPressed && !colliders.isTouchingRightWall;
		}
	}

	public static string GetCharacterResourcePath(EElement type)
	{
		// For example, GRASS gives "Characters/Character_GRASS".
		return "Characters/Character_" + type;
	}

	private bool isSpecialChar
	{
		get
		{
			return type == EElement.GOLD || type == EElement.SENSEI;
		}
	}

	private bool isOffLevel
	{
		get
		{
			// True while the state machine is in FALL_OFF_LEVEL. Update uses this to pause the
			// timeout countdown.
			return (CharacterStateMachine.EState)sm.currentStateId == CharacterStateMachine.EState.FALL_OFF_LEVEL;
		}
	}

	private bool _isVisible = true;

	private float timeSinceLastTransform
	{
		get
		{
			return Time.time - _lastTransformTime;
		}
	}

	private GameObject _prefab;
}
