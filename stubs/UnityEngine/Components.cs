// Stand-in for the Unity engine's AudioSource and AudioClip (each play is recorded and printed by
// clip name unless muted; pausing and stopping have nothing to do), Animator (records triggers and
// bools; there is no animation), ParticleSystem (Play / Stop state) and BoxCollider.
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

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Sound(clip);
        }

        public void Play()
        {
            Sound(clip);
        }

        public void Pause()
        {
        }

        public void UnPause()
        {
        }

        public void Stop()
        {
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
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        /// <summary>The trigger set last; the host reads a panel's state from it.</summary>
        public string lastTrigger { get; private set; }

        /// <summary>What a trigger's clip does to the objects it animates, as the scene sets it.</summary>
        public readonly Dictionary<string, System.Action> clips = new Dictionary<string, System.Action>();

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            if (clips.TryGetValue(name, out System.Action clip))
                clip();
        }

        public void ResetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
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
