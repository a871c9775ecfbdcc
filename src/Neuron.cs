using System.Collections.Generic;

namespace DeepThought
{
	/// <summary>A node of the DeepThought data tree, loaded from XML, that passes messages to its children.</summary>
	public class Neuron
	{
		public const string INITIALISE_STRING = "initialise";
		public const string ACTIVATE_STRING = "activate";
		public const string DEACTIVATE_STRING = "deactivate";
		public const string TICK_STRING = "tick";
		public const string ENABLED_STRING = "enabled";

		public Neuron(Neuron parent, CreationParameters parameters)
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public static void StaticInitialise()
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public NeuronValue Value
		{
			get { throw new System.NotImplementedException("DeepThought core"); }
		}

		public string Text
		{
			get { throw new System.NotImplementedException("DeepThought core"); }
			set { throw new System.NotImplementedException("DeepThought core"); }
		}

		public float Number
		{
			get { throw new System.NotImplementedException("DeepThought core"); }
			set { throw new System.NotImplementedException("DeepThought core"); }
		}

		public bool Boolean
		{
			get { throw new System.NotImplementedException("DeepThought core"); }
		}

		public NeuronValue getValue()
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public string getName()
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public void setName(string name)
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public string getType()
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public string getPath()
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public Neuron getParent()
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public Neuron getRoot()
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public Neuron getChild(string name)
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public Neuron tryGetChild(string name)
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public void getChildren(string type, List<Neuron> children)
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public Neuron getNeuron(string path)
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public float getNumber(string child)
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public void setValue(string child, float value)
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public Neuron addChild(string type, string name, string value)
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public void merge(string markup)
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public virtual void onMessage(Neuron messageItem, Neuron resultItem)
		{
			throw new System.NotImplementedException("DeepThought core");
		}

		public virtual bool onChange(string changePath)
		{
			throw new System.NotImplementedException("DeepThought core");
		}
	}
}
