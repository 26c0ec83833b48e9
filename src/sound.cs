using UnityEngine;


/// <summary>
/// Serializable sound entry: a clip with volume, pitch and loop settings, plus an AudioSource
/// hidden in the Inspector.
/// </summary>
[System.Serializable]
public class Sound
{

    public string name;

    public AudioClip clip;

    public string soundType;

    [Range(0f, 1f)]
    public float volume;
    [Range(.1f, 3f)]
    public float pitch;

    public bool loop;

    [HideInInspector]
    public AudioSource source;
}
