/*
 * Reshapes the attached Text component's content once at start with ArabicFixer for right-to-left
 * display.
 */
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;

public class RightToLeftTextFixer : MonoBehaviour
{

    public Text text;

    void Reset()
    {
        text = GetComponent<Text>();
    }

    void Start()
    {
        text.text = ArabicFixer.Fix(text.text);

    }
}
