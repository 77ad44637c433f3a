/*
 * Types text into a TMP label one character at a time at typewriterSpeed characters per second,
 * pausing after punctuation. IsRunning is true while typing. Stop ends the coroutine early and
 * leaves the label partly written, so the caller must write the full text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TypewriterEffect : MonoBehaviour
{
    [SerializeField] private float typewriterSpeed = 25f;
    public bool IsRunning { get; private set; }

    /// <summary>
    /// Pause lengths in seconds: 0.6 after sentence endings and 0.3 after , ; and :.
    /// </summary>
    private readonly Dictionary<HashSet<char>, float> punctuations = new Dictionary<HashSet<char>, float>()
    {
        { new HashSet<char>() {'.', '!', '?'}, 0.6f },
        { new HashSet<char>() {',', ';', ':'}, 0.3f }
    };

    private Coroutine typingCoroutine;

    public void Run(string textToType, TMP_Text textLabel)
    {
        typingCoroutine = StartCoroutine(TypeText(textToType, textLabel));
    }

    public void Stop()
    {
        StopCoroutine(typingCoroutine);
        IsRunning = false;
    }

    private IEnumerator TypeText(string textToType, TMP_Text textLabel)
    {
        IsRunning = true;
        textLabel.text = string.Empty;

        float t = 0;
        int charIndex = 0;
        
        while(charIndex < textToType.Length)
        {
            int lastCharIndex = charIndex;

            // t counts characters due so far. At 25 per second and 0.02 s frames, t grows by 0.5
            // each frame, so a new character shows every second frame. Slow frames reveal several
            // at once, and the clamp stops at the text length.
            t += Time.deltaTime * typewriterSpeed;
            charIndex = Mathf.FloorToInt(t);
            charIndex = Mathf.Clamp(charIndex, 0, textToType.Length);

            for(int i = lastCharIndex; i < charIndex; i++)
            {
                bool isLast = i >= textToType.Length - 1;

                textLabel.text = textToType.Substring(0, i + 1);

                // The pause happens only if the punctuation is not the last character and is not
                // followed by more punctuation. So "Wait... now" pauses once, after the third dot,
                // and a closing "." adds no delay.
                if(IsPunctuation(textToType[i], out float wait) && !isLast && !IsPunctuation(textToType[i + 1], out _))
                {
                    yield return new WaitForSeconds(wait);
                }
            }
            yield return null;
        }
        
        IsRunning = false;
    }

    /// <summary>
    /// Checks each punctuation group in turn. For a character in no group it returns false with a
    /// wait of 0.
    /// </summary>
    private bool IsPunctuation(char character, out float waitTime)
    {
        foreach(KeyValuePair<HashSet<char>, float> punctuationCategory in punctuations)
        {
            if(punctuationCategory.Key.Contains(character))
            {
                waitTime = punctuationCategory.Value;
                return true;
            }
        }
        waitTime = default;
        return false;
    }
}
