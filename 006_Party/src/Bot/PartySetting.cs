using System;
using robotManager.Helpful;

namespace Party.Bot
{
    /// <summary>
    /// The add-on's settings, kept in Settings\PartySetting.xml.
    /// </summary>
    [Serializable]
    public class PartySetting : SettingsFile<PartySetting>
    {
        public bool HealBot;
        public uint FollowDistance;
        public string FollowName;
    }
}
