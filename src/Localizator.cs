/*
 * Gives a key's text in the system language, read from Resources/Localization/<Language>.txt,
 * one "key=text" a line. A key with no text there comes back as itself.
 */
using UnityEngine;

public static class Localizator
{
    public static SystemLanguage defaultLanguage
    {
        get { return Application.systemLanguage; }
    }

    public static string GetString(string key)
    {
        TextAsset asset = Resources.Load("Localization/" + defaultLanguage) as TextAsset;
        if (asset != null)
        {
            foreach (string line in asset.text.Split('\n'))
            {
                if (line.StartsWith(key + "="))
                {
                    return line.Substring(key.Length + 1).TrimEnd('\r');
                }
            }
        }
        return key;
    }
}
