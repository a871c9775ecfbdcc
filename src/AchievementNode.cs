using DeepThought;

namespace Windows
{
	/// <summary>An `achievement` node, holding its Achievement.</summary>
	public class AchievementNode : Neuron
	{
		public AchievementNode(Neuron parent, CreationParameters parameters) : base(parent, parameters)
		{
			throw new System.NotImplementedException("Achievements");
		}

		public Achievement AchievementReference
		{
			get { throw new System.NotImplementedException("Achievements"); }
		}
	}
}
