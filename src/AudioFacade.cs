using System.Collections.Generic;
using UnityEngine;
using DeepThought;

/// <summary>Facade that plays sounds (Resources "Sounds/") and music (Resources "Music/").</summary>
public class AudioFacade : Neuron
{
	private GameObject _controller;
	private AudioSource _music;
	private List<AudioSource> _sounds = new List<AudioSource>();
	private bool _musicOn;
	private float _musicVolume;
	private float _fadeRate;
	private bool _stopping;
	private float _lastTick;

	public AudioFacade(Neuron parent, CreationParameters parameters) : base(parent, parameters)
	{
	}

	public override void onMessage(Neuron messageItem, Neuron resultItem)
	{
		if (messageItem.getName() == INITIALISE_STRING)
		{
			Facades<AudioFacade>.Register(this);
			_controller = new GameObject("AudioController");
			_controller.AddComponent<AudioListener>();
			Object.DontDestroyOnLoad(_controller);
			_music = NewSource("Music");
			_musicOn = Facades<PlayerDataFacade>.Instance.MusicOn;
		}
		else if (messageItem.getName() == TICK_STRING)
		{
			Tick();
		}
		base.onMessage(messageItem, resultItem);
	}

	/// <summary>Carries the AudioListener; the game camera moves it along.</summary>
	public GameObject audioController
	{
		get { return _controller; }
	}

	public AudioClip GetSound(string name)
	{
		return Resources.Load("Sounds/" + name) as AudioClip;
	}

	public void PlaySound(string name)
	{
		PlaySound(GetSound(name), 1f);
	}

	public void PlaySound(string name, float volume)
	{
		PlaySound(GetSound(name), volume);
	}

	public void PlaySound(string name, Transform source)
	{
		Play(GetSound(name), 1f, source.position);
	}

	/// <summary>The flag's meaning is not known (its one caller passes true); it changes nothing here.</summary>
	public void PlaySound(string name, Transform source, bool flag, float volume)
	{
		Play(GetSound(name), volume, source.position);
	}

	public void PlaySound(AudioClip clip, float volume)
	{
		Play(clip, volume, _controller.transform.position);
	}

	public void StartMusic(string name, float fadeTime)
	{
		StartMusic(name, fadeTime, 1f, true);
	}

	/// <summary>Fades the music in over fadeTime; the music already playing goes on.</summary>
	public void StartMusic(string name, float fadeTime, float volume, bool loop)
	{
		AudioClip clip = Resources.Load("Music/" + name) as AudioClip;
		_musicVolume = volume;
		_fadeRate = volume / Mathf.Max(fadeTime, 0.001f);
		_stopping = false;
		if (_music.clip == clip && _music.isPlaying)
		{
			return;
		}
		_music.clip = clip;
		_music.loop = loop;
		_music.volume = 0;
		if (_musicOn)
		{
			_music.Play();
		}
	}

	/// <summary>Fades the music out over fadeTime, then forgets it.</summary>
	public void StopMusic(float fadeTime)
	{
		_stopping = true;
		_fadeRate = _music.volume / Mathf.Max(fadeTime, 0.001f);
	}

	private void Tick()
	{
		// Fades run in real time, so a paused game still fades.
		float delta = Time.realtimeSinceStartup - _lastTick;
		_lastTick = Time.realtimeSinceStartup;
		float step = _fadeRate * delta;
		// Moves the volume towards its target by at most one step.
		_music.volume = Mathf.Clamp(_stopping ? 0 : _musicVolume, _music.volume - step, _music.volume + step);
		if (_stopping && _music.volume == 0)
		{
			_music.Stop();
			_music.clip = null;
			_stopping = false;
		}
		bool on = Facades<PlayerDataFacade>.Instance.MusicOn;
		if (on != _musicOn)
		{
			_musicOn = on;
			if (on)
			{
				_music.Play();
			}
			else
			{
				_music.Stop();
			}
		}
	}

	private void Play(AudioClip clip, float volume, Vector3 position)
	{
		if (!Facades<PlayerDataFacade>.Instance.SfxOn)
		{
			return;
		}
		AudioSource source = _sounds.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = NewSource("Sound");
			_sounds.Add(source);
		}
		source.transform.position = position;
		source.clip = clip;
		source.volume = volume;
		source.Play();
	}

	private AudioSource NewSource(string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = _controller.transform;
		AudioSource source = go.AddComponent<AudioSource>();
		source.playOnAwake = false;
		return source;
	}
}
