/*
 * Translates text keys through LanguageConfig records, using the property named after the current
 * language and falling back to English. The text is then formatted with any arguments, and literal
 * backslash-n pairs become line breaks. FilterUILable applies this to every label under a
 * transform.
 */
using UnityEngine;

public class LanguageManager
{

    public static SystemLanguage currLanguage = SystemLanguage.English;

    public static string GetLanguage(object key)
    {
        return GetLanguage(key.ToString());
    }

    public static string GetLanguage(string key, params object[] args)
    {
        Config.ConfigObj.LanguageConfig lConfig = Config.ConfigObj.LanguageConfig.Get(key);
        if (lConfig != null)
        {
            System.Type t = lConfig.GetType();
            var p = t.GetProperty(currLanguage.ToString());
            // An empty or missing translation for the current language falls back to the English
            // property. A key with no record at all is returned as the text itself.
            if (p == null || string.IsNullOrEmpty((string)p.GetValue(lConfig, null)))
                p = t.GetProperty(SystemLanguage.English.ToString());
            if (p != null)
                key = (string)p.GetValue(lConfig, null);
        }
        if (args != null && args.Length > 0)
        {
            key =string.Format(key, args);
        }
        return ProgressNewLine(key);
    }

    public static string ProgressNewLine(string text)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        int length = text.Length;
        for (int i = 0; i < length; i++)
        {
            char c = text[i];
            // A two-character backslash-n becomes one newline and the n is skipped; a lone
            // trailing backslash is kept as is.
            if (text[i] == '\\' && i < length - 1 && text[i + 1] == 'n')
            {
                c = '\n';
                i++;
            }
            sb.Append(c);
        }
        return sb.ToString();
    }

    public static void FilterUILable(Transform parent)
    {
        // Passing true includes inactive children, and each label's current text serves as the
        // key.
        UILabel[] labels = parent.GetComponentsInChildren<UILabel>(true);
        foreach (UILabel label in labels)
        {
            if (label != null)
            {
                label.text = LanguageManager.GetLanguage(label.text);
            }
        }
    }
}
