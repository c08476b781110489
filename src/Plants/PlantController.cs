/*
 * Gives each new plant a random type and the matching sprite. The type decides which character may
 * pull it.
 */
using UnityEngine;
using Random = UnityEngine.Random;

namespace Plants
{
    public class PlantController : MonoBehaviour
    {
        public PlantSpawner Spawner;
        public Characters.CharacterMovement.CharacterType plantType;

        [SerializeField] private Sprite[] plantSprites;

        private SpriteRenderer _spriteRenderer;

        void Start()
        {
            // Random.Range with ints excludes the upper bound, so this gives 0, 1 or 2: Bunny,
            // Pigeon or Lizard.
            plantType = (Characters.CharacterMovement.CharacterType)Random.Range(0, 3);

            _spriteRenderer = GetComponent<SpriteRenderer>();
            if (plantSprites.Length != 0)
            {
                _spriteRenderer.sprite = plantSprites[(int)plantType];
            }
        }
    }
}
