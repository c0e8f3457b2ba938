using UnityEngine;

/// <summary>
/// The scene's sound effects, played through the AudioSource on this object. Sound is switched
/// off in the settings or the options alike: on is GameEngineAudio's stored switch, and while it
/// is off nothing plays and the listener is silent.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
	public AudioClip clickClip;
	public AudioClip buzzClip;
	public AudioClip coinCountClip;
	public AudioClip insuranceClip;

	/// <summary>
	/// Plays the one-shots; the one on this object when unset.
	/// </summary>
	public AudioSource audioSource;

	/// <summary>
	/// Loops the coin count; made on this object when unset.
	/// </summary>
	public AudioSource audioSourceCoinCount;

	public bool on
	{
		get { return !GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio; }
		set { GameEngineSingleton<GameEngineAudio>.Instance.muteAllAudio = !value; }
	}

	void Awake()
	{
		if (audioSource == null)
		{
			audioSource = GetComponent<AudioSource>();
		}
		if (audioSource == null)
		{
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		if (audioSourceCoinCount == null)
		{
			audioSourceCoinCount = gameObject.AddComponent<AudioSource>();
		}
		audioSourceCoinCount.loop = true;

		ApplyOnOff();
	}

	public void PlayClick()
	{
		PlayOneShot(clickClip);
	}

	public void PlayBuzz()
	{
		PlayOneShot(buzzClip);
	}

	public void PlayInsurance()
	{
		PlayOneShot(insuranceClip);
	}

	public void PlayOneShot(AudioClip clip, float volume = 1, float pitch = 1)
	{
		if (!on || clip == null || audioSource == null)
		{
			return;
		}
		audioSource.pitch = pitch;
		audioSource.PlayOneShot(clip, volume);
	}

	/// <summary>
	/// Starts the coin count loop, or stops it. Starting it while it runs keeps it going.
	/// </summary>
	public void PlayCoinCount(bool play)
	{
		if (audioSourceCoinCount == null)
		{
			return;
		}

		if (!play || !on || coinCountClip == null)
		{
			audioSourceCoinCount.Stop();
			return;
		}

		if (audioSourceCoinCount.clip != coinCountClip)
		{
			audioSourceCoinCount.Stop();
			audioSourceCoinCount.clip = coinCountClip;
		}
		if (!audioSourceCoinCount.isPlaying)
		{
			audioSourceCoinCount.Play();
		}
	}

	public void ToggleOnOff()
	{
		on = !on;
		ApplyOnOff();
		if (on)
		{
			GameEngineSingleton<GameEngineAudio>.Instance.PlayBackgroundMusic();
		}
	}

	public string GetStateAsText()
	{
		return on ? "On" : "Off";
	}

	/// <summary>
	/// Off silences the listener, so music and engine sounds go quiet too.
	/// </summary>
	void ApplyOnOff()
	{
		AudioListener.volume = on ? 1.0f : 0.0f;
		if (!on && audioSourceCoinCount != null)
		{
			audioSourceCoinCount.Stop();
		}
	}
}
