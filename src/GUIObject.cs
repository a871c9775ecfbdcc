using UnityEngine;
using DeepThought;

/// <summary>A `uiobj` node: a GUI element with its own GameObject and GUIEd_Object.</summary>
public class GUIObject : Neuron
{
	public GUIObject(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		throw new System.NotImplementedException("GUI");
	}

	public static GUIObject Find(string path, string dockName = null)
	{
		throw new System.NotImplementedException("GUI");
	}

	public GameObject gameObject
	{
		get { throw new System.NotImplementedException("GUI"); }
	}

	public GUIEd_Object monoObject
	{
		get { throw new System.NotImplementedException("GUI"); }
	}

	public GUIRect bounds
	{
		get { throw new System.NotImplementedException("GUI"); }
	}

	public GUIImageData imageData
	{
		get { throw new System.NotImplementedException("GUI"); }
	}

	public bool active
	{
		get { throw new System.NotImplementedException("GUI"); }
		set { throw new System.NotImplementedException("GUI"); }
	}

	public bool visible
	{
		get { throw new System.NotImplementedException("GUI"); }
		set { throw new System.NotImplementedException("GUI"); }
	}

	public bool interactive
	{
		get { throw new System.NotImplementedException("GUI"); }
		set { throw new System.NotImplementedException("GUI"); }
	}

	public float alpha
	{
		get { throw new System.NotImplementedException("GUI"); }
		set { throw new System.NotImplementedException("GUI"); }
	}

	public float alphaInShader
	{
		get { throw new System.NotImplementedException("GUI"); }
		set { throw new System.NotImplementedException("GUI"); }
	}

	public string guiText
	{
		get { throw new System.NotImplementedException("GUI"); }
		set { throw new System.NotImplementedException("GUI"); }
	}

	public void Refresh(bool recursive)
	{
		throw new System.NotImplementedException("GUI");
	}
}
