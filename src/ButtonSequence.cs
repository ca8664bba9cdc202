/*
 * Checks button presses against a configured order of ids, one press at a time, and on a full
 * correct run toggles a set of scene objects. Each PressButton call appends to playerSequence and
 * re-checks the whole prefix, so any mismatch or overflow discards the attempt. Once the lengths
 * match, either the main or the alternative outcome runs, and the alternative one also locks and
 * hides the cursor through Off.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonSequence : MonoBehaviour
{
    [Header("Правильная последовательность")]
    public List<int> correctSequence = new List<int>();

    [Header("Основной исход")]
    public GameObject objectToEnable;      // обычный предмет
    public GameObject objectToDisable;     // обычный предмет

    [Header("Альтернативный исход")]
    public bool useAlternativeOutcome = false;        // 🎯 флаг альтернативного поведения
    public GameObject alternativeObject;              // 🎯 альтернативный предмет
    public GameObject alternativeObjectDisable;              // 🎯 альтернативный предмет
    public GameObject alternativeObjectCanvas;              // 🎯 альтернативный предмет
    public GameObject alternativeDisk;              // 🎯 альтернативный предмет

    private List<int> playerSequence = new List<int>();

    /// <summary>
    /// A wrong press is not kept as the start of a new attempt: with correctSequence {2,5,1},
    /// presses 2, 5, 3 clear everything at index 2, so the player must begin again with 2.
    /// </summary>
    public void PressButton(int buttonId)
    {
        playerSequence.Add(buttonId);

        // With an empty correctSequence the first press makes the count 1, which is above 0, so it
        // is discarded and no outcome can run.
        if (playerSequence.Count > correctSequence.Count)
        {
            playerSequence.Clear();
            return;
        }

        for (int i = 0; i < playerSequence.Count; i++)
        {
            if (playerSequence[i] != correctSequence[i])
            {
                playerSequence.Clear();
                return;
            }
        }

        if (playerSequence.Count == correctSequence.Count)
        {
            if (useAlternativeOutcome)
            {
                Off();
                if (alternativeObject != null)
                    alternativeObject.SetActive(true);
                if (alternativeObjectDisable != null)
                    alternativeObjectDisable.SetActive(false);
                if (alternativeObjectCanvas != null)
                    alternativeObjectCanvas.SetActive(false);
                if (alternativeDisk != null)
                    alternativeDisk.SetActive(false);
            }
            else
            {
                if (objectToEnable != null)
                    objectToEnable.SetActive(true);
                if (objectToDisable != null)
                    objectToDisable.SetActive(false);
            }

            // Reset after success so the same sequence can be entered and trigger again.
            playerSequence.Clear();
        }
    }
    public void Off()
    {

        Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;

    }

}
