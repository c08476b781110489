/*
 * Plays one-shot sound effects through a single shared instance. Each call creates a temporary
 * child object with its own AudioSource at the given position. It plays the clip at a slightly
 * random pitch and destroys the object once the clip's length has passed.
 */
using UnityEngine;

namespace GameManager
{
    /// <summary>
    /// Values index the sounds array, so its order must match. The first four values are also
    /// reached by casting a character type.
    /// </summary>
    public enum SoundType
    {
        RabbitNoise,
        PigonNoise,
        LizardNoise,
        BossNoise,
        FireBlowNoise,
        PickUpNoise
    }

    public class SoundPlayer : MonoBehaviour
    {
        [SerializeField] private AudioClip[] sounds;

        public static SoundPlayer Instance { get; private set; }

        private void Awake()
        {
            // A later duplicate removes only its own component and leaves the first instance in
            // place.
            if (Instance != null && Instance != this)
            {
                Destroy(this);
                return;
            }

            Instance = this;
        }

        public void Play(SoundType soundType, Vector2 position)
        {
            var sound = sounds[(int)soundType];
            var soundPlayer = new GameObject("Sound")
            {
                transform = { parent = transform, position = position }
            };

            var audioSource = soundPlayer.AddComponent<AudioSource>();

            audioSource.volume = .7f;
            audioSource.clip = sound;
            audioSource.pitch = Random.Range(.95f, 1.05f);
            audioSource.Play();
            Destroy(soundPlayer, sound.length);
        }
    }
}
