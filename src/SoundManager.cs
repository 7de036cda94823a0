/*
 * Awake must run before any other method, because it adds the three audio sources they use. Two of
 * them loop, and their clips are loaded there once. The third is shared by every one-shot effect,
 * and each effect clip is loaded by name anew on each play.
 */
using UnityEngine;

/// <summary>
/// Plays the background music, the running-out-of-time loop and the effects on audio sources of
/// its own object, with the clips under Resources/sounds.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private AudioSource backgroundSource, inGameLoopSource, effectsSource;

    void Awake()
    {
        backgroundSource = AddLoopingSource("background");
        inGameLoopSource = AddLoopingSource("runningOutOfTime");
        effectsSource = gameObject.AddComponent<AudioSource>();
    }

    AudioSource AddLoopingSource(string clipName)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("sounds/" + clipName);
        source.loop = true;
        return source;
    }

    void PlayEffect(string clipName)
    {
        effectsSource.PlayOneShot(Resources.Load<AudioClip>("sounds/" + clipName));
    }

    public void PlayBackgroundSound()
    {
        // The isPlaying check keeps a repeated call from restarting the music from its beginning.
        if (!backgroundSource.isPlaying)
            backgroundSource.Play();
    }

    public void StopOneShotGameLoop()
    {
        // Stops the background music, not the running-out-of-time loop.
        backgroundSource.Stop();
    }

    public void PlayRunningOutofTimeSound()
    {
        if (!inGameLoopSource.isPlaying)
            inGameLoopSource.Play();
    }

    public void StopInGameLoop()
    {
        inGameLoopSource.Stop();
    }

    public void PlayButtonClickSound()
    {
        PlayEffect("buttonClick");
    }

    public void PlayItemSound(int index)
    {
        // The clip name is item followed by the number, so index 3 plays sounds/item3.
        PlayEffect("item" + index);
    }

    public void PlayTargetDoneSound()
    {
        PlayEffect("targetDone");
    }

    public void PlayCoinsSound()
    {
        PlayEffect("coins");
    }

    public void PlayWrongOptionSound()
    {
        PlayEffect("wrongOption");
    }

    public void PlayTrashSound()
    {
        PlayEffect("trash");
    }

    public void PlayTimeoutSound()
    {
        PlayEffect("timeout");
    }
}
