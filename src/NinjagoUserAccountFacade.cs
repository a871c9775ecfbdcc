using DeepThought;

/// <summary>Facade over the user account; saves the player data.</summary>
public class NinjagoUserAccountFacade : Neuron
{
	public NinjagoUserAccountFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public void SaveGame()
	{
		throw new System.NotImplementedException("DeepThought core");
	}
}
