using UnityEngine;

/// <summary>The movement state machine of a Character: reads its controller each frame, moves it and picks its main clip.</summary>
public class CharacterStateMachine
{
	public enum EState
	{
		IDLE,
		RUN,
		JUMP,
		DOUBLE_JUMP,
		FALL,
		WALL_CLIMB,
		FALL_OFF_LEVEL,
		TRANSFORM
	}

	private const float TRANSFORM_TIME = 0.5f;
	private const float WALL_CLIMB_TILT = 90f;

	// The main clip of each state, in EState order; a wall climb runs up the wall.
	private static readonly string[] ANIMS = { "idle", "run", "jump_launch", "spin", "fall", "run", "fall", "spin" };

	private Character character;
	private EState state;
	private float stateTime;
	private bool wasJumpPressed;
	private bool isBulletTime;

	public CharacterStateMachine(Character character)
	{
		this.character = character;
	}

	public int currentStateId
	{
		get { return (int)state; }
	}

	public string mainAnim
	{
		get { return ANIMS[(int)state]; }
	}

	/// <summary>
	/// Entering the state it is already in does nothing (Character sets FALL_OFF_LEVEL every frame), but a double jump
	/// granted again in the air launches again.
	/// </summary>
	public void setState(EState newState)
	{
		if (newState == state && state != EState.DOUBLE_JUMP)
			return;

		if (isBulletTime)
		{
			isBulletTime = false;
			LevelController.Instance.isTransformCam = false;
		}

		state = newState;
		stateTime = 0;
		character.desiredTilt = state == EState.WALL_CLIMB ? WALL_CLIMB_TILT : 0;
		character.animator.setAnim(mainAnim, 0.1f);

		Rigidbody body = character.container.rigidbody;
		switch (state)
		{
			case EState.TRANSFORM:
				character.lastJumpApex = character.container.position.y;
				isBulletTime = character.doBulletTimeOnTransform && character.isHuman;
				if (isBulletTime)
					LevelController.Instance.isTransformCam = true;
				break;
			case EState.JUMP:
			case EState.DOUBLE_JUMP:
				body.velocity = Vector3.up * character.jumpHeight;
				break;
			case EState.FALL:
				// The fall is measured from here, the top of a jump or climb or the edge walked off.
				character.lastJumpApex = character.container.position.y;
				break;
			case EState.WALL_CLIMB:
				body.velocity = Vector3.up * Mathf.Max(body.velocity.y, character.wallClimbSpeed);
				break;
			case EState.FALL_OFF_LEVEL:
				character.fellOffLevel();
				break;
		}
	}

	public void update()
	{
		CharacterController input = character.controller;
		CharacterColliders colliders = character.colliders;
		Rigidbody body = character.container.rigidbody;

		stateTime += Time.deltaTime;
		bool jumpPressed = input.isJumpPressed && !wasJumpPressed;
		wasJumpPressed = input.isJumpPressed;

		if (state == EState.FALL_OFF_LEVEL)
			return;

		if (state == EState.TRANSFORM)
		{
			if (stateTime < TRANSFORM_TIME)
				return;
			if (colliders.isGrounded)
				character.land();
			else
				setState(EState.FALL);
			return;
		}

		bool moved = character.move();
		if (input.isAttackPressed)
			character.attack();

		switch (state)
		{
			case EState.IDLE:
			case EState.RUN:
				if (!colliders.isGrounded)
					setState(EState.FALL);
				else if (jumpPressed)
					setState(EState.JUMP);
				else
					setState(moved ? EState.RUN : EState.IDLE);
				break;
			case EState.JUMP:
			case EState.DOUBLE_JUMP:
				if (colliders.isTouchingCeiling && body.velocity.y > 0)
					body.velocity = Vector3.zero;
				if (body.velocity.y <= 0)
					setState(EState.FALL);
				updateAirborne(jumpPressed);
				break;
			case EState.FALL:
				// Still rising off a climb counts toward the fall's height.
				character.lastJumpApex = Mathf.Max(character.lastJumpApex, character.container.position.y);
				if (colliders.isGrounded)
					character.land();
				else
					updateAirborne(jumpPressed);
				break;
			case EState.WALL_CLIMB:
				character.wallClimbTime += Time.deltaTime;
				if (jumpPressed && !character.hasDoubleJumped)
					doubleJump();
				else if (!isPushingWall || colliders.isTouchingCeiling || character.wallClimbTime >= character.maxWallClimbTime)
					setState(EState.FALL);
				else
					body.velocity = Vector3.up * Mathf.Max(body.velocity.y, character.wallClimbSpeed);
				break;
		}
	}

	/// <summary>In the air: one double jump until landing, or a climb up the wall being pushed while climb time is left.</summary>
	private void updateAirborne(bool jumpPressed)
	{
		if (jumpPressed && !character.hasDoubleJumped)
			doubleJump();
		else if (isPushingWall && character.canWallClimb && character.wallClimbTime < character.maxWallClimbTime)
			setState(EState.WALL_CLIMB);
	}

	private void doubleJump()
	{
		character.hasDoubleJumped = true;
		setState(EState.DOUBLE_JUMP);
	}

	private bool isPushingWall
	{
		get
		{
			return character.controller.isLeftPressed && character.colliders.isTouchingLeftWall
				|| character.controller.isRightPressed && character.colliders.isTouchingRightWall;
		}
	}
}
