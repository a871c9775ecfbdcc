/*
 * On activation stops the music and starts LevelLoader's load unless it is quitting to a screen.
 * Update rotates the spinner while the location is "Loading".
 */
using UnityEngine;
using DeepThought;

public class LoadingScreen : MonoBehaviour
{
	public GUIEd_Object progressSpinnerCW1;

	float angleCW = 0;

	void OnScreenActivated()
	{
		Facades<AudioFacade>.Instance.StopMusic(0.1f);
		if(!LevelLoader.Instance.isQuittingToScreen)
		{
			LevelLoader.Instance.LoadLevel(UpdateLoadingProgress, -1);
		}
	}

	void OnScreenDeactivated()
	{
	}

	void UpdateLoadingProgress(float progress)
	{
	}

	void Update ()
	{
		if(Facades<FlowFacade>.Instance == null
		|| Facades<FlowFacade>.Instance.CurrentLocation != "Loading")
			return;

		progressSpinnerCW1.imagerot = -angleCW;
		progressSpinnerCW1.PollImageProperties();
		
		// 180 × 1.5 gives 270 degrees per second; the angle is applied negated.
		angleCW += 180 * Time.deltaTime * 1.5f;
	}
}
