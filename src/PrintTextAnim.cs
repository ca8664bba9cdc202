/*
 * Types out a TextMeshPro text one character at a time, with optional random click sounds. Awake
 * takes the text already in the component as the source and blanks it, then Start begins typing.
 * StartTyping runs the TypeText coroutine, which appends characters with delays and raises
 * onTextComplete at the end. SkipTyping stops the coroutine and shows the whole text at once.
 * isTyping guards both methods so neither acts twice.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events; 

public class PrintTextAnim : MonoBehaviour
{
    [Header("Text Settings")]
    [SerializeField] private TMP_Text textComponent;
    [SerializeField] private float charsPerSecond = 30f;
    [SerializeField] private float punctuationDelay = 0.3f; 

    [Header("Sound Settings")]
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip[] typeSounds; 
    [SerializeField] private float soundChance = 0.3f;
    [Header("Events")]
    public UnityEvent onTextStart;    
    public UnityEvent onTextComplete; 

    private string fullText; 
    private Coroutine typingCoroutine; 
    private bool isTyping = false; 

    private void Awake()
    {
        if (textComponent == null)
        {
            textComponent = GetComponent<TMP_Text>();
        }
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }
        fullText = textComponent.text;
        textComponent.text = ""; 
    }
    private void Start()
    {
        StartTyping();
    }

    public void StartTyping()
    {
        if (isTyping) return; 

        textComponent.text = ""; 
        isTyping = true;

        onTextStart?.Invoke(); 

        if (typingCoroutine != null)
        {
            StopCoroutine(typingCoroutine);
        }

        typingCoroutine = StartCoroutine(TypeText());
    }
    public void SkipTyping()
    {
        if (!isTyping) return; 

        if (typingCoroutine != null)
        {
            StopCoroutine(typingCoroutine);
        }

        textComponent.text = fullText;
        isTyping = false;

        onTextComplete?.Invoke(); 
    }

    private IEnumerator TypeText()
    {
        // At 30 characters per second each ordinary character waits 1/30 ≈ 0.033 s. A value of 0
        // gives an infinite delay, and typing stalls after the first character.
        float delay = 1f / charsPerSecond; 

        for (int i = 0; i < fullText.Length; i++)
        {
            textComponent.text += fullText[i];
            // Punctuation waits punctuationDelay and never clicks. Other characters may click.
            if (IsPunctuation(fullText[i]))
            {
                yield return new WaitForSeconds(punctuationDelay);
            }
            else
            {               
                // soundChance is a per-character probability, so at 0.3 roughly three characters
                // in ten click.
                if (typeSounds != null && typeSounds.Length > 0 && Random.value < soundChance)
                {
                    PlayTypeSound();
                }

                yield return new WaitForSeconds(delay);
            }

            // A space waits an extra half delay after its normal one, for example 0.033 + 0.017 =
            // 0.05 s at 30 per second.
            if (fullText[i] == ' ')
            {
                yield return new WaitForSeconds(delay * 0.5f);
            }
        }

        isTyping = false;
        onTextComplete?.Invoke(); 
    }

    private bool IsPunctuation(char character)
    {
        char[] punctuationMarks = { '.', ',', '!', '?', ';', ':' };
        return System.Array.Exists(punctuationMarks, p => p == character);
    }

    private void PlayTypeSound()
    {
        if (audioSource != null && typeSounds.Length > 0)
        {           
            AudioClip clip = typeSounds[Random.Range(0, typeSounds.Length)];
            audioSource.PlayOneShot(clip);
        }
    }

    public bool IsTyping()
    {
        return isTyping;
    }

    public void SetText(string newText)
    {
        // Typing does not restart here. A running coroutine reads fullText on every step, so it
        // continues with the new string from its current index.
        fullText = newText; 

        if (!isTyping)
        {
            textComponent.text = ""; 
        }
    }
}
