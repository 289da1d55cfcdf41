// Small working replacement for the localization package (not the package): terms are read from the
// game's terms file, Resources/I2Languages.txt, one "TERM=English text" a line, \n standing for a new line.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> terms;
        static TextAsset source;

        public static string GetTermTranslation(string term)
        {
            TextAsset file = Resources.Load<TextAsset>("I2Languages");
            if (terms == null || file != source)
            {
                source = file;
                terms = new Dictionary<string, string>();
                foreach (string line in file.text.Split('\n'))
                {
                    int split = line.IndexOf('=');
                    if (split > 0) terms[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
                }
            }
            return terms.TryGetValue(term, out string text) ? text : null;
        }
    }
}
