/*
 * Singleton in-game HUD. Static methods only record targets: the help page, element icon scales,
 * scroll and XP percentages and the level-up timer. Update, which runs only while the FlowFacade
 * location is "Game", moves the visuals toward those targets with SmoothDamp, fixed-speed slides
 * and a timed flash. Start must run before any static call because it assigns Instance and finds
 * the help panel and element icons by path. Shrink and pulse sequences step through the four
 * elements via LevelController's time-scale-independent Invoke, 0.05 s apart.
 */
using System.Collections.Generic;
using UnityEngine;
using DeepThought;

public class HUD : MonoBehaviour
{
    const float HELP_SHOWING_Y = 0;
    const float HELP_SLIDE_SPEED = 2000;
    const float ELEMENT_PULSE_SCALE = 4;
    const float LEVELED_UP_ANIM_TIME = 4;
    const float LEVELED_UP_FLASH_INTERVAL = 1/5f;
    const float LEVELED_UP_ANIM_BAR_MAX_ALPHA = .8f;
    /// <summary>
    /// Sentinel for "no help page", distinct from the valid indices 0–2 of help.
    /// </summary>
    public const int NO_HELP = 123;

    public static HUD Instance;
    
    /// <summary>
    /// helpToShow is the requested page and currentHelp is the page actually on the panel; Update
    /// moves the panel until they match.
    /// </summary>
    int helpToShow = NO_HELP;
    int currentHelp = NO_HELP;
    /// <summary>
    /// Starts at int.MaxValue so the first UpdateLevelAndXP after Initialise can never count as a
    /// level-up.
    /// </summary>
    int prevLevel = int.MaxValue;

    /// <summary>
    /// Replaced in Start by -Screen.height/2, the Y where the panel counts as off screen.
    /// </summary>
    float helpHiddenY = -300;

    /// <summary>
    /// SmoothDamp velocity kept per element so each icon eases independently.
    /// </summary>
    Dictionary<EElement, float> iconScaleVels = new Dictionary<EElement, float>();
    
    float desiredScrollPercent = 0;
    float scrollPercentVel = 0;
    
    /// <summary>
    /// -1 marks "never drawn"; Update snaps rather than animating from it.
    /// </summary>
    float currentXpBarPercent = -1;
    float desiredXpBarPercent = 0;
    float xpBarPercentVel = 0;

    /// <summary>
    /// Counts down in real seconds from LEVELED_UP_ANIM_TIME; positive means the level-up effect is
    /// running.
    /// </summary>
    float leveledUpAnimTimer = 0;
    /// <summary>
    /// Saved in Start because the bar width is zeroed straight after.
    /// </summary>
    float originalLeveldUpAnimWidth;

    List<EElement> elementsToShrink;
	List<EElement> elementsToPulse;
	
    GUIObject helpPanel;
    Dictionary<EElement, GUIObject> elementIcons = new Dictionary<EElement, GUIObject>();
    Dictionary<EElement, float> elementTargetScales = new Dictionary<EElement, float>();

    GUIObject[] help = new GUIObject[3];
	
	public GUIEd_Object[] hearts;
	
	public GUIEd_Object scoreLbl;

    public GUIEd_Object charGrass;
    public GUIEd_Object charFire;
    public GUIEd_Object charLightning;
    public GUIEd_Object charIce;
    public GUIEd_Object charEarth;
    public GUIEd_Object charGold;
    public GUIEd_Object charSensei;
    
    public GUIEd_Object scrollIcon;
    public GUIEd_Object scrollBar;

    public GUIEd_Object currentLevel;
    public GUIEd_Object nextLevel;
    public GUIEd_Object levelBar;
    public GUIEd_Object leveledUpBar;
    
    public GUIEd_Object timer;
    public GUIEd_Object timerBg;
    
    public GUIEd_Object scrollSparkle;
    
    void Start()
    {
        Instance = this;
        helpHiddenY = -Screen.height/2;
        
        helpPanel = GUIObject.Find("help" , "Game");
        help[0] = GUIObject.Find("help/help1" , "Game");
        help[1] = GUIObject.Find("help/help2" , "Game");
        help[2] = GUIObject.Find("help/help3" , "Game");
        
        elementIcons.Add(EElement.FIRE    , GUIObject.Find("elementHolster/FIRE_ON" , "Game"));
        elementIcons.Add(EElement.LIGHTNING, GUIObject.Find("elementHolster/LIGHTNING_ON" , "Game"));
        elementIcons.Add(EElement.ICE     , GUIObject.Find("elementHolster/ICE_ON" , "Game"));
        elementIcons.Add(EElement.EARTH   , GUIObject.Find("elementHolster/EARTH_ON" , "Game"));
        
        elementTargetScales.Add(EElement.FIRE , 1);
        elementTargetScales.Add(EElement.LIGHTNING, 1);
        elementTargetScales.Add(EElement.ICE, 1);
        elementTargetScales.Add(EElement.EARTH, 1);

        if(timerBg != null)
        	timerBg._object.active = false;

        originalLeveldUpAnimWidth = leveledUpBar._object.bounds.width;
        leveledUpBar._object.bounds.width = 0;
        leveledUpBar.PollBounds();
        leveledUpBar.visible = false;


    }

