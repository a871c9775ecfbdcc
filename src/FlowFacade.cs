using DeepThought;

/// <summary>Facade over the screen flow: locations and the links between them.</summary>
public class FlowFacade : Neuron
{
	public FlowFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}

	public string CurrentLocation
	{
		get { throw new System.NotImplementedException("Flow, audio and Main"); }
	}

	public string PreviousLocation
	{
		get { throw new System.NotImplementedException("Flow, audio and Main"); }
	}

	public void FollowLink(string link)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}

	public void GoBack(string link)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}
}
