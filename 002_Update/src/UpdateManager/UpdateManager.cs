using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace UpdateManager
{
    /// <summary>
    /// Brings the program's files up to date from the update site, which lists them at
    /// &lt;url&gt;files.php, one "relative/path|md5" a line, and serves each at &lt;url&gt;files/&lt;path&gt;.
    /// Every step and error is written to LogUpdate; nothing is thrown to the windows.
    /// </summary>
    public class UpdateManager
    {
        public static List<string> LogUpdate = new List<string>();

        /// <summary>
        /// The address given to the latest UpdateManager: the site that lists the required packages.
        /// </summary>
        internal static string LatestUrlUpdate = "";

        private readonly string _urlUpdate;

        public UpdateManager(string urlUpdate)
        {
            _urlUpdate = urlUpdate;
            LatestUrlUpdate = urlUpdate;
        }

        public List<FileInfo> AllServerFiles()
        {
            try
            {
                return Encoding.UTF8.GetString(Download(_urlUpdate + "files.php"))
                    .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(line => line.Split('|'))
                    .Select(parts => new FileInfo { PathFile = parts[0], Md5 = parts[1] })
                    .ToList();
            }
            catch (Exception exception)
            {
                LogUpdate.Add("AllServerFiles(): " + exception);
                return new List<FileInfo>();
            }
        }

        /// <summary>
        /// Downloads each listed file that is missing or whose MD5 differs; the others stay as they are.
        /// </summary>
        public void Update()
        {
            LogUpdate.Add("Update started.");
            foreach (FileInfo file in AllServerFiles())
            {
                try
                {
                    string path = LocalPath(file.PathFile);
                    if (File.Exists(path) && Md5(File.ReadAllBytes(path)) == file.Md5)
                        continue;
                    byte[] data = Download(_urlUpdate + "files/" + file.PathFile);
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllBytes(path, data);
                    LogUpdate.Add("Updated: " + file.PathFile);
                }
                catch (Exception exception)
                {
                    LogUpdate.Add("Update() " + file.PathFile + ": " + exception);
                }
            }
            LogUpdate.Add("Update finished.");
        }

        public void Uninstall()
        {
            foreach (FileInfo file in AllServerFiles())
            {
                try
                {
                    File.Delete(LocalPath(file.PathFile));
                    LogUpdate.Add("Deleted: " + file.PathFile);
                }
                catch (Exception exception)
                {
                    LogUpdate.Add("Uninstall() " + file.PathFile + ": " + exception);
                }
            }
        }

        /// <summary>
        /// Where a path of the site, with / between its folders, lies under the program's folder.
        /// </summary>
        internal static string LocalPath(string relativePath)
        {
            return Path.Combine(Application.StartupPath, relativePath.Replace('/', Path.DirectorySeparatorChar));
        }

        internal static byte[] Download(string url)
        {
            using (var client = new WebClient())
                return client.DownloadData(url);
        }

        private static string Md5(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(data).Select(b => b.ToString("x2")));
        }
    }
}
