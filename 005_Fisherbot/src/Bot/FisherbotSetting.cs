/*
 * Holds the fisher's lure, fish-school, precision, pool and weapon options; a new instance has
 * every string null and every flag false.
 */
using System;
using robotManager.Helpful;

namespace Fisherbot.Bot
{
    /// <summary>
    /// The add-on's settings, kept in Settings\FisherbotSetting.xml.
    /// </summary>
    [Serializable]
    public class FisherbotSetting : SettingsFile<FisherbotSetting>
    {
        public bool UseLure;
        public string LureName;
        public bool FishSchool;
        public string FishSchoolProfil;
        public bool PrecisionMode;
        public string FisherbotPoolName;
        public string WeaponName;
    }
}
