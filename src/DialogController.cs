/*
 * Plays a scripted conversation. After an initial two-second wait it shows each Dialog in turn: it
 * opens the speaker's message cloud, types the text through DialogSequencer and then hides the
 * cloud. Each dialog starts the next through currentDialogIndex. After the last dialog it fades
 * out and loads nextSceneIndex. The speaker's enum value indexes messageClouds and messagesTextes
 * and is cast to SoundType, so those arrays and that enum must follow the character order.
 */
using System;
using System.Collections;
using Characters;
using Postprocessing;
using UnityEngine;
using Dialog;
using GameManager;
using JetBrains.Annotations;
using TMPro;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class DialogController : MonoBehaviour
{
    private float initialWaitTime = 2;
    [SerializeField] private GameObject[] messageClouds;
    [SerializeField] private TextMeshProUGUI[] messagesTextes;
    [SerializeField] private Dialog[] dialogSequence;
    /// <summary>
    /// Serialized, so the sequence can begin partway through the array.
    /// </summary>
    [SerializeField] private int currentDialogIndex;
    [SerializeField] private int nextSceneIndex;

    [Serializable]
    public class Dialog
    {
        public CharacterMovement.CharacterType character;
        public string text;
        public float speed = .1f;
        public float waitToHideTime = .5f;
    }

    private void Start()
    {
        foreach (GameObject messageCloud in messageClouds)
        {
            messageCloud.SetActive(false);
        }

        StartCoroutine(Initialization());
    }

    private IEnumerator Initialization()
    {
        yield return new WaitForSeconds(initialWaitTime);
        StartCoroutine(StartDialog(dialogSequence[currentDialogIndex]));
    }

    private void Update()
    {
    }

    private IEnumerator StartDialog(Dialog dialog)
    {
        messageClouds[(int)dialog.character].SetActive(true);
        StartCoroutine(FindObjectOfType<DialogSequencer>().SequenceString(dialog.text,
            messagesTextes[(int)dialog.character],
            dialog.speed, (SoundType)dialog.character));

        // Waits about as long as the typing plus the hide delay. For example, 20 characters at 0.1
        // s take 2 s, and the 0.5 s default delay brings it to 2.5 s.
        yield return new WaitForSeconds(dialog.text.Length * dialog.speed + dialog.waitToHideTime);

        messageClouds[(int)dialog.character].SetActive(false);
        messagesTextes[(int)dialog.character].text = String.Empty;

        if (currentDialogIndex == dialogSequence.Length - 1)
        {
            StartCoroutine(FindObjectOfType<FadeController>()
                .FadeOut(1f, () => { SceneManager.LoadScene(nextSceneIndex); }));
        }
        else
        {
            StartCoroutine(StartDialog(dialogSequence[++currentDialogIndex]));
        }
    }
}
