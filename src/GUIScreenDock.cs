using UnityEngine;
using Helpers;

/// <summary>
/// GUI screen that handles graphical screen layout.
/// </summary>
public class GUIScreenDock : DeepThought.Neuron, IGUIObject
{
    private static GUIScreenAnchor s_anchor;
    private Rect _rect;
    private Rect _screenBoundsNormalised;

    private GUIEd_Screen _monoScreen;
    private GameObject _gameObject;

    /// <summary>
    /// Initializes a new instance of the <see cref="GUIScreenDock"/> class.
    /// </summary>
    /// <param name='parent'>
    /// Parentn node.
    /// </param>
    /// <param name='parameters'>
    /// Parameters.
    /// </param>
    public GUIScreenDock(DeepThought.Neuron parent, DeepThought.CreationParameters parameters) : base(parent, parameters)
    {
        // The anchor is static and shared by every screen dock; it is created once by the first
        // dock and never replaced.
        if (s_anchor == null)
        {
            s_anchor = new GUIScreenAnchor();
        }
        
        // The creation parameter must be a GUIEd_Screen; any other value leaves _monoScreen null
        // and the next line throws.
        _monoScreen = parameters.param as GUIEd_Screen;
        _gameObject = _monoScreen.gameObject;
    }

    /// <summary>
    /// Gets the mono screen.
    /// </summary>
    /// <value>
    /// The mono screen.
    /// </value>
    public GUIEd_Screen MonoScreen
    {
        get
        {
            return _monoScreen;
        }
    }
    
    /// <summary>
    /// Gets the UI group, which is the parent object for layout
    /// </summary>
    /// <value>
    /// The ui group.
    /// </value>
    public IGUIObject uiGroup
    {
        get
        {
            // A screen dock is its own layout group, so children lay out directly against the
            // full-screen rect.
            return this;
        }
    }

    /// <summary>
    /// Gets the game object.
    /// </summary>
    /// <value>
    /// The game object.
    /// </value>
    public GameObject gameObject
    {
        get
        {
            return _gameObject;
        }
    }

    /// <summary>
    /// Gets or sets the anchors.
    /// </summary>
    /// <remarks>There are no anchors for Screen Docks. Screen dock rect should always span the entire screen.</remarks>
    /// <value>
    /// The anchor.
    /// </value>
    public IGUIAnchor anchor
    {
        get
        {
            // Every dock returns the same fixed anchor, so anchor settings cannot differ between
            // screens.
            return s_anchor;
        }
    }

    /// <summary>
    /// The opaque bounds of this object on the screen. Local to parent transform.
    /// </summary>
    /// <remarks>
    /// GUILayoutFacade uses this for deciding where to receive mouse hits.
    /// <p>GUI objects should be set by its parent's layout group. Should only be write from GUILayoutFacade</p>
    /// </remarks>
    public GUIRect bounds
    {
        get
        {
            // A dock has no parent to be local to; callers get null here and must use
            // screenBounds.
            Debug.LogWarning("Screen Dock has no local bounds, use screenBounds instead.");
            return null;
        }
    }

    /// <summary>
    /// Screen rect of the opaque bounds of this object.
    /// </summary>
    public Rect screenBounds
    {
        get
        {
            return GetScreenRect();
        }
    }

    /// <summary>
    /// GUI layer
    /// </summary>
    public float depth
    {
        get
        {
            // Docks always sit on the base GUI layer, depth 0.
            return 0;
        }
    }

    /// <summary>
    /// Gets the localisation root.
    /// </summary>
    /// <value>
    /// The localisation root.
    /// </value>
    public string localisationRoot
    {
        get
        {
            return _monoScreen.localisationRoot;
        }
    }

    /// <summary>
    /// Overlay
    /// </summary>
    public bool overlay
    {
        get
        {
            return _monoScreen.overlay;
        }
    }

    public bool modal
    {
        get
        {
            return _monoScreen.modal;
        }
    }

    public bool solo
    {
        get
        {
            return _monoScreen.solo;
        }
    }
    
