using UnityEngine;
using Tanks.Utilities;

namespace Tanks.Audio
{
    /// <summary>
    /// Plays the menus' sound effects; created from Resources/UIAudioManager.
    /// </summary>
    public class UIAudioManager : PersistentSingleton<UIAudioManager>
    {
        [SerializeField]
        private AudioSource m_AudioSource;

        public void PlayButtonEffect(AudioClip clip, float volume = 1f)
        {
            m_AudioSource.PlayOneShot(clip, volume);
        }
    }
}
