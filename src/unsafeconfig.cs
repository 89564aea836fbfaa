/*
 * Keeps a set of blocked words and tests text against it. Parse reads each attribute called name,
 * splits its value on '|' and adds every non-empty piece; the dictionary is never cleared, so
 * repeated loads add to it. CheckTextSafe returns false when the text, with every '|' removed,
 * equals or contains any stored word. It returns true otherwise, including for null or empty text.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public class unsafeconfig
{
    static public Dictionary<string, string> UnSafeTextDIC = new Dictionary<string, string>();

    public static readonly string urlKey = "unsafeconfig";
    public static void Parse(XmlNode node)
    {
        if (node != null)
        {
            foreach (XmlAttribute attribute in node.Attributes)
            {
                if (attribute.Name.Equals("name"))
                {
                    ParseOne(attribute.Value);
                }
            }
        }
    }

    static void ParseOne(string text)
    {
        string[] strlist = text.Split('|');
        int RepeatNum = 0;
        foreach (string item in strlist)
        {
            if (!string.IsNullOrEmpty(item))
            {
                if (!UnSafeTextDIC.ContainsKey(item))
                {
                    UnSafeTextDIC.Add(item, item);
                }
                else
                {
                    RepeatNum++;
                }
            }
        }
    }

    public static bool CheckTextSafe(string text)
    {
        // Stored words cannot contain '|' because Parse splits on it, so every '|' is dropped from
        // the input before matching; one pass removes them all, turning "a|b" into "ab".
        while (!string.IsNullOrEmpty(text) && text.Contains("|"))
        {
            char[] _strChars = text.ToCharArray();
            List<char> _tempChars = new List<char>();
            foreach (char item in _strChars)
            {
                if (item != '|')
                {
                    _tempChars.Add(item);
                }
            }
            text = new string(_tempChars.ToArray());
        }

        if (!string.IsNullOrEmpty(text))
        {
            if (UnSafeTextDIC.ContainsKey(text))
            {
                return false;
            }

            // Linear scan over every stored word; string.Contains matches case-sensitively.
            foreach (string item in UnSafeTextDIC.Values)
            {
                if (text.Contains(item))
                {
                    return false;
                }
            } 
        }
        return true;
    }


}
