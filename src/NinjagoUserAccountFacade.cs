using System.Text;
using UnityEngine;
using DeepThought;

/// <summary>
/// The user account: keeps the player's progress in PlayerPrefs, loaded on initialise and written
/// by SaveGame.
/// </summary>
public class NinjagoUserAccountFacade : Neuron
{
	public const string SAVE_KEY = "PlayerData";

	public NinjagoUserAccountFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
	}

	public override void onMessage(Neuron messageItem, Neuron resultItem)
	{
		if (messageItem.getName() == INITIALISE_STRING)
		{
			Facades<NinjagoUserAccountFacade>.Register(this);
			LoadGame();
		}
		base.onMessage(messageItem, resultItem);
	}

	/// <summary>
	/// Writes every value of the player data as a "path=value" line.
	/// </summary>
	public void SaveGame()
	{
		StringBuilder lines = new StringBuilder();
		Write(Facades<PlayerDataFacade>.Instance, "", lines);
		PlayerPrefs.SetString(SAVE_KEY, lines.ToString());
		PlayerPrefs.Save();
	}

	private void LoadGame()
	{
		Neuron playerData = Facades<PlayerDataFacade>.Instance;
		foreach (string line in PlayerPrefs.GetString(SAVE_KEY, "").Split('\n'))
		{
			int split = line.IndexOf('=');
			if (split < 0)
			{
				continue;
			}
			Neuron node = playerData.getNeuron(line.Substring(0, split));
			if (node != null)
			{
				node.Text = line.Substring(split + 1);
			}
		}
	}

	private static void Write(Neuron node, string path, StringBuilder lines)
	{
		foreach (Neuron child in node.Children)
		{
			string childPath = path + child.getName();
			lines.Append(childPath).Append('=').Append(child.Text).Append('\n');
			Write(child, childPath + "/", lines);
		}
	}
}