    void OnScreenActivated()
    {
        UpdateLevelAndXP();

        if(LevelController.Instance.player)
            SetCharacter(LevelController.Instance.player.type);
    }

    public static void Initialise()
    {
        foreach(KeyValuePair<EElement, GUIObject> kvp in Instance.elementIcons)
        {
            kvp.Value.visible = false;
            Instance.elementTargetScales[kvp.Key] = 1;
        }

        ResetScrollBar();
        scrollSparkleActive = false;
        
        Instance.prevLevel = int.MaxValue;

        if(Instance.helpPanel != null)
        {
            Instance.helpPanel.gameObject.transform.position = Vector3.up * Instance.helpHiddenY;
        }
    }

    void Update()
    {
        if(Facades<FlowFacade>.Instance == null
        || Facades<FlowFacade>.Instance.CurrentLocation != "Game")
            return;

        // Help panel: if the target differs, slide down until below helpHiddenY, then enable only
        // the target page and snap to hidden; once they match, slide up and clamp at
        // HELP_SHOWING_Y. Hiding sets the target to NO_HELP, so every page is disabled and the
        // outer test then stops the panel rising.
        if(currentHelp != NO_HELP || helpToShow != NO_HELP)
        {
            if(currentHelp != helpToShow)
            {
                if(helpPanel.gameObject.transform.position.y > helpHiddenY)
                {
                    // At 2000 units/s and 60 frames per second this moves about 33 units per
                    // frame.
                    helpPanel.gameObject.transform.position += Vector3.down * Time.deltaTime * HELP_SLIDE_SPEED;
                }
                else
                {
                    for(int i = 0; i < help.Length; ++i)
                    {
                        help[i].active = (i == helpToShow);
                    }
                    currentHelp = helpToShow;
                    helpPanel.gameObject.transform.position = Vector3.up * helpHiddenY;
                }
            }
            else // it must need to slide onto the screen
            {
                if(helpPanel.gameObject.transform.position.y < HELP_SHOWING_Y)
                {
                	helpPanel.gameObject.transform.position += Vector3.up * Time.deltaTime * HELP_SLIDE_SPEED;
				}

                if(helpPanel.gameObject.transform.position.y > HELP_SHOWING_Y)
                {
                	helpPanel.gameObject.transform.position = Vector3.up * HELP_SHOWING_Y;
				}
            }
        }

        foreach(KeyValuePair<EElement, GUIObject> kvp in Instance.elementIcons)
        {
            if(kvp.Value == null)
            {
                Debug.LogWarning("element icon guiobject is null");
                continue;
            }
            
            float currentScale = kvp.Value.imageData._imageGameObjectAnchor.transform.localScale.x;
            float desiredScale = elementTargetScales[kvp.Key];
            
            // Icons within 0.01 of their target are left alone, so SetElementScale values persist
            // until the target differs.
            if(Mathf.Abs(currentScale - desiredScale) > .01f)
            {
                // Dividing by timeScale keeps the animation at real-time speed while the game is
                // slowed; a timeScale of 0 divides by zero. Each icon keeps its own velocity.
                float iconScaleVel;
                iconScaleVels.TryGetValue(kvp.Key, out iconScaleVel);
                float newScale = Mathf.SmoothDamp(kvp.Value.imageData._imageGameObjectAnchor.transform.localScale.x, elementTargetScales[kvp.Key], ref  iconScaleVel, .1f, 999, Time.deltaTime / Time.timeScale);
                iconScaleVels[kvp.Key] = iconScaleVel;
                kvp.Value.imageData._imageGameObjectAnchor.transform.localScale = Vector3.right*newScale + Vector3.up*newScale + Vector3.forward*Mathf.Exp(-newScale);
            }
        }
 
        if(Mathf.Abs(currentXpBarPercent - desiredXpBarPercent) > .001f)
        {	
        	if(desiredXpBarPercent < currentXpBarPercent || currentXpBarPercent == -1)
        	{
        		// don't animate backwards, nor up from the unset -1! Just snap. This should only
        		// happen when the XP is reset or on the first update
        		currentXpBarPercent = desiredXpBarPercent;
        	}
        	else
        	{
	            currentXpBarPercent = Mathf.SmoothDamp(currentXpBarPercent
	                                               , desiredXpBarPercent
	                                               , ref  xpBarPercentVel, .1f, 999, Time.deltaTime / Time.timeScale);
            }
            
            // Example: a 200-wide bar at 0.4 becomes 80 wide.
            levelBar._object.bounds.width = originalBarWidth * currentXpBarPercent;
            levelBar.PollBounds();
        }

        // The scroll fill lives in the material's _Cutoff, eased toward desiredScrollPercent.
        if(Mathf.Abs(scrollPercent - desiredScrollPercent) > .001f)
        {
            scrollPercent = Mathf.SmoothDamp(scrollPercent
                                               , desiredScrollPercent
                                               , ref  scrollPercentVel, .1f, 999, Time.deltaTime / Time.timeScale);
        }
        
        // Reassigned every frame in "Game", so values set through scrollBarVisible only last until
        // the next Update.
        scrollBar._object.imageData._imageGameObject.renderer.enabled = scrollPercent > .001f;

        if(leveledUpAnimTimer > 0)
        {
            // Unscaled decrement, so the 4-second effect ignores slow motion.
            leveledUpAnimTimer -= Time.deltaTime / Time.timeScale;
            
            // With a 0.2 s interval, the level label is shown in the second 0.1 s of each cycle
            // and hidden in the first; at the end it is left shown.
            bool levelFlashHidden = (Time.realtimeSinceStartup % LEVELED_UP_FLASH_INTERVAL) > 1/10f;
            bool animVisible = true;

            if(leveledUpAnimTimer <= 0)
            {
                levelFlashHidden = true;
                animVisible = false;
            }

            currentLevel.visible = levelFlashHidden;
            
            // The bar sweeps from zero to full width five times a second.
            leveledUpBar._object.bounds.width = originalLeveldUpAnimWidth * (((Time.realtimeSinceStartup * 5) % 1));
            leveledUpBar.PollBounds();
            // Alpha stays at 0.8 until progress 1/3 (about 1.33 s), then fades to 0 at progress
            // 2/3 (about 2.67 s).
            leveledUpBar._object.alphaInShader = Mathf.Clamp01(2-leveledUpAnimProgress*3) * LEVELED_UP_ANIM_BAR_MAX_ALPHA;

            leveledUpBar.visible = animVisible;
        }
    }

