/*
 * Checks three bot settings classes the same way: each test writes a settings file, reads it
 * through CurrentSetting, changes one field, saves, and reads the file back to see both the change
 * and an untouched field kept.
 */
using System.IO;
using System.Windows.Forms;
using Archaeologist.Bot;
using Fisherbot.Bot;
using Party.Bot;
using robotManager.Helpful;
using Xunit;

/// <summary>
/// Each part's settings are read from Settings\&lt;class&gt;.xml on first use and saved back there.
/// </summary>
public class SettingsTests
{
    /// <summary>
    /// Writes the setting to the file named after its type, creating the Settings folder first; it
    /// must run before the test's first use of CurrentSetting, since that is when the file is read.
    /// </summary>
    private static string Stored<T>(T setting)
    {
        string path = Application.StartupPath + @"\Settings\" + typeof(T).Name + ".xml";
        Directory.CreateDirectory(Application.StartupPath + @"\Settings");
        Assert.True(XmlSerializer.Serialize(path, setting));
        return path;
    }

    [Fact]
    public void ArchaeologistSettingIsReadAndSaved()
    {
        string path = Stored(new ArchaeologistSetting { SolvingEveryXMin = 7, MaxTryByDigsite = 3, Harvest = true });
        // The 7 comes from the file just written, not from a default.
        Assert.Equal(7, ArchaeologistSetting.CurrentSetting.SolvingEveryXMin);
        Assert.True(ArchaeologistSetting.CurrentSetting.Harvest);

        ArchaeologistSetting.CurrentSetting.CompleteFragments = true;
        Assert.True(ArchaeologistSetting.CurrentSetting.Save());
        // Reading the file directly rather than through CurrentSetting shows that Save wrote to
        // the same path the setting was read from.
        var saved = XmlSerializer.Deserialize<ArchaeologistSetting>(path);
        Assert.True(saved.CompleteFragments);
        Assert.Equal(3, saved.MaxTryByDigsite);
    }

    [Fact]
    public void FisherbotSettingIsReadAndSaved()
    {
        string path = Stored(new FisherbotSetting { UseLure = true, LureName = "Shiny Bauble", WeaponName = "Sword" });
        Assert.Equal("Shiny Bauble", FisherbotSetting.CurrentSetting.LureName);
        Assert.True(FisherbotSetting.CurrentSetting.UseLure);

        FisherbotSetting.CurrentSetting.FishSchoolProfil = @"Profiles\lake.xml";
        Assert.True(FisherbotSetting.CurrentSetting.Save());
        var saved = XmlSerializer.Deserialize<FisherbotSetting>(path);
        Assert.Equal(@"Profiles\lake.xml", saved.FishSchoolProfil);
        Assert.Equal("Sword", saved.WeaponName);
    }

    [Fact]
    public void PartySettingIsReadAndSaved()
    {
        string path = Stored(new PartySetting { HealBot = true, FollowDistance = 12, FollowName = "Leader" });
        // FollowDistance is unsigned, hence 12u.
        Assert.Equal(12u, PartySetting.CurrentSetting.FollowDistance);
        Assert.Equal("Leader", PartySetting.CurrentSetting.FollowName);

        PartySetting.CurrentSetting.FollowName = "Healer";
        Assert.True(PartySetting.CurrentSetting.Save());
        var saved = XmlSerializer.Deserialize<PartySetting>(path);
        Assert.Equal("Healer", saved.FollowName);
        Assert.True(saved.HealBot);
    }
}
