/*
 * Plays the game's ambient sound effects when AudioEventTrigger raises its static events. One
 * persistent instance subscribes while enabled and routes each event to one of the assigned
 * AudioSources. Applause has its own source. Unlocked-ball, buzzer and fireball sounds share
 * miscellaneousSource, so a new one replaces the clip that is playing. Only one of the four
 * fireball clips is picked per event. A dunk cuts the buzzer short.
 */
using UnityEngine;

public class AmbientSound : MonoBehaviour
{
    // MARK: Singleton
    public static AmbientSound Instance;

    // MARK: Public properties
    public AudioSource crowdSource;
    public AudioSource musicSource;
    public AudioSource applauseSource;
    public AudioSource miscellaneousSource;

    public AudioClip unlockedBallClip;
    public AudioClip buzzerClip;

    public AudioClip fireball1Clip;
    public AudioClip fireball2Clip;
    public AudioClip fireball3Clip;
    public AudioClip fireball4Clip;

    // MARK: Over methods
    private void Awake()
    {
        // The first instance becomes the global one and survives scene loads; any later copy
        // destroys its own GameObject, so only one set of listeners stays alive.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void OnEnable()
    {
        // Handlers are attached on enable and removed in OnDisable, so a disabled or destroyed
        // instance stops getting the static events.
        AudioEventTrigger.OnApplauseTriggered += OnApplause;
        AudioEventTrigger.OnUnlockedBallTriggered += OnUnlockedBall;
        AudioEventTrigger.OnBuzzerTriggered += OnBuzzer;
        AudioEventTrigger.OnBallOnFireTriggered += OnBallOnFire;
        AudioEventTrigger.OnDunkTriggered += OnDunk;
    }

    private void OnDisable()
    {
        AudioEventTrigger.OnApplauseTriggered -= OnApplause;
        AudioEventTrigger.OnUnlockedBallTriggered -= OnUnlockedBall;
        AudioEventTrigger.OnBuzzerTriggered -= OnBuzzer;
        AudioEventTrigger.OnBallOnFireTriggered -= OnBallOnFire;
        AudioEventTrigger.OnDunkTriggered -= OnDunk;
    }

    // MARK: Private methods

    private void OnApplause()
    {
        applauseSource.Play();
    }

    private void OnUnlockedBall()
    {
        // The shared source is reused by several sounds, so each handler sets its own volume
        // before swapping the clip.
        miscellaneousSource.volume = 0.5f;
        miscellaneousSource.clip = unlockedBallClip;
        miscellaneousSource.Play();
    }

    private void OnBuzzer()
    {
        miscellaneousSource.volume = 0.5f;
        miscellaneousSource.clip = buzzerClip;
        miscellaneousSource.Play();
    }

    private void OnBallOnFire()
    {
        miscellaneousSource.volume = 1f;

        // The integer overload of Random.Range leaves out the upper bound, so this draws 0, 1, 2
        // or 3, one per fireball clip.
        switch (Random.Range(0, 4))
        {
            case 0:
                miscellaneousSource.clip = fireball1Clip;
                break;
            case 1:
                miscellaneousSource.clip = fireball2Clip;
                break;
            case 2:
                miscellaneousSource.clip = fireball3Clip;
                break;
            case 3:
                miscellaneousSource.clip = fireball4Clip;
                break;
            default:
                miscellaneousSource.clip = fireball1Clip;
                break;
        }

        miscellaneousSource.Play();
    }

    private void OnDunk()
    {
        // The source is stopped only while it is still playing the buzzer, so a dunk does not cut
        // off an unlock or fireball sound.
        if (miscellaneousSource.clip == buzzerClip && miscellaneousSource.isPlaying)
        {
            miscellaneousSource.Stop();
        }
    }
}
