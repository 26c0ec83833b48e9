/*
 * Keeps a single audio manager alive across scene loads and builds AudioSources from the sounds
 * table, looked up by name. Create adds a new source to any given object, and Play reuses or adds
 * one on Camera. Both store that source in the Sound's source field, which Stop later uses. The
 * mixer group is chosen by soundType.
 */
using UnityEngine.Audio;
using UnityEngine;
using System;


public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public GameObject Camera;



    

    public AudioMixerGroup SoundFX;
    public AudioMixerGroup BackGround;
    


    public static AudioManager instance;

    /// <summary>
    /// The first instance takes the static slot and survives scene loads; any later copy destroys
    /// its own GameObject and returns before DontDestroyOnLoad.
    /// </summary>
    void Awake()
    {
        if (instance == null) {
            instance = this;
        } else {
            Destroy(gameObject);
            return;
        }
        
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Each call adds a new AudioSource to obj and replaces the Sound's stored source, so Stop acts
    /// on the most recent one.
    /// </summary>
    public AudioSource Create(string name, GameObject obj) {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        s.source = obj.AddComponent<AudioSource>();

        // A soundType other than "Sound" or "Background" leaves the mixer group unset.
        if (s.soundType == "Sound") {
            s.source.outputAudioMixerGroup = SoundFX;

        } else if (s.soundType == "Background") {
            
            s.source.outputAudioMixerGroup = BackGround;
        }

        
        s.source.clip = s.clip;
        s.source.volume = s.volume;
        s.source.pitch = s.pitch;
        s.source.loop = s.loop;
        

        return s.source;
    }

    public void Play(string name) {

        Sound s = Array.Find(sounds, sound => sound.name == name);

        if (s == null) {
            Debug.LogWarning("null" + name);
            return;
        }

        // The sound's source on the camera is made once and played again on later calls.
        if (s.source == null || s.source.gameObject != Camera) {
            s.source = Camera.AddComponent<AudioSource>();
        }

        if (s.soundType == "Sound") {
            s.source.outputAudioMixerGroup = SoundFX;

        } else if (s.soundType == "Background") {
            
            s.source.outputAudioMixerGroup = BackGround;
        }

        
        s.source.clip = s.clip;
        s.source.volume = s.volume;
        s.source.pitch = s.pitch;
        s.source.loop = s.loop;

        // Skipping a source that is already playing keeps repeated calls from restarting a looping
        // track.
        if (!s.source.isPlaying) {
            s.source.Play();
        }
    }

    public void Stop(string name) {
        Sound s = Array.Find(sounds, sound => sound.name == name);

        if (s == null) {
            Debug.LogWarning("null" + name);
            return;
        }

        s.source.Stop();
    }

}
