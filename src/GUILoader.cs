using System.Xml.Linq;
using UnityEngine;
using DeepThought;

/// <summary>A `loader` node: a uiobj template that is copied under a dock.</summary>
public class GUILoader : Neuron
{
	private XElement _template;
	private Neuron _root;

	public GUILoader(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		_template = parameters.markup.Element("uiobj");
		// The base constructor built the template as an object; only its markup is kept.
		foreach (Neuron child in Children)
		{
			if (child is GUIObject)
			{
				removeChild(child);
				Object.DestroyImmediate(((GUIObject)child).gameObject);
			}
		}
	}

	/// <summary>The copy made by the last LoadUnder.</summary>
	public Neuron Root
	{
		get { return _root; }
	}

	public void LoadUnder(Neuron dock)
	{
		XAttribute name = _template.Attribute("name");
		CreationParameters parameters = new CreationParameters("uiobj", name != null ? name.Value : "uiobj", "");
		parameters.markup = _template;
		_root = NeuronFactoryStore.create("uiobj", dock, parameters);
		_root.onMessage(Neuron.CreateMessage(INITIALISE_STRING), null);
	}
}
