using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the system language: Chinese, else English. Each language is a text resource of
/// key=value lines under Resources/Localization.
/// </summary>
public class LocalizationManager
{
    private static LocalizationManager instance;
    private readonly Dictionary<string, string> values = new Dictionary<string, string>();

    private LocalizationManager()
    {
        string language = Application.systemLanguage == SystemLanguage.Chinese ? "Chinese" : "English";
        TextAsset asset = Resources.Load<TextAsset>("Localization/" + language);
        foreach (string line in asset.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if (split > 0)
            {
                values[line.Substring(0, split)] = line.Substring(split + 1).Trim();
            }
        }
    }

    public static LocalizationManager GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalizationManager();
            }
            return instance;
        }
    }

    public string GetValue(string key)
    {
        return values[key];
    }
}
