using UnityEngine;

/// <summary>The controller of an enemy: walks toward the player, turns to face it and attacks when in reach.</summary>
public class AiController : CharacterController
{
	private const float REACH = 1.5f;
	private const float ATTACK_INTERVAL = 1f;

	private Character character;

	private void Awake()
	{
		character = GetComponent<Character>();
	}

	protected override bool left
	{
		get { return toPlayer.x < 0 && (toPlayer.x < -REACH || character.facing == 1); }
	}

	protected override bool right
	{
		get { return toPlayer.x > 0 && (toPlayer.x > REACH || character.facing == -1); }
	}

	protected override bool jump
	{
		get { return false; }
	}

	/// <summary>Held for the first half of each interval: Character fires once per press.</summary>
	protected override bool attack
	{
		get
		{
			Vector3 offset = toPlayer;
			return LevelController.Instance.player && Mathf.Abs(offset.x) <= REACH && Mathf.Abs(offset.y) <= REACH
				&& Time.time % ATTACK_INTERVAL < ATTACK_INTERVAL / 2;
		}
	}

	/// <summary>From this character to the player; zero while there is none.</summary>
	private Vector3 toPlayer
	{
		get
		{
			Character player = LevelController.Instance.player;
			return player ? player.transform.position - transform.position : Vector3.zero;
		}
	}
}
