using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

namespace DeepThought
{
	/// <summary>
	/// A node of the DeepThought tree: a type, a name, a value and ordered children, built from markup.
	/// </summary>
	public class Neuron
	{
		public const string INITIALISE_STRING = "initialise";
		public const string ACTIVATE_STRING = "activate";
		public const string DEACTIVATE_STRING = "deactivate";
		public const string TICK_STRING = "tick";
		public const string ENABLED_STRING = "enabled";

		private Neuron _parent;
		private string _type;
		private string _name;
		private NeuronValue _value;
		private List<Neuron> _children = new List<Neuron>();

		/// <summary>
		/// Links the new node under its parent, then builds its children from the markup of the
		/// parameters, so a subclass constructor already sees them.
		/// </summary>
		public Neuron(Neuron parent, CreationParameters parameters)
		{
			_parent = parent;
			_type = parameters.type ?? "";
			_name = parameters.name ?? _type;
			_value = new NeuronValue(parameters.value);
			if (parent != null)
			{
				parent._children.Add(this);
			}
			if (parameters.markup != null)
			{
				Build(parameters.markup);
			}
		}

		/// <summary>
		/// The base node type needs no registration; unregistered types are built as plain neurons.
		/// </summary>
		public static void StaticInitialise()
		{
		}

		/// <summary>
		/// A message neuron, named after the message; its children are the arguments.
		/// </summary>
		public static Neuron CreateMessage(string name)
		{
			return new Neuron(null, new CreationParameters(name, name, ""));
		}

		public string getName() { return _name; }
		public void setName(string name) { _name = name; }
		public string getType() { return _type; }
		public Neuron getParent() { return _parent; }

		public Neuron getRoot()
		{
			Neuron node = this;
			while (node._parent != null)
			{
				node = node._parent;
			}
			return node;
		}

		/// <summary>
		/// The names from below the root down to this node, joined by "/", so that
		/// getRoot().getNeuron(getPath()) is this node.
		/// </summary>
		public string getPath()
		{
			if (_parent == null)
			{
				return "";
			}
			string above = _parent.getPath();
			return above.Length == 0 ? _name : above + "/" + _name;
		}

		public Neuron tryGetChild(string name)
		{
			foreach (Neuron child in _children)
			{
				if (child._name == name)
				{
					return child;
				}
			}
			return null;
		}

		public Neuron getChild(string name)
		{
			Neuron child = tryGetChild(name);
			if (child == null)
			{
				Debug.LogError("Neuron '" + getPath() + "' has no child '" + name + "'");
			}
			return child;
		}

		public void getChildren(string type, List<Neuron> into)
		{
			foreach (Neuron child in _children)
			{
				if (child._type == type)
				{
					into.Add(child);
				}
			}
		}

		/// <summary>
		/// The children in order, as a copy that may be walked while the tree changes.
		/// </summary>
		public List<Neuron> Children
		{
			get { return new List<Neuron>(_children); }
		}

		/// <summary>
		/// Follows a "/"-separated path of child names; null when a step is missing.
		/// </summary>
		public Neuron getNeuron(string path)
		{
			Neuron node = this;
			foreach (string step in path.Split('/'))
			{
				if (step.Length == 0)
				{
					continue;
				}
				node = node.tryGetChild(step);
				if (node == null)
				{
					return null;
				}
			}
			return node;
		}

		public Neuron addChild(string type, string name, string value)
		{
			return NeuronFactoryStore.create(type, this, new CreationParameters(type, name, value));
		}

		public void removeChild(Neuron child)
		{
			_children.Remove(child);
		}

		public NeuronValue getValue() { return _value; }
		public NeuronValue Value { get { return _value; } }

		public string Text
		{
			get { return _value.Text; }
			set { _value.Text = value; changed(); }
		}

		public float Number
		{
			get { return _value.Number; }
			set { Text = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		}

		public bool Boolean
		{
			get { return _value.Boolean; }
		}

		public double getNumber(string child)
		{
			return getChild(child).Number;
		}

		/// <summary>
		/// Sets the number of the named child, adding the child when it is not there yet.
		/// </summary>
		public void setValue(string child, float number)
		{
			Neuron node = tryGetChild(child) ?? addChild(child, child, "");
			node.Number = number;
		}

		/// <summary>
		/// Called with the path of a changed value on that neuron and then on its ancestors, until
		/// one returns true to say it has consumed the change.
		/// </summary>
		public virtual bool onChange(string changePath)
		{
			return false;
		}

		private void changed()
		{
			string path = getPath();
			for (Neuron node = this; node != null; node = node._parent)
			{
				if (node.onChange(path))
				{
					return;
				}
			}
		}

		/// <summary>
		/// The base passes the message on to each child, so a message sent to a node reaches its
		/// whole subtree.
		/// </summary>
		public virtual void onMessage(Neuron messageItem, Neuron resultItem)
		{
			foreach (Neuron child in Children)
			{
				if (child._parent == this)
				{
					child.onMessage(messageItem, resultItem);
				}
			}
		}

		/// <summary>
		/// Applies markup, one or more elements, to this neuron: an element whose name matches a
		/// child merges into it, any other is added as a new child.
		/// </summary>
		public void merge(string markup)
		{
			XElement wrapper = XElement.Parse("<merge>" + markup + "</merge>");
			Merge(wrapper);
		}

		private void Merge(XElement markup)
		{
			foreach (XAttribute attribute in markup.Attributes())
			{
				string name = attribute.Name.LocalName;
				if (name == "name")
				{
					continue;
				}
				if (name == "value")
				{
					Text = attribute.Value;
					continue;
				}
				Neuron leaf = tryGetChild(name);
				if (leaf == null)
				{
					AddLeaf(name, attribute.Value);
				}
				else
				{
					leaf.Text = attribute.Value;
				}
			}
			foreach (XElement element in markup.Elements())
			{
				Neuron existing = tryGetChild(NameOf(element));
				if (existing == null)
				{
					AddElement(element);
				}
				else
				{
					existing.Merge(element);
				}
			}
		}

		private void Build(XElement markup)
		{
			foreach (XAttribute attribute in markup.Attributes())
			{
				string name = attribute.Name.LocalName;
				if (name != "name" && name != "value")
				{
					AddLeaf(name, attribute.Value);
				}
			}
			foreach (XElement element in markup.Elements())
			{
				AddElement(element);
			}
		}

		private void AddLeaf(string name, string value)
		{
			new Neuron(this, new CreationParameters(name, name, value));
		}

		private Neuron AddElement(XElement element)
		{
			string type = element.Name.LocalName;
			XAttribute value = element.Attribute("value");
			string text = value != null ? value.Value : (element.HasElements ? "" : element.Value.Trim());
			CreationParameters parameters = new CreationParameters(type, NameOf(element), text);
			parameters.markup = element;
			return NeuronFactoryStore.create(type, this, parameters);
		}

		private static string NameOf(XElement element)
		{
			XAttribute name = element.Attribute("name");
			return name != null ? name.Value : element.Name.LocalName;
		}
	}
}
