/*
 * Runs one level. Start finds spawners and the camera, then either plays a camera intro or starts
 * at once; StartGame spawns the player and may enter a tutorial. Update drives the intro, the
 * tutorial checks, a queue of callbacks timed on real time, periodic enemy spawns, and the pause
 * and cheat keys. Pickups and deaths report back through elementCollected and characterDied, which
 * grant XP, track the scroll and element set, and end the level. Slow motion lowers Time.timeScale
 * and switches child rigidbodies to interpolation, restoring their saved settings when time
 * returns to normal.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LevelController : MonoBehaviour
{

    public const float TIMEOUT_TIME = 0f;
    public const float TIMEOUT_FLASH_TIME = 10f;
    public const bool HAS_TIMER = false;
    private const int ELEMENTS_PER_SCROLL = 10; // changes how many pickups you need to become sensei
    private const float INTRO_ZOOM_TIME = 4f;

    /// <summary>
    /// Set in Awake, so other components can reach the level from their own Start.
    /// </summary>
    public static LevelController Instance;

    /// <summary>
    /// Used only here, where it is drawn as a red gizmo line at this height.
    /// </summary>
    public float fallOff = -2f;

    public EElement[] enemies;
    public float maxEnemySpawnInterval = 5f;
    public float minEnemySpawnInterval = 2f;
    public float enemySpawnRateRampStart = 60f;
    /// <summary>
    /// These two ramp values, together with the two intervals above, shape enemySpawnDelay; see the
    /// worked example there.
    /// </summary>
    public float enemySpawnRateRampTime = 120f;

    /// <summary>
    /// MIN means the slowest rate (the longest interval) and MAX the shortest. OFF makes the delay
    /// infinite. Outside the editor, Start forces NONE.
    /// </summary>
    public enum EnemySpawnOverride { NONE, MIN, MAX, OFF }
    public EnemySpawnOverride enemySpawnRateOverride;
    public static EElement INITIAL_CHARACTER = EElement.GRASS;

    public float introCamHumpAmount = 0f;

    public string introSound;

    /// <summary>
    /// The order matters: Update spawns enemies while state &gt;= GAME, so GAME and ENDED spawn and
    /// INTRO and TUTORIAL do not.
    /// </summary>
    public enum EState { INTRO, TUTORIAL, GAME, ENDED }
    [HideInInspector]
    public EState state;

    [HideInInspector]
    public CamController camera;

    [HideInInspector]
    public Character player;

    public int numElementsCollected
    {
        get { return _numElementsCollected; }
    }

    public int levelPointsEarned
    {
        // Reports zero once every player stat is maxed, while AddPoint still counts.
        get { return Facades<PlayerDataFacade>.Instance.hasMaxedAllStats ? 0 : _levelPoints; }
    }

    public int numEnemiesKilled
    {
        get { return _numEnemiesKilled; }
    }

    public float scrollPercent
    {
        // For example, 5 of 10 gives 0.5.
        get { return scrollProgress / (float)ELEMENTS_PER_SCROLL; }
    }

    private int _numEnemiesKilled = 0;
    private int _numElementsCollected = 0;
    /// <summary>
    /// Distinct element types gathered since the last gold clear; used for the HUD icons and the
    /// bell check.
    /// </summary>
    private List<EElement> elementsCollected = new List<EElement>();
    [HideInInspector]
    public float centreX;

    [HideInInspector]
    public CharacterSpawner playerRespawn;

    private Spawner bellSpawner;
    private int enemyPointer = 0;

    [HideInInspector]
    public bool doSkipIntro;

    [HideInInspector]
    public LevelDataFacade.Medal medalAtStart;

    bool _isTransformCam = false;
    int _levelPoints = 0;

    private float _startTimeReal;
    private float _startTime;

    [HideInInspector]
    public delegate void Callback();

    /// <summary>
    /// A delayed call timed on Time.realtimeSinceStartup, so it still fires while timeScale is 0,
    /// when MonoBehaviour.Invoke would not advance.
    /// </summary>
    struct TimeScaleIndependentInvoke
    {
        public Callback callback;
        public float time, startTime;

        public TimeScaleIndependentInvoke( Callback callback , float time )
        {
            this.callback = callback;
            this.time = time;
            this.startTime = Time.realtimeSinceStartup;
        }
    }
    List<TimeScaleIndependentInvoke> timeScaleIndependentInvokes = new List<TimeScaleIndependentInvoke>();

    private float enemyTimer;
    private int lastEnemySpawnerIdx;
    private GameObject[] enemySpawners;
    private Vector3 camIntroStartPosEulerAngles;
    private Transform camIntroStartPos;
    private float introSpeedMultiplier = 1f, introT;
    /// <summary>
    /// Original interpolation of each rigidbody changed by slow motion, kept so it can be put back.
    /// </summary>
    private Dictionary<Rigidbody, RigidbodyInterpolation> allRigidbodyInterpolations = new Dictionary<Rigidbody, RigidbodyInterpolation>();

    /// <summary>
    /// Tutorial steps still to do, as used in Update: 0 move, 1 jump, 2 attack. HUD.NO_HELP is
    /// never removed and is the last entry left.
    /// </summary>
    private List<int> help = new List<int> { 0, 1, 2, HUD.NO_HELP };
    public int _scrollProgress = 0;

    private bool _gameStarted = false;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        medalAtStart = Facades<PlayerDataFacade>.Instance.GetMedal( LevelLoader.Instance.loadedLevelNumber );

        UnityEngine.Debug.Log("TRACKING: START STAGE " + LevelLoader.Instance.loadedLevelNumber);
        Facades<TrackingFacade>.Instance.setMetricData("stage" , LevelLoader.Instance.loadedLevelNumber.ToString());
        // load stage

        Facades<TrackingFacade>.Instance.LogCustomMetric("loadStage");
        Facades<TrackingFacade>.Instance.LogCustomMetric("stage" + LevelLoader.Instance.loadedLevelNumber + "Start" );
        Time.timeScale = 1f;
        playerRespawn = GameObject.Find("PlayerRespawn").GetComponent<CharacterSpawner>();
        bellSpawner = GameObject.Find("BellSpawner").transform.GetComponent<Spawner>();
        enemySpawners = GameObject.FindGameObjectsWithTag("Enemy Spawner");

        // The override is an inspector field, so it only takes effect when running in the editor.
        if (Application.isEditor == false)
            enemySpawnRateOverride = EnemySpawnOverride.NONE;

        // Element spawners stay off until the run timer starts, in StartGame or EndTutorial.
        elementSpawnersEnabled = false;

        camera = ResourceLoader.Instantiate("Cameras/GameCamera").GetComponent<CamController>();
        camera.transform.parent = transform;

        camIntroStartPos = GameObject.Find("CamIntroStartPos").transform;

        HUD.visible = false;

        if (doSkipIntro)
            StartGame();
        else
            ShowIntro();

        // Starting one second short of a full delay makes the first enemy arrive about one second
        // after spawning begins.
        enemyTimer = enemySpawnDelay - 1f;

        Invoke("StartMusic", 3f);

        scrollProgress = 0;

        HUD.Initialise();
    }

    private void StartMusic()
    {
        Facades<AudioFacade>.Instance.StartMusic("Ninjago_Battle_01" , 2f , 0.5f , false );
    }

    private void ShowIntro()
    {
        state = EState.INTRO;
        Facades<AudioFacade>.Instance.PlaySound( introSound , 0.6f );

        camIntroStartPosEulerAngles = camIntroStartPos.eulerAngles;

        // Euler angles come back in 0..360. Folding them into -180..180 lets the intro's lerp to
        // zero take the short way: 350 becomes -10 and turns 10 degrees instead of 350.
        if (camIntroStartPosEulerAngles.x > 180)
            camIntroStartPosEulerAngles.x -= 360;

        if (camIntroStartPosEulerAngles.y > 180)
            camIntroStartPosEulerAngles.y -= 360;

        if (camIntroStartPosEulerAngles.z > 180)
            camIntroStartPosEulerAngles.z -= 360;
    }


    private void Update()
    {
        if ( Facades<FlowFacade>.Instance.CurrentLocation != "Game" ) return;

        // introT grows by one every INTRO_ZOOM_TIME seconds times the multiplier. That is about 4
        // s normally, and 0.8 s once attack sets the multiplier to 5.
        if (state == EState.INTRO)
            UpdateIntro(IntroZoomFunction((introT += introSpeedMultiplier * Time.deltaTime / INTRO_ZOOM_TIME)));

        if (player != null && state == EState.TUTORIAL)
        {
            UpdateTutorial( 0 , player.controller.isLeftPressed || player.controller.isRightPressed );
            UpdateTutorial( 1 , player.controller.isJumpPressed );
            UpdateTutorial( 2 , player.controller.isAttackPressed );
        }

        // Walking backwards lets RemoveAt drop a fired entry without skipping the next one.
        for(int i = timeScaleIndependentInvokes.Count-1; i >= 0; i--)
        {
            TimeScaleIndependentInvoke tsi = timeScaleIndependentInvokes[i];
            if(Time.realtimeSinceStartup > tsi.startTime + tsi.time)
            {
                tsi.callback();
                timeScaleIndependentInvokes.RemoveAt(i);
            }
        }
        // enemyTimer adds scaled deltaTime, so slow motion stretches the wait and a timeScale of 0
        // stops it.
        if (state >= EState.GAME)
        {
            if ((enemyTimer += Time.deltaTime) >= (enemySpawnDelay))
            {
                enemyTimer = 0f;
                SpawnEnemy();
            }
        }

        // Time stood still this frame when the pause screen has just closed on this same key press.
        if ( state == EState.GAME && Keys.pause && Time.deltaTime > 0)
            Facades<FlowFacade>.Instance.FollowLink("Pause");

        if (Keys.spawnBell)
            SpawnBell();
        if (Keys.becomeGolden)
            BecomeGold();
        if (Keys.becomeSensei)
            BecomeSensei();
    }

    private void UpdateIntro( float t )
    {
        // The speed-up latches: once set to 5, it is not reset during the intro.
        if (Keys.attack || Input.GetMouseButton(0))
            introSpeedMultiplier = 5f;

        t = Mathf.Clamp01( t );

        // The camera lerps from the intro start to the respawn point, raised by
        // sin(t*pi)*introCamHumpAmount, which is largest at t 0.5 and zero at both ends.
        camera.SnapToPos(
            Vector3.Lerp(camIntroStartPos.position, playerRespawn.transform.position, t) + Vector3.Lerp(Vector3.zero, Vector3.up, Mathf.Sin(t * Mathf.PI)) * introCamHumpAmount,
            Vector3.Lerp(camIntroStartPosEulerAngles, Vector3.zero, t),
            Mathf.Lerp(0, CamController.OVERVIEW_DIST, t)
        );

        // Clamping keeps t at 1 after the zoom ends. The IsInvoking check stops the one-second
        // StartGame call from being queued again on every frame.
        if (t == 1 && _gameStarted == false && IsInvoking("StartGame") == false )
            Invoke("StartGame", 1f);
    }

    public void StartGame()
    {
        state = EState.GAME;
        camera.SnapToPos( playerRespawn.transform.position, playerRespawn.transform.eulerAngles, CamController.OVERVIEW_DIST);
        spawnPlayer(0.5f);

        // A cumulative time of zero across all levels counts as a first play and runs the
        // tutorial. The run timer and element spawners then wait for EndTutorial.
        if (Facades<PlayerDataFacade>.Instance.GetCumulativeTimeForAll() == 0)
        {
            state = EState.TUTORIAL;
            Invoke("ShowTutorial", 2f);
        }
        else
        {
            _startTimeReal = Time.realtimeSinceStartup;
            _startTime = Time.time;
            elementSpawnersEnabled = true;
        }
    }

    private void ShowTutorial()
    {
        HUD.ShowHelp(0);
    }

    private void UpdateTutorial( int index , bool condition )
    {
        // Ignores inputs that are not pressed and steps that are already done.
        if ( condition == false || help.IndexOf( index ) == -1 ) return;

        CancelInvoke( "ShowTutorial" );

        // Shows the next prompt only when the first remaining step is done. Example: jumping first
        // leaves {0,2,NO_HELP} with no new prompt. Moving then shows 2, and attacking shows
        // NO_HELP and leaves one entry, which ends the tutorial.
        if ( help[0] == index )
            HUD.ShowHelp( help[1] );

        help.RemoveAt( help.IndexOf( index ) );

        if ( help.Count == 1 ) EndTutorial();
    }

    private void EndTutorial()
    {
        state = EState.GAME;
        _startTimeReal = Time.realtimeSinceStartup;
        _startTime = Time.time;
        elementSpawnersEnabled = true;
    }

    private void SpawnEnemy()
    {
        int spawnerIndex = 0;
        // Bosses spawn at a random spawner within 2 units below the highest one. topMostSpawn
        // starts at zero, so only spawners above y 0 can raise it.
        if (enemyToSpawn.isBoss)
        {
            Vector3 topMostSpawn = Vector3.zero;
            for (int i = 0; i < enemySpawners.Length; i++)
                if (enemySpawners[i].transform.position.y > topMostSpawn.y)
                    topMostSpawn = enemySpawners[i].transform.position;

            List<int> topOnly = new List<int>();
            for (int i = 0; i < enemySpawners.Length; ++i)
                if (enemySpawners[i].transform.position.y > topMostSpawn.y - 2)
                    topOnly.Add(i);

            spawnerIndex = topOnly[Random.Range(0, topOnly.Count)];
        }
        else if (enemySpawners.Length > 1)
        {
            // Redraws until the index differs from the last one, so with two or more spawners the
            // same one is never used twice in a row. With one spawner, index 0 is used.
            spawnerIndex = lastEnemySpawnerIdx;
            while (spawnerIndex == lastEnemySpawnerIdx)
                spawnerIndex = Random.Range(0, enemySpawners.Length);

            lastEnemySpawnerIdx = spawnerIndex;
        }
        enemySpawners[spawnerIndex].GetComponent<CharacterSpawner>().spawn(
            ResourceLoader.GetPrefabRef(Character.GetCharacterResourcePath(enemyToSpawn.type))
        , 1f , "enemy_spawn_short" );

        // Advances the cycle through the enemies array; enemyToSpawn wraps with modulo, so 3 types
        // give 0, 1, 2, 0.
        enemyPointer++;
    }

    public void elementCollected( ElementPickup element )
    {
        _numElementsCollected++;
        Facades<TrackingFacade>.Instance.LogCustomMetric(element.type.ToString());

        Facades<PlayerDataFacade>.Instance.AddXp(element.xpToGive);
        HUD.UpdateLevelAndXP();

        // Gold does not fill the scroll; below, it clears the collected elements and turns the
        // player gold instead.
        if (element.type != EElement.GOLD)
            scrollProgress++;

        // stuff for after we pick up the GOLD element (gold buddha)
        if (element.type == EElement.GOLD)
        {
            BecomeGold();
            return;
        }

        // Reaching ELEMENTS_PER_SCROLL turns the player into the sensei instead of the picked
        // element, and BecomeSensei resets the progress to zero.
        if (scrollProgress >= ELEMENTS_PER_SCROLL)
        {
            BecomeSensei();
            return;
        }

        // A pickup of the player's current type only replays the spawn sound.
        if (player.type != element.type)
        {
            player.TransformToType(element.type);

        }
        else
        {
            Facades<AudioFacade>.Instance.PlaySound(player.spawnSound, player.transform, true, 1);
        }

        if (elementsCollected.Contains(element.type) == false)
        {
            HUD.ShowElement(element.type, elementsCollected.Contains(element.type) == false);
            elementsCollected.Add(element.type);
        }

        // The bell spawns half a second later once fire, lightning, ice and earth are all
        // collected. It does not spawn if a bell is still out or one is already queued.
        if (hasCollectedAllElements && bellSpawner.lastObjectSpawned == null
            && IsInvoking("SpawnBell") == false)
        {
            HUD.Instance.PulseElements();
            Invoke("SpawnBell", 0.5f);
        }
    }

    void clearElements()
    {
        elementsCollected.RemoveRange(0, elementsCollected.Count);
        HUD.ClearElements();
    }

    public void characterDied(Character character, Character.DeathType deathType)
    {
        // Only AI deaths of type HIT count as kills and give XP; any human death ends the level.
        if (deathType == Character.DeathType.HIT && character.isAI)
        {
            _numEnemiesKilled++;
            Facades<PlayerDataFacade>.Instance.AddXp(character.xpToGive);

            HUD.UpdateLevelAndXP();
            HUD.SetScore( _numEnemiesKilled );
        }

        if (character.isHuman)
            EndLevel();
    }

    void EndLevel()
    {
        state = EState.ENDED;

        Facades<PlayerDataFacade>.Instance.RecordLevelStats(
             LevelLoader.Instance.loadedLevelNumber
            , _numEnemiesKilled
            , _numElementsCollected
            , runningTimeReal
        );

        UnityEngine.Debug.Log("TRACKING: END LEVEL " + LevelLoader.Instance.loadedLevelNumber);
        Facades<TrackingFacade>.Instance.setMetricData("stage" , LevelLoader.Instance.loadedLevelNumber.ToString() );
        Facades<TrackingFacade>.Instance.LogCustomMetric("stage" + LevelLoader.Instance.loadedLevelNumber + "End");
        // Stops pending Invoke calls on this object and on every child character. showResults is
        // queued afterwards, so it survives. Callbacks in timeScaleIndependentInvokes are not
        // covered by CancelInvoke.
        CancelInvoke();
        foreach (Character child in transform.GetComponentsInChildren<Character>())
            child.CancelInvoke();

        Invoke("showResults", 1f);
    }

    void showResults()
    {
        camera.target = playerRespawn.transform;
        camera.targetDistanceFromTarget = CamController.OVERVIEW_DIST;
        Facades<FlowFacade>.Instance.FollowLink("Results");
    }

    public void ShakeScreen(float amount = 1)
    {
        foreach( GameObject go in GameObject.FindGameObjectsWithTag("Environment Emitter"))
            go.GetComponent<ParticleSystem>().Emit(go.GetComponent<EnvironmentEmitterTrigger>().particlesToEmit);

        camera.shake(amount);
    }

    bool hasCollectedAllElements
    {
        get
        {
            return elementsCollected.Contains(EElement.FIRE)
                && elementsCollected.Contains(EElement.LIGHTNING)
                && elementsCollected.Contains(EElement.ICE)
                && elementsCollected.Contains(EElement.EARTH)
            ;
        }
    }

    public void spawnPlayer( float delay )
    {
        Invoke( "SpawnPlayerDelay" , 0.5f );
        camera.target = playerRespawn.transform;
        camera.targetDistanceFromTarget = CamController.DEFAULT_DIST;
        camera.followEase = CamController.REGULAR_FOLLOW_EASE;
    }

    private void SpawnPlayerDelay()
    {
        Character character = playerRespawn.spawn(
            ResourceLoader.GetPrefabRef(Character.GetCharacterResourcePath(INITIAL_CHARACTER))
        ).GetComponent<Character>();
        camera.target = character.transform;

        // The player gets two hit points more than the stored lives value, so lives 1 gives 3.
        character.hitPoints = Facades<PlayerDataFacade>.Instance.lives.Value.Int + 2;

        UnityEngine.Debug.Log(
            "PLAYER STATS: damage: " + Facades<PlayerDataFacade>.Instance.damage.Value.Int +
            ", speed: " + Facades<PlayerDataFacade>.Instance.speed.Value.Int +
            ", lives: " + Facades<PlayerDataFacade>.Instance.lives.Value.Int );

        HUD.visible = true;

        HUD.UpdateLevelAndXP();
        HUD.SetScore( 0 );
    }

    public void SpawnBell()
    {
        bellSpawner.spawn();
        // Freezes time for two real seconds. The camera returns to the player after 1.5 real
        // seconds, so both steps use the real-time queue.
        setTimeScale(0, 2);

        camera.target = bellSpawner.transform;
        camera.targetDistanceFromTarget = CamController.BELL_ZOOM_DIST;
        Invoke_TimeScaleIndependent(() =>
        {
            camera.target = player.transform;
            camera.targetDistanceFromTarget = CamController.DEFAULT_DIST;
        }, 1.5f);
        Facades<AudioFacade>.Instance.PlaySound("gold_bell_appears", 1f);
    }

    #region timescale crazy-ness
    public void setTimeScale( Vector2 timeScaleAndDuration )
    {
        setTimeScale( timeScaleAndDuration.x , timeScaleAndDuration.y );
    }

    public void setTimeScale( float timeScale, float duration = 0 )
    {
        // this function just slows or speeds things up
        // (slower = smaller num eg 0.5; faster = higher eg 2)
        // can either a) do it for a time given or b) do it and then manually undo it later

        Time.timeScale = timeScale;

        // A timed reset uses real time because scaled timers do not advance at a timeScale of 0.
        if ( duration > 0 )
            Invoke_TimeScaleIndependent( resetTimeScale , duration );

        // Values of 1 or more go through resetTimeScale, which sets the scale to exactly 1 and
        // restores the saved interpolations.
        if (timeScale < 1f)
            allRigidbodiesInterpolation = RigidbodyInterpolation.Interpolate;
        else
            resetTimeScale();
    }

    public void resetTimeScale()
    {
        Time.timeScale = 1;
        resetRigidbodyInterpolations();
    }
    public void RegisterRigidbody( Rigidbody rb )
    {
        // Only the first value is kept, so repeated slow motion does not overwrite the original
        // with Interpolate.
        if (allRigidbodyInterpolations.ContainsKey(rb) == false)
            allRigidbodyInterpolations.Add(rb, rb.rigidbody.interpolation);
    }
    private RigidbodyInterpolation allRigidbodiesInterpolation
    {
        set
        {
            // Covers only rigidbodies under this object, and each one is registered before it is
            // changed.
            foreach ( Rigidbody rigidbody in GetComponentsInChildren<Rigidbody>())
            {
                RegisterRigidbody(rigidbody);
                rigidbody.interpolation = value;
            }
        }
    }
    private void resetRigidbodyInterpolations()
    {
        foreach (KeyValuePair<Rigidbody, RigidbodyInterpolation> entry in allRigidbodyInterpolations)
            if (entry.Key != null) entry.Key.interpolation = entry.Value;

        allRigidbodyInterpolations.Clear();
    }
    #endregion

    public bool elementSpawnersEnabled
    {
        set
        {
            // Spawners are found by tag on every set, so any spawner present at that moment is
            // switched.
            foreach ( GameObject gameObject in GameObject.FindGameObjectsWithTag("Element Spawner"))
                gameObject.GetComponent<Spawner>().enabled = value;
        }
    }

    Character enemyToSpawn
    {
        // Gets the Character on the prefab for the current pointer, which SpawnEnemy uses to check
        // isBoss and type.
        get { return ResourceLoader.GetPrefabRef(Character.GetCharacterResourcePath(enemies[enemyPointer % enemies.Length])).GetComponent<Character>(); }
    }

    public bool isTransformCam
    {
        get { return _isTransformCam; }
        set
        {
            _isTransformCam = value;
            camera.targetDistanceFromTarget = value ? CamController.SPECIAL_TRANSFORM_DIST : CamController.DEFAULT_DIST;
            camera.targetEulerAngles = value ? CamController.SLOW_MO_EULER_ANGLES : CamController.REGULAR_EULER_ANGLES;
            camera.yOffset = value ? CamController.SLOW_MO_Y_OFFSET : CamController.REGULAR_Y_OFFSET;
            // 0.2 runs the game at a fifth of normal speed until the flag is cleared; clearing it
            // passes 1, which restores normal time.
            setTimeScale( _isTransformCam ? 0.2f : 1 , 0f );
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(new Vector3(-999, fallOff), new Vector3(999, fallOff));
    }

    public void AddPoint()
    {
        _levelPoints++;
    }

    private float enemySpawnDelay
    {
        get
        {
            // don't want to add more enemies once we've become perfect; not wanting more enemies when gold is out but by choice its ok
            if ( player != null )
                if ( player.type == EElement.GOLD || player.type == EElement.SENSEI )
                    return 1f;

            // With intervals 5 and 2, ramp start 60 and ramp time 120, a running time of 120 s
            // gives (120-60)/120 = 0.5 and a delay of 3.5 s. Before 60 s the delay is 5, and after
            // 180 s it is 2.
            switch ( enemySpawnRateOverride )
            {
                default:
                    return Mathf.Lerp( maxEnemySpawnInterval , minEnemySpawnInterval , Mathf.Clamp01( ( runningTime - enemySpawnRateRampStart ) / enemySpawnRateRampTime ) );
                case ( EnemySpawnOverride.MIN ):
                    return maxEnemySpawnInterval;
                case ( EnemySpawnOverride.MAX ):
                    return minEnemySpawnInterval;
                case ( EnemySpawnOverride.OFF ):
                    return Mathf.Infinity;
            }
        }
    }

    float runningTimeReal
    {
        // Real seconds since the run timer started, so pauses and slow motion count. This is the
        // time passed to RecordLevelStats.
        get { return Time.realtimeSinceStartup - _startTimeReal; }
    }

    float runningTime
    {
        // Scaled game time since the same start, used for the spawn ramp.
        get { return Time.time - _startTime; }
    }

    public float timerTime
    {
        get { return Mathf.Max(-runningTimeReal, 0f); }
    }

    float IntroZoomFunction( float t )
    {
        t = Mathf.Clamp01( t );
        // Squared cosine ease: t 0 gives 0, t 0.5 gives 0.25 and t 1 gives 1, so the camera starts
        // slowly and settles gently.
        return Mathf.Pow( (Mathf.Cos( ( t - 1 ) * Mathf.PI ) + 1f) / 2f , 2f );
    }

    public void Invoke_TimeScaleIndependent(Callback callback, float time)
    {
        timeScaleIndependentInvokes.Add(new TimeScaleIndependentInvoke(callback, time));
    }

    void BecomeSensei()
    {
        Facades<TrackingFacade>.Instance.LogCustomMetric("sensei");
        _scrollProgress = 0;
        player.TransformToType( EElement.SENSEI );
    }

    void BecomeGold()
    {
        Facades<TrackingFacade>.Instance.LogCustomMetric("bell");
        // Clearing the element set means all four must be collected again before the next bell.
        clearElements();
        player.TransformToType( EElement.GOLD );

    }

    public int scrollProgress
    {
        get { return _scrollProgress; }
        set
        {
            // Clamped to 0..ELEMENTS_PER_SCROLL, so a value of 12 is stored as 10.
            _scrollProgress = Mathf.Clamp(value, 0, ELEMENTS_PER_SCROLL);
            HUD.UpdateScrollBar(-1);
        }
    }
}
