/// <summary>Calls functions of the hosting web page.</summary>
public static class ExternalMessageHandler
{
	public static void ExternalCall(string functionName, string argument)
	{
		throw new System.NotImplementedException("DeepThought core");
	}
}