    public static bool visible
    {
        set
        {
            Facades<GUILayoutFacade>.Instance.visible = value;
        }
    }

	public static void SetScore(int score)
	{
		Instance.scoreLbl._object.guiText = score.ToString();
	}

    /// <summary>
    /// Shows only the portrait matching type; the scroll icon appears only for SENSEI.
    /// </summary>
    public static void SetCharacter(EElement type)
    {
        Instance.charGrass    .visible = (type == EElement.GRASS    );
        Instance.charFire     .visible = (type == EElement.FIRE     );
        Instance.charLightning.visible = (type == EElement.LIGHTNING);
        Instance.charIce      .visible = (type == EElement.ICE      );
        Instance.charEarth    .visible = (type == EElement.EARTH    );
        Instance.charGold     .visible = (type == EElement.GOLD     );
        
        var isSensei = (type == EElement.SENSEI);
        Instance.scrollIcon   ._object.visible = isSensei;
        Instance.charSensei.visible = isSensei;
    }

    /// <summary>
    /// With doAnimate the icon jumps to scale 2 and Update eases it back to the target of 1.
    /// </summary>
    public static void ShowElement(EElement element, bool doAnimate)
    {
        Instance.elementIcons[element].visible = true;
        Instance. elementTargetScales[element] = 1;
        
        if(doAnimate)
            Instance.SetElementScale(element, 2);
    }

    /// <summary>
    /// Shrinks the four icons one at a time; they stay visible, but their targets become 0.
    /// </summary>
    public static void ClearElements()
    {
        Instance.elementsToShrink = new List<EElement>{EElement.FIRE, EElement.LIGHTNING, EElement.ICE, EElement.EARTH};
        Instance.ShrinkNextElement();
    }
    
    /// <summary>
    /// Requires a non-empty elementsToShrink; it reschedules itself until the list is empty.
    /// </summary>
    public void ShrinkNextElement()
    {
        Instance.elementTargetScales[Instance.elementsToShrink[0]] = 0;
        Instance.elementsToShrink.RemoveAt(0);

        if(Instance.elementsToShrink.Count > 0)
            LevelController.Instance.Invoke_TimeScaleIndependent(ShrinkNextElement, .05f);
    }

    public void PulseElements()
    {
		Instance.elementsToPulse = new List<EElement>{EElement.FIRE, EElement.LIGHTNING, EElement.ICE, EElement.EARTH};
        PulseNextElement();
    }

