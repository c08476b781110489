/*
 * Animates the _FadeFactor float of a shader material over frames for scene transitions, then runs
 * an optional callback. Callers start these methods as coroutines. The callback runs once the
 * fade's loop has finished.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Postprocessing
{
    public class FadeController : MonoBehaviour
    {
        [SerializeField] private Material circleShaderMaterial;
        private static readonly int FadeFactorProperty = Shader.PropertyToID("_FadeFactor");

        public IEnumerator FadeIn(float speed = 1f, Action actionToPerformAfter = null)
        {
            float fadeFactor = 0f;
            // Rises by speed per second until it passes 0.9; at speed 1 that takes about 0.9
            // seconds.
            while (fadeFactor <= .9f)
            {
                fadeFactor += speed * Time.deltaTime;
                circleShaderMaterial.SetFloat(FadeFactorProperty, fadeFactor);
                yield return new WaitForEndOfFrame();
            }

            actionToPerformAfter?.Invoke();
        }

        public IEnumerator FadeOut(float speed = 1f, Action actionToPerformAfter = null)
        {
            float fadeFactor = .9f;

            // Falls from 0.9 until it drops below zero, so the last value set is slightly
            // negative.
            while (fadeFactor >= 0f)
            {
                fadeFactor -= speed * Time.deltaTime;
                circleShaderMaterial.SetFloat(FadeFactorProperty, fadeFactor);
                yield return new WaitForEndOfFrame();
            }

            actionToPerformAfter?.Invoke();
        }
    }
}
