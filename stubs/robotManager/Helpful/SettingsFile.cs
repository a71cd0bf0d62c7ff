// Stand-in for the host framework's settings base (robotManager is not here).
using System.IO;
using System.Windows.Forms;

namespace robotManager.Helpful
{
    /// <summary>
    /// A settings class T kept in Settings\T.xml under the program's folder. CurrentSetting is read
    /// from there on first use, or is a new T with its types' defaults when there is no such file.
    /// </summary>
    public abstract class SettingsFile<T> where T : SettingsFile<T>, new()
    {
        private static T _currentSetting;

        public static T CurrentSetting
        {
            get { return _currentSetting ?? (_currentSetting = XmlSerializer.Deserialize<T>(FilePath) ?? new T()); }
        }

        private static string FilePath
        {
            get { return Application.StartupPath + @"\Settings\" + typeof(T).Name + ".xml"; }
        }

        public bool Save()
        {
            Directory.CreateDirectory(Application.StartupPath + @"\Settings");
            return XmlSerializer.Serialize(FilePath, this);
        }
    }
}
