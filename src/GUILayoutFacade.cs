using UnityEngine;
using DeepThought;

/// <summary>Facade over the GUI screen docks: lookup, screen size and mouse input.</summary>
public class GUILayoutFacade : Neuron
{
	public GUILayoutFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		// Registered as soon as it is built: GUIRenderFacade's constructor already reads the screen size.
		Facades<GUILayoutFacade>.Register(this);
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
		get { return Screen.width; }
	}

	public float ScreenHeight
	{
		get { return Screen.height; }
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
