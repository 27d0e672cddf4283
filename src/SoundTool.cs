using UnityEngine;

/// <summary>
/// Plays sounds on three AudioSources of an object it creates on first use and keeps across
/// scenes: the music, the effects and the second effect channel. Volumes run from 0 to 100.
/// </summary>
public static class SoundTool
{
	private static GameObject _soundObject;
	private static AudioSource _bgmSource;
	private static AudioSource _seSource;
	private static AudioSource _se3Source;

	private static void Init()
	{
		if(_soundObject != null)
		{
			return;
		}
		Debug.Log("SoundTool  create audio sources");
		_soundObject = new GameObject("SoundTool");
		Object.DontDestroyOnLoad(_soundObject);
		_bgmSource = _soundObject.AddComponent(typeof(AudioSource)) as AudioSource;
		_seSource = _soundObject.AddComponent(typeof(AudioSource)) as AudioSource;
		_se3Source = _soundObject.AddComponent(typeof(AudioSource)) as AudioSource;
	}

	private static void Play(AudioSource source, AudioClip clip, int volume, float pitch, bool loop)
	{
		if(clip == null)
		{
			Debug.Log("SoundTool  no clip to play");
			return;
		}
		source.clip = clip;
		source.volume = volume / 100f;
		source.pitch = pitch;
		source.loop = loop;
		source.Play();
	}

	public static void PlaySoundBGM(AudioClip clip, int volume, float pitch, bool loop)
	{
		Init();
		Play(_bgmSource, clip, volume, pitch, loop);
	}

	public static void PlaySoundSE(AudioClip clip, int volume, float pitch, bool loop)
	{
		Init();
		Play(_seSource, clip, volume, pitch, loop);
	}

	public static void PlaySoundSE3(AudioClip clip, int volume, float pitch, bool loop)
	{
		Init();
		Play(_se3Source, clip, volume, pitch, loop);
	}

	/// <summary>
	/// Stops the music.
	/// </summary>
	public static void StopSound()
	{
		Init();
		_bgmSource.Stop();
	}

	/// <summary>
	/// Stops both effect channels.
	/// </summary>
	public static void StopSE()
	{
		Init();
		_seSource.Stop();
		_se3Source.Stop();
	}

	public static void setVolumeBGM(int volume)
	{
		Init();
		_bgmSource.volume = volume / 100f;
	}

	public static void setVolumeSE(int volume)
	{
		Init();
		_seSource.volume = volume / 100f;
		_se3Source.volume = volume / 100f;
	}
}
