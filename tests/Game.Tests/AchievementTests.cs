/*
 * Checks what the achievements screen shows by reading the text and image names in the rows under
 * the Achievements dock. The screen is read fresh, after level stats are recorded, and after a
 * save and restart. Every test starts with Boot.Tree, and the last one boots again with keepSave:
 * true so that the second screen is built from what SaveGame stored.
 */
using DeepThought;
using Xunit;

public class AchievementTests
{
	static Neuron Row(string key)
	{
		return Facades<GUILayoutFacade>.Instance.GetDock("Achievements").getChild(key);
	}

	static string Shown(string key, string path)
	{
		return Row(key).getNeuron(path).Text;
	}

	[Fact]
	public void TheScreenListsOneRowPerAchievementTwoUnitsApart()
	{
		Boot.Tree();
		string[] keys = { "FirstSteps", "Slayer", "Collector", "Master" };
		for (int i = 0; i < keys.Length; i++)
		{
			Assert.Equal(keys[i], Shown(keys[i], "AchievementName/textid"));
			// Rows are laid out by index, so FirstSteps is at 0, Slayer at 42, Collector at 84 and
			// Master at 126.
			Assert.Equal(i * 42, Row(keys[i]).getNeuron("bounds/yoffset").Number);
			Assert.Equal("0%", Shown(keys[i], "AchievementProgress/textid"));
		}
		Assert.Equal("Slayer[ ]", Shown("Master", "Subs/Slayer/textid"));
		Assert.Equal("Collector[ ]", Shown("Master", "Subs/Collector/textid"));
	}

	[Fact]
	public void CompletingOneMarksItsRowAndItsParentsSubRequirement()
	{
		Boot.Tree();
		Facades<PlayerDataFacade>.Instance.RecordLevelStats(1, 20, 0, 0);
		UnityEngine.EngineHost.Step();
		Assert.Equal("AchievementUI/achiunlocked", Shown("Slayer", "CompletedIcon/image"));
		Assert.Equal("100%", Shown("Slayer", "AchievementProgress/textid"));
		// Master counts its sub-requirements, so one of its two being met gives 50%.
		Assert.Equal("50%", Shown("Master", "AchievementProgress/textid"));
		Assert.Equal("Slayer[X]", Shown("Master", "Subs/Slayer/textid"));
		Assert.Equal("Collector[ ]", Shown("Master", "Subs/Collector/textid"));
	}

	[Fact]
	public void ProgressIsRoundedToAWholePercent()
	{
		Boot.Tree();
		PlayerDataFacade player = Facades<PlayerDataFacade>.Instance;
		player.RecordLevelStats(1, 0, 5, 0);
		UnityEngine.EngineHost.Step();
		// One record gives 33% and two give 67%, which are 1/3 and 2/3 of the goal; 66.67 showing
		// as 67 means the value is rounded to nearest rather than cut off.
		Assert.Equal("33%", Shown("Collector", "AchievementProgress/textid"));
		player.RecordLevelStats(2, 0, 5, 0);
		UnityEngine.EngineHost.Step();
		Assert.Equal("67%", Shown("Collector", "AchievementProgress/textid"));
	}

	[Fact]
	public void AfterARestartTheCompletedAndPartWayRowsAreShownFromTheSave()
	{
		Boot.Tree();
		PlayerDataFacade player = Facades<PlayerDataFacade>.Instance;
		player.AddXp(100);
		player.RecordLevelStats(1, 20, 0, 0);
		player.RecordLevelStats(2, 0, 5, 0);
		Facades<NinjagoUserAccountFacade>.Instance.SaveGame();

		// No engine step runs after the second boot, so the rows must already show the saved state
		// when booting returns.
		Boot.Tree(keepSave: true);
		Assert.Equal("AchievementUI/achiunlocked", Shown("FirstSteps", "CompletedIcon/image"));
		Assert.Equal("100%", Shown("FirstSteps", "AchievementProgress/textid"));
		Assert.Equal("AchievementUI/achilocked", Shown("Collector", "CompletedIcon/image"));
		Assert.Equal("33%", Shown("Collector", "AchievementProgress/textid"));
		Assert.Equal("50%", Shown("Master", "AchievementProgress/textid"));
		Assert.Equal("Slayer[X]", Shown("Master", "Subs/Slayer/textid"));
	}
}
