// Stand-ins for Unity's animation, sound, particles and assets: plain recorders of what they were told, no playback.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash;
    }

    // An animation end event that a view declares on its Animator: the function sent when the state's clip ends.
    [Serializable]
    public class AnimationEndEvent
    {
        public string state;
        public string functionName;
    }

    public class Animator : Behaviour
    {
        // What the animator was told, in order: "SetTrigger Appear", "SetBool Selected True", "Play 0 0 0.5".
        public readonly List<string> told = new List<string>();
        [SerializeField]
        private AnimationEndEvent[] mEndEvents = new AnimationEndEvent[0];

        // A trigger plays the state of its name; the clips are blank, so a declared end event comes on the next frame.
        public void SetTrigger(string name)
        {
            told.Add("SetTrigger " + name);
            foreach (AnimationEndEvent endEvent in mEndEvents)
            {
                if (endEvent.state == name)
                {
                    Scene.Post(this, endEvent.functionName);
                }
            }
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

        // There is no Android runtime here: every static call answers an empty string.
        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)string.Empty;
        }

        public void Dispose()
        {
        }
    }
}
