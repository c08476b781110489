/*
 * Sets the spawner manager's spawn interval for the current scene when this object starts.
 */
using GameManager;
using UnityEngine;

public class SpawnerSpeedSetter : MonoBehaviour
{
    [SerializeField] private float valueToSet;

    void Start()
    {
        FindObjectOfType<SpawnerManager>()._timeUntilNextSpawn = valueToSet;
    }

    void Update()
    {
    }
}
