/*
 * Loads a word list from an XML file into a static dictionary and checks text against it. Init
 * passes each attribute called name on the root contxt node to Parse, and CheckTextSafe rejects
 * text that equals or contains a stored word. Until Init runs, the dictionary is empty and all
 * text passes.
 */
using System.Collections.Generic;
using System.Xml;
using System;

public class UnSafeTextCheck
{
    public static Dictionary<string, string> UnSafeTextDIC = new Dictionary<string, string>();
    public static void Init()
    {
        XmlDocument xml = new XmlDocument();
        // With XmlResolver set to null, external entities and DTDs referenced by the file are not
        // fetched.
        xml.XmlResolver = null;
        try
        {
            xml.Load(GameDefine.UNSAFECONFIG);
            XmlNode ctx = xml.SelectSingleNode("contxt");
            if (ctx == null)
            {
                return;
            }
            foreach (XmlAttribute attr in ctx.Attributes)
            {

                if (attr.Name.Equals("name"))
                {
                    Parse(attr.Value);
                }
            }
        }
        catch(Exception e)
        {
            throw e;
        }
    }
    /// <summary>
    /// Each non-empty piece split on '|' is stored once, with key and value equal; "ab||cd|ab" adds
    /// ab and cd and counts the second ab as a repeat.
    /// </summary>
    public static void Parse(string text)
    {
        string[] texts = text.Split('|');
        int repeatNum = 0;
        foreach (string word in texts)
        {
            if (!string.IsNullOrEmpty(word))
            {
                if (!UnSafeTextDIC.ContainsKey(word))
                {
                    UnSafeTextDIC.Add(word, word);
                }
                else
                {
                    repeatNum++;
                }
            }
        }
    }
    public static bool CheckTextSafe(string text)
    {
        // Strips every '|' first, so "a|b" is checked as "ab". One pass removes them all, so the
        // loop body runs at most once.
        while (!string.IsNullOrEmpty(text)&&text.Contains("|"))
        {
            char[] cs = text.ToCharArray();
            List<char> cl = new List<char>();
            foreach (char c in cs)
            {
                if (c != '|')
                {
                    cl.Add(c);
                }
            }
            text = new string(cl.ToArray());
        }
        // Null or empty text, including text that was only '|' characters, is reported as safe.
        if (!string.IsNullOrEmpty(text))
        {
            if (UnSafeTextDIC.ContainsKey(text))
            {
                return false;
            }
            foreach (string unsafeword in UnSafeTextDIC.Values)
            {
                if (text.Contains(unsafeword))
                {
                    return false;
                }
            }
        }
        return true;
    }

}
