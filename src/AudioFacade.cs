using UnityEngine;
using DeepThought;

/// <summary>Facade that plays sounds and music.</summary>
public class AudioFacade : Neuron
{
	public AudioFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}

	public GameObject audioController
	{
		get { throw new System.NotImplementedException("Flow, audio and Main"); }
	}

	public AudioClip GetSound(string name)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}

	public void PlaySound(string name)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}

	public void PlaySound(string name, float volume)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}

	public void PlaySound(string name, Transform source)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}

	public void PlaySound(string name, Transform source, bool flag, float volume)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}

	public void PlaySound(AudioClip clip, float volume)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}

	public void StartMusic(string name, float fadeTime)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}

	public void StartMusic(string name, float fadeTime, float volume, bool flag)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}

	public void StopMusic(float fadeTime)
	{
		throw new System.NotImplementedException("Flow, audio and Main");
	}
}
