/*
 * Counts the shift down on a TextMeshPro label. When the count reaches zero, it fades out and
 * loads sceneAfterShift once.
 */
using Characters;
using Postprocessing;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class ShiftEndController : MonoBehaviour
{
    [SerializeField] private float shiftLength = 60f;
    [SerializeField] private int sceneAfterShift;

    /// <summary>
    /// SpawnerManager sets this on a loss. It freezes the countdown so the shift cannot end while
    /// the reload is pending.
    /// </summary>
    public bool Lost;
    private TextMeshProUGUI _textMeshProUGUI;
    private bool shiftEnded;

    void Start()
    {
        _textMeshProUGUI = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        // The cast truncates, so 59.7 seconds shows as 59.
        _textMeshProUGUI.text = ((int)shiftLength).ToString();
        if (!Lost)
        {
            shiftLength -= Time.deltaTime;
        }

        if (shiftLength <= 0 && !shiftEnded)
        {
            shiftEnded = true;
            StartCoroutine(FindObjectOfType<FadeController>().FadeOut(1f,
                () => { SceneManager.LoadScene(sceneAfterShift); }));
        }
    }
}
