/*
 * Neuron registered under the "build_number" factory key that logs its path and text in debug
 * builds and passes its text to the external "SetBuildNumber" call.
 */
using UnityEngine;

public class BuildNumberWeb : DeepThought.Neuron {
	
	public BuildNumberWeb(DeepThought.Neuron parent, DeepThought.CreationParameters parameters) : base(parent, parameters) {
		if (Debug.isDebugBuild) {
			Debug.Log(getPath()+" "+Text);
		}
		ExternalMessageHandler.ExternalCall("SetBuildNumber", Text);
	}

	public static new void StaticInitialise() {
		DeepThought.NeuronFactoryStore.add<BuildNumberWeb>("build_number");
	}
}
