/*
 * Plays each spell sound on its own AudioSource and routes every music request through PlayMusic,
 * which stops all three tracks before starting the chosen one, so at most one track plays. Muting
 * sets the mute flag on a whole group at once. Other classes reach it through the static Instance,
 * which Awake sets, so it must have woken before their first call.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the spell sounds and one music track at a time. Sound and music are muted separately,
/// from the options screen.
/// </summary>
public class AudioManager : MonoBehaviour {

    public static AudioManager Instance;

    public AudioSource LightSound;
    public AudioSource FireSound;
    public AudioSource EarthSound;
    public List<AudioSource> NinjaSounds;

    public AudioSource MenuMusic;
    public AudioSource AmbientMusic;
    public AudioSource ChooseMageMusic;

    void Awake()
    {
        Instance = this;
    }

    public void PlayLightSound()
    {
        LightSound.Play();
    }

    public void PlayFireSound()
    {
        FireSound.Play();
    }

    public void PlayEarthSound()
    {
        EarthSound.Play();
    }

    public void PlayRandomNinjaSound()
    {
        // The integer Random.Range excludes its upper bound, so with three ninja sounds the index
        // is 0, 1 or 2; the list must not be empty.
        NinjaSounds[Random.Range(0, NinjaSounds.Count)].Play();
    }

    public void PlayMenu()
    {
        PlayMusic(MenuMusic);
    }

    public void PlayAmbient()
    {
        PlayMusic(AmbientMusic);
    }

    public void PlayChooseMage()
    {
        PlayMusic(ChooseMageMusic);
    }

    void PlayMusic(AudioSource track)
    {
        // The requested track is stopped too, so asking again for the track already playing
        // restarts it from the beginning.
        MenuMusic.Stop();
        AmbientMusic.Stop();
        ChooseMageMusic.Stop();
        track.Play();
    }

    public void SoundOn()
    {
        MuteSounds(false);
    }

    public void SoundOff()
    {
        MuteSounds(true);
    }

    public void MusicOn()
    {
        MuteMusic(false);
    }

    public void MusicOff()
    {
        MuteMusic(true);
    }

    void MuteSounds(bool mute)
    {
        LightSound.mute = mute;
        FireSound.mute = mute;
        EarthSound.mute = mute;
        NinjaSounds.ForEach(sound => { sound.mute = mute; });
    }

    void MuteMusic(bool mute)
    {
        MenuMusic.mute = mute;
        AmbientMusic.mute = mute;
        ChooseMageMusic.mute = mute;
    }
}
