using DeepThought;

/// <summary>Facade over the GUI screen docks: lookup, screen size and mouse input.</summary>
public class GUILayoutFacade : Neuron
{
	public GUILayoutFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		throw new System.NotImplementedException("GUI");
	}

	public enum Message
	{
		Activate,
		Deactivate,
		Interactive,
		NonInteractive
	}

	public float ScreenWidth
	{
		get { throw new System.NotImplementedException("GUI"); }
	}

	public float ScreenHeight
	{
		get { throw new System.NotImplementedException("GUI"); }
	}

	public bool visible
	{
		get { throw new System.NotImplementedException("GUI"); }
		set { throw new System.NotImplementedException("GUI"); }
	}

	public GUIScreenDock GetDock(string name)
	{
		throw new System.NotImplementedException("GUI");
	}

	public void RemoveScreenDock(string name)
	{
		throw new System.NotImplementedException("GUI");
	}

	public void SendMessage(IGUIObject sender, Message message)
	{
		throw new System.NotImplementedException("GUI");
	}
}
