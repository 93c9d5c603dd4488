/*
 * Loads translated UI strings. Awake restores the saved language, or the device language when it
 * is supported, or else English. ChangeLanguage reads the matching text asset into a key-to-text
 * dictionary, which GetTextValue and GetTextWithVariableKey look up. The chosen language is saved
 * in PlayerPrefs, so later launches reopen it. SaveDefaultLanguage writes the Messages fields out
 * as a CSV in the same key,value form.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

public class Localize : MonoBehaviour
{

    public static Localize Instance;

    private const string LANGUAGE_KEY = "LOCALIZE_KEY";

    public static string currentLanguage = Languages.English.ToString();

    bool isSaved;

    List<string> availableLanguages = new List<string>();

    List<string[]> keyValuePair = new List<string[]>();

    Dictionary<string, string> currentLanguageKeyPair = new Dictionary<string, string>();

    public enum Languages
    {
        English, Chinese, Portuguese, Indonesian, Korean, Italian, Dutch, German, Urdu, Japanese, Spanish, Swedish, Russian, Hebrew, Turkish, Vietnamese, Arabic, Romanian, Polish, Greek, French
    }

    // Use this for initialization
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            InitAvailableLanguages();
            if(!isSaved)
            {
                isSaved = true;
                // An unset key reads as an empty string, which falls through to the device
                // language.
                currentLanguage = PlayerPrefs.GetString(LANGUAGE_KEY) != string.Empty ? PlayerPrefs.GetString(LANGUAGE_KEY) : GetAvailableLanguage();
                ChangeLanguage(currentLanguage);
            }
        }
    }

    string GetAvailableLanguage()
    {
        // The enum name of the system language must equal a listed name. A German device gives
        // "German" and is kept, while a Finnish one falls back to English.
        return availableLanguages.Contains(Application.systemLanguage.ToString()) ? Application.systemLanguage.ToString() : Languages.English.ToString();
    }
    /// <summary>
    /// These names also pick the asset under Languages/ that GetAllText loads, so each one needs a
    /// matching text asset.
    /// </summary>
    void InitAvailableLanguages()
    {
        availableLanguages.Add(Languages.English.ToString());
        availableLanguages.Add(Languages.Chinese.ToString());
        availableLanguages.Add(Languages.Portuguese.ToString());
        availableLanguages.Add(Languages.Indonesian.ToString());
        availableLanguages.Add(Languages.Korean.ToString());
        availableLanguages.Add(Languages.Italian.ToString());
        availableLanguages.Add(Languages.Dutch.ToString());
        availableLanguages.Add(Languages.German.ToString());
        availableLanguages.Add(Languages.Urdu.ToString());
        availableLanguages.Add(Languages.Japanese.ToString());
        availableLanguages.Add(Languages.Spanish.ToString());
        availableLanguages.Add(Languages.Swedish.ToString());
        availableLanguages.Add(Languages.Russian.ToString());
        availableLanguages.Add(Languages.Hebrew.ToString());
        availableLanguages.Add(Languages.Turkish.ToString());
        availableLanguages.Add(Languages.Vietnamese.ToString());
        availableLanguages.Add(Languages.Arabic.ToString());
        availableLanguages.Add(Languages.Romanian.ToString());
        availableLanguages.Add(Languages.Polish.ToString());
        availableLanguages.Add(Languages.Greek.ToString());
        availableLanguages.Add(Languages.French.ToString());
    }

    /// <summary>
    /// Used once to declare the default language ; changes need to be done in backend
    /// </summary>
    void SaveDefaultLanguage()
    {
        // GetValue(null) reads static fields, so Messages must hold its texts as public static
        // fields. Each field becomes one name,value row.
        for (int i = 0; i < typeof(Messages).GetFields().Length; i++)
        {
            FieldInfo field = typeof(Messages).GetFields()[i];

            string[] keyVal = new string[2];
            keyVal[0] = field.Name;
            keyVal[1] = field.GetValue(null).ToString();
            keyValuePair.Add(keyVal);
        }

        string[][] output = keyValuePair.ToArray();

        int length = output.GetLength(0);
        string delimiter = ",";

        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        for (int index = 0; index < length; index++)
            sb.AppendLine(string.Join(delimiter, output[index]));

        string filePath = GetPath();

        // The file goes to persistentDataPath, while ChangeLanguage below reads from Resources, so
        // the written CSV does not change the loaded text.
        System.IO.StreamWriter outStream = System.IO.File.CreateText(filePath);
        outStream.WriteLine(sb);
        outStream.Close();

        ChangeLanguage(currentLanguage);
    }

    /// <summary>
    /// Change Language and Save for reopen
    /// </summary>
    public void ChangeLanguage(string languageKey)
    {
        currentLanguageKeyPair.Clear();

        currentLanguage = languageKey;

        PlayerPrefs.SetString(LANGUAGE_KEY, currentLanguage);

        // Lines are split on Environment.NewLine, so the asset's line endings must match the
        // platform's. Blank lines are dropped.
        var lines = GetAllText().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            // Only the first comma splits: "TITLE,Hello, world" gives key TITLE and value "Hello,
            // world". A line with no comma throws at parts[1] and the catch skips it. A repeated
            // key makes Add throw an ArgumentException, which is not caught.
            string[] parts = line.Split(new[] { ',' }, 2);
            string fieldName, fieldValue;
            try
            {
                fieldName = parts[0];
                fieldValue = parts[1];

                currentLanguageKeyPair.Add(fieldName, fieldValue);
            }
            catch (IndexOutOfRangeException ex)
            {
                System.Console.Write(ex);
            }
        }
    }

    /// <summary>
    /// Get Corresponding String with Key
    /// </summary>
    public string GetTextWithVariableKey(string key)
    {
        // An absent entry throws KeyNotFoundException.
        return currentLanguageKeyPair[key];
    }

    public string GetTextValue(string key)
    {
        var val = !currentLanguageKeyPair.ContainsKey(key) ? string.Empty : currentLanguageKeyPair[key];
        if (currentLanguage == Languages.Arabic.ToString() || currentLanguage == Languages.Hebrew.ToString())
        {
            val = ArabicSupport.ArabicFixer.Fix(val);
        }

        return val;
    }

    public static string GetVariablesName(string variable)
    {
        return GetMemberName<string>(() => variable);
    }

    public static string GetMemberName<T>(Expression<Func<T>> memberExpression)
    {
        // Only a member-access body works: () => list.Count gives "Count", while any other body
        // fails the cast with InvalidCastException.
        MemberExpression expressionBody = (MemberExpression)memberExpression.Body;
        return expressionBody.Member.Name;
    }

    string GetAllText()
    {
        // A language with no asset at Languages/ under a Resources folder makes Resources.Load
        // return null, and .text then throws.
        return ((TextAsset)Resources.Load("Languages/" + currentLanguage)).text;
    }

    string GetPath()
    {
        return Application.persistentDataPath + "/" + currentLanguage + ".csv";
    }
}
