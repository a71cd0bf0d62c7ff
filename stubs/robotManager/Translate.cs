// Stand-in for the host framework's translation service (robotManager is not here).
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace robotManager
{
    /// <summary>
    /// Holds the loaded translation. A translation file lies in traduction\ under the program's
    /// folder and holds one "text=translation" a line.
    /// </summary>
    public static class Translate
    {
        private static Dictionary<string, string> _translation = new Dictionary<string, string>();

        public static string Get(string text)
        {
            string translated;
            return text != null && _translation.TryGetValue(text, out translated) ? translated : text;
        }

        public static bool Load(string fileName)
        {
            string path = Application.StartupPath + @"\traduction\" + fileName;
            if (!File.Exists(path))
                return false;
            var translation = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                    translation[line.Substring(0, separator)] = line.Substring(separator + 1);
            }
            _translation = translation;
            return true;
        }

        public static void Reset()
        {
            _translation = new Dictionary<string, string>();
        }
    }
}
