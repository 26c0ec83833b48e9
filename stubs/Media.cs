// Stand-in for the engine's animation, sprites, sound and UI (the engine can't run here): they
// keep the values that the scripts give them, so that the host can show and read them back;
// nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>The triggers set so far, oldest first.</summary>
        public readonly List<string> triggers = new List<string>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : MonoBehaviour
    {
    }

    /// <summary>The options are kept as their texts.</summary>
    public class Dropdown : MonoBehaviour
    {
        public List<string> options = new List<string>();
        public int value;

        public void ClearOptions() => options.Clear();
        public void AddOptions(List<string> options) => this.options.AddRange(options);

        /// <summary>Redraws the caption; nothing is drawn here.</summary>
        public void RefreshShownValue()
        {
        }
    }
}
