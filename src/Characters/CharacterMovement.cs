/*
 * Drives one of several playable characters, of which one is active at a time and is chosen by its
 * own key. The active character walks with the input axes, pulls up nearby plants of its own type
 * and carries them to the fireplace to score. Switching makes every other body very heavy and
 * inactive. Picking up runs as a coroutine that freezes movement for pullingLength seconds, frees
 * the plant's spawner and marks the character as holding. Dropping a plant into the fire clears
 * holding and adds one to the score.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameManager;
using Plants;
using UnityEngine;

namespace Characters
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class CharacterMovement : MonoBehaviour
    {
        /// <summary>
        /// Greatest distance in world units for reaching a plant and for reaching the fireplace.
        /// </summary>
        private static float plantCatchDistance = 1f;

        public enum CharacterType
        {
            Bunny,
            Pigeon,
            Lizard,
            Janusz
        }

        /// <summary>
        /// Read by the camera to choose whom to follow and by FixedUpdate to gate movement. Any
        /// character's activation sets it on all characters.
        /// </summary>
        public bool IsActive { get; set; }
        [SerializeField] private KeyCode activationKey;
        [SerializeField] private CharacterType characterType;
        [SerializeField] private float speed;
        [SerializeField] private Transform fireplace;

        [SerializeField] private GameObject holdingIndicator;
        [SerializeField] private GameObject putInFireObject;
        [SerializeField] private float pullingLength = 2f;
        [SerializeField] private GameObject pullingSlider;
        [SerializeField] private GameObject activationIndicator;

        private bool _isPulling;
        private Rigidbody2D _rb;
        private SpriteRenderer _spriteRenderer;

        private List<CharacterMovement> _otherCharacters;

        private GameManagerController _gameManager;

        private bool _isHolding;
        private Animator _animator;

        private void Awake()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
            // The character bound to J starts as the active one, before any Start runs.
            if (activationKey == KeyCode.J)
            {
                IsActive = true;
            }
        }

        void Start()
        {
            _animator = GetComponent<Animator>();
            _gameManager = FindObjectOfType<GameManagerController>();
            _rb = GetComponent<Rigidbody2D>();
            _otherCharacters = FindObjectsOfType<CharacterMovement>().ToList();
            // Removing this character means switching never deactivates the caller itself.
            _otherCharacters.Remove(this);
            if (IsActive)
            {
                foreach (var character in _otherCharacters)
                {
                    // A mass of 1e10 leaves inactive bodies practically immovable when the active
                    // one, with mass 1, runs into them.
                    character.GetComponent<Rigidbody2D>().mass = 1e10f;
                    character.IsActive = false;
                }

                _rb.mass = 1f;
                IsActive = true;
            }
        }


        void Update()
        {
            // Pressing this character's key takes control from all others by the same steps as in
            // Start.
            if (Input.GetKeyDown(activationKey))
            {
                foreach (var character in _otherCharacters)
                {
                    character.GetComponent<Rigidbody2D>().mass = 1e10f;
                    character.IsActive = false;
                }

                _rb.mass = 1f;
                IsActive = true;
            }

            _animator.SetBool("pull", _isPulling);

            // The activation indicator shows on every character except the active one.
            activationIndicator.SetActive(!IsActive);
            holdingIndicator.SetActive(_isHolding);
        }

        private void FixedUpdate()
        {
            // While pulling, the else branch stops the body and the run animation, so the
            // character cannot walk away during a pull.
            if (IsActive && !_isPulling)
            {
                var horizontal = Input.GetAxisRaw("Horizontal");
                var vertical = Input.GetAxisRaw("Vertical");
                if (horizontal > 0)
                {
                    _spriteRenderer.flipX = true;
                }
                else if (horizontal < 0)
                {
                    _spriteRenderer.flipX = false;
                }

                if (horizontal != 0 || vertical != 0)
                {
                    _animator.SetBool("run", true);
                }
                else
                {
                    _animator.SetBool("run", false);
                }

                // Normalizing keeps diagonal speed equal to straight speed: (1,1) becomes about
                // (0.71,0.71) before it is multiplied by speed.
                _rb.velocity = new Vector2(horizontal, vertical).normalized * speed;

                var plants = FindObjectsOfType<PlantController>();
                PlantController closestPlant = null;
                var minDistance = -.1f;

                // Space while empty-handed looks for the nearest plant whose type matches this
                // character. Distance is measured from a point half a unit below the character's
                // position.
                if (Input.GetKey(KeyCode.Space) && !_isHolding)
                {
                    foreach (var plant in plants)
                    {
                        if (plant.plantType == this.characterType)
                        {
                            if (closestPlant == null)
                            {
                                closestPlant = plant;
                                minDistance = Vector2.Distance(plant.transform.position,
                                    (transform.position - Vector3.up * .5f));
                            }
                            else
                            {
                                var currentDistance =
                                    Vector2.Distance(plant.transform.position, (transform.position - Vector3.up * .5f));
                                if (currentDistance < minDistance)
                                {
                                    minDistance = currentDistance;
                                    closestPlant = plant;
                                }
                            }
                        }
                    }

                    // The null check stops the -0.1 start value from passing on its own when no
                    // plant matched.
                    if (minDistance < plantCatchDistance && closestPlant != null)
                    {
                        StartCoroutine(StartPullingPlant(closestPlant));
                    }
                }
                else if (Input.GetKey(KeyCode.Space) && _isHolding &&
                         Vector2.Distance(fireplace.transform.position, transform.position) < plantCatchDistance)
                {
                    // Reached by pressing Space while holding a plant and standing within
                    // plantCatchDistance of the fireplace.
                    _isHolding = false;

                    // Switching the object off and on around the sprite change enables it afresh
                    // even if it was already showing. Its sprite is copied from the holding
                    // indicator.
                    putInFireObject.SetActive(false);

                    putInFireObject.GetComponent<SpriteRenderer>().sprite =
                        holdingIndicator.GetComponent<SpriteRenderer>().sprite;
                    putInFireObject.SetActive(true);
                    SoundPlayer.Instance.Play(SoundType.FireBlowNoise, transform.position);

                    // The ScoreManager setter runs the achievement check on every increment.
                    _gameManager.GetComponent<ScoreManager>().ScoreValue += 1;
                }
            }
            else
            {
                _animator.SetBool("run", false);
                _rb.velocity = Vector2.zero;
            }
        }

        private IEnumerator StartPullingPlant(PlantController plantController)
        {
            pullingSlider.SetActive(true);
            // Setting this at once blocks movement and further pulls in FixedUpdate until the wait
            // ends.
            _isPulling = true;
            yield return new WaitForSeconds(pullingLength);

            // Freed before the plant is destroyed, so the spawner manager counts the spot as free
            // and can spawn there again.
            plantController.Spawner.Occupied = false;
            _isPulling = false;
            _isHolding = true;

            pullingSlider.SetActive(false);
            plantController.GetComponent<Animator>().SetTrigger("pull");
            SoundPlayer.Instance.Play(SoundType.PickUpNoise, transform.position);
            // Destroyed half a second later, which leaves time for the plant's pull animation.
            Destroy(plantController.gameObject, .5f);
        }
    }
}
