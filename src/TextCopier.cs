/*
 * Copies another TextMeshPro label's text into the label on this object every frame.
 */
using TMPro;
using UnityEngine;

public class TextCopier : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textToCopy;
    private TextMeshProUGUI _textToPaste;

    void Start()
    {
        _textToPaste = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        _textToPaste.text = textToCopy.text;
    }
}
