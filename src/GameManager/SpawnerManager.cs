/*
 * Runs a level's plant spawning and loss check. Every frame it finds all PlantSpawners and the
 * angriness slider again and turns the share of occupied spawners into boss angriness. It spawns a
 * plant at a random free spawner each time the timer passes _timeUntilNextSpawn. When angriness
 * reaches one, it flags the shift as lost, shows the angry boss text and, after two seconds, fades
 * out and reloads the current scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Postprocessing;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameManager
{
    public class SpawnerManager : MonoBehaviour
    {
        public bool IsSpawning = true;
        /// <summary>
        /// SpawnerSpeedSetter overwrites this at scene start when it is present.
        /// </summary>
        [SerializeField] public float _timeUntilNextSpawn = 5;

        private float _spawnTimer;
        private PlantSpawner[] _spawners;
        private Slider _angrinessSlider;
        private float bossAngriness = 0;
        [SerializeField] private GameObject AngryBossText;
        /// <summary>
        /// Keeps the loss from triggering more than once.
        /// </summary>
        private bool lost;

        private void Start()
        {
        }

        private void Update()
        {
            _spawners = FindObjectsOfType<PlantSpawner>();
            _angrinessSlider = GameObject.Find("AngrinessSlider")?.GetComponent<Slider>();

            if (IsSpawning)
            {
                // Without a slider in the scene, the angriness and loss check are skipped, but
                // spawning still runs.
                if (_angrinessSlider != null)
                {
                    // The free spawners are divided by 80% of all spawners and the result is taken
                    // from one. With 10 spawners and 2 free, 2/8 = 0.25, so angriness is 0.75. It
                    // reaches 1 only when no spawner is free.
                    bossAngriness = _spawners.Where(spawner => !spawner.Occupied).ToList().Count /
                                    (_spawners.Length - _spawners.Length * 0.2f);
                    bossAngriness = 1 - bossAngriness;
                    _angrinessSlider.value = bossAngriness;

                    if (bossAngriness >= 1f && !lost)
                    {
                        lost = true;
                        FindObjectOfType<ShiftEndController>().Lost = true;
                        Instantiate(AngryBossText, GameObject.Find("Canvas").transform);
                        StartCoroutine(WaitBeforeReload());
                    }
                }

                _spawnTimer += Time.deltaTime;
                if (_spawnTimer > _timeUntilNextSpawn)
                {
                    var freeSpawners = _spawners.Where(spawner => !spawner.Occupied).ToList();
                    if (freeSpawners.Count > 0)
                    {
                        freeSpawners[Random.Range(0, freeSpawners.Count)].Spawn();
                    }

                    // The timer resets even when every spawner is occupied, so the next try waits
                    // a full interval.
                    _spawnTimer = 0;
                }
            }
        }

        IEnumerator WaitBeforeReload()
        {
            yield return new WaitForSeconds(2f);
            StartCoroutine(FindObjectOfType<FadeController>().FadeOut(1f, () =>
            {
                SceneManager.LoadScene(
                    SceneManager.GetActiveScene().buildIndex
                );
            }));
        }
    }
}
