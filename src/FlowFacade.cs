using System.Collections.Generic;
using UnityEngine;
using DeepThought;

/// <summary>Facade over the screen flow: locations and the links between them.</summary>
public class FlowFacade : Neuron
{
	private string _current;
	// The locations to go back to: the one left last, and those under an overlay.
	private List<string> _history = new List<string>();

	public FlowFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
	}

	public override void onMessage(Neuron messageItem, Neuron resultItem)
	{
		if (messageItem.getName() == INITIALISE_STRING)
		{
			Facades<FlowFacade>.Register(this);
		}
		base.onMessage(messageItem, resultItem);
		if (messageItem.getName() == TICK_STRING && _current == null && DeepThoughtBehaviour.IsLoadFinished)
		{
			Enter(getChild("start").Text, null);
		}
	}

	public string CurrentLocation
	{
		get { return _current; }
	}

	public string PreviousLocation
	{
		get { return _history.Count > 0 ? _history[_history.Count - 1] : null; }
	}

	/// <summary>Follows a link of the current location; an unknown link changes nothing.</summary>
	public void FollowLink(string link)
	{
		Neuron found = getChild(_current).tryGetChild(link);
		if (found == null)
		{
			Debug.LogWarning("FlowFacade: no link '" + link + "' from '" + _current + "'");
			return;
		}
		Enter(found.getChild("to").Text, link);
	}

	/// <summary>Returns to the previous location; leaving an overlay only deactivates it.</summary>
	public void GoBack(string link)
	{
		string from = _current;
		_current = PreviousLocation;
		_history.RemoveAt(_history.Count - 1);
		GUIScreenDock left = Dock(from);
		if (left.overlay)
		{
			left.active = false;
		}
		else
		{
			DeactivateAll();
			Dock(_current).active = true;
		}
		Tell(from, link);
	}

	private void Enter(string to, string link)
	{
		string from = _current;
		GUIScreenDock dock = Dock(to);
		if (!dock.overlay)
		{
			_history.Clear();
		}
		if (from != null)
		{
			_history.Add(from);
		}
		// Moved before the docks change, so screens see the new locations when they (de)activate.
		_current = to;
		if (!dock.overlay)
		{
			DeactivateAll();
		}
		dock.active = true;
		Tell(from, link);
	}

	private void Tell(string from, string link)
	{
		Dock(_current).gameObject.SendMessage("OnLocationChange", new[] { from, link }, SendMessageOptions.DontRequireReceiver);
	}

	private void DeactivateAll()
	{
		List<Neuron> locations = new List<Neuron>();
		getChildren("location", locations);
		foreach (Neuron location in locations)
		{
			GUIScreenDock dock = Dock(location.getName());
			// A removed dock (the Intro's, once the menu shows) is no longer found.
			if (dock != null && dock.active)
			{
				dock.active = false;
			}
		}
	}

	private GUIScreenDock Dock(string location)
	{
		return Facades<GUILayoutFacade>.Instance.GetDock(getChild(location).getChild("dock").Text);
	}
}
