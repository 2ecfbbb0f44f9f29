/*
 * Holds one language's texts as a key-to-string table, loaded from a comma-separated TextAsset in
 * Resources and reached through a lazily created singleton. LoadTexts reads the file, skips its
 * header row and splits each row with SplitLine, which understands quoted fields. It keeps the key
 * column plus the column chosen by the language, and GetText then looks keys up. LoadTexts must
 * succeed before GetText is called, since the table is created there.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class TextManager
{
    public const int LANGUAGE_DE = 0;
    public const int LANGUAGE_EN = 1;

    /// <summary>
    /// The initializer reads Settings.Instance first, and then the constructor sets LANGUAGE_DE.
    /// LoadTexts takes its own language argument and does not change this field.
    /// </summary>
    private int language = Settings.Instance.Language;
    private Dictionary<string, string> texts;
    private static TextManager instance = null;

    private TextManager()
    {
        Debug.Log("TextManager.ctor");
        if (instance != null)
        {
            Debug.LogError("Cannot have two instances of TextManager singleton.");
            return;
        }

        language = LANGUAGE_DE;

        instance = this;
    }

    public static TextManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The constructor stores itself in instance, so the result of new is not kept
                // here.
                new TextManager();
            }
            return instance;
        }
    }

    public int Language
    {
        get
        {
            return language;
        }
    }

    public bool TextsLoaded
    {
        get
        {
            if (null == texts)
            {
                return false;
            }
            return texts.Count > 0;
        }
    }

    public string GetText(string key)
    {
        // Keys are stored upper-cased, so callers must pass upper-case keys. An unknown key comes
        // back wrapped in angle brackets, which makes it visible on screen.
        if (texts.ContainsKey(key))
        {
            return texts[key];
        }
        return "<" + key + ">";
    }

    public bool LoadTexts(string filename, int language)
    {
        TextAsset textAsset = (TextAsset)Resources.Load(filename, typeof(TextAsset));
        if (null == textAsset)
        {
            Debug.Log("Error! Could not open file " + filename);
            return false;
        }

        if (null == texts)
        {
            texts = new Dictionary<string, string>();
        }
        // Texts from a previous load are dropped, so only one language is held at a time.
        texts.Clear();

        StringReader stringReader = new StringReader(textAsset.text);

        int nLine = 1;
        // Column 0 holds the key, so language 0 (LANGUAGE_DE) reads column 1 and language 1 reads
        // column 2. Rows with too few columns are skipped.
        int nLanguage = language + 1;
        bool bHeader = true;

        string line;
        while ((line = stringReader.ReadLine()) != null)
        {
            if (bHeader)
            {
                bHeader = false;
                continue;
            }

            string[] nRecord = SplitLine(line);
            if (nLanguage < nRecord.Length)
            {
                string key = nRecord[0].ToUpper();
                if (key != string.Empty)
                {
                    // On a duplicate key the first row wins, and later rows are only logged.
                    if (texts.ContainsKey(key))
                    {
                        Debug.Log("Warning! Duplicate text ID: " + key + " (Line " + nLine + ")");
                    }
                    else
                    {
                        string localizedText = nRecord[nLanguage];
                        localizedText = localizedText.Replace("<BR>", "\n");
                        texts.Add(key, localizedText);
                    }
                }
            }

            nLine++;
        }
        stringReader.Close();

        Debug.Log("Language " + language + " loaded (" + texts.Count + " strings).");

        return true;
    }

    /// <summary>
    /// Splits a row on commas that lie outside double quotes; inside quotes, a doubled quote yields
    /// one quote. For KEY,"Hello, ""World""",Hallo it returns KEY, Hello, "World" and Hallo.
    /// </summary>
    private static string[] SplitLine(string strLine)
    {
        List<string> fields = new List<string>();
        StringBuilder sb = new StringBuilder();

        for (int x = 0; x < strLine.Length; x++)
        {
            char c = strLine[x];

            if (c == '\"')
            {
                while (true)
                {
                    int nextdblquote = strLine.IndexOf('\"', x + 1);

                    // With no closing quote, the rest of the row becomes the field and the loop
                    // ends.
                    if (nextdblquote - x - 1 < 0)
                    {
                        Debug.Log("Ja hier ist ein Bug in der Zeile: '" + strLine + "'.");
                        sb.Append(strLine.Substring(x + 1));
                        x = strLine.Length;
                        break;
                    }

                    sb.Append(strLine.Substring(x + 1, nextdblquote - x - 1));

                    x = nextdblquote; // move the index

                    if ((nextdblquote + 1 < strLine.Length) && (strLine[nextdblquote + 1] == '\"'))
                    {
                        sb.Append('\"'); // add the double quote to the buffer
                        x++; // move the index past the 2nd double quote
                    }
                    else
                    {
                        break; // break if end of the sequence (ie. the next char in the permitted char range
                    }
                }
            }
            else if (c == ',')
            {
                fields.Add(sb.ToString());
                sb.Length = 0;
            }
            else
            {
                sb.Append(c);
            }
        }
        fields.Add(sb.ToString());

        return fields.ToArray();
    }
}
