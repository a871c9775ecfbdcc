using DeepThought;

/// <summary>Facade over the localised strings.</summary>
public class LocalisationFacade : Neuron
{
	public LocalisationFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		throw new System.NotImplementedException("GUI");
	}

	public string GetString(string key)
	{
		throw new System.NotImplementedException("GUI");
	}

	public string GetStringOrEmpty(string key)
	{
		throw new System.NotImplementedException("GUI");
	}
}
