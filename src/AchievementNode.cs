/*
 * Builds one Achievement from the node's requirement children and optional tags text, and reports
 * its progress to the root of the neuron tree. Each report is a message carrying the achievement's
 * name. _progress holds the last value seen. On the initialise message, a value of 1 or more, or a
 * partial value, is sent once. On each tick, a message goes out only when progress differs from
 * _progress. StaticInitialise must run before the factory can make nodes named achievement.
 */
using System.Collections.Generic;
using DeepThought;

namespace Windows
{
	/// <summary>
	/// An `achievement` node, holding its Achievement; each tick it announces a change of progress
	/// and a completion to the tree, and at load an achievement already complete or part-way.
	/// </summary>
	public class AchievementNode : Neuron
	{
		/// <summary>
		/// Starts at 0, so a tick that arrives before initialise still reports any progress above
		/// 0.
		/// </summary>
		private float _progress;

		public AchievementNode(Neuron parent, CreationParameters parameters) : base(parent, parameters)
		{
			List<Neuron> requirementNodes = new List<Neuron>();
			getChildren("requirement", requirementNodes);
			List<AchievementRequirement> requirements = new List<AchievementRequirement>();
			foreach (Neuron node in requirementNodes)
			{
				requirements.Add(new AchievementRequirement(node));
			}
			Neuron tags = tryGetChild("tags");
			AchievementReference = new Achievement(getName(), tags != null ? tags.Text : "", requirements);
		}

		public static void StaticInitialise()
		{
			NeuronFactoryStore.add<AchievementNode>("achievement");
		}

		public Achievement AchievementReference { get; private set; }

		public override void onMessage(Neuron messageItem, Neuron resultItem)
		{
			base.onMessage(messageItem, resultItem);
			switch (messageItem.getName())
			{
			case INITIALISE_STRING:
				_progress = AchievementReference.Progress;
				if (_progress >= 1)
				{
					Announce("onAchievementCompleteFromSave");
				}
				else if (_progress > 0)
				{
					Announce("onAchievementUpdate");
				}
				break;
			case TICK_STRING:
				float progress = AchievementReference.Progress;
				if (progress != _progress)
				{
					_progress = progress;
					// Reaching 1 or more sends onAchievementComplete, e.g. going from 0.5 to 1;
					// any other change, even a fall, sends onAchievementUpdate.
					Announce(progress >= 1 ? "onAchievementComplete" : "onAchievementUpdate");
				}
				break;
			}
		}

		private void Announce(string message)
		{
			Neuron item = Neuron.CreateMessage(message);
			item.addChild("achievementName", "achievementName", getName());
			getRoot().onMessage(item, null);
		}
	}
}
