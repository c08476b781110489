/*
 * Types text out one character at a time into a TextMeshPro label and can play a sound at each
 * step.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace Dialog
{
    public class DialogSequencer : MonoBehaviour
    {
        void Start()
        {
        }

        public IEnumerator SequenceString(string text, TextMeshProUGUI textMeshProUGUI, float speed = .1f,
            GameManager.SoundType? soundType = null)
        {
            // The loop runs to text.Length inclusive. Each step inserts a transparent color tag at
            // position i, which hides everything after it, so "Hi" shows "", "H", then "Hi". The
            // wait comes before each step, so typing takes (Length + 1) × speed.
            for (int i = 0; i <= text.Length; i++)
            {
                yield return new WaitForSeconds(speed);
                if (soundType.HasValue)
                {
                    GameManager.SoundPlayer.Instance.Play(soundType.Value, new Vector2());
                }

                textMeshProUGUI.text = text.Insert(i, "<color=#00000000>");
            }
        }
    }
}
