using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

namespace UpdateManager
{
    /// <summary>
    /// Installs, updates and removes add-on packages; the installed ones are listed in
    /// Settings\packages.xml. Errors are written to UpdateManager.LogUpdate.
    /// </summary>
    public static class UrlProtocol
    {
        private static readonly string ListFile = Application.StartupPath + @"\Settings\packages.xml";

        /// <summary>
        /// Read afresh at each call (an empty list when there is none), so that a loop over it
        /// survives a package being removed meanwhile.
        /// </summary>
        public static UrlProtocolList UrlProtocolListFile
        {
            get { return Update.XmlSerializer.Deserialize<UrlProtocolList>(ListFile) ?? new UrlProtocolList(); }
        }

        /// <summary>
        /// Unless force is set and a package of that name and author is listed already, downloads
        /// and extracts the package and lists it in place of its old entry.
        /// </summary>
        public static bool InstallPackage(UrlProtocolXML package, bool force)
        {
            try
            {
                UrlProtocolList list = UrlProtocolListFile;
                if (!force && list.UrlProtocolXML.Any(listed => SamePackage(listed, package)))
                    return true;
                using (ZipArchive zip = DownloadPackage(package))
                {
                    foreach (ZipArchiveEntry entry in Files(zip))
                    {
                        string path = UpdateManager.LocalPath(entry.FullName);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        entry.ExtractToFile(path, true);
                    }
                }
                list.UrlProtocolXML.RemoveAll(listed => SamePackage(listed, package));
                list.UrlProtocolXML.Add(package);
                UpdateManager.LogUpdate.Add("Package installed: " + package.Name);
                return SaveList(list);
            }
            catch (Exception exception)
            {
                UpdateManager.LogUpdate.Add("InstallPackage(" + package.Name + "): " + exception);
                return false;
            }
        }

        public static bool ReinstallPackage(UrlProtocolXML package)
        {
            return InstallPackage(package, true);
        }

        /// <summary>
        /// Deletes the files of the package, which its zip names, and drops its entry.
        /// </summary>
        public static bool DeinstallPackage(UrlProtocolXML package)
        {
            try
            {
                using (ZipArchive zip = DownloadPackage(package))
                {
                    foreach (ZipArchiveEntry entry in Files(zip))
                        File.Delete(UpdateManager.LocalPath(entry.FullName));
                }
                UrlProtocolList list = UrlProtocolListFile;
                list.UrlProtocolXML.RemoveAll(listed => SamePackage(listed, package));
                UpdateManager.LogUpdate.Add("Package uninstalled: " + package.Name);
                return SaveList(list);
            }
            catch (Exception exception)
            {
                UpdateManager.LogUpdate.Add("DeinstallPackage(" + package.Name + "): " + exception);
                return false;
            }
        }

        /// <summary>
        /// True when a file of the package's zip is missing or differs under the program's folder.
        /// </summary>
        public static bool NeedUpdatePackage(UrlProtocolXML package)
        {
            try
            {
                using (ZipArchive zip = DownloadPackage(package))
                    return Files(zip).Any(entry =>
                    {
                        string path = UpdateManager.LocalPath(entry.FullName);
                        return !File.Exists(path) || !File.ReadAllBytes(path).SequenceEqual(Read(entry));
                    });
            }
            catch (Exception exception)
            {
                UpdateManager.LogUpdate.Add("NeedUpdatePackage(" + package.Name + "): " + exception);
                return false;
            }
        }

        /// <summary>
        /// The listed packages that update themselves and need an update.
        /// </summary>
        public static List<UrlProtocolXML> GetNoUpdatedPackages()
        {
            return UrlProtocolListFile.UrlProtocolXML.Where(package => package.AutoUpdate && NeedUpdatePackage(package)).ToList();
        }

        /// <summary>
        /// Installs, unless they are listed already, the packages that &lt;url&gt;packages.xml of the
        /// latest UpdateManager's site requires.
        /// </summary>
        public static void InstallPackagesRequired()
        {
            try
            {
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(UrlProtocolList));
                var required = (UrlProtocolList)serializer.Deserialize(new MemoryStream(UpdateManager.Download(UpdateManager.LatestUrlUpdate + "packages.xml")));
                foreach (UrlProtocolXML package in required.UrlProtocolXML)
                    InstallPackage(package, false);
            }
            catch (Exception exception)
            {
                UpdateManager.LogUpdate.Add("InstallPackagesRequired(): " + exception);
            }
        }

        private static bool SamePackage(UrlProtocolXML a, UrlProtocolXML b)
        {
            return a.Name == b.Name && a.Author == b.Author;
        }

        private static ZipArchive DownloadPackage(UrlProtocolXML package)
        {
            return new ZipArchive(new MemoryStream(UpdateManager.Download(package.UrlZip)));
        }

        private static IEnumerable<ZipArchiveEntry> Files(ZipArchive zip)
        {
            return zip.Entries.Where(entry => entry.Name != "");
        }

        private static byte[] Read(ZipArchiveEntry entry)
        {
            using (Stream stream = entry.Open())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        private static bool SaveList(UrlProtocolList list)
        {
            Directory.CreateDirectory(Application.StartupPath + @"\Settings");
            return Update.XmlSerializer.Serialize(ListFile, list);
        }
    }
}
