/*
 * Plays music and one-shot effects on two separate audio sources, starting with the default
 * ambience; music-play events from GameEvents swap the track, and music-stop events return to the
 * ambience.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Earphone : MonoSingleton<Earphone>
{
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource sfxSource;
    [Tooltip("Default ambience music")]
    [SerializeField] private AudioClip defaultAmbience;

    void Start()
    {
        PlayMusic(defaultAmbience);
        GameEvents.onMusicPlay += (clip) => PlayMusic(clip);
        GameEvents.onMusicStop += () => PlayMusic(defaultAmbience);
    }

    public static void PlayClip(AudioClip clip)
    {
        // PlayOneShot lets effects overlap rather than replace each other or the music.
        Instance.sfxSource.PlayOneShot(clip);
    }

    private void PlayMusic(AudioClip clip)
    {
        musicSource.Stop();
        musicSource.clip = clip;
        musicSource.Play();
    }

}
