namespace DeepThought
{
	/// <summary>What the node factory hands a new Neuron besides its parent (for a dock, its GUIEd_Screen).</summary>
	public class CreationParameters
	{
		public object param;
	}
}
