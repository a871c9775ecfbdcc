/// <summary>The controller of the player's character, driven by the keys.</summary>
public class PlayerController : CharacterController
{
}
