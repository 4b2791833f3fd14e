/*
 * Plays one background track at a time on an AudioSource it adds to its own GameObject, and
 * cross-fades away from the previous track. PlayMusic moves the current source into the fading
 * slot, then starts a new source for the requested state. FixedUpdate lowers the fading source's
 * volume until it destroys it. Update ties the playing source's pitch to Time.timeScale, and for
 * synced tracks it also nudges the pitch so the clip's sample position follows elapsed game time.
 * Awake registers the single instance in Instance.
 */
using UnityEngine;
using System;

public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// NONE is -1 so it sits outside the playable tracks; PlayMusic treats it as "fade out and play
    /// nothing".
    /// </summary>
    public enum MusicState
    {
        INTRO, LEVEL1, LEVEL2, LEVEL3, LEVEL4, END, GAMEOVER, NONE = -1
    }

    public float MusicVolume = 0.5f;
    public float FadeDuration = 1.0f;

    public AudioClip Intro;
    public AudioClip Level1;
    public AudioClip Level2;
    public AudioClip Level3;
    public AudioClip Level4;
    public AudioClip End;
    public AudioClip GameOver;

    /// <summary>
    /// Set by Awake; a second MusicManager throws instead of replacing it.
    /// </summary>
    public static MusicManager Instance = null;

    /// <summary>
    /// playing holds the current track's source and fading holds the previous one while it ramps
    /// down; PlayMusic adds each as a separate AudioSource.
    /// </summary>
    private AudioSource playing = null;
    /// <summary>
    /// Seconds of scaled game time since the current track started; it only advances while sync is
    /// true.
    /// </summary>
    private float elapsedTime = 0.0f;
    private bool sync = false;
    private AudioSource fading = null;
    /// <summary>
    /// Volume units per second, chosen so the fade from the starting volume reaches zero in
    /// FadeDuration seconds.
    /// </summary>
    private float fadeRate = 0.0f;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            throw new ApplicationException("Class should be singleton");
        }
    }
	
	void Start()
    {
	}
	
	void Update()
    {
        // Synchronize playing audio to game time
        if (playing)
        {
            // Example: at 44100 Hz the dead zone is 4410 samples. If game time is 8820 samples
            // ahead of the clip, adjust = 8820 / 0.1 / 44100 + 1 = 3, which is clamped to 1.01, so
            // the clip speeds up by 1 percent until it is back inside the dead zone.
            if (sync)
            {
                // Update references
                elapsedTime += Time.deltaTime;

                // Compute music pitch

                // Tunable variables
                float syncWindowTime = 0.1f; // seconds
                float deadZone = playing.clip.frequency * 0.1f; // samples

                // Calculate pitch shift
                float sampleRate = playing.clip.frequency;
                float time_samples = playing.timeSamples;
                float elapsed_samples = elapsedTime * sampleRate;
                float error = elapsed_samples - time_samples;
                float adjust = 1.0f;
                if (Mathf.Abs(error) > deadZone)
                {
                    adjust = Mathf.Clamp(((error / syncWindowTime) / sampleRate) + 1, 0.99f, 1.01f);
                }
                // Multiplying by timeScale freezes the music at zero and keeps it in step with
                // slowed or sped-up play.
                playing.pitch = adjust * Time.timeScale;
            }
            else
            {
                // Unsynced tracks only follow timeScale.
                playing.pitch = Time.timeScale;
            }
        }
	}

    void FixedUpdate()
    {
        // Fade out old music
        if (fading)
        {
            float volume = fading.volume;
            // Example: volume 0.5 with FadeDuration 1 gives fadeRate 0.5, so each 0.02 s fixed
            // step removes 0.01.
            volume -= fadeRate * Time.fixedDeltaTime;
            volume = Mathf.Clamp01(volume);
            fading.volume = volume;

            // If faded out, destroy the component
            if (volume <= 0.0f)
            {
                // Destroying the component keeps repeated track changes from piling up
                // AudioSources.
                UnityEngine.Object.Destroy(fading);
                fading = null;
            }
        }
    }

    /// <summary>
    /// Stops and destroys both sources at once with no fade, so the next PlayMusic starts fresh.
    /// </summary>
    public void Reset()
    {
        if (playing)
        {
            playing.volume = 0.0f;
            playing.Stop();
            UnityEngine.Object.Destroy(playing);
            playing = null;
        }
        if (fading)
        {
            fading.volume = 0.0f;
            fading.Stop();
            UnityEngine.Object.Destroy(fading);
            fading = null;
        }
    }

    public void PlayMusic(MusicState state)
    {
        // Fade previously playing music
        if (playing)
        {
            // If we were already fading, fade instantly
            if (fading)
            {
                // There is only one fading slot, so the older source is cut off before that slot
                // is overwritten.
                fading.volume = 0.0f;
                fading.Stop();
                UnityEngine.Object.Destroy(fading);
                fading = null;
            }

            // Switch to fading
            fading = playing;
            // Based on the outgoing track's current volume, so every fade lasts FadeDuration
            // whatever the level.
            fadeRate = fading.volume / FadeDuration;
            playing = null;
        }

        if (state != MusicState.NONE)
        {
            // Play new music
            playing = gameObject.AddComponent<AudioSource>();
            playing.loop = true;
            // Reset for each new track; only INTRO and END turn sync back on.
            sync = false;
            elapsedTime = 0.0f;
            switch (state)
            {
                case MusicState.INTRO:
                    sync = true;
                    // Intro, end and game over tracks play once, while level tracks keep loop =
                    // true.
                    playing.loop = false;
                    playing.clip = Intro;
                    break;
                case MusicState.LEVEL1:
                    playing.clip = Level1;
                    break;
                case MusicState.LEVEL2:
                    playing.clip = Level2;
                    break;
                case MusicState.LEVEL3:
                    playing.clip = Level3;
                    break;
                case MusicState.LEVEL4:
                    playing.clip = Level4;
                    break;
                case MusicState.END:
                    sync = true;
                    playing.loop = false;
                    playing.clip = End;
                    break;
                case MusicState.GAMEOVER:
                    playing.loop = false;
                    playing.clip = GameOver;
                    break;
            }
            // MusicVolume is read only here, so later changes to it do not reach a source that is
            // already playing.
            playing.volume = MusicVolume;
            playing.Play();
        }
    }
}
