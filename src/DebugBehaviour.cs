/*
 * Logs each MonoBehaviour lifecycle callback and, from Start, types a fixed sample text into a UI
 * Text one character at a time. Before writing each space, it checks whether the next word would
 * make the text taller. If it would, a newline goes in place of the space, so words never break
 * mid-word while typing. ShowAll stops the typing and shows the whole text at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugBehaviour : MonoBehaviour
{
    public Text displayText;

    string displayString = "Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur. Excepteur sint occaecat cupidatat non proident, sunt in culpa qui officia deserunt mollit anim id est laborum.";

    // Use this for initialization
    void Awake()
    {
        Debug.Log("Awake");
    }

    // Use this for initialization
    void Start()
    {
        Debug.Log("Start");
        StartCoroutine(showText());
    }

    void OnEnable()
    {
        Debug.Log("OnEnable");
    }

    void OnDisable()
    {
        Debug.Log("OnDisable");
    }

    void OnDestroy()
    {
        Debug.Log("OnDestroy");
    }

    IEnumerator showText()
    {
        // Settings are read once for the rect size at start, so resizing later does not move the
        // chosen breaks.
        TextGenerationSettings settings = displayText.GetGenerationSettings(displayText.rectTransform.rect.size);

        string[] wordList = displayString.Split(' ');
        char[] displayCharArray = displayString.ToCharArray();

        int maxIndex = displayString.Length;
        int curIndex = 0;
        int curWordIndex = 0;
        string currentDisplayString = "";

        while (curIndex < maxIndex)
        {
            char curChar = displayCharArray[curIndex];
            if (curChar != ' ')
            {
                currentDisplayString += curChar;
            }
            else
            {
                Debug.Log("Found space");
                // curWordIndex counts spaces seen so far, so wordList[curWordIndex] is the word
                // that follows this space.
                curWordIndex++;
                float lastHeight = displayText.cachedTextGeneratorForLayout.GetPreferredHeight(currentDisplayString, settings);
                float currentHeight = displayText.cachedTextGeneratorForLayout.GetPreferredHeight(currentDisplayString + " " + wordList[curWordIndex], settings);

                // A greater height means the next word would wrap, so a newline is written instead
                // of the space.
                if (currentHeight > lastHeight)
                {
                    Debug.Log(currentDisplayString + ";" + lastHeight);
                    Debug.Log(currentDisplayString + " " + wordList[curWordIndex] + ";" + currentHeight);
                    currentDisplayString += "\n";
                }
                else
                {
                    currentDisplayString += curChar;
                }

            }
            displayText.text = currentDisplayString;
            curIndex++;
            // Even this short wait resumes no earlier than the next frame, so the text grows by
            // one character per frame.
            yield return new WaitForSeconds(0.0001f);
        }
    }

    public void ShowAll()
    {
        // Stopping the coroutine first keeps showText from overwriting the full text on its next
        // step.
        StopAllCoroutines();
        displayText.text = displayString;
    }
}
