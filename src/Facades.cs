/// <summary>Service locator: one registered instance per facade type.</summary>
public static class Facades<T> where T : class
{
	public static T Instance { get; private set; }

	public static void Register(T facade)
	{
		throw new System.NotImplementedException("DeepThought core");
	}
}
