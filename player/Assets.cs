using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Blank placeholder assets under the paths the game loads: sounds, music and images.
/// </summary>
public static class Assets
{
	static readonly string[] Sounds =
	{
		"pl_footstep_01", "pl_footstep_02", "pl_footstep_03", "pl_footstep_04", "special_char_end", "pl_land",
		"pl_roll", "gui_start", "gui_spend_point", "gui_level_up", "level_up", "gold_bell_appears", "gui_select",
		"gui_navigate", "message_popup", "enemy_spawn_short",
		// Those the prefabs' character and level controller fields name.
		"pl_transform", "pl_attack", "pl_hit", "pl_death", "en_attack", "en_hit", "en_death", "level_intro"
	};

	static readonly string[] Music = { "Ninjago_Theme_02", "Ninjago_Battle_01" };

	static readonly string[] Images = { "Loading/splash", "Loading/bar", "Loading/barCover", "AchievementUI/achiunlocked" };

	public static void Register()
	{
		foreach (string name in Sounds)
		{
			EngineHost.RegisterAsset("Sounds/" + name, new AudioClip { name = name });
		}
		foreach (string name in Music)
		{
			EngineHost.RegisterAsset("Music/" + name, new AudioClip { name = name, length = 120 });
		}
		foreach (string path in Images)
		{
			Image(path);
		}
		// Every image the GUI data names.
		foreach (XElement element in XElement.Parse(((TextAsset)Resources.Load("DeepThought/gui")).text).Descendants())
		{
			if (element.Attribute("image") != null)
			{
				Image(element.Attribute("image").Value);
			}
		}
	}

	static void Image(string path)
	{
		EngineHost.RegisterAsset(path, new Texture2D(4, 4) { name = path });
	}
}
