using UnityEngine;
using DeepThought;

/// <summary>Facade over the localised strings: key "Group.name" is the child `name` of the child `Group`.</summary>
public class LocalisationFacade : Neuron
{
	public LocalisationFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
	}

	public override void onMessage(Neuron messageItem, Neuron resultItem)
	{
		if (messageItem.getName() == INITIALISE_STRING)
		{
			Facades<LocalisationFacade>.Register(this);
		}
		base.onMessage(messageItem, resultItem);
	}

	/// <summary>The string, or the key itself (with a warning) when there is none.</summary>
	public string GetString(string key)
	{
		Neuron found = getNeuron(key.Replace('.', '/'));
		if (found == null)
		{
			Debug.LogWarning("No localised string '" + key + "'");
			return key;
		}
		return found.Text;
	}

	public string GetStringOrEmpty(string key)
	{
		Neuron found = getNeuron(key.Replace('.', '/'));
		return found == null ? "" : found.Text;
	}
}
