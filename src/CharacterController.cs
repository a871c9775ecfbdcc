using UnityEngine;

/// <summary>The input of a Character: which moves are pressed.</summary>
public class CharacterController : MonoBehaviour
{
	public bool isLocked;

	public virtual bool isLeftPressed
	{
		get { throw new System.NotImplementedException("A level"); }
	}

	public virtual bool isRightPressed
	{
		get { throw new System.NotImplementedException("A level"); }
	}

	public virtual bool isJumpPressed
	{
		get { throw new System.NotImplementedException("A level"); }
	}

	public virtual bool isAttackPressed
	{
		get { throw new System.NotImplementedException("A level"); }
	}
}
