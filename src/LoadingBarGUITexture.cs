/*
 * Draws a splash image and a loading bar with OnGUI, scaling the bar against an initialWidth by
 * initialHeight reference size and centring the splash. Only the first instance survives, and
 * DontDestroyOnLoad keeps it across scene loads; later copies destroy themselves.
 * SetWidthPercentage slides a cover texture across the bar to show progress, and visible turns
 * drawing off.
 */
using UnityEngine;

public class LoadingBarGUITexture : MonoBehaviour
{
	
	public Texture splashTexture;
	public Texture barTexture;
	public Texture barCoverTexture;
	
	public float initialWidth;
	public float initialHeight;
	
	float _lastProgress = 0f;
	
	float _initialX = -1f;
	
	Rect spashRect = new Rect(-512f, -384f, 1024f, 768f);
	
	Rect barRect = new Rect(-120.8f, -300f, 254.92f, 26f);
	Rect barCoverRect = new Rect(-120.8f, -300f, 254.92f, 26f);
	

	
	static bool shownAlready = false;
	
	bool doShowBar = true;
	
	void Awake()
	{
		// The static flag lets only the first instance ever created stay; copies in later scenes
		// are destroyed before any setup.
		if(!shownAlready)
		{
			shownAlready = true;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		
		// Stops the screen from sleeping while this object exists.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		useGUILayout = false;
		
		setUpSplashRect();
		setUpBarRects();
		
		DontDestroyOnLoad(gameObject);
	}
	
	void setUpBarRects()
	{
		Rect rect = new Rect(-120.8f, -300f, 254.92f, 26f);
		// These are reference-to-screen ratios: with initialWidth 1024 on a 2048-wide screen
		// scaleDiff is 0.5, so the 254.92-wide bar is drawn about 509.84 wide.
		float scaleDiff = initialWidth / Screen.width;
		float scaleDiffy = initialHeight / Screen.height;
		
		float h = rect.height/scaleDiffy;
		float w = rect.width/scaleDiff;
		
		float x = rect.x/scaleDiff;
		
		// -1 marks x as not yet captured, so the bar's offset from centre is fixed at the first
		// computed value.
		if(_initialX==-1f)
		{
			_initialX = x;
		}
		
		// The bar's top edge sits at 90% of screen height, offset from the horizontal centre.
		barRect = new Rect(_initialX+(Screen.width/2f), Screen.height*0.9f, w, h);
		
		// The cover moves right by progress times the scaled width: 0.5 moves it half the bar,
		// uncovering the bar beneath.
		barCoverRect = new Rect(_initialX + (_lastProgress * w)+(Screen.width/2f), Screen.height*0.9f, w, h);
	}
	
	void setUpSplashRect()
	{
		Rect rect = new Rect(-428.75f*2, -212f, 1715f, 424f);
		// The splash keeps the 1715:424 aspect at a quarter of 424: 106 high by 428.75 wide,
		// centred on screen at any resolution.
		float scale = rect.width / rect.height;
		
		float h = rect.height*0.25f;
		float w = h*scale;
		float x = -w*0.5f;
		float y = -h*0.5f;
		
		spashRect = new Rect(x+(Screen.width*0.5f), y+(Screen.height*0.5f), w, h);
	}
	
	public void SetWidthPercentage(float p)
	{
		// Progress outside 0..1 is clamped, e.g. 1.4 becomes 1.
		p = Mathf.Clamp01(p);
		_lastProgress = p;
		setUpBarRects();
	}
	
	public bool visible
	{
		get{ return doShowBar; }
		set{ doShowBar = value; }
	}
		
	void OnGUI()
	{
		if(!doShowBar) return;
		// Both rects are rebuilt on every GUI pass, so a change in screen size is picked up.
		setUpBarRects();
		setUpSplashRect ();
		GUI.DrawTexture(spashRect, splashTexture);
		GUI.DrawTexture(barRect, barTexture);
		GUI.DrawTexture(barCoverRect, barCoverTexture);
	}
}
