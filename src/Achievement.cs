using System.Collections.Generic;
using DeepThought;

namespace Windows
{
	/// <summary>An achievement: its key, tags, requirements and progress.</summary>
	public class Achievement
	{
		private static Dictionary<string, Achievement> s_achievements = new Dictionary<string, Achievement>();

		private List<string> _tags;

		public Achievement(string key, string tags, List<AchievementRequirement> requirements)
		{
			Key = key;
			_tags = new List<string>(tags.Split(new[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries));
			Requirements = requirements;
			s_achievements[key] = this;
		}

		/// <summary>
		/// The achievement of that key in the loaded tree, or null.
		/// </summary>
		public static Achievement Find(string key)
		{
			Achievement achievement;
			return s_achievements.TryGetValue(key, out achievement) ? achievement : null;
		}

		public static List<Achievement> All
		{
			get { return new List<Achievement>(s_achievements.Values); }
		}

		public string Key { get; private set; }

		public List<AchievementRequirement> Requirements { get; private set; }

		/// <summary>
		/// The share of the requirements that are complete.
		/// </summary>
		public float Progress
		{
			get
			{
				int complete = 0;
				foreach (AchievementRequirement requirement in Requirements)
				{
					complete += requirement.HasCompleted ? 1 : 0;
				}
				return Requirements.Count == 0 ? 0 : (float)complete / Requirements.Count;
			}
		}

		public bool HasTag(string tag)
		{
			return _tags.Contains(tag);
		}
	}
}
