/*
 * Stops every clip of the attached legacy Animation and sets each one to a fixed normalized offset
 * and speed. After delay seconds it starts playback, and calling Do again restarts that wait.
 */
using UnityEngine;

public class AnimationOffsetter : MonoBehaviour 
{
	public float delay;
	public float offset;
	
	bool doing = false;
	float startTime;
	
	
	public float timescale = 1f;
	
	void Start () 
	{
		Do();
	}
	
	public void Do()
	{
		doing = true;
		startTime = Time.time;
		animation.Stop();
		foreach(AnimationState anim in animation)
		{
			anim.normalizedTime = offset;
			anim.speed = timescale;
		}
	}
	
	void Update()
	{
		if(doing)
		{
			// Once the delay has passed, playback starts a single time because doing is cleared.
			if(Time.time >= startTime + delay)
			{
				animation.Play();
				doing = false;
			}
		}
	}
}
