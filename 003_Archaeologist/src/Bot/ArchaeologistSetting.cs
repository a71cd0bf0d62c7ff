using System;
using robotManager.Helpful;

namespace Archaeologist.Bot
{
    /// <summary>
    /// The add-on's settings, kept in Settings\ArchaeologistSetting.xml.
    /// </summary>
    [Serializable]
    public class ArchaeologistSetting : SettingsFile<ArchaeologistSetting>
    {
        public int SolvingEveryXMin;
        public int MaxTryByDigsite;
        public bool Harvest;
        public bool CompleteFragments;
    }
}
