using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum ELanguage
{
    EN,
    RU,
    IT,
}

// The game's texts in its languages, read from the LocalizedText.txt that ships with it;
// a key it doesn't hold comes back as itself
public static class LocalizedText
{
    private static Dictionary<string, string[]> s_texts;

    public static ELanguage Language { get; private set; }

    // The texts from now on are in that language, kept for the next runs
    public static void SelectLanguage(ELanguage language)
    {
        Language = language;
        PlayerPrefs.SetInt("language", (int)language);
        PlayerPrefs.Save();
    }

    public static string GetText(string key)
    {
        if (s_texts == null)
        {
            s_texts = new Dictionary<string, string[]>();
            using (Stream stream = typeof(LocalizedText).Assembly.GetManifestResourceStream("LocalizedText.txt"))
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0 || line.StartsWith("#"))
                        continue;
                    string[] cells = line.Split(';');
                    s_texts[cells[0]] = cells;
                }
            }
        }

        string[] texts;
        if (!s_texts.TryGetValue(key, out texts) || texts.Length <= 1 + (int)Language)
            return key;
        return texts[1 + (int)Language];
    }
}
