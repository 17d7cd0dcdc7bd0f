// Stand-in for the host program's framework type (the host is not available): only the members
// that the about-box plug-in and the example host use.
using System.Collections.Generic;
using System.IO;

namespace MELTAZA.CAFS.Data
{
    /// <summary>
    /// A text table: its first line names the languages, each further line holds a code and its
    /// texts, all separated by tabs
    /// </summary>
    public class OBTranslation
    {
        private readonly Dictionary<int, string> texts = new Dictionary<int, string>();

        public OBTranslation(string path, string language, bool flag)
        {
            CurrentLanguage = language;
            if (path == null || !File.Exists(path))
            {
                return;
            }

            string[] lines = File.ReadAllLines(path);
            int column = lines.Length > 0 ? System.Array.IndexOf(lines[0].Split('\t'), language) : -1;
            for (int i = 1; column > 0 && i < lines.Length; i++)
            {
                string[] fields = lines[i].Split('\t');
                int code;
                if (fields.Length > column && int.TryParse(fields[0], out code) && fields[column] != "")
                {
                    texts[code] = fields[column];
                }
            }
        }

        public string CurrentLanguage { get; private set; }

        /// <summary>
        /// The text of the code in the current language, or the default where there is none
        /// </summary>
        public string Translate(int nCode, string strDefault)
        {
            string text;
            return texts.TryGetValue(nCode, out text) ? text : strDefault;
        }
    }
}
