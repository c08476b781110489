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
            var randomValue = Random.Range(0, 3);
            plantType = (Characters.CharacterMovement.CharacterType)randomValue;

            _spriteRenderer = GetComponent<SpriteRenderer>();
            if (plantSprites.Length != 0)
            {
                _spriteRenderer.sprite = plantSprites[(int)plantType];
            }
        }
    }
}
