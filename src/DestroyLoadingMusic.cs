using UnityEngine;

/// <summary>
/// Destroys the loading music script on level load.
/// </summary>
public class DestroyLoadingMusic : MonoBehaviour {

	/// <summary>
	/// The loading music game object
	/// </summary>
	private LoadingBarGUITexture _loadingMusic;
	private AudioListener _listener;

	private void Awake(){
		_loadingMusic = FindObjectOfType(typeof(LoadingBarGUITexture)) as LoadingBarGUITexture;
		if(_loadingMusic != null){
			_listener = _loadingMusic.gameObject.GetComponent<AudioListener>();
		}
	}

	private void Update(){
		// The loading object's listener is removed once another AudioListener appears, so the
		// scene never has two at once.
		if(_listener != null && FindObjectsOfType(typeof(AudioListener)).Length != 1){
			Destroy(_listener);
			_listener = null;
		}
	}

	/// <summary>
	/// Calls this when the load is finished.
	/// </summary> 
	private void OnSignal()
	{
		// The loading object is destroyed first, then this helper, since nothing is left for it to
		// do.
		if(_loadingMusic != null)
			Destroy (_loadingMusic.gameObject);

		Destroy(gameObject);
	}
}
