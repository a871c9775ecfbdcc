using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
using DeepThought;

/// <summary>Facade over the GUI screen docks: lookup, screen size and mouse input.</summary>
public class GUILayoutFacade : Neuron
{
	private static GameObject s_root;

	private bool _visible = true;
	private List<GUIScreenDock> _shown = new List<GUIScreenDock>();
	private GUIObject _over;
	private GUIObject _pressed;

	public GUILayoutFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		foreach (Neuron child in Children)
		{
			GUIScreenDock dock = child as GUIScreenDock;
			if (dock != null)
			{
				foreach (Neuron top in dock.Children)
				{
					if (top is GUIObject)
					{
						((GUIObject)top).Attach(dock.gameObject.transform);
					}
				}
				// Every dock starts hidden; the flow activates them.
				dock.active = false;
			}
		}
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

	public static new void StaticInitialise()
	{
		NeuronFactoryStore.add<GUIScreenDock>("dock", MakeScreen);
		NeuronFactoryStore.add<GUIObject>("uiobj");
		NeuronFactoryStore.add<GUILoader>("loader");
		NeuronFactoryStore.add<AchievementUI>("AchievementUI");
	}

	/// <summary>A dock's GameObject, under the one "GUI" root that outlives scene loads, with its GUIEd_Screen set from the markup.</summary>
	private static object MakeScreen(CreationParameters parameters)
	{
		if (s_root == null)
		{
			s_root = NewObject("GUI", null);
			Object.DontDestroyOnLoad(s_root);
		}
		GUIEd_Screen screen = NewObject(parameters.name, s_root.transform).AddComponent<GUIEd_Screen>();
		XElement markup = parameters.markup;
		screen.overlay = (string)markup.Attribute("overlay") == "true";
		screen.modal = (string)markup.Attribute("modal") == "true";
		screen.solo = (string)markup.Attribute("solo") == "true";
		screen.interactive = (string)markup.Attribute("interactive") != "false";
		screen.localisationRoot = (string)markup.Attribute("localisationRoot") ?? "";
		return screen;
	}

	internal static GameObject NewObject(string name, Transform parent)
	{
		GameObject created = new GameObject(name);
		created.layer = LayerMask.NameToLayer("GUI");
		created.transform.parent = parent;
		return created;
	}

	public float ScreenWidth
	{
		get { return Screen.width; }
	}

	public float ScreenHeight
	{
		get { return Screen.height; }
	}

	/// <summary>Whether the whole GUI is shown and takes the mouse.</summary>
	public bool visible
	{
		get { return _visible; }
		set { _visible = value; }
	}

	public GUIScreenDock GetDock(string name)
	{
		return tryGetChild(name) as GUIScreenDock;
	}

	/// <summary>Removes the dock and its objects for good; a dock already removed is left alone.</summary>
	public void RemoveScreenDock(string name)
	{
		GUIScreenDock dock = GetDock(name);
		if (dock != null)
		{
			removeChild(dock);
			_shown.Remove(dock);
			Object.Destroy(dock.gameObject);
		}
	}

	/// <summary>
	/// Keeps the order in which docks were activated (the mouse tries the latest first) and passes
	/// activate and deactivate into the dock's subtree. The interactive flags are read by the mouse.
	/// </summary>
	public void SendMessage(IGUIObject sender, Message message)
	{
		GUIScreenDock dock = (GUIScreenDock)sender;
		if (message == Message.Activate || message == Message.Deactivate)
		{
			_shown.Remove(dock);
			if (message == Message.Activate)
			{
				_shown.Add(dock);
			}
			dock.onMessage(Neuron.CreateMessage(message == Message.Activate ? ACTIVATE_STRING : DEACTIVATE_STRING), null);
		}
	}

	public override void onMessage(Neuron messageItem, Neuron resultItem)
	{
		base.onMessage(messageItem, resultItem);
		if (messageItem.getName() == TICK_STRING)
		{
			UpdateMouse();
		}
	}

	private void UpdateMouse()
	{
		GUIObject hit = HitObject();
		if (hit != _over)
		{
			if (_over != null)
			{
				Fire(_over, _over.monoObject.OnMouseOut, "onout");
			}
			_over = hit;
			if (hit != null)
			{
				Fire(hit, hit.monoObject.OnMouseOver, "onover");
			}
		}
		if (hit != null && Input.GetMouseButtonDown(0))
		{
			_pressed = hit;
			Fire(hit, hit.monoObject.OnPress, "onpress");
		}
		else if (_pressed != null && !Input.GetMouseButton(0))
		{
			GUIObject released = _pressed;
			_pressed = null;
			Fire(released, released.monoObject.OnRelease, "onrelease");
			Neuron link = EventOf(released, "link");
			if (link != null)
			{
				Facades<FlowFacade>.Instance.FollowLink(link.Text);
			}
			Neuron back = EventOf(released, "back");
			if (back != null)
			{
				Facades<FlowFacade>.Instance.GoBack(back.Text);
			}
		}
	}

	/// <summary>The topmost object under the mouse in the latest activated dock that has one; a modal dock hides those activated before it.</summary>
	private GUIObject HitObject()
	{
		for (int i = _shown.Count - 1; i >= 0 && _visible; i--)
		{
			GUIObject best = null;
			if (_shown[i].interactive)
			{
				Hit(_shown[i], Input.mousePosition, ref best);
			}
			if (best != null || _shown[i].modal)
			{
				return best;
			}
		}
		return null;
	}

	// Objects come in tree order, so of equal depth the later one (a child, a later sibling) is on top.
	private static void Hit(Neuron node, Vector3 mouse, ref GUIObject best)
	{
		foreach (Neuron child in node.Children)
		{
			GUIObject candidate = child as GUIObject;
			if (candidate == null || !candidate.active || !candidate.interactive)
			{
				continue;
			}
			if (candidate.visible && candidate.screenRect.Contains(mouse) && (best == null || candidate.depth >= best.depth))
			{
				best = candidate;
			}
			Hit(candidate, mouse, ref best);
		}
	}

	/// <summary>Calls the Button's delegate, then sends the method named by the event child of the object or its nearest ancestor up to the dock's screen scripts.</summary>
	private static void Fire(GUIObject target, GUIEd_Object.ButtonEvent handler, string eventName)
	{
		if (handler != null)
		{
			handler();
		}
		Neuron method = EventOf(target, eventName);
		if (method != null)
		{
			target.gameObject.SendMessageUpwards(method.Text, target.monoObject, SendMessageOptions.DontRequireReceiver);
		}
	}

	private static Neuron EventOf(GUIObject target, string eventName)
	{
		for (Neuron node = target; node is GUIObject; node = node.getParent())
		{
			if (node.tryGetChild(eventName) != null)
			{
				return node.getChild(eventName);
			}
		}
		return null;
	}
}
