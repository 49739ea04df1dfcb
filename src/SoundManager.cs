/*
 * Plays sound effects over a pool of AudioSource channels and music on one separate source,
 * through a single instance kept across scene loads. An effect takes channel 0 directly or, when
 * overlap is allowed, the first idle channel from index 1. In that case it gets a short delay for
 * each channel already playing the same clip. Volumes are base values times a per-call multiplier,
 * and the music base is loaded from PersistentData at Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance = null;
    public AudioSource[] sfxChannels;
    public AudioSource musicSource;
    /// <summary>
    /// Each play sets the channel volume to this base times volumeMultiplier, e.g. base 0.5 with
    /// multiplier 0.8 plays at 0.4.
    /// </summary>
    public float originalSFXVolume = 1f;
    public float originalMusicVolume = 0.8f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Only the music base is restored here. originalSFXVolume keeps its serialized or default
        // value.
        originalMusicVolume = PersistentData.GetFloat(SaveKeys.MUSIC_VOLUME_KEY, 0.8f);
    }


    public void PlaySingle(AudioClip clip, bool allowSoundOverlap = true, float volumeMultiplier = 1f)
    {
        int firstEmptyChennelIndex = 0;
        float delayForClipOverlap = 0f;

        // With overlap off, channel 0 is reused with no delay, cutting off whatever it was
        // playing.
        if (allowSoundOverlap)
        {
            firstEmptyChennelIndex = FirstEmptyChannel(clip, out delayForClipOverlap);
        }

        sfxChannels[firstEmptyChennelIndex].volume = originalSFXVolume * volumeMultiplier;
        sfxChannels[firstEmptyChennelIndex].pitch = 1f;
        sfxChannels[firstEmptyChennelIndex].clip = clip;
        sfxChannels[firstEmptyChennelIndex].PlayDelayed(delayForClipOverlap);
    }
    

    public void PlayRandomizedSfx(AudioClip clip, float lowPitchRange, float highPitchRange, bool allowSoundOverlap = true, float volumeMultiplier = 1f)
    {
        // The float Random.Range includes both ends, so the pitch can equal either bound.
        float randomizedPitch = UnityEngine.Random.Range(lowPitchRange, highPitchRange);

        int firstEmptyChennelIndex = 0;
        float delayForClipOverlap = 0f;

        if (allowSoundOverlap)
        {
            firstEmptyChennelIndex = FirstEmptyChannel(clip, out delayForClipOverlap);
        }

        sfxChannels[firstEmptyChennelIndex].volume = originalSFXVolume * volumeMultiplier;
        sfxChannels[firstEmptyChennelIndex].pitch = randomizedPitch;
        sfxChannels[firstEmptyChennelIndex].clip = clip;
        sfxChannels[firstEmptyChennelIndex].PlayDelayed(delayForClipOverlap);
           
    }

    public void PlayMusic(AudioClip clip, float volumeMultiplier = 1f, bool allowToBreakPreviousClip = false)
    {
        // Breaking stops the current clip and starts the new one at once. Without it, the clip
        // plays only if nothing is playing and is dropped otherwise. Music never loops.
        if (allowToBreakPreviousClip)
        {
            musicSource.Stop();
            musicSource.volume =  originalMusicVolume * volumeMultiplier;
            musicSource.clip = clip;
            musicSource.loop = false;
            musicSource.Play();
        }
        else if(!allowToBreakPreviousClip && !musicSource.isPlaying)
        {
            musicSource.volume = originalMusicVolume * volumeMultiplier;
            musicSource.clip = clip;
            musicSource.loop = false;
            musicSource.Play();
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Tried to play new music but music is allready playing");
            }
        }
    }

    public void BlockAllChannelsAndPlayOnlyMe(AudioClip bullyClip, float blockTime)
    {
        for (int i = 0; i < sfxChannels.Length; i++)
        {
            sfxChannels[i].Stop();
            sfxChannels[i].mute = true;
        }

        //new clip to be playd
        sfxChannels[sfxChannels.Length - 1].mute = false;
        // All channels are muted first, then only the last one is unmuted for this clip, which
        // keeps that channel's current volume.
        sfxChannels[sfxChannels.Length - 1].clip = bullyClip;
        sfxChannels[sfxChannels.Length - 1].pitch = 1f;
        sfxChannels[sfxChannels.Length - 1].Play();

        // Invoke looks up UnblockAllChanels by name, so renaming that method stops the unmuting. A
        // second call before blockTime ends schedules a second unmute.
        Invoke("UnblockAllChanels", blockTime);
    }

    void UnblockAllChanels()
    {
        for (int i = 0; i < sfxChannels.Length; i++)
        {
            sfxChannels[i].mute = false;
        }
    }

    public void ChangeSFXVolume(float newVolume)
    {
        originalSFXVolume = newVolume;
    }

    public void ChangeMusicVolume(float newVolume)
    {
        originalMusicVolume = newVolume;
        // Music volume is applied to the source at once, while SFX volume only affects the next
        // clips.
        musicSource.volume = originalMusicVolume;
    }

    /// <summary>
    /// Finds first channel (from index 1) that is not playing and returns its index,
    /// adding a delay for every channel already playing the same clip
    /// </summary>
    /// <returns>first empty index</returns>
    private int FirstEmptyChannel(AudioClip clipToPlay, out float delayForClip)
    {
        delayForClip = 0f;

        // Starts at 1, so channel 0 is left for plays without overlap. Example: channels 1 and 2
        // play the same clip and 3 is idle, so the result is 3 with a 0.08 s delay. Channels busy
        // with other clips add no delay.
        for (int i = 1; i < sfxChannels.Length; i++)
        {
            if (sfxChannels[i].isPlaying && sfxChannels[i].clip == clipToPlay)
            {
                delayForClip += 0.04f;
            }
            else if (!sfxChannels[i].isPlaying)
            {
                return i;
            }
        }
        // When every channel is busy, channel 1 is reused with the delay built up so far. This
        // index needs at least two channels to exist.
        return 1;
    }
}
