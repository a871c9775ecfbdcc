namespace DeepThought
{
	/// <summary>Registry of Neuron types by node type name, used to build the tree from XML.</summary>
	public static class NeuronFactoryStore
	{
		public static void add<T>(string type) where T : Neuron
		{
			throw new System.NotImplementedException("DeepThought core");
		}
	}
}
