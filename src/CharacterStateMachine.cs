/// <summary>The movement state machine of a Character.</summary>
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

	public CharacterStateMachine(Character character)
	{
		throw new System.NotImplementedException("A level");
	}

	public int currentStateId
	{
		get { throw new System.NotImplementedException("A level"); }
	}

	public string mainAnim
	{
		get { throw new System.NotImplementedException("A level"); }
	}

	public void setState(EState state)
	{
		throw new System.NotImplementedException("A level");
	}

	public void update()
	{
		throw new System.NotImplementedException("A level");
	}
}
