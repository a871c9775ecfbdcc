using System.Collections.Generic;

namespace Windows
{
	/// <summary>An achievement: its key, tags, requirements and progress.</summary>
	public class Achievement
	{
		public string Key
		{
			get { throw new System.NotImplementedException("Achievements"); }
		}

		public float Progress
		{
			get { throw new System.NotImplementedException("Achievements"); }
		}

		public List<AchievementRequirement> Requirements
		{
			get { throw new System.NotImplementedException("Achievements"); }
		}

		public bool HasTag(string tag)
		{
			throw new System.NotImplementedException("Achievements");
		}
	}
}
