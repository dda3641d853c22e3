/*
 * A singleton audio service that survives scene loads; most static members forward to the single
 * instance and warn before it exists. Music plays on two looping AudioSources; mCurrentMusicId
 * picks the active one, and the fade coroutines swap between them. While FadeOutMusic runs,
 * isMusicFadingOut is set, so transitions started meanwhile wait for it. Each effect gets its own
 * object under "Sounds" and is stored in mEffects under an increasing id; effects that do not loop
 * are removed after their clip length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AudioManager : MonoBehaviour 
{
	#region INITIALIZATION
	private const string VOLUME_MUSIC_KEY = "audio_volume_music";
	private const string VOLUME_EFFECTS_KEY = "audio_volume_effects";
	private const string MUTE_MUSIC_KEY = "audio_mute_music";
	private const string MUTE_EFFECTS_KEY = "audio_mute_effects";
	
	// Properties
	private static AudioManager instance;
	
	private GameObject mSoundsParent;
	private AudioSource[] mMusicArray;
	/// <summary>
	/// This is 0 or 1, an index into mMusicArray. The transitions toggle it with (id + 1) % 2.
	/// </summary>
	private int mCurrentMusicId = 0;
	/// <summary>
	/// This is pre-incremented for each effect, so the first id is 1.
	/// </summary>
	private int mCurrentEffectID;
	
	private float mMusicVolume = 0.7f;
	private float mEffectsVolume = 1f;
	
	internal bool mMuteMusic = false;
	internal bool mMuteEffects = false;
	
	// Global sound data
	private Hashtable mEffects;

	/// <summary>
	/// Holds the ids paused by the last StopAllEffects call, which replaces the list;
	/// RestartAllEffects replays them.
	/// </summary>
	private List<int> mEffectsToRestart;
	
	/// <summary>
	/// Alternates between 0 and 1 to pick which of the two AudioSources on each new sound object
	/// plays the effect.
	/// </summary>
	private int currentFXSource = 0;
	
	public  bool isMusicAvailable = true;
	private bool isMusicFadingOut = false;
	public bool  isMusicStopped = false;
	
	/// <summary>
	/// Returns -1 before initialisation. The setter clamps to 0..1 (1.4 becomes 1) and applies the
	/// value to both music sources at once, even during a fade.
	/// </summary>
	public static float musicVolume
	{
		get { 
			if ( instance == null ) { 
				Debug.LogWarning("AudioManager has not been initialized.");
				return -1;	
			}
			return instance.mMusicVolume; 
		}
		
		set { 
			if ( instance == null ) { 
				Debug.LogWarning("AudioManager has not been initialized.");
				return;	
			}
			instance.mMusicVolume = Mathf.Clamp01(value); 
			instance.mMusicArray[0].volume = musicVolume;
			instance.mMusicArray[1].volume = musicVolume;
		}
	}
	
	/// <summary>
	/// The setter only stores the value; effects already playing keep their volume, and later
	/// PlayEffect calls use it as the default.
	/// </summary>
	public static float effectsVolume
	{
		get { 
			if ( instance == null ) { 
				Debug.LogWarning("AudioManager has not been initialized.");
				return -1;	
			}
			return instance.mEffectsVolume; 
		}
		
		set { 
			if ( instance == null ) { 
				Debug.LogWarning("AudioManager has not been initialized.");
				return;	
			}
			instance.mEffectsVolume = Mathf.Clamp01(value); 
		}
	}
	
	public static bool muteMusic
	{
		get { 
			if ( instance == null ) { 
				Debug.LogWarning("AudioManager has not been initialized.");
				return false;	
			}
			return instance.mMuteMusic; 
		}
		
		set { 
			if ( instance == null ) { 
				Debug.LogWarning("AudioManager has not been initialized.");
				return;	
			}
			// If the value is unchanged, the sources are left alone.
			if (instance.mMuteMusic == value) { return; }
			
			instance.mMuteMusic = value;
			instance.mMusicArray[0].mute = instance.mMuteMusic;
			instance.mMusicArray[1].mute = instance.mMuteMusic;
		}
	}
	
	public static bool muteEffects
	{
		get { 
			if ( instance == null ) { 
				Debug.LogWarning("AudioManager has not been initialized.");
				return false;	
			}
			return instance.mMuteEffects; 
		}
		
		set { 
			if ( instance == null ) { 
				Debug.LogWarning("AudioManager has not been initialized.");
				return;	
			}
			if (instance.mMuteEffects == value) { return; }
			
			instance.mMuteEffects = value;
			
			// Every registered effect source follows the new mute state.
			foreach(DictionaryEntry effect in instance.mEffects)
			{
				((AudioSource)effect.Value).mute = instance.mMuteEffects;
			}
		}
	}
	
	/// <summary>
	/// A second instance returns here without becoming instance. instance is set before the Init
	/// calls because they, and PlayEffect, go through the static members, which check instance.
	/// </summary>
	void Awake ()
	{
		// check for multiple instances
		if (instance != null)
		{
			return;
		}
		
		// init the static reference
		DontDestroyOnLoad(gameObject);
		instance = this;
		
		// init properties
		InitAudioProperties();
		
		// init audio play back
		InitMusicAudio();
		InitSoundsAudio();
		
		// The ambience loops at requested volume 2, which GetVolume clamps to 1. Its id is
		// discarded and a looping effect is never auto-removed, so only StopAllEffects(true)
		// clears it.
		AudioClip effectA = (AudioClip) Resources.Load ("Sound/Effects/void_ambience");
		PlayEffect(effectA, 2, true, 1);
	}
	
	void InitAudioProperties()
	{
	}
	
	void InitMusicAudio()
	{
		// Both music sources sit on one "Music" child and start at musicVolume, 0.7 by default.
		GameObject musicObject = new GameObject("Music");
		musicObject.transform.parent = transform;
		
		mMusicArray = new AudioSource[2];
		mMusicArray[0] = musicObject.AddComponent<AudioSource>();
		mMusicArray[0].playOnAwake = false;
		mMusicArray[0].loop = true;
		mMusicArray[0].volume = musicVolume;

		mMusicArray[1] = musicObject.AddComponent<AudioSource>();
		mMusicArray[1].playOnAwake = false;
		mMusicArray[1].loop = true;
		mMusicArray[1].volume = musicVolume;
	}
	
	void InitSoundsAudio()
	{
		mSoundsParent = new GameObject("Sounds");
		mSoundsParent.transform.parent = transform;
		// The extra source goes on the manager's own object, looping at music volume and with no
		// clip.
		extraAudioSource = gameObject.AddComponent<AudioSource>();
		
		extraAudioSource.playOnAwake = false;
		extraAudioSource.loop = true;
		extraAudioSource.volume = musicVolume;
		
		mEffects = new Hashtable();
	}
	#endregion
	
	#region PLAY FUNCTIONALITY
	/// <summary>
	/// transitionType must match a MusicTransitionTypes value. Any other value starts nothing, yet
	/// still clears isMusicStopped.
	/// </summary>
	public static void PlayMusic(AudioClip aMusic, float aVolume = -1, bool aLoop = true, int transitionType = 1, float transitionDuration = 1) 
	{
		// When music is disabled the call returns silently, with no warning.
		if(instance != null && !instance.isMusicAvailable) 
		{
			return;	
		}
		if ( instance == null ) { 
			Debug.LogWarning("AudioManager has not been initialized.");
			return;
		}
		//stops the current music and play the new one.
		if(transitionType == MusicTransitionTypes.FADE_IN_FADE_OUT)
		{
			instance.StartCoroutine(FadeInFadeOutMusic(aMusic, aVolume, aLoop,transitionDuration));
		}
		else if(transitionType == MusicTransitionTypes.CROSS_FADE)
		{
			instance.StartCoroutine(CrossFadeMusic(aMusic, aVolume, aLoop,transitionDuration));
		}
		else if(transitionType == MusicTransitionTypes.IMMEDIATE_CHANGE)
		{
			instance.StartCoroutine(ImmediateChange(aMusic, aVolume, aLoop,transitionDuration));
		}
		// This is cleared at once, although the started coroutine may change the track only after
		// waiting or fading.
		instance.isMusicStopped = false;
	}
	
	/// <summary>
	/// Waits changeDelay seconds (1 by default), then stops and reuses the active source with the
	/// new clip, leaving mCurrentMusicId unchanged.
	/// </summary>
	public static IEnumerator ImmediateChange(AudioClip aMusic, float aVolume = -1, bool aLoop = true, float changeDelay = 1)
	{
		if(changeDelay >0)
		{
			yield return new WaitForSeconds(changeDelay);
		}
		// Waits for FadeOutMusic to finish, so the source it is stopping is not the one that plays
		// the new track.
		while(instance.isMusicFadingOut)
		{
			yield return null;	
		}
		AudioSource lMusic = instance.mMusicArray[instance.mCurrentMusicId];
		lMusic.Stop();
		
		if (lMusic.clip == aMusic && lMusic.loop == aLoop && lMusic.isPlaying && lMusic.volume != GetVolume(aVolume))
		{
			lMusic.volume = GetVolume(aVolume);
		}
		
		lMusic.clip = aMusic;
		lMusic.loop = aLoop;
		// An aVolume of -1 means musicVolume; 0.5 stays 0.5 and 3 becomes 1.
		lMusic.volume = GetVolume(aVolume, musicVolume);
		lMusic.mute = muteMusic;
		
		lMusic.Play();
	}
	
	/// <summary>
	/// Tweens only the active source with DOTween's DOFade over time seconds. The stored
	/// musicVolume is not changed, so the next track starts at it again.
	/// </summary>
	public static void SetMusicVolume(float newVolume, float time)
	{
		if ( instance == null ) { 
			Debug.LogWarning("AudioManager has not been initialized.");
			return;	
		}
		if(instance != null && !instance.isMusicAvailable) 
		{
			return;	
		}
		AudioSource lMusic = instance.mMusicArray[instance.mCurrentMusicId];
		lMusic.DOFade(newVolume, time);
	}
	
	public static IEnumerator FadeInFadeOutMusic(AudioClip aMusic, float aVolume = -1, bool aLoop = true, float fadeDuration = 1) 
	{
		// Waits for FadeOutMusic to finish, as its last step stops both sources.
		while(instance.isMusicFadingOut)
		{
			yield return null;	
		}
		//stops the current music and play the new one.
		AudioSource currentMusic = instance.mMusicArray[instance.mCurrentMusicId];
		// This is a rate per second, so the fade lasts about fadeDuration. For example, volume 0.7
		// over 1 s drops about 0.0117 per frame at 60 fps. The source volume stays within 0..1, so
		// the loop ends on reaching 0.
		float volumeDelta = currentMusic.volume/fadeDuration;
		
		while( currentMusic.volume > 0 )
		{
			currentMusic.volume -= Time.deltaTime * volumeDelta;
			currentMusic.volume = GetVolume(currentMusic.volume, musicVolume);
			yield return null;
		}
		currentMusic.Stop();
		// Switches the active index, 0 to 1 or 1 to 0, so the new clip goes on the other source.
		instance.mCurrentMusicId = (++instance.mCurrentMusicId) % 2;
		
		//switch to the other audiosource to play the new music.
		AudioSource updatedMusic = instance.mMusicArray[instance.mCurrentMusicId];
		updatedMusic.clip = aMusic;
		updatedMusic.loop = aLoop;
		updatedMusic.volume = 0;
		updatedMusic.mute = muteMusic;
		updatedMusic.Play();
		
		// The target is at most 1, and a target of 0 skips the fade-in loop.
		float targetVolume = GetVolume(aVolume, musicVolume);
		volumeDelta = targetVolume/ fadeDuration;
		while( updatedMusic.volume < targetVolume)
		{
			updatedMusic.volume += Time.deltaTime * volumeDelta;
			updatedMusic.volume = GetVolume(updatedMusic.volume, musicVolume);
			yield return null;
		}
	}
	
	public static IEnumerator CrossFadeMusic(AudioClip aMusic, float aVolume = -1, bool aLoop = true, float fadeDuration = 1) 
	{
		while(instance.isMusicFadingOut)
		{
			yield return null;	
		}
		Debug.LogError("CrossFadeMusic - Using music = " + instance.mCurrentMusicId);
		// The index is switched before fading, so calls made during the cross-fade see the new
		// source as active.
		AudioSource currentMusic = instance.mMusicArray[instance.mCurrentMusicId];
		float currentVolumeValue = GetVolume(aVolume, musicVolume);
		// Both sources move at a rate set by the new track's target, not by the old volume. With a
		// target of 0.7 over 2 s the rate is 0.35/s, and an old source at 1 takes about 2.9 s to
		// reach 0; the loop runs until both finish.
		float volumeDelta = currentVolumeValue/fadeDuration;
		
		instance.mCurrentMusicId = (++instance.mCurrentMusicId) % 2;
		AudioSource updatedMusic = instance.mMusicArray[instance.mCurrentMusicId];
		updatedMusic.clip = aMusic;
		updatedMusic.loop = aLoop;
		updatedMusic.volume = 0;
		updatedMusic.mute = muteMusic;
		updatedMusic.Play();
		
		while ( currentMusic.volume > 0 || updatedMusic.volume < currentVolumeValue) 
		{
			currentMusic.volume -= Time.deltaTime * volumeDelta;
			currentMusic.volume = GetVolume(currentMusic.volume, musicVolume);
			updatedMusic.volume += Time.deltaTime * volumeDelta;
			updatedMusic.volume = GetVolume(updatedMusic.volume, musicVolume);
			yield return null;
		}
		currentMusic.Stop();
	}
	
	
	/// <summary>
	/// Stops both sources but changes neither mCurrentMusicId nor isMusicStopped.
	/// </summary>
	public static void StopMusic()
	{
		if ( instance == null ) { 
			Debug.LogWarning("AudioManager has not been initialized.");
			return;	
		}
		if(instance != null && !instance.isMusicAvailable) 
		{
			return;	
		}
		instance.mMusicArray[0].Stop();
		instance.mMusicArray[1].Stop();
	}
	
	/// <summary>
	/// Reports the flag set by StopMusicWithTransition and cleared by PlayMusic, not whether a
	/// source is playing.
	/// </summary>
	public static bool IsMusicStoppped()
	{
		return instance.isMusicStopped;	
	}
	
	public static void StopMusicWithTransition(int transitionType = MusicTransitionTypes.FADE_IN_FADE_OUT, float transitionDuration = 0) 
	{
		//stops the current music and play the new one.
		if ( instance == null ) {
			Debug.LogWarning("AudioManager has not been initialized.");
			return;
		}
		if(instance != null && !instance.isMusicAvailable) 
		{
			return;	
		}
		// Every type except IMMEDIATE_CHANGE fades, CROSS_FADE included. With the default duration
		// of 0 the rate is infinite, so the volume reaches 0 after one frame.
		if(transitionType != MusicTransitionTypes.IMMEDIATE_CHANGE) {
			instance.StartCoroutine(FadeOutMusic(transitionDuration));
		} else {
			StopMusic();
		}
		instance.isMusicStopped = true;
	}
	
	/// <summary>
	/// The flag is set first, so transitions started during the fade wait for it. The fade ends by
	/// stopping both sources and then clears the flag.
	/// </summary>
	public static IEnumerator FadeOutMusic(float fadeDuration = 1) 
	{
		//stops the current music and play the new one.
		instance.isMusicFadingOut = true;
		AudioSource currentMusic = instance.mMusicArray[instance.mCurrentMusicId];
		float volumeDelta = currentMusic.volume/fadeDuration;
		while( currentMusic.volume > 0 )
		{
			currentMusic.volume -= Time.deltaTime * volumeDelta;
			currentMusic.volume = GetVolume(currentMusic.volume, musicVolume);
			yield return null;
		}
		StopMusic();
		instance.isMusicFadingOut = false;
	}
	
	public static int PlayEffect(AudioClip aEffect, float aVolume = -1, bool aLoop = false, float aPitch = 1) 
	{
		if ( instance == null ) {
			Debug.LogWarning("AudioManager has not been initialized.");
			return -1;
		}
		
		// Returns -1 before initialisation; otherwise it returns this id, which StopEffect
		// accepts.
		int lEffectId = ++instance.mCurrentEffectID;
		
		GameObject lAudioObject = CreateNewSoundObject();
		// Only one of the object's two sources is used; the other stays idle.
		AudioSource lAudioSource = lAudioObject.GetComponents<AudioSource>()[instance.currentFXSource];
		if(instance.currentFXSource == 1)
			instance.currentFXSource = 0;
		else
			instance.currentFXSource = 1;
		lAudioSource.clip = aEffect;
		lAudioSource.volume = GetVolume(aVolume, effectsVolume);
		lAudioSource.mute = muteEffects;
		lAudioSource.pitch = aPitch;
		lAudioSource.loop = aLoop;
		lAudioSource.playOnAwake = false;
		
		lAudioSource.Play();
		
		instance.mEffects[lEffectId] = lAudioSource;
		// A looping effect stays until StopEffect or StopAllEffects(true) removes it.
		if(!aLoop)
			instance.StartCoroutine(instance.DelayDeleteEffect(lEffectId));
		
		return lEffectId;
	}
	
	public static void StopEffect(int aEffectId)
	{
		if ( instance == null ) { 
			Debug.LogWarning("AudioManager has not been initialized.");
			return;	
		}
		// The Hashtable indexer returns null for an unknown or already stopped id, so such calls
		// do nothing.
		AudioSource lAudioSource = (AudioSource) instance.mEffects[aEffectId];
		if (lAudioSource == null) { return; }
		
		// Destroys the whole sound object, both sources included.
		Destroy(lAudioSource.gameObject);
		instance.mEffects.Remove(aEffectId);
	}

	public static void StopAllEffects(bool shouldDestroy)
	{
		if ( instance == null ) { 
			Debug.LogWarning("AudioManager has not been initialized.");
			return;	
		}
		// Removals are collected and applied after the loop because a Hashtable cannot be changed
		// while it is enumerated. With shouldDestroy the recorded ids are removed too, so a later
		// RestartAllEffects finds nothing and skips them.
		List<int> effectsToDestroy = new List<int>();
		instance.mEffectsToRestart = new List<int>() ;
		foreach(DictionaryEntry pair in instance.mEffects)
		{
			AudioSource lAudioSource = (AudioSource) instance.mEffects[pair.Key];
			if (lAudioSource == null) { continue; }
			
			if(lAudioSource.isPlaying)
			{
				instance.mEffectsToRestart.Add( (int) pair.Key);
				lAudioSource.Pause();
			}
			if (shouldDestroy)
			{
				Destroy(lAudioSource.gameObject);
				effectsToDestroy.Add((int)pair.Key);
			}
		}
		foreach(int i in effectsToDestroy)
		{
			instance.mEffects.Remove(i);
		}
	}

	public static void RestartAllEffects()
	{
		if ( instance == null ) { 
			Debug.LogWarning("AudioManager has not been initialized.");
			return;	
		}
		foreach(int pair in instance.mEffectsToRestart)
		{
			AudioSource lAudioSource = (AudioSource) instance.mEffects[pair];
			if (lAudioSource == null) { continue; }
			
			lAudioSource.Play();
		}
	}

	/// <summary>
	/// Effects started later use their own aPitch instead of this value.
	/// </summary>
	public static void ChangeAllAudioPitch(float pitch)
	{

		instance.mMusicArray[0].pitch = pitch;
		instance.mMusicArray[1].pitch = pitch;
		foreach(DictionaryEntry pair in instance.mEffects)
		{
			AudioSource lAudioSource = (AudioSource) instance.mEffects[pair.Key];
			if (lAudioSource == null) { continue; }
			
			lAudioSource.pitch = pitch;
		}
	}
	
	// Mute
	public static bool ToggleMusicMute()
	{
		// Goes through the property so the sources are updated as well.
		muteMusic = !muteMusic;
		return muteMusic;
	}
	
	public static bool ToggleEffectsMute()
	{
		muteEffects = !muteEffects;
		return muteEffects;
	}

	AudioSource extraAudioSource;
	
	private IEnumerator DelayDeleteEffect( int aEffectId )
	{
		AudioSource lAudioSource = (AudioSource) mEffects[aEffectId];
		if ( lAudioSource == null ) { yield break; }

		// Waits the clip length without regard to pitch: a 2 s clip at pitch 2 stops sounding
		// after 1 s but is removed after 2 s. If the effect was already stopped, StopEffect finds
		// nothing.
		yield return new WaitForSeconds(lAudioSource.clip.length);
			StopEffect(aEffectId);
	}
	
	private static GameObject CreateNewSoundObject()
	{
		GameObject lGameObject = new GameObject();
		lGameObject.transform.parent = instance.mSoundsParent.transform;
		lGameObject.AddComponent<AudioSource>();
		lGameObject.AddComponent<AudioSource>();
		
		return lGameObject;
	}

	/// <summary>
	/// A negative value selects the default, so (-1, 0.7) gives 0.7; other values are clamped, so
	/// 1.5 gives 1 and 0.3 stays 0.3.
	/// </summary>
	private static float GetVolume(float aVolume, float aDefaultVolume = 1.0f)
	{
		return ( aVolume < 0 )
			? aDefaultVolume
			: Mathf.Clamp01(aVolume);
	}
	#endregion
}
