/*
 * Exercises the DeepThought neuron tree and the facades built on it, each test starting from a
 * fresh Boot.Tree so no state carries between tests. Markup merged into the root becomes neurons,
 * and each attribute becomes a child node. The facades read and write those nodes, so several
 * tests stand in for game progress by setting a child's Number directly. Messages travel down a
 * subtree while changes climb to the ancestors, and a probe neuron registered under a markup tag
 * records both. Saved games are checked by saving through the account facade and booting again
 * with keepSave.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DeepThought;
using Xunit;

public class DeepThoughtTests
{
	/// <summary>
	/// Records the messages and changes that reach it.
	/// </summary>
	public class Probe : Neuron
	{
		/// <summary>
		/// Filled in arrival order, so the message test can compare the whole sequence: the message
		/// first, the change second.
		/// </summary>
		public List<string> heard = new List<string>();

		public Probe(Neuron parent, CreationParameters parameters) : base(parent, parameters) {}

		public override void onMessage(Neuron messageItem, Neuron resultItem)
		{
			heard.Add(messageItem.getName());
			// Passing on to the base keeps the default handling after the name is recorded.
			base.onMessage(messageItem, resultItem);
		}

		/// <summary>
		/// changePath is the full path from the root, such as g/inside/leaf, not the path below
		/// this probe.
		/// </summary>
		public override bool onChange(string changePath)
		{
			heard.Add("change " + changePath);
			return false;
		}
	}

	[Fact]
	public void BootHandsTheBuildNumberToThePage()
	{
		Boot.Tree();
		Assert.Contains("[page] SetBuildNumber(v27)", Boot.Output.ToString());
	}

	[Fact]
	public void GuiCamerasFollowTheirNodesAndOutliveSceneLoads()
	{
		Boot.Tree();
		EngineHost.RegisterScene("Empty", () => {});
		Application.LoadLevel("Empty");
		// The scene load only takes effect on a step, so the camera is read after it to prove it
		// survived the switch to an empty scene.
		EngineHost.Step();

		Camera camera = GameObject.Find("GUICamera").camera;
		Assert.Equal(12, camera.depth);
		Assert.Equal(102, camera.farClipPlane);
		Assert.True(camera.enabled);
		// 1 << 8 is 256, a mask that selects layer 8 alone.
		Assert.Equal(1 << 8, camera.cullingMask);

		GUIRenderFacade render = Facades<GUIRenderFacade>.Instance;
		render.AddCamera("Extra");
		Assert.True(render.HasCamera("Extra"));
		// An added camera gets depth 10 rather than GUICamera's 12, but shares its far clip plane
		// of 102.
		Assert.Equal(10, render.GetCamera("Extra").depth);
		Assert.Equal(102, render.GetCamera("Extra").farClipPlane);
	}

	[Fact]
	public void SharedGuiMaterialIsOnePerName()
	{
		Boot.Tree();
		GUIRenderFacade render = Facades<GUIRenderFacade>.Instance;
		Material first = render.GetSharedGuiMaterial("buttons");
		// Passing a texture on the second call still returns the material first made for that
		// name, so the texture argument never creates a second material.
		Assert.Same(first, render.GetSharedGuiMaterial("buttons", new Texture2D(4, 4)));
		Assert.NotSame(first, render.GetSharedGuiMaterial("fonts"));
		Assert.Equal("buttons", first.name);
	}

	[Fact]
	public void MedalsAtAndBelowEachThresholdAndTheNextLevelsUnlock()
	{
		Boot.Tree();
		LevelDataFacade levels = Facades<LevelDataFacade>.Instance;
		// Level 1 thresholds are 10, 20 and 30 kills, each inclusive: 9 stays Locked, 10 to 19 is
		// Bronze, 20 is Silver and 30 is Gold. Level 2 at 11 kills is still Locked, so its Bronze
		// threshold is higher than 11.
		Assert.Equal(LevelDataFacade.Medal.Locked, levels.GetHighestMedalForKills(1, 9));
		Assert.Equal(LevelDataFacade.Medal.Bronze, levels.GetHighestMedalForKills(1, 10));
		Assert.Equal(LevelDataFacade.Medal.Bronze, levels.GetHighestMedalForKills(1, 19));
		Assert.Equal(LevelDataFacade.Medal.Silver, levels.GetHighestMedalForKills(1, 20));
		Assert.Equal(LevelDataFacade.Medal.Gold, levels.GetHighestMedalForKills(1, 30));
		Assert.Equal(LevelDataFacade.Medal.Locked, levels.GetHighestMedalForKills(2, 11));

		PlayerDataFacade player = Facades<PlayerDataFacade>.Instance;
		Assert.True(player.IsLevelUnlocked(1));
		Assert.False(player.IsLevelUnlocked(2));
		Assert.Equal(10, player.GetKillsRequiredByNextMedal(1));
		// Arguments are level, kills, pickups and seconds played. 12 kills pass the Bronze
		// threshold of 10, which unlocks level 2 but not level 3 and moves the next target to
		// Silver's 20.
		player.RecordLevelStats(1, 12, 3, 61.5f);
		Assert.Equal(LevelDataFacade.Medal.Bronze, player.GetMedal(1));
		Assert.True(player.IsLevelUnlocked(2));
		Assert.False(player.IsLevelUnlocked(3));
		Assert.Equal(20, player.GetKillsRequiredByNextMedal(1));
	}

	[Fact]
	public void Vector2FollowsItsChildren()
	{
		Neuron root = Boot.Tree();
		root.merge("<vector2 name=\"offset\" x=\"1\" y=\"2\"/>");
		GUIVector2 offset = (GUIVector2)root.getChild("offset");
		Assert.Equal(new Vector2(1, 2), offset.vector);
		// Writing a child updates the vector, and writing the vector updates the children, so the
		// two stay in step both ways.
		offset.getChild("x").Number = 5;
		Assert.Equal(5, offset.x);
		offset.vector = new Vector2(3, 4);
		Assert.Equal(4, offset.getChild("y").Number);
	}

	[Fact]
	public void XpCrossingOneAndTwoLevelsEarnsPointsAndASavedGameComesBack()
	{
		Boot.Tree();
		PlayerDataFacade player = Facades<PlayerDataFacade>.Instance;
		// Levels cost 100, 150 and 200 xp. 120 gives level 2 with 20 left over and one point.
		// Adding 330 makes 350, which pays 150 for level 3 and 200 for level 4, leaving 0 xp, 450
		// in total and three points.
		player.AddXp(120);
		Assert.Equal(2, player.level);
		Assert.Equal(20, player.xp);
		Assert.Equal(1, player.levelPointsToSpend);
		player.AddXp(330);
		Assert.Equal(4, player.level);
		Assert.Equal(0, player.xp);
		Assert.Equal(450, player.totalxp);
		Assert.Equal(3, player.levelPointsToSpend);
		// 3725 seconds is 1 hour, 2 minutes and 5 seconds, which reads back as 1:02:05 after the
		// reload; level 2's 5 kills are the only kills recorded.
		player.RecordLevelStats(2, 5, 2, 3725);
		player.MusicOn = false;
		Facades<NinjagoUserAccountFacade>.Instance.SaveGame();

		// Boots again from the saved game, so the facade must be fetched anew before it is read.
		Boot.Tree(keepSave: true);
		player = Facades<PlayerDataFacade>.Instance;
		Assert.Equal(4, player.level);
		Assert.Equal(3, player.levelPointsToSpend);
		Assert.Equal(5, player.GetCumulativeKillsForAll());
		Assert.Equal("1:02:05", player.GetCumulativeTimeReadable());
		Assert.False(player.MusicOn);
	}

	[Fact]
	public void UpgradeGradesSpendPointsAndAFullBarIsAnUpgradeLevel()
	{
		Boot.Tree();
		PlayerDataFacade player = Facades<PlayerDataFacade>.Instance;
		player.AddXp(100 + 150 + 200);
		Assert.Equal(3, player.levelPointsToSpend);
		// Both spends fit a cost equal to the difference in grades counted as upgrade × 5 + fill.
		// Going from 0 to fill 4 costs 4 of the 3 points, leaving -1. Going from fill 4 to upgrade
		// 1, fill 0 costs 1.
		player.SetUpgradeStat(player.damage, 0, 4);
		Assert.Equal(-1, player.levelPointsToSpend);
		// The fill and the points are set on the nodes directly, so the second spend starts from a
		// known state.
		player.damage.getChild("fill").Number = 4;
		player.getChild("levelPointsToSpend").Number = 1;
		player.SetUpgradeStat(player.damage, 1, 0);
		Assert.Equal(0, player.levelPointsToSpend);
		int upgrade, fill;
		player.GetUpgradeStat(player.damage, out upgrade, out fill);
		Assert.Equal(1, upgrade);
		Assert.Equal(0, fill);
		Assert.False(player.hasMaxedAllStats);
	}

	[Fact]
	public void MarkupAttributesBecomeChildrenAndMergeIntoAnExistingSubtree()
	{
		Neuron root = Boot.Tree();
		root.merge("<thing name=\"a\" width=\"3\"><inner value=\"x\"/></thing>");
		Neuron a = root.getChild("a");
		// An unregistered tag yields a plain Neuron whose getType still reports the tag name.
		Assert.Equal(typeof(Neuron), a.GetType());
		Assert.Equal("thing", a.getType());
		Assert.Equal(3, a.getNumber("width"));
		// Paths are relative to the root, so inner under a reads a/inner.
		Assert.Equal("a/inner", a.getChild("inner").getPath());

		// Merging an element whose name already exists updates that neuron in place: width is
		// overwritten, inner keeps its value and more is added beside it.
		root.merge("<thing name=\"a\" width=\"4\"><more/></thing>");
		List<Neuron> things = new List<Neuron>();
		root.getChildren("thing", things);
		Assert.Single(things);
		Assert.Equal(4, a.getNumber("width"));
		Assert.Equal("x", a.getChild("inner").Text);
		Assert.NotNull(a.tryGetChild("more"));
		Assert.Null(a.tryGetChild("missing"));
		// getNeuron walks a slash path and returns the same object as chained getChild calls.
		Assert.Same(a.getChild("inner"), root.getNeuron("a/inner"));
	}

	[Fact]
	public void AMessageReachesItsSubtreeOnlyAndAChangeReachesTheAncestors()
	{
		Neuron root = Boot.Tree();
		// Registering the tag before the merge makes the probe elements build Probe instances,
		// which the casts below depend on.
		NeuronFactoryStore.add<Probe>("probe");
		root.merge("<group name=\"g\"><probe name=\"inside\"><leaf value=\"1\"/></probe></group><probe name=\"beside\"/>");
		Probe inside = (Probe)root.getNeuron("g/inside");
		Probe beside = (Probe)root.getChild("beside");

		// Sent to g, the message reaches inside but not beside, which is a sibling of g.
		root.getChild("g").onMessage(Neuron.CreateMessage("ping"), null);
		// The change climbs from leaf through its ancestors and reaches inside carrying the path
		// from the root.
		inside.getChild("leaf").Number = 2;

		Assert.Equal(new[] { "ping", "change g/inside/leaf" }, inside.heard);
		Assert.Empty(beside.heard);
	}

	[Fact]
	public void KeyedByTypeCollectionHoldsOneItemPerExactType()
	{
		DTKeyedByTypeCollection<object> items = new DTKeyedByTypeCollection<object>(new object[] { "text", 3 });
		// Keys are exact runtime types, so adding a second string throws.
		Assert.Throws<ArgumentException>(() => items.Add("more text"));
		// Indexes follow the constructor order: the int 3 is at index 1, and a type with no item
		// gives -1.
		Assert.Equal(1, items.GetIndexForKey<int>());
		Assert.Equal(-1, items.GetIndexForKey<double>());
		// Find matches by assignability and returns the first hit: both string and int are
		// IComparable, and the string comes first.
		Assert.Equal("text", items.Find<IComparable>());
		Assert.Equal(2, items.FindAll<IComparable>().Count);
		// Remove returns the item it took out.
		Assert.Equal(3, items.Remove<int>());
		Assert.Single(items);
	}
}
