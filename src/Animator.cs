/*
 * Wraps a legacy Animation for one Character. setAnim cross-fades to a clip and by default drops
 * any pending clips, while queueAnim only stores them. update, which the owner must call each
 * frame, plays the next queued clip once the current clip's normalized time reaches 1. The
 * MAIN_ANIM marker in the queue becomes character.sm.mainAnim at the moment that clip is played.
 * setAnim also switches the character's melee trail on or off depending on the clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class Animator {
	
	public AnimationState currentAnim;
	public Animation animation;
	
	Character character;
	
	private struct QueuedAnim
	{
		public string animName;
		public float fadeTime;
		
		public QueuedAnim(string animName, float fadeTime)
		{
			this.animName = animName;
			this.fadeTime = fadeTime;
		}
	}
	
	List<QueuedAnim> queuedAnims = new List<QueuedAnim>();
	
	public static string MAIN_ANIM = "mainAnim";
	
	List<string> animsToUseMotionTrail = new List<string>(new string[]{
		"attack_01",
		"attack_02",
		"attack_03",
		"jump_launch",
		"roll",
		"spin"
		});

	public Animator(Animation animation, Character character)
	{
		this.animation = animation;
		this.character = character;
	}
	
	public void setAnim(string animName, float fadeTime = 0, bool doClearQueuedAnims = true)
	{
		if(!animation[animName]) 
		{
			Debug.LogError("Tried to play animation that doesn't exist: "+animName);
		}
		
		// Rewinding to zero makes a repeated setAnim of the same clip restart it instead of
		// carrying on.
		animation[animName].time = 0;	
		
		currentAnim = animation[animName];
		animation.CrossFade(animName, fadeTime, PlayMode.StopAll);
		
		// update passes false here, so playing one queued clip keeps the clips still waiting
		// behind it.
		if(doClearQueuedAnims) queuedAnims.RemoveRange(0, queuedAnims.Count);
		
		if(character.meleeTrail)
		{
			// The trail emits only when the character forces it or the clip is listed, e.g. "roll"
			// turns it on and any unlisted clip turns it off.
			character.meleeTrail.Emit = character.alwaysUseMotionTrail || animsToUseMotionTrail.Contains(animName);	
		}
	}
	
	public void queueAnim(string animName, float fadeTime = 0)
	{
		queuedAnims.Add(new QueuedAnim(animName, fadeTime));
	}
	
	
	public void blendAnim(string animName, Transform fromNode)
	{
		animation[animName].wrapMode = WrapMode.Once;
		// Layer 10 in Blend mode with a mixing transform plays the clip once over the base layer,
		// affecting only fromNode's hierarchy.
		animation[animName].layer = 10;
		animation[animName].blendMode = AnimationBlendMode.Blend;
		animation[animName].AddMixingTransform(fromNode);
		animation[animName].time = 0;
		animation.CrossFade(animName, 0.1f);
	}

	public void update()
	{
		if(queuedAnims.Count>0)
		{
			// Queued clips wait for the current clip to finish; a looping current clip passes 1 at
			// the end of its first loop.
			if(currentAnim.normalizedTime>=1f)
			{
				setAnim(queuedAnims[0].animName == MAIN_ANIM ? character.sm.mainAnim : queuedAnims[0].animName, queuedAnims[0].fadeTime, false);
				queuedAnims.RemoveAt(0);
			}
		}
	}
	
	public void setAnimSpeed(string animName, float speed)
	{
		if(!animation[animName]) Debug.Log("tried to set speed of nonexistant anim: "+animName);
		animation[animName].speed = speed;
	}
}
