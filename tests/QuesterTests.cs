/*
 * Checks that a new Quester profile has no null property, and that the quest file name and one
 * entry in each list come back unchanged after an XML save and load.
 */
using System.Windows.Forms;
using Quester.Profile;
using robotManager.Helpful;
using wManager.Wow.Class;
using Xunit;

public class QuesterTests
{
    [Fact]
    public void NewProfileHasNoNullMemberAndKeepsItsListsThroughXml()
    {
        var profile = new QuesterProfile();
        // Reflection reads every public property, so any property added later without an initial
        // value fails this check.
        Assert.All(typeof(QuesterProfile).GetProperties(), property => Assert.NotNull(property.GetValue(profile)));

        profile.QuestFile = "quests.xml";
        profile.QuestsSorted.Add(new QuestsSorted());
        profile.NpcQuest.Add(new NPCQuest());
        profile.Npc.Add(new Npc());
        // Blackspot here is the profile type that XML names ProfileBlackspot, carrying the
        // inherited X, Y, Z and Radius fields.
        profile.Blackspots.Add(new Blackspot { X = 1, Y = 2, Z = 3, Radius = 4 });
        profile.BlackGuids.Add(42);
        string path = Application.StartupPath + @"\QuesterProfile.xml";
        Assert.True(XmlSerializer.Serialize(path, profile));

        var loaded = XmlSerializer.Deserialize<QuesterProfile>(path);
        Assert.Equal("quests.xml", loaded.QuestFile);
        Assert.Single(loaded.QuestsSorted);
        Assert.Single(loaded.NpcQuest);
        Assert.Single(loaded.Npc);
        Assert.Equal(4, Assert.Single(loaded.Blackspots).Radius);
        Assert.Equal(42ul, Assert.Single(loaded.BlackGuids));
    }
}