    /// <summary>
    /// Enable/disable this object
    /// </summary>
    /// <remarks>
    /// GUILayoutFacade uses this for deciding which objects to update and draw.
    /// </remarks>
    public bool active
    {
        get
        {
            return _monoScreen.isActive;
        }

        set
        {
			// The flag is stored before children and messages are touched, so listeners that read
			// active see the new value.
			_monoScreen.isActive = value;
			
			// Enable/Disable screen's children's gui components.
			foreach(Transform child in _monoScreen.transform)
			{
				// Only children carrying a GUIEd_Object are toggled; other children keep their own
				// state.
				GUIEd_Object go = child.GetComponent<GUIEd_Object>();
				if(go != null)
				{
					go._object.active = value;
				}
			}
			
			// post active events
			if(Application.isPlaying && DeepThoughtBehaviour.IsLoadFinished)
			{
				if(value)
				{
	                Facades<GUILayoutFacade>.Instance.SendMessage(this, GUILayoutFacade.Message.Activate);

					if(_monoScreen != null)
					{
						_monoScreen.enabled = true;

	                    _monoScreen.SendMessage("OnScreenActivated", null, SendMessageOptions.DontRequireReceiver);
					}
				}
				else
				{
	                Facades<GUILayoutFacade>.Instance.SendMessage(this, GUILayoutFacade.Message.Deactivate);

					if(_monoScreen != null)
					{
						// The component is enabled in both branches, so a deactivated screen still
						// receives OnScreenDeactivated through SendMessage.
						_monoScreen.enabled = true;

	                    _monoScreen.SendMessage("OnScreenDeactivated", null, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
        }
    }

    /// <summary>
    /// For an interactive object mouse events are handled
    /// </summary>
    public bool interactive
    {
        get
        {
            return _monoScreen.interactive;
        }

        set
        {
            _monoScreen.interactive = value;

            // Only at play time does the layout facade hear of the change; in the editor just the
            // stored flag changes.
            if (Application.isPlaying)
            {
                if (value)
                {
                    Facades<GUILayoutFacade>.Instance.SendMessage(this, GUILayoutFacade.Message.Interactive);
                }
                else
                {
                    Facades<GUILayoutFacade>.Instance.SendMessage(this, GUILayoutFacade.Message.NonInteractive);
                }
            }
        }
    }

    /// <summary>
    /// Gets the screen rect.
    /// </summary>
    /// <returns>
    /// The screen rect.
    /// </returns>
    private Rect GetScreenRect()
    {
        // Get the width and height of the screen
        _rect.xMin = 0.0f;
        // The rect is rebuilt from the facade's current screen size on every call, so resolution
        // changes show up without a refresh step.
        _rect.yMin = 0.0f;
        _rect.xMax = Facades<GUILayoutFacade>.Instance.ScreenWidth;
        _rect.yMax = Facades<GUILayoutFacade>.Instance.ScreenHeight;

        return _rect;
    }

    /// <summary>
    /// Returns the screen rect in normalised screen space
    /// </summary>
    /// <param name="screenSpace">Screen space.</param>
    public Rect GetNormalizedScreenRect(ScreenSpace screenSpace)
    {
        // The normalised rect always covers the whole screen, from 0 to 1 on both axes.
        _screenBoundsNormalised.xMin = 0.0f;
        _screenBoundsNormalised.yMin = 0.0f;
        _screenBoundsNormalised.xMax = 1.0f;
        _screenBoundsNormalised.yMax = 1.0f; 

        // Flip vertically for a bottom-left origin
        if (screenSpace == ScreenSpace.BLOrigin)
        {
            // With a bottom-left origin yMin becomes 1 and yMax 0, so the rect has a height of -1
            // rather than +1.
            _screenBoundsNormalised.yMin = 1.0f;
            _screenBoundsNormalised.yMax = 0.0f;
        }

        return _screenBoundsNormalised;
    }

    #region Nested Classes

    /// <summary>
    /// GUI anchor for screen dock, needed for layout with child GUI objects.
    /// This anchors the screen dock in place and takes up the full space of the screen.
    /// </summary>
    internal class GUIScreenAnchor : IGUIAnchor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GUIScreenAnchor"/> class.
        /// </summary>
        public GUIScreenAnchor()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the layout is anchored to the left
        /// </summary>
        public bool left
        {
            get
            {
                // The fixed anchor is top-left with no stretch, lock or centring; every setter
                // below ignores its value.
                return true;
            }
            set
            {
                // cannot anchor in other spots
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the layout is anchored to the top
        /// </summary>
        public bool top
        {
            get
            {
                return true;
            }
            set
            {
                // cannot anchor in other spots
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the layout is anchored to the bottom
        /// </summary>
        public bool bottom
        {
            get
            {
                return false;
            }
            set
            {
                // cannot anchor in other spots
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the layout is anchored to the right
        /// </summary>
        public bool right
        {
            get
            {
                return false;
            }
            set
            {
                // cannot anchor in other spots
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the layout is anchored to the horizontal
        /// </summary>
        public bool horizontal
        {
            get
            {
                return false;
            }
            set
            {
                // cannot anchor in other spots
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the layout is anchored to the vertical
        /// </summary>
        public bool vertical
        {
            get
            {
                return false;
            }
            set
            {
                // cannot anchor in other spots
            }
        }

        /// <summary>
        /// Gets or sets the lockratio
        /// </summary>
        public float lockratio { get { return 1.0f; } set { } }

        /// <summary>
        /// Gets or sets the way in which the dock is locked.
        /// </summary>
        public GUIAnchor.LockAspect lockaspect 
        { 
            get 
            { 
                return GUIAnchor.LockAspect.None; 
            } 
            set 
            {
                // ignore setting, locking not supported.
            } 
        }
        
        /// <summary>
        /// Gets or sets the anchor mode
        /// </summary>
        public AnchorMode anchorModeH 
        { 
            get 
            { 
                return AnchorMode.Center; 
            } 
            set 
            {
                // ignore setting, cannot set anchor mode 
            } 
        }
        
        /// <summary>
        /// Gets or sets the anchor mode
        /// </summary>
        public AnchorMode anchorModeV 
        { 
            get 
            { 
                return AnchorMode.Center; 
            } 
            set 
            {  
                // ignore setting, cannot set anchor mode 
            } 
        }
    }

    #endregion
}
