using UnityEngine;
using System.Runtime.InteropServices;

public class UnityIOS
{
#if UNITY_IPHONE && !UNITY_EDITOR
	[DllImport("__Internal")]
	private static extern void	launchWebUI(string url);

	public static void LaunchWebUI(string _url)
	{
		launchWebUI(_url);
	}

	[DllImport("__Internal")]
	private static extern void	showSpinner();	

	public static void ShowSpinner()
	{
		showSpinner();
	}
	
	[DllImport("__Internal")]
	private static extern void	hideSpinner();	

	public static void HideSpinner()
	{
		hideSpinner();
	}
#else
	public static void LaunchWebUI(string _url)
	{
	}

	public static void ShowSpinner()
	{
	}
	
	public static void HideSpinner()
	{
	}
#endif
}
