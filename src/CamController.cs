/*
 * Eases the camera toward a followed target, or a set position and rotation, using SmoothDamp on
 * each axis, and adds a decaying random shake on top. Callers steer it by setting target,
 * targetDistanceFromTarget, targetEulerAngles, yOffset and followEase. SnapToPos jumps there
 * instantly, setting the current values too so no easing follows. The audio controller's transform
 * moves with the camera.
 */
using UnityEngine;

public class CamController : MonoBehaviour {
	
	public const float REGULAR_FOLLOW_EASE = 0.15f;
	public const float INTRO_FOLLOW_EASE = 1f;
	
	public static Vector3 SLOW_MO_EULER_ANGLES = Vector3.right * -23f;
	public static Vector3 REGULAR_EULER_ANGLES = Vector3.zero;
	
	public const float REGULAR_Y_OFFSET = 1f;
	public const float SLOW_MO_Y_OFFSET = -1f;
	
	public const float OVERVIEW_DIST = 25f;
	public const float DEFAULT_DIST = 10f;
	public const float KILL_CAM_DIST = 7f;
	public const float SPECIAL_TRANSFORM_DIST = 5f;
	public const float BELL_ZOOM_DIST = 10f;
	
	
	public Transform target;
	public Vector3 targetPos;
	public float targetDistanceFromTarget = DEFAULT_DIST;
	public Vector3 targetEulerAngles;
	public float yOffset = REGULAR_Y_OFFSET;
	public Vector3 currentPos;
	public Vector3 currentEulerAngles;
	
	public float followEase = REGULAR_FOLLOW_EASE;
	
	private const float SHAKE_SPEED = 80f;
	private const float SHAKE_DECAY_TIME = 0.15f;
	
	private const float X_MULTIPLY = 1f;
	private const float Y_MULTIPLY = 1f;
	
	Vector3 shakeOffset = new Vector3(0, 0, 0);
	float shakeAmount = 0;
	
	float velX = 0;
	float velY = 0;
	float velZ = 0;
	
	float velRotX = 0;
	float velRotY = 0;
	float velRotZ = 0;
	
	float velShake = 0;
	
	GameObject audioController;
	
	void Awake()
	{
		audioController = Facades<AudioFacade>.Instance.audioController;	
		// Bloom is switched off, while antialiasing and depth of field are switched on through the
		// write-only property below.
		GetComponent<BloomAndLensFlares>().enabled = false;
		fullScreenEffectsEnabled = true;
	}
	
	public void SnapToPos( Vector3 pos, Vector3 eulerAngles, float dist = DEFAULT_DIST )
	{
		// The camera sits dist units back along z: pos (0,2,0) with dist 10 gives (0,2,-10).
		currentPos = targetPos = new Vector3(pos.x, pos.y, pos.z-dist);
		targetDistanceFromTarget = dist;
		transform.position = currentPos;
		transform.eulerAngles = targetEulerAngles = currentEulerAngles = eulerAngles;
	}
	
	void Update () 
	{
		// When timeScale is not 1, the fixed timestep replaces Time.deltaTime, so easing advances
		// by a steady step each frame.
		float deltaTime = Time.timeScale == 1f ? Time.deltaTime : Time.fixedDeltaTime;
		
		if(target)
		{
			targetPos = target.transform.position;
			// Keeps the followed point at least 3 units above the level's fallOff height.
			targetPos.y = Mathf.Clamp( targetPos.y, LevelController.Instance.fallOff + 3, float.MaxValue);
		}
		
		// Position easing is skipped once within 0.1 units of the target.
		if(Vector3.Distance(currentPos, targetPos)>0.1f)
		{
			// The term multiplied by 0 cancels out, so x simply follows targetPos.x.
			currentPos.x = Mathf.SmoothDamp( currentPos.x, targetPos.x - ((targetPos.x - LevelController.Instance.centreX)*0f), ref velX, followEase, 999f, deltaTime);
			
			currentPos.y = Mathf.SmoothDamp( currentPos.y, targetPos.y + (yOffset*Y_MULTIPLY), ref velY, followEase, 999f, deltaTime);
			
			// Depth is absolute: z eases to minus the distance, regardless of the target's own z.
			currentPos.z = Mathf.SmoothDamp( currentPos.z, -targetDistanceFromTarget, ref velZ, followEase, 999f, deltaTime);
			
			transform.position = currentPos;
			audioController.transform.position = currentPos;
		}
		
		if(Vector3.Distance(currentEulerAngles, targetEulerAngles)>0.1f)
		{
			currentEulerAngles.x = Mathf.SmoothDamp( currentEulerAngles.x, targetEulerAngles.x, ref velRotX, followEase, 999f, deltaTime);
			currentEulerAngles.y = Mathf.SmoothDamp( currentEulerAngles.y, targetEulerAngles.y, ref velRotY, followEase, 999f, deltaTime);
			currentEulerAngles.z = Mathf.SmoothDamp( currentEulerAngles.z, targetEulerAngles.z, ref velRotZ, followEase, 999f, deltaTime);
			transform.eulerAngles = currentEulerAngles;
		}
		
		if(shakeAmount>0.01f)
		{
			// Oscillates along one random direction with amplitude shakeAmount, timed by real time
			// so the rate does not depend on timeScale.
			transform.position += shakeOffset*shakeAmount*Mathf.Sin(Time.realtimeSinceStartup*SHAKE_SPEED);
			// The amplitude decays toward 0 over roughly 0.15 s and snaps to 0 once at or below
			// 0.01.
			shakeAmount = Mathf.SmoothDamp(shakeAmount, 0f, ref velShake, SHAKE_DECAY_TIME, 999f, deltaTime);
		}
		else
		{
			shakeAmount = 0;
		}
	}
	public void shake(float amount)
	{
		shakeOffset = Random.onUnitSphere;
		// For example, shake(2) starts at amplitude 1 along a fresh random direction, replacing
		// any shake already running.
		shakeAmount = amount/2f;
	}
	
	bool fullScreenEffectsEnabled
	{
		set
		{
			GetComponent<AntialiasingAsPostEffect>().enabled = value;
			GetComponent<DepthOfFieldScatter>().enabled = value;
		}
	}
}
