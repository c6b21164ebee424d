// Stand-ins for Unity's animation, sound, particles and assets: plain recorders of what they were told, no playback.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash;
    }

    public class Animator : Behaviour
    {
        // What the animator was told, in order: "SetTrigger Appear", "SetBool Selected True", "Play 0 0 0.5".
        public readonly List<string> told = new List<string>();

        public void SetTrigger(string name)
        {
            told.Add("SetTrigger " + name);
        }

        public void SetBool(string name, bool value)
        {
            told.Add("SetBool " + name + " " + value);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            told.Add("Play " + stateNameHash + " " + layer + " " + normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        // The clip of the last PlayOneShot.
        public AudioClip lastPlayed;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastPlayed = clip;
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool isPlaying;

        public struct MainModule
        {
            public float duration;
        }

        public MainModule main
        {
            get
            {
                MainModule module = new MainModule();
                module.duration = duration;
                return module;
            }
        }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class Sprite : Object
    {
    }

    public enum TextureFormat
    {
        Alpha8
    }

    public class Texture2D : Object
    {
        Texture2D()
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
        }
    }

    public class Rigidbody : Component
    {
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string className)
        {
        }

        // There is no Android runtime here: every static call answers an empty string (default for other types).
        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)string.Empty;
            }
            return default(T);
        }

        public void Dispose()
        {
        }
    }
}
