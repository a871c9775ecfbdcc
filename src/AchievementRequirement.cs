using DeepThought;

namespace Windows
{
	/// <summary>
	/// One requirement of an achievement: the neuron at Location reaching the target number, or,
	/// without a target, the achievement at Location being complete.
	/// </summary>
	public class AchievementRequirement
	{
		private Neuron _node;

		public AchievementRequirement(Neuron node)
		{
			_node = node;
		}

		public string Location
		{
			get { return _node.getChild("location").Text; }
		}

		public bool HasCompleted
		{
			get
			{
				Neuron target = _node.getRoot().getNeuron(Location);
				AchievementNode achievement = target as AchievementNode;
				if (achievement != null)
				{
					return achievement.AchievementReference.Progress >= 1;
				}
				return target.Number >= _node.getChild("target").Number;
			}
		}
	}
}
