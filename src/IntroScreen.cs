/*
 * On activation shows the GUI layout, requests the prefab reference for every EElement character
 * resource path and starts the theme music. Update follows the "Skip" link when select is pressed,
 * but only while the location is "Intro".
 */
using UnityEngine;
using DeepThought;
using System;

public class IntroScreen : MonoBehaviour
{

	void OnScreenActivated()
	{
		Facades<GUILayoutFacade>.Instance.visible = true;

		foreach(EElement type in Enum.GetValues(typeof(EElement)))
		{
			ResourceLoader.GetPrefabRef(Character.GetCharacterResourcePath(type));
		}

		Facades<AudioFacade>.Instance.StartMusic("Ninjago_Theme_02", 0.1f);
	}

	void Update()
	{
		if(Facades<FlowFacade>.Instance == null
		|| Facades<FlowFacade>.Instance.CurrentLocation != "Intro")
			return;

		if(Keys.select)
		{
			Facades<FlowFacade>.Instance.FollowLink("Skip");
		}
	}
}
