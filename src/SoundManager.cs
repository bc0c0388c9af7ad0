/*
 * Plays one-shot effects and looping background music through two AudioSources added in Awake.
 * Clips are looked up by name in a SoundBundle loaded from Resources. A mute flag is kept in
 * PlayerPrefs, and muting changes AudioListener.volume and the mute of every AudioSource in the
 * scene. Music volume changes and mute toggles are faded with LeanTween, over 0.5 seconds unless a
 * duration is given.
 */
using System;
using TeltaVio.Storage;
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    /// <summary>
    /// Stored as 1 or 0. PlayerPrefs.GetInt returns 0 for a missing key, so sound starts unmuted.
    /// </summary>
    const string MUTE_SETTING_KEY = "settings.mute";

    public bool IsMute
    {
        get
        {
            return GetMuteSetting();
        }
    }

    public delegate void MuteEvent(bool mute);
    public static event MuteEvent OnMuteChanged;

    private SoundBundle mSoundBundle;

    private AudioSource mFxSource;
    private AudioSource mMusicSource;

    /// <summary>
    /// Holds the name of the track last asked for, so a repeat request for the same track is
    /// skipped.
    /// </summary>
    private string mKeyCurrentMusic;

    private void Awake()
    {
        mSoundBundle = Resources.Load<SoundBundle>("Bundles/Sounds");

        mFxSource = gameObject.AddComponent<AudioSource>();
        mMusicSource = gameObject.AddComponent<AudioSource>();
        mMusicSource.loop = true;
        mMusicSource.volume = 0.5F;

        RefreshSources();

        bool mute = IsMute;
        AudioListener.volume = mute ? 0 : 1;
        SetMuteForAllAudioSources(mute);
    }

    public void Warmup()
    {
    }

    /// <summary>
    /// Silences output without touching the stored mute flag, so Unpause can restore the right
    /// level.
    /// </summary>
    public void Pause()
    {
        AudioListener.volume = 0;
    }

    public void Unpause()
    {
        AudioListener.volume = IsMute ? 0 : 1;
    }

    public void Play(AudioClip clip, float volume = 1f)
    {
        mFxSource.PlayOneShot(clip, volume);
    }

    public void Play(string refName, float volume = 1f)
    {
        AudioClip clipFound = mSoundBundle.GetAudioClipReference(refName).clip;
        if (clipFound != null)
        {
            mFxSource.PlayOneShot(clipFound, volume);
        }
    }

    public void PlayBackgroundMusic(string refName, float volume = 1f)
    {
        if (mKeyCurrentMusic != null && mKeyCurrentMusic.Equals(refName))
        {
            return;
        }

        // The key is set before any fade ends, so asking for the same track again mid-fade is
        // ignored.
        mKeyCurrentMusic = refName;

        if (mMusicSource.isPlaying)
        {
            // A playing track fades to 0.1, not to silence, before the clip swap. The new clip
            // then fades from there to the target volume. Each fade takes 0.5 seconds, about one
            // second in all.
            LeanTween.value(mMusicSource.volume, 0.1F, 0.5F).setOnUpdate(
                (float value) => 
                {
                    mMusicSource.volume = value;
                }
            ).setOnComplete(
                () => 
                {
                    mMusicSource.clip = mSoundBundle.GetAudioClipReference(refName).clip;
                    mMusicSource.Play();

                    LeanTween.value(mMusicSource.volume, volume, 0.5F).setOnUpdate(
                        (float value) => 
                        {
                            mMusicSource.volume = value;
                        }
                    );
                }
            );
        }
        else
        {
            // With nothing playing, the new clip starts at once while its volume fades up from
            // whatever the source held.
            mMusicSource.clip = mSoundBundle.GetAudioClipReference(refName).clip;

            LeanTween.value(mMusicSource.volume, volume, 0.5F).setOnUpdate(
                (float value) => 
                {
                    mMusicSource.volume = value;
                }
            );

            mMusicSource.Play();
        }
    }

    public void StopBackgroundMusic()
    {
        if (!mMusicSource.isPlaying)
        {
            return;
        }

        // The track key is cleared at once, so the same track can be asked for again while the
        // music fades out.
        mKeyCurrentMusic = null;
        LeanTween.value(mMusicSource.volume, 0, 0.5F).setOnUpdate(
            (float value) =>
            {
                mMusicSource.volume = value;
            }
        ).setOnComplete(
            () =>
            {
                mMusicSource.Stop();
            }
        );
    }

    public void SetVolumeBackgroundMusic(float volume)
    {
        LeanTween.value(mMusicSource.volume, volume, 0.5F).setOnUpdate(
            (float value) =>
            {
                mMusicSource.volume = value;
            }
        );
    }

    public void ToggleMute(bool fade, float duration = 0.5f)
    {
        SetMuteSetting(!IsMute);

        bool muted = IsMute;

        if (fade)
        {
            // Per-source mute is applied only after the listener fade ends, so the sound fades out
            // instead of cutting off.
            LeanTween.value(AudioListener.volume, muted ? 0 : 1, duration).setOnUpdate(
                (float value) =>
                {
                    AudioListener.volume = value;
                }
            ).setOnComplete(
                () =>
                {
                    SetMuteForAllAudioSources(muted);
                    RefreshSources();
                }
            );
        }
        else
        {
            AudioListener.volume = muted ? 0 : 1;
            SetMuteForAllAudioSources(muted);
            RefreshSources();
        }

        // Subscribers hear of the change at once, before any fade finishes.
        if (OnMuteChanged != null)
            OnMuteChanged(muted);
    }

    private bool GetMuteSetting()
    {
        return PlayerPrefs.GetInt(MUTE_SETTING_KEY) > 0;
    }

    private void SetMuteSetting(bool mute)
    {
        PlayerPrefs.SetInt(MUTE_SETTING_KEY, mute ? 1 : 0);
    }

    private void RefreshSources()
    {
        // Reads the stored flag again, so these two sources always follow the saved setting.
        bool mute = IsMute;

        mFxSource.mute = mute;
        mMusicSource.mute = mute;
    }

    private void SetMuteForAllAudioSources(bool muted)
    {
        // Reaches only the AudioSources active in the scene at this moment, so sources added later
        // keep their own mute.
        AudioSource[] sources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        for (int i = 0; i < sources.Length; i++)
        {
            sources[i].mute = muted;
        }
    }
}