    /// <summary>
    /// Jumps the icon to ELEMENT_PULSE_SCALE without changing its target, so Update eases it back
    /// to whatever target it had, 0 after a clear.
    /// </summary>
    public void PulseNextElement()
    {
        Instance.elementIcons[Instance.elementsToPulse[0]].visible = true;
        SetElementScale(Instance.elementsToPulse[0], ELEMENT_PULSE_SCALE);
        
        Instance.elementsToPulse.RemoveAt(0);

        if(Instance.elementsToPulse.Count > 0)
            LevelController.Instance.Invoke_TimeScaleIndependent(PulseNextElement, .05f);
    }

    public void SetElementScale(EElement element, float scale)
    {
        elementIcons[element].imageData._imageGameObjectAnchor.transform.localScale = Vector3.up*scale + Vector3.right*scale;
    }

    /// <summary>
    /// The default -1 means "read LevelController.scrollPercent"; any other value is used as given.
    /// </summary>
    public static void UpdateScrollBar(float val = -1)
    {
        Instance.desiredScrollPercent = val != -1 ? val : LevelController.Instance.scrollPercent;
    }

    /// <summary>
    /// Sets both current and target, so the bar empties instantly with no easing.
    /// </summary>
    public static void ResetScrollBar()
    {
        Instance.scrollPercent = Instance.desiredScrollPercent = 0;
    }

    public static bool scrollBarVisible
    {
        get
        {
            return Instance.scrollBar._object.imageData._imageGameObject.renderer.enabled;
        }
        set
        {
            Instance.scrollBar._object.imageData._imageGameObject.renderer.enabled = value;
        }
    }
    
    /// <summary>
    /// Heart i is visible when hitPoints &gt; i; e.g. 2 shows hearts 0 and 1.
    /// </summary>
    public static void SetLives(int hitPoints)
    {
		for(int i = 0; i < Instance.hearts.Length; ++i)
		{
			Instance.hearts[i]._object.visible = hitPoints > i; 
		}
    }

    public static void UpdateLevelAndXP()
    {
        PlayerDataFacade playerData = Facades<PlayerDataFacade>.Instance;
        
        if(playerData == null)        { Debug.LogError("UpdateLevelAndXP: no player data"); return; }
        if(Instance == null)          { Debug.LogError("UpdateLevelAndXP: no HUD instance"); return; }
        if(Instance.currentLevel== null) { Debug.LogError("UpdateLevelAndXP: no current level"); return; }
        if(Instance.currentLevel._object== null) { Debug.LogError("UpdateLevelAndXP: no current level object"); return; }
        
        Instance.currentLevel._object.guiText = playerData.level.ToString();
        Instance.nextLevel._object.guiText = (playerData.level+1).ToString();
        Instance.desiredXpBarPercent = playerData.xpPercent;

        // Only a rise over the last seen level plays the sound and starts the flash; the first
        // call after Initialise just records the level.
        if(playerData.level > Instance.prevLevel)
        {
            Facades<AudioFacade>.Instance.PlaySound("level_up", 1);
            Instance.leveledUpAnimTimer = LEVELED_UP_ANIM_TIME;
        }

        Instance.prevLevel = playerData.level;
    }

    /// <summary>
    /// Reads the designed width on first use and caches it, since Update overwrites bounds.width
    /// afterwards.
    /// </summary>
    float originalBarWidth
    {
        get
        {
            if(_originalBarWidth == -1)
                _originalBarWidth = levelBar._object.bounds.width;
            
            return _originalBarWidth;
        }
    }
    
    float _originalBarWidth = -1;

    public static void ShowHelp(int helpToShow)
    {
        Instance.helpToShow = helpToShow;
    }
    
    public static void HideHelp()
    {
        Instance.helpToShow = NO_HELP;
    }

    /// <summary>
    /// Goes from 0 when the effect starts to 1 when it ends.
    /// </summary>
    float leveledUpAnimProgress { get { return 1-leveledUpAnimTimer / LEVELED_UP_ANIM_TIME; } }
    
    public void PauseClicked()
    {
        // Pause only opens while the level has not ended (intro, tutorial or game).
        if(LevelController.Instance.state < LevelController.EState.ENDED)
            Facades<FlowFacade>.Instance.FollowLink("Pause");      
    }
    
    /// <summary>
    /// Write-only: shows and plays the sparkle animation, or hides and stops it.
    /// </summary>
    public static bool scrollSparkleActive
    {
        set
        {
            Instance.scrollSparkle._object.visible = value;
            if(value)
            {
                Instance.scrollSparkle.OnPlayAnimation(.5f);
            }
            else
            {
                Instance.scrollSparkle.OnStopAnimation();
            }
            
        }
    }

    /// <summary>
    /// The material's _Cutoff float is the only storage for the scroll percentage.
    /// </summary>
    float scrollPercent
    {
        get
        {
            return scrollBar._object.imageData._imageGameObject.renderer.material.GetFloat("_Cutoff");
        }
        set
        {
            scrollBar._object.imageData._imageGameObject.renderer.material.SetFloat("_Cutoff", value);
        }
    }
}
