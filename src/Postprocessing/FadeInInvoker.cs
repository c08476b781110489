/*
 * Starts the fade-in as soon as its object wakes, with no follow-up action.
 */
using UnityEngine;

namespace Postprocessing
{
    public class FadeInInvoker : MonoBehaviour
    {
        private void Awake()
        {
            StartCoroutine(FindObjectOfType<FadeController>().FadeIn(1f, null));
        }
    }
}
