using UnityEngine;

/// <summary>The input of a Character: which moves are pressed; a locked controller presses nothing.</summary>
public abstract class CharacterController : MonoBehaviour
{
	public bool isLocked;

	public bool isLeftPressed
	{
		get { return !isLocked && left; }
	}

	public bool isRightPressed
	{
		get { return !isLocked && right; }
	}

	public bool isJumpPressed
	{
		get { return !isLocked && jump; }
	}

	public bool isAttackPressed
	{
		get { return !isLocked && attack; }
	}

	protected abstract bool left { get; }
	protected abstract bool right { get; }
	protected abstract bool jump { get; }
	protected abstract bool attack { get; }
}
