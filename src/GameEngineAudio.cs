using UnityEngine;

/// <summary>
/// Menu sounds and background music. muteAllAudio is the options menu's sound switch and is kept
/// in storage: while it is set no sound starts and the music is stopped.
/// </summary>
public class GameEngineAudio : GameEngineSingleton<GameEngineAudio>
{
	const string kKeyMuteAllAudio = "MuteAllAudio";

	public AudioClip clipClick;
	public AudioClip clipClickBack;
	public AudioClip clipBackgroundMusic;

	AudioSource audioSourceBackground_;
	AudioSource audioSourceEffects_;
	bool muteAllAudio_ = false;
	bool muteLoaded = false;

	/// <summary>
	/// Loops the background music; made on this object on first use when unset.
	/// </summary>
	public AudioSource audioSourceBackground
	{
		get
		{
			if (audioSourceBackground_ == null)
			{
				audioSourceBackground_ = gameObject.AddComponent<AudioSource>();
				audioSourceBackground_.loop = true;
				audioSourceBackground_.mute = muteAllAudio;
			}
			return audioSourceBackground_;
		}
		set
		{
			audioSourceBackground_ = value;
		}
	}

	AudioSource audioSourceEffects
	{
		get
		{
			if (audioSourceEffects_ == null)
			{
				audioSourceEffects_ = gameObject.AddComponent<AudioSource>();
				audioSourceEffects_.mute = muteAllAudio;
			}
			return audioSourceEffects_;
		}
		set
		{
			audioSourceEffects_ = value;
		}
	}

	public bool muteAllAudio
	{
		get
		{
			LoadMute();
			return muteAllAudio_;
		}
		set
		{
			LoadMute();
			muteAllAudio_ = value;
			GameEngineSingleton<GameEngineStorage>.Instance.plist.setBool(kKeyMuteAllAudio, value);
			GameEngineSingleton<GameEngineStorage>.Instance.Save();

			// The sources are muted too, so music started straight on the source stays silent, and
			// the listener, so the scene's other sounds go quiet.
			AudioListener.volume = value ? 0.0f : 1.0f;
			audioSourceBackground.mute = value;
			audioSourceEffects.mute = value;
			if (value)
			{
				StopBackgroundMusic();
				audioSourceEffects.Stop();
			}
		}
	}

	public override void Awake()
	{
		base.Awake();
		LoadMute();
	}

	/// <summary>
	/// The back click, when there is one, sounds different from the forward one.
	/// </summary>
	public void Click(bool back = false)
	{
		AudioClip clip = clipClick;
		if (back && clipClickBack != null)
		{
			clip = clipClickBack;
		}
		PlayOneShot(clip);
	}

	/// <summary>
	/// With stopPlaying set the sounds still playing are cut off first.
	/// </summary>
	public void PlayOneShot(AudioClip clip, bool stopPlaying = false, float volume = 1)
	{
		if (muteAllAudio || clip == null)
		{
			return;
		}
		if (stopPlaying)
		{
			audioSourceEffects.Stop();
		}
		audioSourceEffects.PlayOneShot(clip, volume);
	}

	/// <summary>
	/// Keeps the clip that is on the source (a menu may have put its own there), and goes on
	/// without restarting when it already plays.
	/// </summary>
	public void PlayBackgroundMusic()
	{
		if (muteAllAudio)
		{
			return;
		}

		AudioSource source = audioSourceBackground;
		if (source.clip == null)
		{
			source.clip = clipBackgroundMusic;
		}
		source.loop = true;
		if (!source.isPlaying)
		{
			source.Play();
		}
	}

	public void StopBackgroundMusic()
	{
		audioSourceBackground.Stop();
	}

	void LoadMute()
	{
		if (muteLoaded)
		{
			return;
		}
		muteLoaded = true;
		muteAllAudio_ = GameEngineSingleton<GameEngineStorage>.Instance.plist.getBool(kKeyMuteAllAudio, false);
		if (audioSourceBackground_ != null)
		{
			audioSourceBackground_.mute = muteAllAudio_;
		}
		if (audioSourceEffects_ != null)
		{
			audioSourceEffects_.mute = muteAllAudio_;
		}
	}
}
