using Postprocessing;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnyKeyToScene : MonoBehaviour
{
    [SerializeField] private int scene;

    void Update()
    {
        if (Input.anyKeyDown)
        {
            StartCoroutine(FindObjectOfType<FadeController>().FadeOut(1f,
                () => { SceneManager.LoadScene(scene); }));
        }
    }
}
