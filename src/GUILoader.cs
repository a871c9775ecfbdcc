using DeepThought;

/// <summary>A `loader` node: a uiobj template that is copied under a dock.</summary>
public class GUILoader : Neuron
{
	public GUILoader(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		throw new System.NotImplementedException("GUI");
	}

	public Neuron Root
	{
		get { throw new System.NotImplementedException("GUI"); }
	}

	public void LoadUnder(Neuron dock)
	{
		throw new System.NotImplementedException("GUI");
	}
}
