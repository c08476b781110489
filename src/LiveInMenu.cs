/*
 * Keeps its object across scene loads while the active scene's build index is in the listed set.
 * It destroys the object in the first frame any other scene is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LiveInMenu : MonoBehaviour
{
    private List<int> menuScenes = new List<int>()
    {
        14,
        15,
        16,
        17,
    };

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (!menuScenes.Contains(SceneManager.GetActiveScene().buildIndex))
        {
            Destroy(gameObject);
        }
    }
}
