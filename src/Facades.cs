/// <summary>
/// Finds the one registered instance of each facade; null until it registers.
/// </summary>
public static class Facades<T> where T : class
{
	public static T Instance { get; private set; }

	public static void Register(T instance)
	{
		Instance = instance;
	}
}
