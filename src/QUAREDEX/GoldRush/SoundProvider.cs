/*
 * Central audio player with three outputs: a pool of sources for one-shot effects, one source for
 * panning noises and one looping source for themes. Effects are looked up by ClipType in a
 * dictionary built in Start, so PlaySound needs Start to have run. Themes share the loop source.
 * Stopping fades it out in a coroutine, whose handle and saved volume let a later play cancel the
 * fade and restore the level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

namespace QUAREDEX.GoldRush
{
public class SoundProvider : SingletonMonoBehaviour<SoundProvider>
{
	[SerializeField] private AudioSource loopAudioSource = null;
	[SerializeField] private float fadeDuration = 2f;
	[SerializeField] private AudioSource panningAudioSource = null;
	[SerializeField] private AudioClip mainMenuLoopClip = null;
	[SerializeField] private AudioClip inAppGameLoopClip = null;
	[SerializeField] private AudioClip bonusLevelLoopClip = null;
	[SerializeField] private List<AudioSource> sources = null;
	[SerializeField] private List<ClipData> clipsData = null;
	[SerializeField] private List<AudioClip> touchMoundClips = null;
	[SerializeField] private List<AudioClip> panningClips = null;
	private Dictionary<ClipType, AudioClip> clips;
	private Coroutine _fadeOutCoroutine;
	private float _volumeBeforeFadeOut;

	void Start ()
	{
		clips = new Dictionary<ClipType, AudioClip>();
	
		foreach (var cd in clipsData)
		{
			// When several entries share a type, the first one in clipsData is kept.
			if(!clips.ContainsKey(cd.type))
			{
				clips.Add(cd.type, cd.sound);
			}
		}
	}

	public void PlaySound (ClipType type)
	{
		// Takes the first idle pooled source; when all are busy the effect is dropped with a log
		// line, not queued.
		var source = GetFreeAudioSource();

		if(source == null) 
		{
			Debug.Log("All audio sources are busy!");
			return;
		}

		if(!clips.ContainsKey(type)) 
		{
			Debug.Log("Cant find audio clip!");
			return;
		}

		var clip = clips[type];

		source.PlayOneShot(clip);
	}

	public void PlayPanningSound ()
	{
		if(panningAudioSource == null) 
		{
			Debug.Log("No Panning audio sources are busy!");
			return;
		}

		// A panning sound still playing turns later calls into no-ops, so panning clips never
		// overlap.
		if(panningAudioSource.isPlaying) 
		{
			return;
		}

		// The integer overload excludes its maximum, so index runs from 0 to Count - 1.
		int index = UnityEngine.Random.Range(0, panningClips.Count);
		var clip = 	panningClips[index];
			
		panningAudioSource.PlayOneShot(clip);
	}

	public void PlayMoundSound ()
	{
		var source = GetFreeAudioSource();

		if(source == null)
		{
			Debug.Log("All audio sources are busy!");
			return;
		}

		int index = UnityEngine.Random.Range(0, touchMoundClips.Count);
		var clip = 	touchMoundClips[index];

		source.PlayOneShot(clip);
	}

	public void PlayMainMenuTheme()
	{
		PlayLoopClip(mainMenuLoopClip);
	}

	public void PlayInAppGameTheme()
	{
		PlayLoopClip(inAppGameLoopClip);
	}

	public void PlayBonusLevelTheme()
	{
		PlayLoopClip(bonusLevelLoopClip);
	}

	public void StopLoopTheme()
	{
		Debug.Log("STOP!!!");
		// Saved so CancelFadeOut can put back the level the fade started from.
		_volumeBeforeFadeOut = loopAudioSource.volume;
		_fadeOutCoroutine = StartCoroutine(FadeOut(loopAudioSource, fadeDuration));
	}
	
	public void ContinueLoopTheme()
	{
		CancelFadeOut();
		// Play restarts the current clip from its beginning, even when the fade was cancelled
		// midway.
		loopAudioSource.Play();
	}

	/// <summary>
	/// A theme played again while the fade still runs is neither faded nor stopped by it.
	/// </summary>
	private void CancelFadeOut()
	{
		// Without a running fade nothing changes, including the volume.
		if (_fadeOutCoroutine != null)
		{
			StopCoroutine(_fadeOutCoroutine);
			_fadeOutCoroutine = null;
			loopAudioSource.volume = _volumeBeforeFadeOut;
		}
	}
	
	
	private IEnumerator FadeOut(AudioSource audioSource, float FadeTime) {
		float startVolume = audioSource.volume;
		while (audioSource.volume > 0) {
			// Each frame removes the same share of the starting volume, so the fade lasts about
			// FadeTime seconds: 0.8 over 2 s drops about 0.0067 per frame at 60 fps and reaches 0
			// in roughly 120 frames.
			audioSource.volume -= startVolume * Time.deltaTime / FadeTime;
			Debug.Log(audioSource.volume);
			yield return null;
		}
		
		audioSource.Stop();
		// Restoring the volume after Stop leaves the source ready to play again at its old level.
		audioSource.volume = startVolume;
		_fadeOutCoroutine = null;
	}

	private void PlayLoopClip(AudioClip clip)
	{
		CancelFadeOut();
		loopAudioSource.clip = clip;
		loopAudioSource.loop = true;
		loopAudioSource.Play();
	}

	private AudioSource GetFreeAudioSource ()
	{
		foreach (var source in sources)
		{
			if(!source.isPlaying) 
			{
				return source;
			}
		}

		return null;
	}

	public void ToggleFX(bool enabled)
	{
		foreach (var source in sources)
		{
			// Covers the pooled sources and the panning source; the loop source is switched
			// separately by ToggleMusic.
			source.enabled = enabled;
		}
		panningAudioSource.enabled = enabled;
	}

	public void ToggleMusic(bool enabled)
	{
		loopAudioSource.enabled = enabled;
	}

}
}
