/*
 * Turns a GUIEd_Object into a button with rollover, down, locked and bobbing-indicator child
 * states, and an optional sound for each pointer event. Awake tags the object "Button" so the
 * static InitAll can find every such object and call Init. Init hooks the four pointer events and
 * caches the child states. Init must run before any event fires or isLocked is set, since both use
 * overState. While locked, every event handler returns straight away, and subclasses may override
 * Init and the handlers.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
	
	public string overSound;
	public string downSound;
	public string releaseSound;
	public string outSound;
	
	bool _isLocked;
	
	GUIEd_Object overState;
	GUIEd_Object downState;
	GUIEd_Object lockedState;
	Transform indicatorTransform;
	GUIEd_Object indicatorObj;
	Vector3 initIndicatorPos;
	[HideInInspector] public bool showIndicatorOverride;
	public static bool showIndicators = true;
	
	/// <summary>
	/// Each object tagged "Button" must carry a Button component, since its Init is called
	/// directly.
	/// </summary>
	public static void InitAll()
	{
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Button"))
		{
			go.GetComponent<Button>().Init();
		}
	}
	
	void Awake()
	{
		gameObject.tag = "Button";
	}
	
	public virtual void Init()
	{
		GUIEd_Object go = transform.GetComponent<GUIEd_Object>();
		go.OnPress 		= new GUIEd_Object.ButtonEvent(OnPress);
		go.OnRelease 	= new GUIEd_Object.ButtonEvent(OnRelease);
		go.OnMouseOver 	= new GUIEd_Object.ButtonEvent(OnMouseOver);
		go.OnMouseOut 	= new GUIEd_Object.ButtonEvent(OnMouseOut);
		
		// The "Rollover" child is required; "Down", "Locked" and "Indicator" are optional and stay
		// null when absent.
		overState = transform.Find("Rollover").GetComponent<GUIEd_Object>();
		overState.gameObject.SetActive(false);
		
		Transform downTransform = transform.Find("Down");
		if(downTransform)
		{
			downState = downTransform.GetComponent<GUIEd_Object>();
			downState.gameObject.SetActive(false);
		}
		
		Transform lockedTransform = transform.Find("Locked");
		if(lockedTransform)
		{
			lockedState = lockedTransform.GetComponent<GUIEd_Object>();
			lockedState.gameObject.SetActive(false);
		}
		
		Transform indicator = transform.Find("Indicator");
		if(indicator)
		{
			indicatorObj = indicator.GetComponent<GUIEd_Object>();
			// The bobbing moves the inner _object's transform, and its starting localPosition is
			// kept as the rest point.
			indicatorTransform = indicatorObj._object.gameObject.transform;
			initIndicatorPos = indicatorTransform.localPosition;
		}
	}
	
	protected virtual void OnPress()
	{
		if(_isLocked) return;
		
		overState.gameObject.SetActive(false);
		if(downState)
		{
			downState.gameObject.SetActive(true);
		}
		
		// An empty sound name means this event plays no sound; the other handlers follow the same
		// rule.
		if(downSound != string.Empty)
		{
			Facades<AudioFacade>.Instance.PlaySound(downSound);
		}
	}
	protected virtual void OnRelease()
	{
		if(_isLocked) return;
		
		if(downState)
		{
			downState.gameObject.SetActive(false);
		}
		
		if(releaseSound != string.Empty)
		{
			Facades<AudioFacade>.Instance.PlaySound(releaseSound);
		}
	}
	protected virtual void OnMouseOver()
	{
		if(_isLocked) return;
		
		overState.gameObject.SetActive(true);
		
		if(overSound != string.Empty)
		{
			Facades<AudioFacade>.Instance.PlaySound(overSound);
		}
	}
	protected virtual void OnMouseOut()
	{
		if(_isLocked) return;
		
		overState.gameObject.SetActive(false);
		if(downState)
		{
			downState.gameObject.SetActive(false);
		}
		
		if(outSound != string.Empty)
		{
			Facades<AudioFacade>.Instance.PlaySound(outSound);
		}
	}
	
	protected virtual void Update()
	{
		if(indicatorTransform)
		{
			// showIndicators is shared by all buttons; showIndicatorOverride keeps this indicator
			// active when it is off, while isVisible still follows the shared flag.
			indicatorObj.isVisible = showIndicators;
			indicatorObj.gameObject.SetActive(showIndicators || showIndicatorOverride);
			// Bobs once per second, up to 10 units each way: at Time.time 0.25 the offset is +10,
			// and at 0.75 it is -10.
			indicatorTransform.localPosition = initIndicatorPos + Vector3.up * Mathf.Sin(Time.time*Mathf.PI*2) * 10;
		}
	}
	
	public bool isLocked
	{
		get{ return _isLocked; }
		set
		{
			// Setting either value hides the rollover and down states, so a button unlocked while
			// hovered shows no rollover until the next mouse-over.
			_isLocked = value;
			
			if(lockedState) lockedState.gameObject.SetActive(value);
			overState.gameObject.SetActive(false);
			
			if(downState) downState.gameObject.SetActive(false);
		}
	}
}
