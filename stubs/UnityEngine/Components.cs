// Stand-in for the Unity engine's AudioSource and AudioClip (each play is recorded and printed by
// clip name unless muted), Animator (records triggers and bools; there is no animation),
// ParticleSystem (Play / Stop state) and BoxCollider.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The clip names played so far, in order.</summary>
        public static readonly List<string> played = new List<string>();

        public AudioClip clip;
        public bool mute;

        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Sound(clip);
        }

        public void Play()
        {
            isPlaying = true;
            Sound(clip);
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        private void Sound(AudioClip sound)
        {
            if (mute || sound == null)
                return;
            played.Add(sound.name);
            Scene.output.WriteLine("sound: " + sound.name);
        }
    }

    public class Animator : Behaviour
    {
        private readonly List<string> _triggers = new List<string>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        /// <summary>Every trigger set, in order.</summary>
        public IReadOnlyList<string> triggers
        {
            get { return _triggers; }
        }

        public string lastTrigger
        {
            get { return _triggers.Count == 0 ? null : _triggers[_triggers.Count - 1]; }
        }

        public void SetTrigger(string name)
        {
            _triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return _bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class BoxCollider : Behaviour
    {
    }
}
