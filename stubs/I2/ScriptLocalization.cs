// Stand-in for the I2 Localization plug-in: the English texts of Resources/I2Languages.csv (Key,English) beside the
// program, read once; a term the file lacks comes back as the term.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        private static Dictionary<string, string> sTerms;

        public static string Get(string term)
        {
            if (sTerms == null)
            {
                sTerms = new Dictionary<string, string>();
                string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv"));
                for (int i = 1; i < lines.Length; i++)
                {
                    int comma = lines[i].IndexOf(',');
                    string value = lines[i].Substring(comma + 1);
                    if (value.StartsWith("\""))
                    {
                        value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
                    }
                    sTerms[lines[i].Substring(0, comma)] = value;
                }
            }
            string translation;
            return sTerms.TryGetValue(term, out translation) ? translation : term;
        }
    }
}
