using UnityEngine;

/// <summary>
/// Hands calls to the hosting web page.
/// </summary>
public static class ExternalMessageHandler
{
	public static void ExternalCall(string function, string text)
	{
		Application.ExternalCall(function, text);
	}
}
