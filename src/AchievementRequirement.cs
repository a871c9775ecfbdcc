namespace Windows
{
	/// <summary>One requirement of an achievement: a neuron path and a target.</summary>
	public class AchievementRequirement
	{
		public string Location
		{
			get { throw new System.NotImplementedException("Achievements"); }
		}

		public bool HasCompleted
		{
			get { throw new System.NotImplementedException("Achievements"); }
		}
	}
}
