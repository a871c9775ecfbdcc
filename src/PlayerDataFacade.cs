using DeepThought;

/// <summary>Facade over the player's saved progress: xp, level, upgrades, per-level stats and settings.</summary>
public class PlayerDataFacade : Neuron
{
	public PlayerDataFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public int xp
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public int totalxp
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public int level
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public int currentLevelXpDelta
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public float xpPercent
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public int levelPointsToSpend
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public Neuron damage
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public Neuron speed
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public Neuron lives
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public bool hasMaxedAllStats
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public bool MusicOn
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public bool SfxOn
	{
		get { throw new System.NotImplementedException("DeepThought core"); }
	}

	public void AddXp(int amount)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public void GetUpgradeStat(Neuron stat, out int upgradeLevel, out int fillLevel)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public void SetUpgradeStat(Neuron stat, int upgradeLevel, int fillLevel)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public void RecordLevelStats(int level, int kills, int pickups, float time)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public LevelDataFacade.Medal GetMedal(int level)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public bool IsLevelUnlocked(int level)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public int GetKillsRequiredByNextMedal(int level)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public int GetCumulativeKillsForWorld(int level)
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public int GetCumulativeKillsForAll()
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public int GetCumulativePickupsForAll()
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public float GetCumulativeTimeForAll()
	{
		throw new System.NotImplementedException("DeepThought core");
	}

	public string GetCumulativeTimeReadable()
	{
		throw new System.NotImplementedException("DeepThought core");
	}
}
