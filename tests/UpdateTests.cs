/*
 * Drives the Update engine and the package helper against a temporary folder served over HTTP on a
 * free local port. Each test writes the site's files, then calls update, install, reinstall or
 * uninstall, and checks the files under the program's folder and the saved list of installed
 * packages.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UpdateManager;
using WebServer;
using Xunit;

/// <summary>
/// The Update program's engine against the stand-in update site, with a site that each test writes.
/// </summary>
public class UpdateTests : IDisposable
{
    /// <summary>
    /// A fresh folder for each test instance, so tests never share site content.
    /// </summary>
    private readonly string _site = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    private readonly string _url;
    private readonly Server _server;

    /// <summary>
    /// Each test starts without a saved package list and without the folders the tests install
    /// into, so leftovers from an earlier test cannot satisfy its checks.
    /// </summary>
    public UpdateTests()
    {
        int port = RemoteTests.FreePort();
        _url = "http://127.0.0.1:" + port + "/";
        _server = new Server(port, 0, Directory.CreateDirectory(_site).FullName);
        File.Delete(Local("Settings/packages.xml"));
        foreach (string folder in new[] { "UpdateTest", "PackageTest" })
            if (Directory.Exists(Local(folder)))
                Directory.Delete(Local(folder), true);
    }

    /// <summary>
    /// Runs after each test, stopping the server before deleting the folder it serves.
    /// </summary>
    public void Dispose()
    {
        _server.Dispose();
        Directory.Delete(_site, true);
    }

    private static string Local(string path)
    {
        return Path.Combine(Application.StartupPath, path);
    }

    private void Write(string path, string text)
    {
        path = Path.Combine(_site, path);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    private UrlProtocolXML Package(string name)
    {
        // The tests write a folder named after the package on the site, not a zip file, and expect
        // its contents under the program's folder after an install.
        return new UrlProtocolXML { Name = name, Author = "Tester", UrlZip = _url + name + ".zip", AutoUpdate = true };
    }

    [Fact]
    public void UpdateFetchesMissingAndChangedFilesOnlyAndUninstallDeletesThem()
    {
        // Files under files/ on the site mirror the program's folder: missing.txt is absent
        // locally, changed.txt differs and same.txt already matches.
        Write("files/UpdateTest/missing.txt", "new");
        Write("files/UpdateTest/changed.txt", "v2");
        Write("files/UpdateTest/same.txt", "same");
        Directory.CreateDirectory(Local("UpdateTest"));
        File.WriteAllText(Local("UpdateTest/changed.txt"), "v1");
        File.WriteAllText(Local("UpdateTest/same.txt"), "same");
        var untouched = new DateTime(2020, 1, 1);
        // A fixed old write time shows whether Update rewrote a file whose content already
        // matched.
        File.SetLastWriteTime(Local("UpdateTest/same.txt"), untouched);

        var update = new UpdateManager.UpdateManager(_url);
        update.Update();
        Assert.Equal("new", File.ReadAllText(Local("UpdateTest/missing.txt")));
        Assert.Equal("v2", File.ReadAllText(Local("UpdateTest/changed.txt")));
        Assert.Equal(untouched, File.GetLastWriteTime(Local("UpdateTest/same.txt")));
        // The test expects the changed file to head the list of server files.
        Assert.Equal("UpdateTest/changed.txt", update.AllServerFiles()[0].PathFile);

        update.Uninstall();
        Assert.Empty(Directory.GetFiles(Local("UpdateTest")));
    }

    [Fact]
    public void PackageInstallsNeedsUpdateReinstallsAndUninstalls()
    {
        Write("Pack/PackageTest/plugin.txt", "one");
        var package = Package("Pack");
        Assert.True(UrlProtocol.InstallPackage(package, false));
        Assert.Equal("one", File.ReadAllText(Local("PackageTest/plugin.txt")));
        Assert.Equal("Pack", Assert.Single(UrlProtocol.UrlProtocolListFile.UrlProtocolXML).Name);
        // Right after install the site and the local copy match, so no package is reported as
        // outdated.
        Assert.Empty(UrlProtocol.GetNoUpdatedPackages());

        Write("Pack/PackageTest/plugin.txt", "two");
        Assert.True(UrlProtocol.NeedUpdatePackage(package));
        Assert.Single(UrlProtocol.GetNoUpdatedPackages());

        Assert.True(UrlProtocol.ReinstallPackage(package));
        Assert.Equal("two", File.ReadAllText(Local("PackageTest/plugin.txt")));
        Assert.False(UrlProtocol.NeedUpdatePackage(package));
        // Reinstalling replaces the record instead of adding a second one.
        Assert.Single(UrlProtocol.UrlProtocolListFile.UrlProtocolXML);

        Assert.True(UrlProtocol.DeinstallPackage(package));
        Assert.False(File.Exists(Local("PackageTest/plugin.txt")));
        Assert.Empty(UrlProtocol.UrlProtocolListFile.UrlProtocolXML);
    }

    [Fact]
    public void RequiredPackagesInstallOnce()
    {
        Write("Required/PackageTest/required.txt", "one");
        var list = new UrlProtocolList();
        list.UrlProtocolXML.Add(Package("Required"));
        Assert.True(robotManager.Helpful.XmlSerializer.Serialize(Path.Combine(_site, "packages.xml"), list));

        // The instance is discarded; the test relies on building it before InstallPackagesRequired
        // reads the site's packages.xml.
        new UpdateManager.UpdateManager(_url);
        UrlProtocol.InstallPackagesRequired();
        Assert.Equal("one", File.ReadAllText(Local("PackageTest/required.txt")));

        Write("Required/PackageTest/required.txt", "two");
        UrlProtocol.InstallPackagesRequired();
        // The second call leaves the old content, since a required package already in the list is
        // not installed again.
        Assert.Equal("one", File.ReadAllText(Local("PackageTest/required.txt")));
        Assert.Single(UrlProtocol.UrlProtocolListFile.UrlProtocolXML);
    }

    [Fact]
    public void UnreachableSiteIsLoggedAndInstallFails()
    {
        // The zip URL points at a just-released port with no server, so the download fails.
        var package = Package("Gone");
        package.UrlZip = "http://127.0.0.1:" + RemoteTests.FreePort() + "/Gone.zip";
        Assert.False(UrlProtocol.InstallPackage(package, false));
        Assert.StartsWith("InstallPackage(Gone)", UpdateManager.UpdateManager.LogUpdate.Last());
        Assert.Empty(UrlProtocol.UrlProtocolListFile.UrlProtocolXML);
    }
}
