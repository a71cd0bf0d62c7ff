/*
 * Checks that a new Fisherbot profile starts with empty, non-null path and blacklist lists, and
 * that an XML save and load keeps the path points in order and each blacklist circle's position
 * and radius.
 */
using System.Linq;
using System.Windows.Forms;
using Fisherbot.Profile;
using robotManager.Helpful;
using Xunit;

public class FisherbotTests
{
    [Fact]
    public void ProfileKeepsItsPathAndBlacklistThroughXml()
    {
        var profile = new FisherbotProfile();
        Assert.Empty(profile.Vectors3);
        Assert.Empty(profile.BlackListRadius);

        profile.Vectors3.Add(new Vector3(1, 2, 3, "None"));
        profile.Vectors3.Add(new Vector3(4, 5, 6, "None"));
        profile.BlackListRadius.Add(new FisherbotBlackListRadius { Position = new Vector3(10, 20, 5, "None"), Radius = 8 });
        string path = Application.StartupPath + @"\FisherbotProfile.xml";
        Assert.True(XmlSerializer.Serialize(path, profile));

        var loaded = XmlSerializer.Deserialize<FisherbotProfile>(path);
        // Comparing the X values as a sequence checks both the count and the order of the path
        // points.
        Assert.Equal(new[] { 1f, 4f }, loaded.Vectors3.Select(v => v.X));
        var circle = Assert.Single(loaded.BlackListRadius);
        Assert.Equal(20, circle.Position.Y);
        Assert.Equal(8, circle.Radius);
    }
}
