/// <summary>The controller of an enemy character.</summary>
public class AiController : CharacterController
{
}
