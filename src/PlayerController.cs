/// <summary>The controller of the player's character, driven by the keys.</summary>
public class PlayerController : CharacterController
{
	protected override bool left
	{
		get { return Keys.left; }
	}

	protected override bool right
	{
		get { return Keys.right; }
	}

	protected override bool jump
	{
		get { return Keys.jump; }
	}

	protected override bool attack
	{
		get { return Keys.attack; }
	}
}
