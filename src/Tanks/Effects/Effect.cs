/*
 * On Awake, starts each active particle system on the object and its children. If m_AutoDestroy is
 * set, it destroys the object once the longest particle duration or child audio clip length has
 * passed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tanks.Effects
{
    public class Effect : MonoBehaviour
    {
        [SerializeField]
        protected bool m_AutoDestroy = false;

        public void Awake()
        {
            // Figure out how long these effects will play for.
            // Start each of any particle systems that exist.
            float lifetime = 0f;

            var particles = GetComponentsInChildren<ParticleSystem>();
            if (particles != null)
            {
                for (int i = 0; i < particles.Length; ++i)
                {
                    ParticleSystem particle = particles[i];
                    particle.Play(); // start playing

                    lifetime = Mathf.Max(particle.main.duration, lifetime);
                }
            }

            var sounds = GetComponentsInChildren<AudioSource>();
            if (sounds != null)
            {
                for (int i = 0; i < sounds.Length; ++i)
                {
                    AudioSource source = sounds[i];
                    if (source.clip != null)
                        lifetime = Mathf.Max(lifetime, source.clip.length);
                }
            }

            // For example, particle durations of 2 and 3 s and a 1.5 s clip give a lifetime of 3
            // s; with nothing found, the lifetime is 0.
            if (m_AutoDestroy)
                Destroy(gameObject, lifetime);
        }
    }
}
