/*
 * Loads the configured scene as soon as its object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartSceneChange : MonoBehaviour
{
    [SerializeField] private int sceneToChange;

    private void Start()
    {
        SceneManager.LoadScene(sceneToChange);
    }
}
