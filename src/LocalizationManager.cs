using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the current language's table (Languages/[language].txt, one KEY=Text line each) and gives
/// each key's text. The chosen language is saved.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager i;

    public string defaultLanguage = "English";

    private Dictionary<string, string> texts = new Dictionary<string, string>();

    private void Awake()
    {
        i = this;
        init(PlayerPrefs.GetString("Language", defaultLanguage));
    }

    public void init(string language)
    {
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Languages", language + ".txt"));

        texts.Clear();
        foreach (string line in lines)
        {
            int separator = line.IndexOf('=');
            if (separator > 0)
                texts[line.Substring(0, separator)] = line.Substring(separator + 1);
        }

        PlayerPrefs.SetString("Language", language);
    }

    /// <summary>
    /// A key the table lacks gives the key itself.
    /// </summary>
    public string GetText(string key)
    {
        string text;
        if (texts.TryGetValue(key, out text))
            return text;

        return key;
    }
}
