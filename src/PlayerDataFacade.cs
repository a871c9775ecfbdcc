using DeepThought;

/// <summary>
/// The player's progress as neurons: experience, level, points to spend, the three upgrade stats,
/// per-level kills, pickups and time, and the sound settings.
/// </summary>
public class PlayerDataFacade : Neuron
{
	/// <summary>
	/// Grades that make one upgrade level.
	/// </summary>
	public const int GRADES_PER_LEVEL = 5;
	public const int MAX_UPGRADE_LEVEL = 3;

	public PlayerDataFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
	}

	public override void onMessage(Neuron messageItem, Neuron resultItem)
	{
		if (messageItem.getName() == INITIALISE_STRING)
		{
			Facades<PlayerDataFacade>.Register(this);
		}
		base.onMessage(messageItem, resultItem);
	}

	public int xp { get { return getChild("xp").Value.Int; } }
	public int totalxp { get { return getChild("totalxp").Value.Int; } }
	public int level { get { return getChild("level").Value.Int; } }
	public int levelPointsToSpend { get { return getChild("levelPointsToSpend").Value.Int; } }

	public Neuron damage { get { return getChild("damage"); } }
	public Neuron speed { get { return getChild("speed"); } }
	public Neuron lives { get { return getChild("lives"); } }

	public bool MusicOn
	{
		get { return getChild("musicOn").Boolean; }
		set { getChild("musicOn").Text = value ? "true" : "false"; }
	}

	public bool SfxOn
	{
		get { return getChild("sfxOn").Boolean; }
		set { getChild("sfxOn").Text = value ? "true" : "false"; }
	}

	/// <summary>
	/// The experience the current level needs, from the xpDeltas data; past its end the last one.
	/// </summary>
	public int currentLevelXpDelta
	{
		get
		{
			Neuron deltas = getChild("xpDeltas");
			Neuron delta = deltas.tryGetChild("level" + level);
			if (delta == null)
			{
				System.Collections.Generic.List<Neuron> all = deltas.Children;
				delta = all[all.Count - 1];
			}
			return delta.Value.Int;
		}
	}

	public float xpPercent
	{
		get { return (float)xp / currentLevelXpDelta; }
	}

	/// <summary>
	/// Adds to xp and totalxp; each time xp reaches the level's delta the level rises, the rest
	/// carries over and a point is earned, also for the level being played.
	/// </summary>
	public void AddXp(int amount)
	{
		int newXp = xp + amount;
		getChild("totalxp").Number = totalxp + amount;
		while (newXp >= currentLevelXpDelta)
		{
			newXp -= currentLevelXpDelta;
			getChild("level").Number = level + 1;
			getChild("levelPointsToSpend").Number = levelPointsToSpend + 1;
			if (LevelController.Instance != null)
			{
				LevelController.Instance.AddPoint();
			}
		}
		getChild("xp").Number = newXp;
	}

	public void GetUpgradeStat(Neuron stat, out int upgradeLevel, out int fillLevel)
	{
		upgradeLevel = stat.Value.Int;
		fillLevel = stat.getChild("fill").Value.Int;
	}

	/// <summary>
	/// Stores an upgrade stat, spending one point for each grade gained.
	/// </summary>
	public void SetUpgradeStat(Neuron stat, int upgradeLevel, int fillLevel)
	{
		int oldLevel, oldFill;
		GetUpgradeStat(stat, out oldLevel, out oldFill);
		int gained = (upgradeLevel * GRADES_PER_LEVEL + fillLevel) - (oldLevel * GRADES_PER_LEVEL + oldFill);
		if (gained > 0)
		{
			getChild("levelPointsToSpend").Number = levelPointsToSpend - gained;
		}
		stat.Number = upgradeLevel;
		stat.getChild("fill").Number = fillLevel;
	}

	public bool hasMaxedAllStats
	{
		get
		{
			return damage.Value.Int >= MAX_UPGRADE_LEVEL && speed.Value.Int >= MAX_UPGRADE_LEVEL && lives.Value.Int >= MAX_UPGRADE_LEVEL;
		}
	}

	/// <summary>
	/// Adds a played level's kills, pickups and time to its cumulative totals.
	/// </summary>
	public void RecordLevelStats(int levelNumber, int kills, int pickups, float time)
	{
		Neuron stats = LevelStats(levelNumber);
		stats.setValue("kills", stats.getChild("kills").Value.Int + kills);
		stats.setValue("pickups", stats.getChild("pickups").Value.Int + pickups);
		stats.setValue("time", stats.getChild("time").Number + time);
	}

	public int GetCumulativeKillsForWorld(int levelNumber)
	{
		return LevelStats(levelNumber).getChild("kills").Value.Int;
	}

	public int GetCumulativeKillsForAll()
	{
		return (int)SumOfLevels("kills");
	}

	public int GetCumulativePickupsForAll()
	{
		return (int)SumOfLevels("pickups");
	}

	public float GetCumulativeTimeForAll()
	{
		return SumOfLevels("time");
	}

	/// <summary>
	/// The total play time as hours, minutes and seconds, e.g. "1:02:03".
	/// </summary>
	public string GetCumulativeTimeReadable()
	{
		int seconds = (int)GetCumulativeTimeForAll();
		return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	public LevelDataFacade.Medal GetMedal(int levelNumber)
	{
		return Facades<LevelDataFacade>.Instance.GetHighestMedalForKills(levelNumber, GetCumulativeKillsForWorld(levelNumber));
	}

	/// <summary>
	/// The first level is always open; any other opens once the one before has a medal.
	/// </summary>
	public bool IsLevelUnlocked(int levelNumber)
	{
		return levelNumber == 1 || GetMedal(levelNumber - 1) != LevelDataFacade.Medal.Locked;
	}

	/// <summary>
	/// The kills of the next medal above the current one; at gold, gold's.
	/// </summary>
	public int GetKillsRequiredByNextMedal(int levelNumber)
	{
		LevelDataFacade.Medal next;
		switch (GetMedal(levelNumber))
		{
		case LevelDataFacade.Medal.Bronze: next = LevelDataFacade.Medal.Silver; break;
		case LevelDataFacade.Medal.Silver:
		case LevelDataFacade.Medal.Gold: next = LevelDataFacade.Medal.Gold; break;
		default: next = LevelDataFacade.Medal.Bronze; break;
		}
		return Facades<LevelDataFacade>.Instance.GetKillsRequiredForMedal(levelNumber, next);
	}

	private Neuron LevelStats(int levelNumber)
	{
		return getChild("levels").getChild("level" + levelNumber);
	}

	private float SumOfLevels(string stat)
	{
		float sum = 0;
		foreach (Neuron stats in getChild("levels").Children)
		{
			sum += stats.getChild(stat).Number;
		}
		return sum;
	}
}
