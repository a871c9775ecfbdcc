/*
 * Loads gameplay scenes named "level" plus a number, and returns to the "Main" scene, telling the
 * flow facade where to go after each asynchronous load. The last instance to run Awake is exposed
 * as Instance. quitToScreenLink is non-null only while a quit is in progress, which is what
 * isQuittingToScreen reports.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class LevelLoader : MonoBehaviour {
	
	public int levelToLoad = 0;
	
	public static LevelLoader Instance;
	
	void Awake()
	{
		Instance = this;
	}
	
	string quitToScreenLink;
	
	public delegate void UpdateLoadingProgress( float progress );
	
	public void LoadLevel(UpdateLoadingProgress opFn, int levelNumber = -1)
	{
		// The scene name always comes from levelToLoad, e.g. 3 gives "level3", whatever
		// levelNumber was passed in.
		levelNumber = levelToLoad;
		
		StartCoroutine(LoadLevel(opFn, "level"+levelNumber));
	}
	
	IEnumerator LoadLevel(UpdateLoadingProgress opFn, string name)
	{
		yield return new WaitForSeconds(1.5f);

		AsyncOperation loadLevel = Application.LoadLevelAsync(name);
		yield return loadLevel;
		
		Facades<FlowFacade>.Instance.FollowLink("Complete");
		
		levelToLoad = -1;
	}

	
	public int loadedLevelNumber
	{
		get{
			// Strips the five-character "level" prefix, so "level12" gives 12; a name without a
			// number after it makes int.Parse throw.
			return int.Parse(Application.loadedLevelName.Substring(5));
		}
	}
	
	public void Restart()
	{
		// The old controller is destroyed at once rather than at the end of the frame, so it is
		// gone before its replacement is created and told to skip the intro.
		DestroyImmediate(LevelController.Instance.gameObject);
		
		ResourceLoader.Instantiate("LevelControllers/LevelController_"+levelToLoad);
		LevelController.Instance.doSkipIntro = true;
	}
	
	void UpdateLoadingProgresss(float progress)
	{
		
	}
	
	
	public bool isQuittingToScreen
	{
		get{ return quitToScreenLink != null; }
	}
	public void QuitGameToScreen(string mainMenuQuitLink = "MainMenu")
	{
		// Asking to quit to the screen already showing does nothing.
		if(Facades<FlowFacade>.Instance.CurrentLocation == mainMenuQuitLink) return;
		
		quitToScreenLink = mainMenuQuitLink;
		Facades<FlowFacade>.Instance.FollowLink("LoadingScreen");
		StartCoroutine(LoadMainScene());
	}
	
	IEnumerator LoadMainScene()
	{
		yield return Application.LoadLevelAsync("Main");	
		// The link is followed only after Main has loaded, then cleared so isQuittingToScreen
		// turns false.
		Facades<FlowFacade>.Instance.FollowLink(quitToScreenLink);
		
		quitToScreenLink = null;
	}
}
