/*
 * Spawns one plant at its position and marks itself occupied. The plant gets a back-reference, so
 * picking it up can clear the flag.
 */
using GameManager;
using Plants;
using UnityEngine;

public class PlantSpawner : MonoBehaviour
{
    [SerializeField] private GameObject plantPrefab;

    public bool Occupied { get; set; } = false;

    public void Spawn()
    {
        Occupied = true;
        var plantGameObject = Instantiate(plantPrefab, transform.position, Quaternion.identity);
        plantGameObject.GetComponentInChildren<PlantController>().Spawner = this;
    }
}
