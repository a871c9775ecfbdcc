namespace DeepThought
{
	/// <summary>The value a Neuron holds, read as a number or an integer.</summary>
	public class NeuronValue
	{
		public int Int
		{
			get { throw new System.NotImplementedException("DeepThought core"); }
		}

		public float getNumber()
		{
			throw new System.NotImplementedException("DeepThought core");
		}
	}
}
