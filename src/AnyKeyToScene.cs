/*
 * On the first key press, fades the screen out and then loads the scene whose build index is set
 * in the inspector.
 */
using Postprocessing;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnyKeyToScene : MonoBehaviour
{
    [SerializeField] private int scene;
    private bool _isLoading;

    void Update()
    {
        if (Input.anyKeyDown && !_isLoading)
        {
            // Set before the fade starts, so key presses during the fade cannot start a second
            // fade and load.
            _isLoading = true;
            StartCoroutine(FindObjectOfType<FadeController>().FadeOut(1f,
                () => { SceneManager.LoadScene(scene); }));
        }
    }
}
